using UnityEngine;

namespace Assets.Scripts.Game.Map
{
    /// <summary>
    /// A story map: places its items, brings its bots on their timing, and is won once every bot has come and
    /// is gone, lost once the player has no life left.
    /// </summary>
    public class NormalMap : BaseMap
    {
        private int mNextBot;
        private float mLastSpawnTime;
        private float mClearedTime;

        public NormalMap(GameManager manager, MapData data)
            : base(manager, data)
        {
        }

        public override void Start()
        {
            InitMap();
            StartTime = Time.time;
            CurrentTime = 0f;
            mNextBot = 0;
            mLastSpawnTime = 0f;
            mClearedTime = -1f;
            IsWin = false;
            IsStart = true;
            foreach (var item in ListItem)
            {
                GManager.AddItem(item);
            }
            GManager.UIshowButtonGame();
            NextTimeUpdate = Time.time;
        }

        public override void Update()
        {
            if (!IsStart)
            {
                return;
            }
            CurrentTime = Time.time - StartTime;
            SpawnBots();
            if (GManager.FindPlayerLiving() == null)
            {
                Finish(false);
                return;
            }
            if (IsCleared())
            {
                Finish(true);
                return;
            }
            Wait(0.2f);
        }

        /// <summary>
        /// A bot comes its Time after the one before it; a waiting bot, its Time after the bots before it are dead.
        /// </summary>
        private void SpawnBots()
        {
            while (mNextBot < ListBot.Length)
            {
                var bot = ListBot[mNextBot];
                var from = mLastSpawnTime;
                if (bot.IsWaiting)
                {
                    if (GManager.EnemyLiveCount() > 0)
                    {
                        mClearedTime = -1f;
                        return;
                    }
                    if (mClearedTime < 0f)
                    {
                        mClearedTime = CurrentTime;
                    }
                    from = mClearedTime;
                }
                if (CurrentTime < from + bot.Time)
                {
                    return;
                }
                OnSpawned(bot, GManager.CreateEnemy(bot));
                mLastSpawnTime = CurrentTime;
                mClearedTime = -1f;
                mNextBot++;
            }
        }

        protected virtual void OnSpawned(BotInfo bot, Enemy enemy)
        {
        }

        /// <summary>
        /// Every bot has come and none is left: a dead enemy leaves once its AI lets it go.
        /// </summary>
        protected virtual bool IsCleared()
        {
            return mNextBot >= ListBot.Length && GManager.GetAllEnemy().Length == 0;
        }

        protected virtual void Finish(bool isWin)
        {
            IsWin = isWin;
            End();
            GManager.EndGame();
        }

        public override void End()
        {
            IsStart = false;
        }

        public override void SyncTime(float timesync)
        {
            StartTime += timesync;
        }
    }
}
