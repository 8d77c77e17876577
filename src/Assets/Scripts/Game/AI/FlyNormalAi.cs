/*
 * Flying variant of NormalAi. On init it equips a fly bag and starts flight with zero vertical
 * speed. Each update it fires the fly-bag trigger once and calls FlyOrDownFly when airborne with
 * an empty clip. It then runs the usual NormalAi script, aiming, shooting and moving.
 */
using Assets.Scripts.Game.Map;

namespace Assets.Scripts.Game.AI
{
    public class FlyNormalAi : NormalAi
    {
        private bool hasFlyBag = false;

        public FlyNormalAi(BotInfo info, Enemy enemy, GameManager manager) : base(info, enemy, manager)
        {
        }

        public override void InitAi()
        {
            base.InitAi();
            body.GetFlyBag();
            body.FlyOrDownFly();
            body.currentspeedY = 0;
            hasFlyBag = false;
        }

        public override void OnUpdate()
        {
            // Nếu hasFlyBag chưa bật, bật trigger fly bag
            if (!hasFlyBag)
            {
                body.SetTrigerFlyBag();
                hasFlyBag = true;
            }

            // Nếu đang bay mà hết đạn thì hạ cánh
            if (body.IsFly)
            {
                if (body.GunClass.cBullet == 0)
                {
                    body.FlyOrDownFly();
                }
            }

            // Runs NormalAi's full tick, which also stamps the next run time.
            base.OnUpdate();
        }
    }
}
