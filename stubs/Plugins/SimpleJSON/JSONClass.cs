// Stands in for the SimpleJSON plug-in: a JSON object.
using System.Collections.Generic;

namespace SimpleJSON
{
	public class JSONClass : JSONNode
	{
		private Dictionary<string, JSONNode> dict = new Dictionary<string, JSONNode>();

		public override JSONNode this[string aKey]
		{
			get
			{
				JSONNode n;
				if (dict.TryGetValue(aKey, out n)) return n;
				return new EnemyBehaviors.LazyJsonNode(this, aKey);
			}
			set { dict[aKey] = value; }
		}
		public override void Add(string aKey, JSONNode aItem) { dict[aKey] = aItem; }
		public override int Count { get { return dict.Count; } }
		public override IEnumerable<JSONNode> Childs { get { return dict.Values; } }

		/// <summary>
		/// Compact output; SimpleJSON puts each pair on a line indented by aPrefix.
		/// </summary>
		public override string ToString(string aPrefix)
		{
			var parts = new List<string>();
			foreach (KeyValuePair<string, JSONNode> kv in dict)
				parts.Add(Quote(kv.Key) + ":" + kv.Value.ToString(aPrefix));
			return "{" + string.Join(",", parts) + "}";
		}
	}
}
