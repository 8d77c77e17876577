/*
 * Flying enemy that alternates shooting and repositioning. On init it equips a fly bag and starts
 * flight. The first update fires the fly-bag trigger. After that, ticks aim at the player and
 * shoot on a counter. Every 26 aiming ticks, one tick flies instead to one of two fixed points,
 * alternating between them.
 */
using Assets.Scripts.Game.AI;
using Assets.Scripts.Game.Map;
using UnityEngine;

namespace EnemyBehaviors
{
    internal class HoverAi : BaseAi
    {
        private bool BuildFly;

        private int Shoot;

        private bool TriggerMove;

        private int intShootVel;

        public HoverAi(BotInfo info, Enemy enemy, GameManager manager)
            : base(info, enemy, manager)
        {
        }

        public override void InitAi()
        {
            base.InitAi();
            body.GetFlyBag();
            body.FlyOrDownFly();
            body.currentspeedY = 0f;
            Shoot = 0;
        }

        public override void OnUpdate()
        {
            base.OnUpdate();
            if (!BuildFly)
            {
                body.SetTrigerFlyBag();
                BuildFly = true;
            }
            var target = manager.FindPlayerLiving();
            if (target == null)
            {
                return;
            }
            // intShootVel rises once per aiming tick, so after 26 aiming ticks the next tick moves
            // instead of aiming and resets the count.
            if (intShootVel > 25)
            {
                intShootVel = 0;
                // TriggerMove starts false, so the first move goes to x 6.2 and later moves
                // alternate with x 1.36.
                if (TriggerMove)
                {
                    TriggerMove = false;
                    body.MoveToPos(new Vector3(1.36f, -0.6f));
                }
                else
                {
                    TriggerMove = true;
                    body.MoveToPos(new Vector3(6.2f, -0.6f));
                }
            }
            else
            {
                body.ChangeAngleStepForPosition(target.transform.position);
                // Shoot resets to 0 and is then incremented, so a shot comes every 16 aiming
                // ticks.
                if (Shoot > 15)
                {
                    body.ChangeDirectionToPosition(target.transform.position);
                    body.Shoot();
                    Shoot = 0;
                }
                intShootVel++;
                Shoot++;
            }
        }
    }
}
