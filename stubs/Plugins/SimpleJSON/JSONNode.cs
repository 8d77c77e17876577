// Stands in for the SimpleJSON plug-in: the base node and the parser.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace SimpleJSON
{
	public class JSONNode
	{
		/// <summary>
		/// SimpleJSON's base node gives null from both indexers; here they give a lazy node.
		/// </summary>
		public virtual JSONNode this[int aIndex] { get { return new EnemyBehaviors.LazyJsonNode(this); } set { } }
		public virtual JSONNode this[string aKey] { get { return new EnemyBehaviors.LazyJsonNode(this, aKey); } set { } }
		public virtual void Add(JSONNode aItem) { }
		public virtual void Add(string aKey, JSONNode aItem) { }
		public virtual int Count { get { return 0; } }
		public virtual IEnumerable<JSONNode> Childs { get { yield break; } }

		public override string ToString() { return ToString(null); }
		/// <summary>JSON text of the node.</summary>
		public virtual string ToString(string aPrefix) { return ""; }

		/// <summary>The text of a single value; empty for other nodes.</summary>
		public virtual string Value { get { return ""; } }
		public virtual int AsInt { get { return 0; } set { } }
		public virtual float AsFloat { get { return 0.0f; } set { } }
		public virtual double AsDouble { get { return 0.0; } set { } }
		public virtual bool AsBool { get { return false; } set { } }
		public virtual JSONArray AsArray { get { return this as JSONArray; } }
		public virtual JSONClass AsObject { get { return this as JSONClass; } }

		public override bool Equals(object obj) { return ReferenceEquals(this, obj); }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static bool operator ==(JSONNode a, object b)
		{
			if (ReferenceEquals(a, null)) return b == null;
			return a.Equals(b);
		}
		public static bool operator !=(JSONNode a, object b) { return !(a == b); }

		internal static string Quote(string s)
		{
			var sb = new StringBuilder("\"");
			foreach (char c in s)
			{
				switch (c)
				{
					case '"': sb.Append("\\\""); break;
					case '\\': sb.Append("\\\\"); break;
					case '\n': sb.Append("\\n"); break;
					case '\r': sb.Append("\\r"); break;
					case '\t': sb.Append("\\t"); break;
					case '\b': sb.Append("\\b"); break;
					case '\f': sb.Append("\\f"); break;
					default:
						if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4"));
						else sb.Append(c);
						break;
				}
			}
			return sb.Append('"').ToString();
		}


		public static JSONNode Parse(string aJSON)
		{
			int i = 0;
			JSONNode node = ParseValue(aJSON, ref i);
			SkipSpace(aJSON, ref i);
			if (i != aJSON.Length) throw new FormatException("JSON: unexpected text at " + i);
			return node;
		}

		static void SkipSpace(string s, ref int i)
		{
			while (i < s.Length && char.IsWhiteSpace(s[i])) i++;
		}

		static void Expect(string s, ref int i, char c)
		{
			SkipSpace(s, ref i);
			if (i >= s.Length || s[i] != c) throw new FormatException("JSON: '" + c + "' expected at " + i);
			i++;
		}

		static JSONNode ParseValue(string s, ref int i)
		{
			SkipSpace(s, ref i);
			if (i >= s.Length) throw new FormatException("JSON: value expected at " + i);
			char c = s[i];
			if (c == '{')
			{
				var obj = new JSONClass();
				i++;
				SkipSpace(s, ref i);
				if (i < s.Length && s[i] == '}') { i++; return obj; }
				while (true)
				{
					SkipSpace(s, ref i);
					if (i >= s.Length || s[i] != '"') throw new FormatException("JSON: key expected at " + i);
					string key = ParseString(s, ref i);
					Expect(s, ref i, ':');
					obj.Add(key, ParseValue(s, ref i));
					SkipSpace(s, ref i);
					if (i < s.Length && s[i] == ',') { i++; continue; }
					Expect(s, ref i, '}');
					return obj;
				}
			}
			if (c == '[')
			{
				var arr = new JSONArray();
				i++;
				SkipSpace(s, ref i);
				if (i < s.Length && s[i] == ']') { i++; return arr; }
				while (true)
				{
					arr.Add(ParseValue(s, ref i));
					SkipSpace(s, ref i);
					if (i < s.Length && s[i] == ',') { i++; continue; }
					Expect(s, ref i, ']');
					return arr;
				}
			}
			if (c == '"') return new JSONData(ParseString(s, ref i));
			int start = i;
			while (i < s.Length && (char.IsLetterOrDigit(s[i]) || s[i] == '-' || s[i] == '+' || s[i] == '.')) i++;
			string token = s.Substring(start, i - start);
			double d;
			if (token == "true" || token == "false" || token == "null"
				|| double.TryParse(token, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
				return new JSONData(token, false);
			// Unknown bare words throw here; SimpleJSON's parser keeps any unquoted token as a
			// string value.
			throw new FormatException("JSON: unexpected '" + token + "' at " + start);
		}

		static string ParseString(string s, ref int i)
		{
			var sb = new StringBuilder();
			i++;
			while (i < s.Length && s[i] != '"')
			{
				char c = s[i++];
				if (c != '\\') { sb.Append(c); continue; }
				if (i >= s.Length) break;
				char e = s[i++];
				switch (e)
				{
					case 'n': sb.Append('\n'); break;
					case 'r': sb.Append('\r'); break;
					case 't': sb.Append('\t'); break;
					case 'b': sb.Append('\b'); break;
					case 'f': sb.Append('\f'); break;
					case 'u':
						if (i + 4 > s.Length) throw new FormatException("JSON: bad \\u escape at " + i);
						sb.Append((char)int.Parse(s.Substring(i, 4), NumberStyles.HexNumber));
						i += 4;
						break;
					default: sb.Append(e); break;
				}
			}
			if (i >= s.Length) throw new FormatException("JSON: unterminated string");
			i++;
			return sb.ToString();
		}
	}
}
