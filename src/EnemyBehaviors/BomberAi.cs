/*
 * Enemy that walks at the living player and blows up on contact. Init loads an explosion prefab,
 * switches to the hand weapon and attaches an effect object under MEffects. Each update explodes
 * when within 0.5 units horizontally, and otherwise approaches. IsExplosion links the update to
 * OnDeadth.
 */
using Assets.Scripts.Game.AI;
using Assets.Scripts.Game.Map;
using UnityEngine;

namespace EnemyBehaviors
{
    internal class BomberAi : BaseAi
    {
        private GameObject ExBoomBullet;

        private bool IsExplosion;

        public BomberAi(BotInfo info, Enemy enemy, GameManager manager)
            : base(info, enemy, manager)
        {
        }

        public override void InitAi()
        {
            base.OnUpdate();
            ExBoomBullet = GameResource.GetRunTimePrefab(2);
            body.SwapWeapon(BaseHuman.HandWeaponId);
            GameObject playerAbility = Object.Instantiate(GameResource.GetRunTimePrefab(1));
            if (playerAbility != null)
            {
                playerAbility.transform.parent = body.MEffects;
                // Fixed local offset of the attached effect relative to MEffects.
                playerAbility.transform.localPosition = new Vector3(-0.36f, -1.19f, 0f);
                playerAbility.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
                playerAbility.transform.localScale = Vector3.one;
            }
        }

        public override void OnUpdate()
        {
            base.OnUpdate();
            var target = manager.FindPlayerLiving();
            if (target == null)
            {
                return;
            }
            // Does nothing mid-fall, neither exploding nor moving.
            if (body.IsFalling)
            {
                return;
            }
            if (Mathf.Abs(target.transform.position.x - body.transform.position.x) < 0.5f)
            {
                IsExplosion = true;
                body.BomExplosion(ExBoomBullet, body.transform.position);
            }
            else
            {
                // Approach distance 0.2 sits inside the 0.5 trigger range, so arrival leads to
                // detonation.
                body.MoveToPosWithDis(target.transform.position, 0.2f);
            }
        }

        /// <summary>
        /// The enemy is removed only once IsExplosion is set. Otherwise the first call explodes and
        /// sets the flag, leaving removal for a later OnDeadth call.
        /// </summary>
        public override void OnDeadth()
        {
            if (IsExplosion)
            {
                base.OnDeadth();
                return;
            }
            IsExplosion = true;
            body.BomExplosion(ExBoomBullet, body.transform.position);
        }
    }
}
