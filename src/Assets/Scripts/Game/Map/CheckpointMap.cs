using UnityEngine;

namespace Assets.Scripts.Game.Map
{
    /// <summary>
    /// The endless map: random bots keep coming, more of them and harder as the kills grow, until the player
    /// has no life left. It counts the kills and is never won.
    /// </summary>
    public class CheckpointMap : NormalMap
    {
        private float mNextSpawnTime;

        public CheckpointMap(GameManager manager, MapData data)
            : base(manager, data)
        {
        }

        public override void Start()
        {
            base.Start();
            mNextSpawnTime = 0f;
            GManager.UIshowTotalKill();
        }

        public override void Update()
        {
            if (!IsStart)
            {
                return;
            }
            CurrentTime = Time.time - StartTime;
            if (GManager.FindPlayerLiving() == null)
            {
                Finish(false);
                return;
            }
            var kills = GameManager.totalKilledEnemy;
            if (CurrentTime >= mNextSpawnTime && GManager.EnemyLiveCount() < Mathf.Min(2 + kills / 10, 5))
            {
                var type = kills < 10 ? BotRandomType.Easy : (kills < 30 ? BotRandomType.Normal : BotRandomType.Hard);
                GManager.CreateEnemy(BotInfo.RandomBot(type));
                mNextSpawnTime = CurrentTime + Mathf.Max(1f, 4f - kills / 10f);
            }
            Wait(0.5f);
        }
    }
}
