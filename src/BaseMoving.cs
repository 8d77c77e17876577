/*
 * Moves its object through its transform: each fixed step eases X and Y speeds, spins it about Z
 * with X speed, and bounces it off walls at x = ±11 and a floor at y = -6. MoveToPoint and MoveX
 * set horsepower, a budget of thrust seconds; MoveXY sets launch speeds; MoveTowards does all the
 * easing.
 */
using UnityEngine;

public class BaseMoving : MonoBehaviour {
	//存储最后一帧动作
	public float currentspeedX;
	public float currentspeedY;
	public float currentspeedR;
	//当前速度
	private float targetspeedX = 1f;
	//存储最后位置
	private Vector3 currenPosition;
	//是否正面硬碰检查
	public bool IsFrontCheck;
	//马力系数
	private float horsepower;
	//是否跳起来了
	public bool IsJump;
	//是否在地面上
	public bool IsGrounded;
	//是否开始移动
	private bool IsStartMove;
	//是否停止移动
	private bool IsMoveStoped;
	//开始记录时间
	public float startTime;
	//动画stop的时候应用，避免一直闪现动画。
	private int RigidGround = 0;
	//跳表高度
	public float flyDistance = 10;
	//最大速度
	public float MaxSpeed = 6f;
	public float gravity = 15f;
	public float Accletor = 6f;
	public float targetspeedR;
	// Use this for initialization
	void Start () {
	
	}
	
	void FixedUpdate () {
		// With no thrust left, X speed drains at a fifth of Accletor, 1.2 per second each second
		// with the default 6.
		if (Mathf.Approximately (horsepower, 0f)) {
			//起跳速度的缓加速
			currentspeedX = MoveTowards (currentspeedX, 0, Accletor/5);
		} else {
			// horsepower counts down by targetspeedX a second; until then X speeds toward MaxSpeed
			// in its direction.
			currentspeedX = MoveTowards (currentspeedX, Mathf.Sign (horsepower) * MaxSpeed, Accletor);
			horsepower = MoveTowards (horsepower, 0, targetspeedX);
		}
		//下落速度的缓加速
		currentspeedY = MoveTowards (currentspeedY, -gravity, Accletor);

		currenPosition.x = currentspeedX;
		currenPosition.y = currentspeedY;
		// Spin is ten degrees a second per unit of X speed, so it rolls the way it moves.
		currenPosition.z = currentspeedX*10;

		float moveprex = currenPosition.x * Time.fixedDeltaTime ;
		float movepery = currenPosition.y * Time.fixedDeltaTime ;
		float rotationz = currenPosition.z* Time.fixedDeltaTime  ;



		IsGrounded = transform.position.y + movepery < -6;
		IsFrontCheck = transform.position.x + moveprex > 11 || transform.position.x + moveprex < -11;



		if (IsFrontCheck) {
			// Reverses both this step's move and the speed, keeping 95%: a hit at 6 leaves at
			// -5.7.
			moveprex = moveprex * -0.95f;
			currentspeedX = currentspeedX * -0.95f;
		}
		



		if (IsGrounded ) {
			//动画停止点判断，



			if (RigidGround < 2) {
				if (!Mathf.Approximately (currentspeedX, 0f)) {
					currentspeedY *= -0.25f;
					if (RigidGround == 0) {	
						movepery = 0.5f;
					} else {
						movepery = 0.25f;
					}
					RigidGround++;
				} else {
					moveprex = 0;
					movepery = 0;
					rotationz = 0;
				}
			} else {
				moveprex = 0;
				movepery = 0;
				rotationz = 0;
			}


		} 

		Vector3 move = new Vector3 (moveprex, movepery, 0);
		transform.Translate(move, Space.World);
		transform.Rotate (0, 0, rotationz);

	}

	/// <summary>
	/// 向指定点移动
	/// </summary>
	/// <param name="x">X.</param>
	public void MoveToPoint(float x){
		Debug.Log ("starmove");
		float deltaX = x - transform.position.x;
		if (!Mathf.Approximately (deltaX, 0f)) {
	

			if (Mathf.Approximately (currentspeedX, 0f)) {
				// Only starts from rest; with targetspeedX at 1, horsepower is seconds at full
				// speed: 12 units at MaxSpeed 6 gives 2.
				horsepower = deltaX / MaxSpeed * targetspeedX; 

				// Below MaxSpeed²/(2·Accletor), 3 with defaults, it uses sqrt(|deltaX|/Accletor)
				// seconds instead: 1.5 units gives 0.5.
				if(Mathf.Abs(deltaX) < MaxSpeed * MaxSpeed / ( Accletor * 2 )){
					horsepower = Mathf.Sign (deltaX) * Mathf.Sqrt (Mathf.Abs (deltaX) * Accletor)*targetspeedX/Accletor;
				}
			

			}
		}
		IsMoveStoped = true;
		IsStartMove = true;
		startTime = Time.time;
	}

	/// <summary>
	/// 外部设置X方向目标速度
	/// </summary>
	/// <param name="value">Value.</param>
	public void MoveX(float value){
		transform.position = Vector3.zero;
		horsepower = value;

		IsMoveStoped = true;
		IsStartMove = true;
		startTime = Time.time;
	}

	/// <summary>
	/// 外部设置目标速度 xy
	/// </summary>
	/// <param name="angle">Angle.</param>
	/// <param name="force">Force.</param>
	public void MoveXY(float angle,float force){
		transform.position = Vector3.zero;
		// Angle is in degrees from straight up: 0 launches upward, 90 along +X.
		currentspeedX = Mathf.Sin (angle*Mathf.Deg2Rad)  * force;
		currentspeedY = Mathf.Cos (angle*Mathf.Deg2Rad)  * force;
		IsJump = false;
		RigidGround = 0;
		IsGrounded = false;

		IsMoveStoped = true;
		IsStartMove = true;
		startTime = Time.time;
	}



	//使平移趋于平稳
	private float MoveTowards(float a,float b,float c){//(a=当前速度，b=目标速度，c=加速度)
		// Snaps to b when a step would pass it: 5.95 toward 6 at rate 6 with a 0.02 s step reaches
		// 6.07, so 6 is returned.
		if (Mathf.Approximately (a, b)) {
			return a;
		}

		float scalar = Mathf.Sign (b - a);
		a += c * Time.fixedDeltaTime * scalar;
		return Mathf.Approximately (Mathf.Sign (b - a), scalar) ? a : b;
	}

	


}
