/*
 * Enemy with no behaviour of its own, using only BaseAi's timing and removal on death.
 */
using Assets.Scripts.Game.AI;
using Assets.Scripts.Game.Map;
using UnityEngine;

namespace EnemyBehaviors
{
    internal class PassiveAi : BaseAi
    {
        public PassiveAi(BotInfo info, Enemy enemy, GameManager manager)
            : base(info, enemy, manager)
        {
        }
    }
}
