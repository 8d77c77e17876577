/*
 * Adds a static JSON.Parse that forwards to JSONNode.Parse, and a placeholder node for a value not
 * yet present. The placeholder keeps its parent and, for string access, the key; reads through
 * either indexer give further placeholders, while writes, Add and the typed getters build a
 * JSONArray, JSONClass or JSONData and pass it to Set.
 */
using SimpleJSON;

namespace SimpleJSON
{
	public static class JSON
	{
		public static JSONNode Parse(string aJSON)
		{
			return JSONNode.Parse(aJSON);
		}
	}
}

namespace EnemyBehaviors
{
	internal partial class LazyJsonNode : JSONNode
	{
		private JSONNode m_Node;
		private string m_Key;
		public LazyJsonNode(JSONNode aNode)
		{
			m_Node = aNode;
			m_Key = null;
		}
		public LazyJsonNode(JSONNode aNode, string aKey)
		{
			m_Node = aNode;
			m_Key = aKey;
		}
		public override JSONNode this[int aIndex]
		{
			get
			{
				// The index is not kept; the new placeholder only refers back to this node.
				return new LazyJsonNode(this);
			}
			set
			{
				// Wraps the value in a one-item array rather than placing it at aIndex.
				JSONArray tmp = new JSONArray();
				tmp.Add(value);
				Set(tmp);
			}
		}
		public override JSONNode this[string aKey]
		{
			get
			{
				return new LazyJsonNode(this, aKey);
			}
			set
			{
				JSONClass tmp = new JSONClass();
				tmp.Add(aKey, value);
				Set(tmp);
			}
		}
		public override void Add(JSONNode aItem)
		{
			JSONArray tmp = new JSONArray();
			tmp.Add(aItem);
			Set(tmp);
		}
		public override void Add(string aKey, JSONNode aItem)
		{
			JSONClass tmp = new JSONClass();
			tmp.Add(aKey, aItem);
			Set(tmp);
		}
		public override bool Equals(object obj)
		{
			// Equal to null and to itself only, so a placeholder tests as null both with Equals
			// and with ==.
			if (obj == null) return true;
			return ReferenceEquals(this, obj);
		}
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		/// <summary>
		/// A placeholder prints as empty text.
		/// </summary>
		public override string ToString()
		{
			return "";
		}
		public override string ToString(string aPrefix)
		{
			return "";
		}
		/// <summary>
		/// The getters return 0, 0.0f, 0.0 or false whatever is stored, and still pass that default
		/// to Set.
		/// </summary>
		public override int AsInt { get { JSONData v = new JSONData(0); Set(v); return 0; } set { JSONData v = new JSONData(value); Set(v);
} }
		public override float AsFloat { get { JSONData v = new JSONData(0.0f); Set(v); return 0.0f; } set { JSONData v = new JSONData(value); Set(v); } }
		public override double AsDouble { get { JSONData v = new JSONData(0.0); Set(v); return 0.0; } set { JSONData v = new JSONData(value); Set(v); } }
		public override bool AsBool { get { JSONData v = new JSONData(false); Set(v); return false; } set { JSONData v = new JSONData(value); Set(v); } }
		/// <summary>
		/// Returns the same new array it passed to Set.
		/// </summary>
		public override JSONArray AsArray { get { JSONArray tmp = new JSONArray(); Set(tmp); return tmp; } }

		public override JSONClass AsObject { get { JSONClass tmp = new JSONClass(); Set(tmp); return tmp; } }


		public static bool operator ==(LazyJsonNode a, object b)
		{
			if (b == null) return true;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(LazyJsonNode a, object b)
		{
			return !(a == b);
		}
	}
}
