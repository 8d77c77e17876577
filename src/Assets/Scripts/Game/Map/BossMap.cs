namespace Assets.Scripts.Game.Map
{
    /// <summary>
    /// The boss's map: won when the boss (ai type 5) dies, as its AI never lets it leave the enemy list.
    /// </summary>
    public class BossMap : NormalMap
    {
        private Enemy mBoss;

        public BossMap(GameManager manager, MapData data)
            : base(manager, data)
        {
        }

        protected override void OnSpawned(BotInfo bot, Enemy enemy)
        {
            if (bot.Aitype == 5)
            {
                mBoss = enemy;
            }
        }

        protected override bool IsCleared()
        {
            return mBoss != null && mBoss.IsDead;
        }
    }
}
