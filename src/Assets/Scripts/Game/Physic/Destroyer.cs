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
            Vector3 position = transform.position;
            if (position.x < -2f || position.x > 10f || position.y < -5f || position.y > 5f)
            {
                Destroy(gameObject);
            }
        }
    }
}
