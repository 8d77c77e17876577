/*
 * When destroyOnAwake is set, each activation schedules DestroyFunc after awakeDestroyDelay
 * seconds, which zeroes position and rotation and hands the object to ObjectPool.current.
 */
using UnityEngine;

public class PoolDestroyer : MonoBehaviour
{
    public bool destroyOnAwake;
    public float awakeDestroyDelay;

    void OnEnable()
    {
        if (destroyOnAwake)
        {
            Invoke("DestroyFunc", awakeDestroyDelay);
        }
    }

    void DestroyFunc()
    {
        gameObject.transform.position = Vector3.zero;
        gameObject.transform.rotation = Quaternion.Euler(Vector3.zero);  
        ObjectPool.current.PoolObject(gameObject);
    }
}
