using UnityEngine;

namespace Assets.Scripts.Game.Physic
{
    /// <summary>
    /// Removes its object once it has left the play area.
    /// </summary>
    public class Destroyer : MonoBehaviour
    {
        void Update()
        {
            if (IsOffPlayArea(transform.position))
            {
                Destroy(gameObject);
            }
        }

        public static bool IsOffPlayArea(Vector3 position)
        {
            return position.x < -2f || position.x > 10f || position.y < -5f || position.y > 5f;
        }
    }
}
