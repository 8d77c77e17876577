/*
 * Boss behaviour in two stages. Phase 0 aims at the player, reloads, fires bursts and wanders at
 * random. When HP drops below 4000, a cutscene pauses the map and other enemies and locks the
 * player. It then schedules delayed actions through CallFunc and waits 14 seconds. From then on
 * currentPhase steps through a loop of moves and ground buffs, one step per update, with a
 * 3-second wait after each.
 */
using Assets.Scripts.Font;
using Assets.Scripts.Game.AI;
using Assets.Scripts.Game.Map;
using UnityEngine;

namespace EnemyBehaviors
{
    internal partial class BossAi : BaseAi
    {
        /// <summary>
        /// Tick counter between bursts.
        /// </summary>
        private int Shoot;

        /// <summary>
        /// 0 is normal combat, 1 is the first tick after the cutscene, and 2 to 5 form a repeating
        /// cycle.
        /// </summary>
        private int currentPhase;

        private GameObject BgTran;

        private GameObject FX;

        private GameObject boomObj;

        public BossAi(BotInfo info, Enemy enemy, GameManager manager)
            : base(info, enemy, manager)
        {
        }

        public override void InitAi()
        {
            base.InitAi();
            body.GetFlyBag();
            currentPhase = 0;
            BgTran = GameResource.GetMapGamePrefab(0);
            FX = GameResource.GetMapGamePrefab(1);
        }

        public override void OnUpdate()
        {
            base.OnUpdate();
            // Skips all actions once HP is negative.
            if (body.HP < 0f)
            {
                return;
            }
            var target = manager.FindPlayerLiving();
            if (target == null)
            {
                return;
            }
            // The step order is 1 (unlock), then 2 (trans-ground buff), 3 (move left), 4 (FX buff)
            // and 5 (default: move right and return to 2). Steps 2 to 5 repeat indefinitely.
            if (currentPhase >= 1)
            {
                switch (currentPhase)
                {
                    case 1:
                        target.SetMoveLock(false);
                        currentPhase++;
                        break;
                    case 2:
                        currentPhase++;
                        BuffTransGround(target);
                        break;
                    case 3:
                        currentPhase++;
                        body.MoveToPos(new Vector3(1.36f, -0.6f));
                        break;
                    default:
                        currentPhase = 2;
                        body.MoveToPos(new Vector3(6.2f, -0.6f));
                        break;
                    case 4:
                        currentPhase++;
                        BuffFXGround(target);
                        break;
                }
                // Added on top of the stamp from base.OnUpdate, so steps are about 3 + TimeUpdate
                // seconds apart.
                Wait(3f);
            }
            else
            {
                body.ChangeAngleStepForPosition(target.transform.position);
                // The transition fires the first time HP is below 4000 while in phase 0. Setting
                // currentPhase to 1 keeps it from running again.
                if (body.HP < 4000f)
                {
                    target.SetMoveLock(true);
                    currentPhase = 1;
                    foreach (var entity in manager.GetAllEnemy())
                    {
                        entity.IsPauseFixedUpdate = true;
                    }
                    manager.UIhideButtonGame();
                    manager.PauseMap();
                    // Re-enabled after the loop so the boss keeps moving while every other enemy
                    // is frozen.
                    body.IsPauseFixedUpdate = false;
                    body.CallFunc(delegate
                        {
                            body.FlyOrDownFly();
                            body.SwapWeapon(67);
                            body.StopAllMoving();
                            body.MoveToPos(new Vector3(7.23f, -1.6f));
                        }, 1f);
                    // At the 4-second point the boss faces a fixed point, shows a localized speech
                    // bubble and turns its head red.
                    body.CallFunc(
                        delegate
                            {
                                body.ChangeDirectionToPosition(new Vector3(4f, 0f, 0f));
                                boomObj = Object.Instantiate(GameResource.GetMapGamePrefab(2), Vector3.zero, Quaternion.Euler(0f, 0f, 0f)) as GameObject;
                                if (boomObj != null)
                                {
                                    body.SetChatBoxPosition(boomObj);
                                    FontSpeakText txt = boomObj.GetComponent<FontSpeakText>();
                                    txt.ShowEffectText(LocalString.GetString(5000021));
                                }
                                body.SetHeadColor(Color.red);
                            },
                        4f);
                    // At the 13-second point the cutscene is undone. The bubble is destroyed,
                    // enemies unfreeze, the buff is applied, UI and map resume, and the player is
                    // unlocked.
                    body.CallFunc(
                        delegate
                            {
                                if (boomObj != null)
                                {
                                    Object.Destroy(boomObj);
                                }
                                foreach (var entity in manager.GetAllEnemy())
                                {
                                    entity.IsPauseFixedUpdate = false;
                                }
                                BuffTransGround(target);
                                manager.UIshowButtonGame();
                                manager.EndPauseMap();
                                target.SetMoveLock(false);
                            }, 13f);
                    // Delays the next AI tick until after the 13-second cleanup. This tick still
                    // falls through to the reload and shoot checks below.
                    Wait(14f);
                }
                // Reloads only if reserve ammo remains. With both counts at zero, the tick carries
                // on to shooting and moving.
                if ((body.GunClass.cBullet == 0) && (body.GunClass.cBulletStack > 0))
                {
                    body.ReloadGun();
                    return;
                }
                // Fires ShooMulti with arguments 4 and 0.1 after more than ShootingRate ticks,
                // then restarts the counter.
                if (Shoot > _info.ShootingRate)
                {
                    body.ChangeDirectionToPosition(target.transform.position);
                    body.ShooMulti(4, 0.1f);
                    Shoot = 0;
                    return;
                }
                if (!body.IsMoveHorizontal)
                {
                    // Random.Range(0, 8) returns 0 to 7, so a new random x between 0.5 and 7.5 is
                    // chosen 2 times in 8, at the current height.
                    if (Random.Range(0, 8) < 2)
                    {
                        body.MoveToPos(new Vector3(Random.Range(0.5f, 7.5f), body.transform.position.y, 0f));
                    }
                }
                Shoot++;
            }
        }

        /// <summary>
        /// Empty override, so BaseAi's RemoveEnemy call is not made for the boss.
        /// </summary>
        public override void OnDeadth()
        {
        }
    }
}
