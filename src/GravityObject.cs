/*
 * Moves an object with its own simple physics rather than a rigidbody. AddForce sets a launch
 * speed and starts the simulation. FixedUpdate then slows the horizontal speed, pulls the vertical
 * speed toward a falling limit, bounces off the LeftX and RightX walls and stops at BottomY. An
 * object flagged IsDeleteOnGround fades out on the ground, and Reset clears its state before it
 * goes back to ObjectPool.
 */
using UnityEngine;

/// <summary>
/// 重力システム
/// </summary>
public class GravityObject : MonoBehaviour
{
    //重力
    public float Gravity = 15.0f;
    //重力Acceleration
    public float Accletor = 6.0f;

    public float BottomY;
    public float LeftX;
    public float RightX;
    [HideInInspector]
    public float currentspeedX;


    [HideInInspector]
    public float currentspeedY;

    public bool IsStart;
    public bool IsGrounded;
    public bool IsFrontCheck;
    /// <summary>
    /// Counts the steps spent below BottomY since the last AddForce or Reset. It limits bounces to
    /// two and times the fade-out.
    /// </summary>
    int IsAboutGround = 0;
    public bool IsAllowJump;
    public bool IsAllowRotate;
    public bool IsDeleteOnGround;

    public SpriteRenderer bgsprite;
    void Awake()
    {
        // When a child named "Sprite" exists, the first child is taken as the renderer that fades.
        if (transform.FindChild("Sprite"))
        {
            bgsprite = transform.GetChild(0).GetComponent<SpriteRenderer>(); ;
        }
    }
    public void AddForce(float angle, float force)
    {
        // The angle is measured from straight up toward +x: 0 launches upward and 90 sideways.
        // Angle 90 with force 10 gives speedX 10 and speedY about 0.
        currentspeedX = Mathf.Sin(angle * Mathf.Deg2Rad) * force;
        currentspeedY = Mathf.Cos(angle * Mathf.Deg2Rad) * force;
        IsAboutGround = 0;
        IsStart = true;
    }
    void FixedUpdate()
    {
        if (!IsStart)
            return;
        currentspeedX = MoveTowards(currentspeedX, 0, 1);
        // Vertical speed moves toward -Gravity by Accletor per second, so with the defaults it
        // changes by 6 per second until it reaches -15.
        currentspeedY = MoveTowards(currentspeedY, -Gravity, Accletor);
        var dx = currentspeedX * Time.fixedDeltaTime * GameManager.SpecialTime;
        var dy = currentspeedY * Time.fixedDeltaTime * GameManager.SpecialTime;
        var angle = currentspeedX * 10 * Time.fixedDeltaTime * GameManager.SpecialTime;

        //判断要不要增加速度xy
        IsGrounded = transform.position.y + dy < BottomY;
        // A step that would pass a wall is reversed at 95% strength, both the step and the stored
        // speed.
        IsFrontCheck = transform.position.x + dx > RightX || transform.position.x + dx < LeftX;
        if (IsFrontCheck)
        {
            dx *= -0.95f;
            currentspeedX *= -0.95f;
        }
        if (IsGrounded)
        {
            // With IsAllowJump set and horizontal speed left, the first two ground contacts
            // bounce. Vertical speed flips at a quarter of its strength, and the object lifts by a
            // random 0.1 to 0.3, then by 0.06. After that it stays in place.
            if (IsAllowJump&& IsAboutGround<2&&!Mathf.Approximately(currentspeedX,0)) {
                currentspeedY *= -0.25f;
                dy = IsAboutGround == 0 ? UnityEngine.Random.Range(0.1f, 0.3f) : 0.06f;
                IsAboutGround++;
            }
            else
            {
                IsAboutGround++;
                dx = 0;
                dy = 0;
                angle = 0;

            }
            if (IsDeleteOnGround&&bgsprite!=null)
            {
                Color colorold = bgsprite.color;
                if (colorold.a>0.0f)
                    bgsprite.color = new Color(colorold.r, colorold.g, colorold.b, colorold.a - 0.05f);
                // Alpha drops 0.05 per grounded step, so full opacity is gone after 20 steps. At
                // 25 grounded steps the object is reset and pooled, and the return skips the move
                // below.
                if (IsAboutGround >= 25)
                {
                    Reset();
                    if (gameObject!=null)
                    {
                        ObjectPool.current.PoolObject(gameObject);
                    }
                    return;
                }
            }
        }
        var movevalue = new Vector3(dx, dy, 0f);
        // Translate uses the object's own axes by default, so with IsAllowRotate set the step
        // follows the rotation built up so far.
        transform.Translate(movevalue);
        if (IsAllowRotate)
        {
            //角度に変更し
            transform.Rotate(0, 0, angle);
        }
    }

    /// <summary>
    /// Reset
    /// </summary>
    public void Reset()
    {
        IsAboutGround = 0;
        IsGrounded = false;
        IsFrontCheck = false;
        IsStart = false;
        bgsprite.color = Color.white;
        IsDeleteOnGround = false;
    }
    float MoveTowards(float current, float target, float maxDelta)
    {
        if (Mathf.Approximately(current, target))
        {
            return current;
        }
        float sign = Mathf.Sign(target - current);
        // Inside FixedUpdate, Time.deltaTime equals the fixed step. A step that passes the target
        // snaps to it: current -14.95, target -15 and step 0.12 give -15.
        current += maxDelta * Time.deltaTime * sign;
        return (Mathf.Sign(target - current) != sign) ? target : current;
    }
}
