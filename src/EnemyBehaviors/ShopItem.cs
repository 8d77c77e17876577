/*
 * Holds one shop item's saved state and converts it to and from a comma-separated line of five
 * fields.
 */
using System;

namespace EnemyBehaviors
{
	class ShopItem
	{
		public int Id = 0;
		public string ItemId;
		public int Type;
		public bool IsBuy = false;
		public bool IsUsed = false;

		/// <summary>
		/// ŠeŽí—vf‚ÌƒZ[ƒuƒf[ƒ^Žæ“¾
		/// </summary>
		public string SaveDataString ()
		{
			// The field order Id, ItemId, Type, bought, used must match Parse. An ItemId
			// containing a comma would shift the fields.
			string _format = "{0},{1},{2},{3},{4}";
			object[] _parms = { Id, ItemId, Type, IsBuy?Base.CONST_TRUE : Base.CONST_FALSE , IsUsed ?Base.CONST_TRUE : Base.CONST_FALSE };
			return string.Format (_format, _parms);
		}
		/// <summary>
		/// ifƒ[ƒ^•¶Žš—ñ‚ðŠe‚ÉŠ„‚è“–‚Ä‚é
		/// </summary>
		public static ShopItem Parse (string data)
		{
			// Four or fewer fields give null, and fields past the fifth are ignored. A flag reads
			// true only when it equals CONST_TRUE.
			string[] _splitList = data.Split (new char[] { ',' });
			ShopItem itemData = new ShopItem ();
			int _index = 0;
			if (_splitList.Length <= 4) {
				return null;
			}
			itemData.Id = int.Parse (_splitList [_index++]);
			itemData.ItemId = _splitList [_index++];
			itemData.Type = int.Parse (_splitList [_index++]);
			itemData.IsBuy = _splitList [_index++] == Base.CONST_TRUE;
			itemData.IsUsed = _splitList [_index] == Base.CONST_TRUE;

			return itemData;
		}
	}
}
