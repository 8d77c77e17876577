/*
 * Writes and reads the save line of one map as five comma-separated values: id, stars, then
 * finished, locked and shown as Base's true or false strings.
 */
using EnemyBehaviors;

namespace Assets.Scripts.MenuControl
{
	/// <summary>
	/// Saved state of one story map.
	/// </summary>
	public class MapSaveData
	{
		public int ID;
		public int MapStar;
		public bool IsFinish;
		public bool IsLocked = true;
		public bool IsShow;

		public string SaveDataString ()
		{
			string _format = "{0},{1},{2},{3},{4}";
			object[] _parms = { ID, MapStar, IsFinish ? Base.CONST_TRUE : Base.CONST_FALSE, IsLocked ? Base.CONST_TRUE : Base.CONST_FALSE, IsShow ? Base.CONST_TRUE : Base.CONST_FALSE };
			return string.Format (_format, _parms);
		}

		/// <summary>
		/// Null when the text holds fewer than five values.
		/// </summary>
		public static MapSaveData Parse (string data)
		{
			string[] _splitList = data.Split (new char[] { ',' });
			// Five values or more pass, and any values after the fifth are ignored.
			if (_splitList.Length <= 4) {
				return null;
			}
			MapSaveData mapData = new MapSaveData ();
			int _index = 0;
			// A non-numeric id or star count throws FormatException, which PlayerData.Parse
			// catches.
			mapData.ID = int.Parse (_splitList [_index++]);
			mapData.MapStar = int.Parse (_splitList [_index++]);
			mapData.IsFinish = _splitList [_index++] == Base.CONST_TRUE;
			// Any value other than Base.CONST_TRUE reads as false.
			mapData.IsLocked = _splitList [_index++] == Base.CONST_TRUE;
			mapData.IsShow = _splitList [_index] == Base.CONST_TRUE;
			return mapData;
		}
	}
}
