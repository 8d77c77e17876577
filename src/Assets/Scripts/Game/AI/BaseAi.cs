/*
 * Base class for enemy behaviours. It holds the bot's data, its Enemy body and the GameManager,
 * plus a timestamp. OnUpdate resets the timestamp to now plus TimeUpdate, and Wait pushes it
 * later.
 */
using Assets.Scripts.Game.Map;
using UnityEngine;

namespace Assets.Scripts.Game.AI
{
    public abstract class BaseAi
    {
        public float NextTimeExcute;

        public float TimeUpdate = 0.16f;

        protected readonly BotInfo _info;


        protected Enemy body;

        protected GameManager manager;

        protected BaseAi(BotInfo info, Enemy enemy, GameManager manager)
        {
            _info = info;
            body = enemy;
            this.manager = manager;
        }

        public virtual void InitAi()
        {
        }

        public virtual void OnUpdate()
        {
            NextTimeExcute = Time.time + TimeUpdate;
        }

        public void Wait(float secondToWait)
        {
            // Adds to the stamp already set, so subclasses call this after base.OnUpdate in the
            // same tick for the delay to stack on top of TimeUpdate.
            NextTimeExcute += secondToWait;
        }

        public virtual void OnDeadth()
        {
            manager.RemoveEnemy(body);
        }
    }
}
