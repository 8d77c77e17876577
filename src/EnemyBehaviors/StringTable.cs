namespace EnemyBehaviors
{
	/// <summary>
	/// Reader of the strings the code keeps hidden. Their table is not part of the project, so every id reads
	/// as an empty string.
	/// </summary>
	public class StringTable
	{
		public static string cy(int id)
		{
			return string.Empty;
		}
	}
}

namespace A
{
	/// <summary>
	/// The same hidden-string reader under its other name.
	/// </summary>
	public class f : EnemyBehaviors.StringTable
	{
	}
}
