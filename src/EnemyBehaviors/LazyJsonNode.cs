using SimpleJSON;

namespace EnemyBehaviors
{
	internal partial class LazyJsonNode
	{
		/// <summary>
		/// Puts the value into the parent node, under the key when there is one, otherwise at the
		/// end, then lets go of the parent so this happens only once.
		/// </summary>
		private void Set(JSONNode aVal)
		{
			if ((object)m_Node == null)
			{
				return;
			}
			if (m_Key == null)
			{
				m_Node.Add(aVal);
			}
			else
			{
				m_Node[m_Key] = aVal;
			}
			m_Node = null;
		}
	}
}
