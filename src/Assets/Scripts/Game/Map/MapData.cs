using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Game.Map
{
    /// <summary>
    /// A map file's sections, as GameResource.LoadMapData reads them.
    /// </summary>
    public class MapData
    {
        // [General]
        public int MapId;
        public string MapName;
        public int MapPath;
        public int MapType;
        public string MapSound;

        // [Player]
        public Vector2 PlayerPos;
        public bool IsSetWeapon;
        public int Weaponid;
        public int WeaponBullet;
        public int WeaponBulletStack;
        public int SecondWeaponId;
        public int SecondWeaponBullet;
        public int SecondWeaponBulletStack;
        public float Maxhp;
        public int Life;
        public int TimeWaitPower;
        public int TimeUsePower;
        public string Playerdata;

        // [Bot], [Item] and [Resources]: one line each.
        public List<string> BotDataItem;
        public List<string> ItemData;
        public List<string> ResourceData;
    }
}
