/*
 * Stationary shooter. Each update aims at the living player and fires on a tick counter, without
 * ever moving.
 */
using Assets.Scripts.Game.AI;
using Assets.Scripts.Game.Map;
using UnityEngine;

namespace EnemyBehaviors
{
    internal class TurretAi : BaseAi
    {
        private int Shoot;

        public TurretAi(BotInfo info, Enemy enemy, GameManager manager)
            : base(info, enemy, manager)
        {
        }

        public override void OnUpdate()
        {
            base.OnUpdate();
            var target = manager.FindPlayerLiving();
            if (target != null)
            {
                body.ChangeAngleStepForPosition(target.transform.position);
            }
            // The counter resets even when no player is alive. With ShootingRate 5, the turret
            // fires every 6th tick.
            if (Shoot > _info.ShootingRate)
            {
                if (target != null)
                {
                    body.ChangeDirectionToPosition(target.transform.position);
                    body.Shoot();
                }
                Shoot = 0;
            }
            Shoot++;
        }
    }
}
