using UnityEngine;

/// <summary>
/// A shot: flies along its angle each fixed step and hits the first collider of GameManager.BulletCollideLayer
/// on its path. A human of the other side takes the damage (on the head when its circle collider is hit), a
/// wall stops it; either way, or off the play area, it goes back to the pool.
/// </summary>
public class Bullet : MonoBehaviour
{
    public float angle;
    public float damage;
    public float punchForce;
    public string shooter;
    public bool IsSpecial;
    public float speed = 12f;

    private float mStartSpeed;

    void Awake()
    {
        mStartSpeed = speed;
    }

    void OnEnable()
    {
        speed = mStartSpeed;
    }

    void FixedUpdate()
    {
        Vector3 from = transform.position;
        float step = speed * Time.fixedDeltaTime * GameManager.SpecialTime;
        Vector3 to = from + new Vector3(Mathf.Cos(angle * Mathf.Deg2Rad), Mathf.Sin(angle * Mathf.Deg2Rad)) * step;
        foreach (RaycastHit2D hit in Physics2D.LinecastAll(from, to, GameManager.BulletCollideLayer))
        {
            BaseHuman human = hit.collider.GetComponent<BaseHuman>();
            if (human != null)
            {
                if (human.TypeName == shooter)
                    continue;
                human.TakeDamage(damage, Mathf.Sign(to.x - from.x) * punchForce, 0f, angle, hit.point, hit.collider is CircleCollider2D);
            }
            ObjectPool.current.PoolObject(gameObject);
            return;
        }
        transform.position = to;
        if (Assets.Scripts.Game.Physic.Destroyer.IsOffPlayArea(to))
        {
            ObjectPool.current.PoolObject(gameObject);
        }
    }
}
