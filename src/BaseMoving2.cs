/*
 * Moves a 2D character through its transform each frame: horizontal speed eases toward walkSpeed
 * while the stepX countdown lasts, vertical speed falls under gravity or eases toward a fly speed,
 * and two vertical raycasts against collisionMask cut each step short at surfaces. MoveToPoint,
 * MoveX and AdForceXY start motions by setting stepX, and AdForceXY also sets vertical speed.
 * Start must run before Update, as it caches the BoxCollider2D and the scaled size and offset the
 * rays use.
 */
using UnityEngine;

public class BaseMoving2 : MonoBehaviour {
    public float animationSpeed;
    //重力
    public float gravity = 25;
    //movespeed
    public float walkSpeed = 8;
    //runspeed
    public float runSpeed = 12;

    public float currentspeed;
    private float adCreatedSpeedy;
    private float targetRealSpeed;
    private float flyTargetSpeed;
    private Vector2 amountToMove;


    public float accletor = 30;

    public float accletorTime = 30;

    /// <summary>
    /// Ray count across the collider; the spacing divides by one less than this, so it must be at
    /// least 2.
    /// </summary>
    private int Horizontalandvertical = 2;
    private float skinWidth = .05f;

    public bool IsJump;   //判断是单向滑动是否触发跳起

    public bool IsFly;

    [HideInInspector]
    public bool IsGround;    //判断是否在平台上，这个是很一般实在，必须做判断，额外的

    [HideInInspector]
    public bool IsMoveStoped;

    /// <summary>
    /// Its sign picks the walking direction; its size, drained at accletorTime per second in
    /// Update, sets how long walking lasts.
    /// </summary>
    public float stepX;
    private float coefficient;

    public LayerMask collisionMask;
    private BoxCollider2D myCollider;

    private Vector3 originalSize;

    private Vector3 originalColliderOffset;
    private Vector3 colliderSize;
    private Vector3 colliderOffset;


    private float characterScale;
    private Ray ray;
    private RaycastHit2D hit;

    private bool IsMoveToPointStart;
    private bool IsMoveToPointStoped;
    public float startTime;
    // Use this for initialization
    void Start()
    {
        myCollider = GetComponent<BoxCollider2D>();
        // Only the x scale is read, then applied to both axes of the size and offset used for
        // rays.
        characterScale = transform.localScale.x;
        originalColliderOffset = myCollider.offset;


        originalSize = myCollider.size;
        SetMyColliuer(originalSize, originalColliderOffset);

    }
    // Update is called once per frame

    void Update()
    {
        //停止速度
        if (IsMoveStoped)
        {
            currentspeed = 0;
            targetRealSpeed = 0;
        }

        if (!Mathf.Approximately(stepX, 0f))
        {
            targetRealSpeed = Mathf.Sign(stepX) * walkSpeed;
        }
        else
        {
            targetRealSpeed = 0;
        }

        // At the default 30 per second, going from 0 to walkSpeed 8 takes about 0.27 s.
        currentspeed = MoveTowards(currentspeed, targetRealSpeed, accletor);
        if (IsMoveToPointStart)
        {
            if (Mathf.Approximately(currentspeed, 0f))
            {
                Debug.Log("已经达到目标点1:历时" + (Time.time - startTime));
                IsMoveToPointStart = false;
            }
        }

        if (IsMoveToPointStoped)
        {
            if (Mathf.Approximately(stepX, 0f))
            {
                Debug.Log(string.Format("已经达到目标点2:历时{0},位置:{1}", Time.time - startTime, transform.position.x));
                IsMoveToPointStoped = false;
            }
        }

        //缓加速到停止的系数
        stepX = MoveTowards(stepX, 0, accletorTime);

        // IsGround still holds the last frame's ray result here, so IsJump clears one frame after
        // landing.
        if (IsGround && IsJump) {

            IsJump   = false;
        }


        amountToMove.x = currentspeed;
        // While flying, vertical speed eases toward coefficient × walkSpeed instead of taking
        // gravity, and coefficient itself eases to zero.
        if (IsFly)
        {

            flyTargetSpeed = coefficient * walkSpeed;
            adCreatedSpeedy = MoveTowards(adCreatedSpeedy, flyTargetSpeed, accletor);

            coefficient = MoveTowards(coefficient, 0, accletor);

            amountToMove.y = adCreatedSpeedy;
        }
        else
        {
            // Vertical speed gains gravity every frame while not flying, until a raycast below
            // hits and clears it.
            amountToMove.y -= gravity * Time.deltaTime;
        }







        float moveX = amountToMove.x * Time.deltaTime;
        float moveY = amountToMove.y * Time.deltaTime;
        Vector2 boardPostion = transform.position;
        IsGround = false;

        for (int i = 0; i < Horizontalandvertical; i++)
        {
            // Mathf.Sign returns 1 for zero, so with no vertical move the rays point up.
            float direY = Mathf.Sign(moveY);
            // For i = 0 and 1 this gives the collider's left and right edges; rayY is its top or
            // bottom edge in the direction of travel.
            float rayX = boardPostion.x + colliderOffset.x - colliderSize.x / 2 + colliderSize.x / (Horizontalandvertical - 1) * i;
            float rayY = boardPostion.y + colliderOffset.y + colliderSize.y / 2 * direY;
            ray = new Ray(new Vector2(rayX, rayY), new Vector2(0, direY));
            Debug.DrawRay(ray.origin, ray.direction);
            hit = Physics2D.Raycast(new Vector2(rayX, rayY), new Vector2(0, direY), Mathf.Abs(moveY) + skinWidth, collisionMask);
            if (hit.collider != null)
            {
                float endY = Vector2.Distance(new Vector2(rayX, rayY), hit.point);
                // Stops skinWidth short of the hit: a hit 0.25 away while moving down gives moveY
                // = -0.2; within skinWidth there is no vertical move.
                if (endY > skinWidth)
                {
                    moveY = endY * direY - skinWidth * direY;
                }
                else
                {
                    moveY = 0;
                }
                // Set for hits in either direction, including overhead. The first ray that hits
                // decides the step and stops the vertical speed.
                IsGround = true;
                amountToMove.y = 0;
                break;
            }
        }

        Vector3 move = new Vector3(moveX, moveY, 0);
        transform.Translate(move, Space.World);
    }

