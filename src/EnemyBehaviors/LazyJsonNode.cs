using SimpleJSON;

namespace EnemyBehaviors
{
	internal partial class LazyJsonNode
	{
		/// <summary>
		/// Puts the value into the parent node, under the key when there is one, otherwise at the
		/// end, then lets go of the parent so this happens only once.
		/// </summary>
		private void afv(JSONNode aVal)
		{
			if ((object)aft == null)
			{
				return;
			}
			if (afu == null)
			{
				aft.Add(aVal);
			}
			else
			{
				aft[afu] = aVal;
			}
			aft = null;
		}
	}
}
