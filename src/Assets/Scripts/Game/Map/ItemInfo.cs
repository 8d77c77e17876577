using System;
using System.Globalization;
using UnityEngine;

namespace Assets.Scripts.Game.Map
{
    /// <summary>
    /// An item of a map: "x,y,type,data", the data being the rest of the line (Item.SetItem's values).
    /// </summary>
    public class ItemInfo
    {
        public Vector3 Pos;
        public int ItemType;
        public string Itemdata;

        /// <summary>
        /// Null when the line does not parse.
        /// </summary>
        public static ItemInfo ParseItemInfo(string line)
        {
            string[] values = line.Split(new[] { ',' }, 4);
            float x, y;
            int type;
            if (values.Length < 4
                || !float.TryParse(values[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
                || !float.TryParse(values[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y)
                || !int.TryParse(values[2], out type))
            {
                return null;
            }
            return new ItemInfo { Pos = new Vector3(x, y, 0), ItemType = type, Itemdata = values[3].Trim() };
        }
    }
}
