// Stands in for the SimpleJSON plug-in: a single value (string, number or bool).
using System.Globalization;

namespace SimpleJSON
{
	public class JSONData : JSONNode
	{
		private string text;
		private bool quoted;

		public JSONData(string aData) { text = aData; quoted = true; }
		public JSONData(int aData) { AsInt = aData; }
		public JSONData(float aData) { AsFloat = aData; }
		public JSONData(double aData) { AsDouble = aData; }
		public JSONData(bool aData) { AsBool = aData; }
		internal JSONData(string aData, bool aQuoted) { text = aData; quoted = aQuoted; }

		public override string Value { get { return text; } }
		/// <summary>
		/// Numbers and bools stay unquoted here; SimpleJSON quotes every value.
		/// </summary>
		public override string ToString(string aPrefix) { return quoted ? Quote(text) : text; }

		public override double AsDouble
		{
			get
			{
				double v;
				return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : 0.0;
			}
			set { Set(value.ToString(CultureInfo.InvariantCulture)); }
		}
		public override int AsInt { get { return (int)AsDouble; } set { Set(value.ToString(CultureInfo.InvariantCulture)); } }
		public override float AsFloat { get { return (float)AsDouble; } set { Set(value.ToString(CultureInfo.InvariantCulture)); } }
		public override bool AsBool
		{
			get
			{
				bool b;
				if (bool.TryParse(text, out b)) return b;
				// Here "0" gives false; SimpleJSON gives true for any non-empty text.
				return AsDouble != 0.0;
			}
			set { Set(value ? "true" : "false"); }
		}

		private void Set(string aText)
		{
			text = aText;
			quoted = false;
		}
	}
}
