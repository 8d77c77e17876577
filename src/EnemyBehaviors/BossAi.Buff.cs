using UnityEngine;

namespace EnemyBehaviors
{
    internal partial class BossAi
    {
        /// <summary>
        /// Places the map's BgTran prefab (map prefab 0) at the target.
        /// </summary>
        private void BuffTransGround(Player target)
        {
            PlaceAt(BgTran, target);
        }

        /// <summary>
        /// Places the map's FX prefab (map prefab 1) at the target.
        /// </summary>
        private void BuffFXGround(Player target)
        {
            PlaceAt(FX, target);
        }

        private static void PlaceAt(GameObject prefab, Player target)
        {
            if (prefab != null)
            {
                Object.Instantiate(prefab, target.transform.position, Quaternion.identity);
            }
        }
    }
}
