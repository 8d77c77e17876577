/*
 * Holds the setup values for a map, its player and its bot as public inspector fields. Start and
 * Update are empty, so the component does no work each frame and only stores data for other code
 * to read or write. The one piece of logic is the IsSetWeapon property, which exposes a private
 * flag.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Assets.Scripts
{
    public class EditorMap : MonoBehaviour
    {
        public GameManager manager;
        public Enemy enemy;
        //	info of map
        public int MapId;
        public string MapName;
        public int MapType;
        public string MapCData;
        public string MapSound;
        // info of player
        public Vector2 PlayerPos;
        public int pweaponid;
        public int psecondWeaponId;
        public int playerlife;
        public int playermaxhp;
        public string playerdata;
        // info of bot
        
        public int curBotId;
        public bool IsWatting;
        public float time;
        public Vector2 botXY;
        public float botDir;
        public int botweapon;
        public int botsecondweapon;
        public string botskin;
        public float botblood;
        public int botaitype;
        public int botbullectstack;
        public float botspeed;
        public int botbullet;
        public string botdata;
        public float botdefaultangle;
        public int botangledistance;
        public int botshotingrate;
        /// <summary>
        /// These three lists have no initializers, and nothing in this class fills them.
        /// </summary>
        public List<string> BotDataItem;
        public List<string> ItemData;
        public List<string> ResourceData;

        public int pWeaponBullet;
        public int pWeaponBulletStack;
        public int pSecondWeaponBullet;
        public int pSecondWeaponBulletStack;
        public int pTimeWaitPower;
        public int pTimeUsePower;
        public int MapPath;
        /// <summary>
        /// Backing flag for IsSetWeapon. It starts false.
        /// </summary>
        bool isSetPlayerWeapon;
        /// <summary>
        /// Reads and writes the flag directly, with no checks or side effects.
        /// </summary>
        public bool IsSetWeapon
        {
            get
            {
                return isSetPlayerWeapon;
            }

            set
            {
                isSetPlayerWeapon = value;
            }
        }

        /// <summary>
        /// Starts as an empty string rather than null, so readers can use it before anything
        /// assigns it.
        /// </summary>
        public string helpboxmessage = string.Empty;

        /// <summary>
        /// Start and Update are both empty.
        /// </summary>
        void Start()
        {
          
        }

  
        // Update is called once per frame
        void Update()
        {
      
        }

    }
}
