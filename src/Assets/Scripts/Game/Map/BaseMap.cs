/*
 * Abstract base for a map. The constructor stores the manager and map data, zeroes the timers and
 * sets the background. Subclasses supply Start, Update, End and SyncTime and call InitMap to parse
 * bot and item entries into arrays. NextTimeUpdate is a timestamp set by Wait, PauseMap and
 * EndPauseMap.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Game.Map
{
    public abstract class BaseMap
    {
        public float NextTimeUpdate;

        public bool IsWin;

        public bool IsStart;

        public float StartTime;

        protected float CurrentTime;

        protected BotInfo[] ListBot;

        protected ItemInfo[] ListItem;

        protected MapData Data;

        protected GameManager GManager;

        protected BaseMap(GameManager manager, MapData data)
        {
            GManager = manager;
            Data = data;
            NextTimeUpdate = 0f;
            CurrentTime = 0f;
            GManager.SetMapBackGround(data.MapPath);
        }

        public abstract void Start();

        public abstract void Update();

        public abstract void End();

        public abstract void SyncTime(float timesync);

        /// <summary>
        /// Entries that parse to null are skipped, so ListBot and ListItem can be shorter than the
        /// source lists.
        /// </summary>
        protected void InitMap()
        {
            var bots = new List<BotInfo>();
            for (var i = 0; i < Data.BotDataItem.Count; i++)
            {
                var bot = BotInfo.ParseBot(Data.BotDataItem[i]);
                if (bot != null)
                {
                    bots.Add(bot);
                }
            }
            ListBot = bots.ToArray();

            var items = new List<ItemInfo>();
            for (var j = 0; j < Data.ItemData.Count; j++)
            {
                var item = ItemInfo.ParseItemInfo(Data.ItemData[j]);
                if (item != null)
                {
                    items.Add(item);
                }
            }
            ListItem = items.ToArray();
        }

        /// <summary>
        /// Nulls the array elements but keeps the arrays themselves. It does nothing if InitMap
        /// never ran.
        /// </summary>
        public virtual void Destroy()
        {
            if (ListBot != null)
            {
                Array.Clear(ListBot, 0, ListBot.Length);
            }
            if (ListItem != null)
            {
                Array.Clear(ListItem, 0, ListItem.Length);
            }
        }

        protected void Wait(float second)
        {
            // Replaces the stamp with now plus the delay, unlike BaseAi.Wait, which adds to it.
            NextTimeUpdate = Time.time + second;
        }

        public void PauseMap()
        {
            // float.MaxValue is a time Time.time cannot reach, which holds the stamp until
            // EndPauseMap.
            NextTimeUpdate = float.MaxValue;
        }

        public void EndPauseMap()
        {
            // Sets the stamp to the current time.
            NextTimeUpdate = Time.time;
        }
    }
}
