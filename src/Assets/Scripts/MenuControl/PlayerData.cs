using System;
using System.Collections.Generic;
using System.Globalization;
using Assets.Scripts.FileStorage;
using EnemyBehaviors;

namespace Assets.Scripts.MenuControl
{
	/// <summary>
	/// The player's saved state. The save text is one line of values, then the maps after "[Map]" and the shop
	/// items after "[Shop]", one a line, as MapSaveData and ShopItem write them.
	/// </summary>
	class PlayerData
	{
		public const string FileName = "player.dat";
		public const int MapCount = 17;

		public static PlayerData current;

		public float AudioValue = 1f;
		public float MusicValue = 1f;
		public bool IsControlDynamicMode;
		/// <summary>
		/// The shop weapon equipped, -1 for none.
		/// </summary>
		public int BuyDefaultWeapon = -1;
		public bool IsFirst = true;
		public bool IsNotAd;
		public int Lastmapid;
		public int SelectedMapId;
		public int NumGold;
		public int NumPlay;
		public int TotalKillBestScore;
		/// <summary>
		/// The menu panel to open when the menu comes back; not saved.
		/// </summary>
		public string NextPanel = string.Empty;
		public string PlayerName = "UseridName";
		public string Skin = SkinController.NoSkin;
		public List<MapSaveData> Mapdata = new List<MapSaveData>();
		public List<ShopItem> Shopdata = new List<ShopItem>();

		/// <summary>
		/// A new player: the story maps with map 0 shown and open, and the shop's four weapons.
		/// </summary>
		public PlayerData()
		{
			for (int i = 0; i < MapCount; i++)
			{
				Mapdata.Add(new MapSaveData { ID = i, IsLocked = i != 0, IsShow = i == 0 });
			}
			for (int i = 0; i < 4; i++)
			{
				Shopdata.Add(new ShopItem { Id = i, ItemId = "Weapon_" + i, Type = 0 });
			}
		}

		public void AddGold(int gold)
		{
			NumGold += gold;
		}

		public void RemoveGold(int gold)
		{
			NumGold -= gold;
		}

		/// <summary>
		/// Keeps the best stars of a map; a finished map with unlockNext opens and shows the map after it.
		/// </summary>
		public void SetPointLevel(int mapId, int star, int point, bool isFinish, bool unlockNext)
		{
			MapSaveData map = Mapdata.Find(m => m.ID == mapId);
			if (map == null)
				return;
			map.MapStar = Math.Max(map.MapStar, star);
			map.IsFinish = map.IsFinish || isFinish;
			MapSaveData next = Mapdata.Find(m => m.ID == mapId + 1);
			if (isFinish && unlockNext && next != null)
			{
				next.IsLocked = false;
				next.IsShow = true;
			}
		}

		public string GetSaveData()
		{
			string _format = "{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11},{12}";
			object[] _parms = { AudioValue.ToString(CultureInfo.InvariantCulture), MusicValue.ToString(CultureInfo.InvariantCulture), IsControlDynamicMode ? Base.CONST_TRUE : Base.CONST_FALSE,
				BuyDefaultWeapon, IsFirst ? Base.CONST_TRUE : Base.CONST_FALSE, IsNotAd ? Base.CONST_TRUE : Base.CONST_FALSE,
				Lastmapid, SelectedMapId, NumGold, NumPlay, TotalKillBestScore, PlayerName, Skin };
			List<string> lines = new List<string> { string.Format(_format, _parms), "[Map]" };
			lines.AddRange(Mapdata.ConvertAll(m => m.SaveDataString()));
			lines.Add("[Shop]");
			lines.AddRange(Shopdata.ConvertAll(s => s.SaveDataString()));
			return string.Join(GameResource.NewLine, lines.ToArray());
		}

		public void SaveData()
		{
			MFileUtils.SaveData(FileName, GetSaveData());
		}

		/// <summary>
		/// Reads a save text back; null when it is empty or does not parse.
		/// </summary>
		public static PlayerData Parse(string data)
		{
			string[] lines = data.Split(new[] { GameResource.NewLine }, StringSplitOptions.RemoveEmptyEntries);
			if (lines.Length == 0)
				return null;
			try
			{
				string[] _splitList = lines[0].Split(',');
				PlayerData player = new PlayerData();
				int _index = 0;
				player.AudioValue = float.Parse(_splitList[_index++], CultureInfo.InvariantCulture);
				player.MusicValue = float.Parse(_splitList[_index++], CultureInfo.InvariantCulture);
				player.IsControlDynamicMode = _splitList[_index++] == Base.CONST_TRUE;
				player.BuyDefaultWeapon = int.Parse(_splitList[_index++]);
				player.IsFirst = _splitList[_index++] == Base.CONST_TRUE;
				player.IsNotAd = _splitList[_index++] == Base.CONST_TRUE;
				player.Lastmapid = int.Parse(_splitList[_index++]);
				player.SelectedMapId = int.Parse(_splitList[_index++]);
				player.NumGold = int.Parse(_splitList[_index++]);
				player.NumPlay = int.Parse(_splitList[_index++]);
				player.TotalKillBestScore = int.Parse(_splitList[_index++]);
				player.PlayerName = _splitList[_index++];
				player.Skin = _splitList[_index];
				player.Mapdata.Clear();
				player.Shopdata.Clear();
				bool isShop = false;
				for (int i = 1; i < lines.Length; i++)
				{
					if (lines[i] == "[Map]" || lines[i] == "[Shop]")
					{
						isShop = lines[i] == "[Shop]";
						continue;
					}
					if (isShop)
						player.Shopdata.Add(ShopItem.Parse(lines[i]));
					else
						player.Mapdata.Add(MapSaveData.Parse(lines[i]));
				}
				player.Mapdata.RemoveAll(m => m == null);
				player.Shopdata.RemoveAll(s => s == null);
				return player;
			}
			catch (FormatException)
			{
				return null;
			}
			catch (IndexOutOfRangeException)
			{
				return null;
			}
		}
	}
}
