// Stands in for the SimpleJSON plug-in: a JSON array.
using System.Collections.Generic;

namespace SimpleJSON
{
	public class JSONArray : JSONNode
	{
		private List<JSONNode> list = new List<JSONNode>();

		public override JSONNode this[int aIndex]
		{
			get
			{
				if (aIndex < 0 || aIndex >= list.Count) return new EnemyBehaviors.LazyJsonNode(this);
				return list[aIndex];
			}
			set
			{
				if (aIndex < 0 || aIndex >= list.Count) list.Add(value);
				else list[aIndex] = value;
			}
		}
		public override void Add(JSONNode aItem) { list.Add(aItem); }
		public override int Count { get { return list.Count; } }
		public override IEnumerable<JSONNode> Childs { get { return list; } }

		/// <summary>
		/// Compact output; SimpleJSON puts each item on a line indented by aPrefix.
		/// </summary>
		public override string ToString(string aPrefix)
		{
			var parts = new List<string>();
			foreach (JSONNode n in list) parts.Add(n.ToString(aPrefix));
			return "[" + string.Join(",", parts) + "]";
		}
	}
}