    /// <summary>
    /// 向指定点移动
    /// </summary>
    /// <param name="x">X.</param>
    public void MoveToPoint(float x)
    {
        Debug.Log("starmove");
        float deltaX = x - transform.position.x;
        // Drives for |deltaX| / walkSpeed seconds: 16 units at speed 8 gives 60, drained in 2 s.
        stepX = deltaX / walkSpeed * accletorTime;

        // Below walkSpeed²/(2·accletor), about 1.07 with defaults, it uses sqrt(|deltaX|/accletor)
        // seconds instead: 0.3 units gives 3, that is 0.1 s.
        if (Mathf.Abs(deltaX) < walkSpeed * walkSpeed / (accletor * 2))
        {
            Debug.Log("以加速度运算");
            stepX = Mathf.Sign(deltaX) * Mathf.Sqrt(Mathf.Abs(deltaX) * accletor) * accletorTime / accletor;
        }
        Debug.Log(stepX);
        IsMoveToPointStoped = true;
        IsMoveToPointStart = true;
        startTime = Time.time;
    }

    /// <summary>
    /// 外部设置X方向目标速度
    /// </summary>
    /// <param name="value">Value.</param>
    public void MoveX(float value)
    {
        // Teleports to the origin, then walks for value / accletorTime seconds in the direction of
        // value's sign.
        transform.position = Vector3.zero;
        stepX = value;

        IsMoveToPointStoped = true;
        IsMoveToPointStart = true;
        startTime = Time.time;
    }

    public void AdForceXY(float x, float y)
    {
        stepX = x;
        // Replaces vertical speed outright; a positive y kicks upward until gravity takes it back.
        amountToMove.y = y;
        IsMoveToPointStoped = true;
        IsMoveToPointStart = true;
        startTime = Time.time;
    }



    //使平移趋于平稳
    private float MoveTowards(float a, float b, float c)
    {//(a=当前速度，b=目标速度，c=加速度)
        // Uses exact comparison and Time.deltaTime; steps by c per second and snaps to b once b -
        // a flips sign.
        if (a == b)
        {
            return a;
        }

        float scalar = Mathf.Sign(b - a);
        a += c * Time.deltaTime * scalar;
        return scalar == Mathf.Sign(b - a) ? a : b;
    }


    void ResetCollider()
    {
        SetMyColliuer(originalSize, originalColliderOffset);
    }

    void SetMyColliuer(Vector3 size, Vector3 offset)
    {
        myCollider.size = size;
        myCollider.offset = offset;
        colliderOffset = characterScale * offset;
        colliderSize = characterScale * size;
    }


}
