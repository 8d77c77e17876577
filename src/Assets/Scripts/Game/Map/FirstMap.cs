using EnemyBehaviors;
using UnityEngine;

namespace Assets.Scripts.Game.Map
{
    /// <summary>
    /// The first stage: winning it opens the shop (PlayerPrefs Base.CONST_USER_VALID set to 1).
    /// </summary>
    public class FirstMap : NormalMap
    {
        public FirstMap(GameManager manager, MapData data)
            : base(manager, data)
        {
        }

        protected override void Finish(bool isWin)
        {
            if (isWin)
            {
                PlayerPrefs.SetInt(Base.CONST_USER_VALID, 1);
            }
            base.Finish(isWin);
        }
    }
}
