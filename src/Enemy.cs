/*
 * Runs an AI-controlled BaseHuman. InitEnemy sets the skin, weapon, health, speed and aim from a
 * BotInfo and picks a BaseAi by its AI type. FixedUpdate then calls that AI's OnUpdate whenever
 * its next execution time has passed. The AI uses the public helpers here to turn, move, aim,
 * shoot, strike up close or blow itself up, and it can schedule callbacks through CallFunc. Death
 * and BomExplosion both mark the enemy dead and stop the AI. SlowTime saves the movement values,
 * and EndSLowTime restores them; while slowed, AI ticks are delayed.
 */
using UnityEngine;
using Assets.Scripts;
using System.Collections;
using Assets.Scripts.Game.Map;
using Assets.Scripts.Game.AI;
using EnemyBehaviors;

public class Enemy : BaseHuman
{
	public int GIndex = 0;

	/// <summary>
	/// Set by InitEnemy. While it is null, FixedUpdate runs only the base update and the death
	/// check.
	/// </summary>
	BaseAi mAi;

	/// <summary>
	/// The number of degrees ChangeAngleStep turns the aim on each call.
	/// </summary>
	public float speedAngle = 5;

	public override void Awake()
	{

		base.Awake();
		TypeName = StringTable.cy(9260);

	}

	/// <summary>
	/// Saved by SlowTime and written back by EndSLowTime.
	/// </summary>
	float mOldAccerator;
	float mOldMaxSpeed;

	bool mIsSlowTime;

	protected override void FixedUpdate()
	{
		if (IsPauseFixedUpdate)
			return;
		base.FixedUpdate();

		// HAndle if Hp <0 when timescale =0 => takedamge cannot handle
		if (HP <= 0 && !IsDead)
		{
			Death();
			return;
		}

		if (IsDead)
			return;

		if (mAi == null)
		{
			return;
		}
		if (Time.time < mAi.NextTimeExcute)
		{
			return;
		}

		// For example, with NextTimeExcute at 10, a slowed enemy's AI waits until time 12.
		if (mIsSlowTime)
		{
			if (Time.time < mAi.NextTimeExcute + 2)
			{
				return;
			}
		}

		mAi.OnUpdate();

	}

	public void InitEnemy(BotInfo info, GameManager manager)
	{
		// Reset runs first so that state left from earlier use is cleared before the bot's values
		// are applied.
		Reset();
		SetSkin(info.Skin);
		ChangeDir(info.Dir);
		
		CreateGun(info.Weaponid);

		SwapWeapon(info.Weaponid, info.Bullet, info.Bulletstack);
		
		MaxHp = info.Blood;
		SetHp(MaxHp);

		// Both acceleration and top speed take the bot's Speed value.
		Accletor = info.Speed;
		MaxSpeed = info.Speed;

		ChangeAngle(info.DefaultAngle);

		mAi = null;

		// Aitype values 0 to 5 each pick a specific AI, and any other value falls back to
		// PassiveAi. Every branch calls InitAi right after it constructs the AI.
		switch (info.Aitype)
		{
			case 0:
				mAi = new NormalAi(info, this, manager);
				mAi.InitAi();
				break;
			case 1:
				mAi = new FlyNormalAi(info, this, manager);
				mAi.InitAi();
				break;
			case 2:
				mAi = new TurretAi(info, this, manager);
				mAi.InitAi();
				break;

			case 3:
				mAi = new BomberAi(info, this, manager);
				mAi.InitAi();
				break;
			case 4:
				mAi = new HoverAi(info, this, manager);
				mAi.InitAi();
				break;
			case 5:
				mAi = new BossAi(info, this, manager);
				mAi.InitAi();
				break;


			default:
				mAi = new PassiveAi(info, this, manager);
				mAi.InitAi();
				break;
		}

		SetWorldPosition(info.Position);
	}

	public void BeatPlayer(float xdistance, float angle)
	{
		mAnimator.SetTrigger(StringTable.cy(9564));

		// Reloading, aiming and shooting stay locked until ReloadBeat releases them.
		IsReload = true;

		IsLockAngle = true;

		IsLockShoot = true;

		StartCoroutine(ReloadBeat(xdistance, angle));
	}

	IEnumerator ReloadBeat(float x, float angle)
	{
		// The strike lands half a second after the animation starts, and then waits for the shot
		// cooldown to end.
		yield return new WaitForSeconds(0.5f);

		while (Time.time < timeToSpawnShoot)
		{
			yield return null;
		}
		// For example, a shootSpawnTime of 0.5 sets the next cooldown to 4 seconds.
		timeToSpawnShoot = Time.time + (2 / shootSpawnTime);

		IsReload = false;

		IsLockAngle = false;
		IsLockShoot = false;

		// The reach x is given for facing right, so it is mirrored when the enemy faces left.
		if (!facingRight)
		{
			x = -x;
		}

		float mX = x;
		float mY = 1;



		// Melee weapons reach BeatDistance farther. When the angle is between 75 and 105, the box
		// also grows by BeatDistance in y.
		if (!GunClass.WeaponInfo.IsGun)
		{
			mX = Mathf.Sign(x) * GunClass.WeaponInfo.BeatDistance + x;

			if (angle > 75 && angle < 105)
			{
				mY = 1f + GunClass.WeaponInfo.BeatDistance;
			}
		}

		// The hit box runs from offset (0, -1) to (mX, mY), measured from the body centre. For
		// example, x = 1.5 with a gun gives a corner at (1.5, 1).
		Vector3 downRight = bodyCenterPoint.position + new Vector3(mX, mY);
		Vector3 topLeft = bodyCenterPoint.position + new Vector3(0, -1);

		if (Vector3.Distance(downRight, topLeft) < 1f)
		{
			yield return null;
		}


		Collider2D[] targets = Physics2D.OverlapAreaAll(downRight, topLeft, GameManager.PlayerLayer);

		foreach (Collider2D item in targets)
		{

			// Only circle colliders count, so a body is hit once for each CircleCollider2D it has.
			if (item is CircleCollider2D)
			{
				float tmp = item.transform.position.x - transform.position.x;

				// The push points away from the enemy and scales with 2 minus the horizontal
				// distance. At 0.5 units it is 1.5 × beatForce.
				float xForce = Mathf.Sign(tmp) * beatForce * (2 - Mathf.Abs(tmp));

				BaseHuman bHuman = item.GetComponent<BaseHuman>();

				// For example, Damage 10 at 0.5 on either side gives 15; a gun halves this to 7.5.
				float damager = GunClass.WeaponInfo.Damage * Mathf.Abs(2 - Mathf.Abs(tmp));

				if (GunClass.WeaponInfo.IsGun)
				{
					damager = damager / 2;
				}

				bHuman.TakeBeatDamage(damager, xForce, beatYForce, new Vector3(0, 0), true);

				if (MshootAudioSource != null)
				{
					MshootAudioSource.Play();
				}
			}
		}
	}

	public void BomExplosion(GameObject eff, Vector3 pos)
	{

		bool isBeatten = false;
		// Players are searched in a 3-by-1 box around pos, and other enemies in a 2-by-1 box.
		Collider2D[] targets = Physics2D.OverlapAreaAll(new Vector2(pos.x - 1.5f, pos.y - 0.5f), new Vector2(pos.x + 1.5f, pos.y + 0.5f), GameManager.PlayerLayer);

		Collider2D[] enemyTargets = Physics2D.OverlapAreaAll(new Vector2(pos.x - 1, pos.y - 0.5f), new Vector2(pos.x + 1, pos.y + 0.5f), GameManager.EnemyLayer);

		foreach (Collider2D item in targets)
		{
			isBeatten = true;
			Player pl = item.gameObject.GetComponent<Player>();
			if (pl != null)
			{
				float tmp = pl.transform.position.x - pos.x;

				// For example, a player 1 unit away is pushed with 8 × beatForce.
				float xForce = Mathf.Sign(tmp) * beatForce * (9 - Mathf.Abs(tmp));

				// For example, a player 1 unit from the blast takes 300 × 1 = 300.
				float damage = 300 * (2 - Mathf.Abs(pos.x - pl.transform.position.x));

				pl.TakeBeatDamage(damage, xForce, 5f, pos);
			}
			// The break ends the loop after the first player collider, so at most one player takes
			// damage.
			break;
		}

		foreach (Collider2D item in enemyTargets)
		{
			isBeatten = true;
			BaseHuman bHuman = item.GetComponent<BaseHuman>();

			if (bHuman != null)
			{
				float tmp = bHuman.transform.position.x - pos.x;

				float xForce = Mathf.Sign(tmp) * beatForce * (2 - Mathf.Abs(tmp));

				// For example, an enemy 0.5 units away takes 100 × 1.5 = 150.
				float damage = 100 * (2 - Mathf.Abs(pos.x - bHuman.transform.position.x));

				bHuman.TakeBeatDamage(damage, xForce, 5f, pos);
			}
		}

		GameObject cloneBom = Instantiate(eff) as GameObject;

		if (cloneBom != null)
		{

			cloneBom.transform.position = new Vector3(pos.x, pos.y - 1.7f, 0);

			Animator animator = cloneBom.GetComponent<Animator>();
			// Which trigger is set depends on whether either box found any collider.
			animator.SetTrigger(isBeatten ? StringTable.cy(9573) : StringTable.cy(9582));

		}

		// IsDead is set here, so any later call to Death returns at once, with no weapon drop and
		// no death animation.
		SetHp(-1);

		IsDead = true;

		StopAIExcute();
	}

	public void Shoot()
	{
		// Logs an error and fires nothing if there is no weapon data.
		if (GunClass == null || GunClass.WeaponInfo == null)
		{
			GameDebug.LogError(StringTable.cy(9593));
			return;
		}

		if (!GunClass.WeaponInfo.IsGun)
			return;

		if (GunClass.cBullet <= 0)
			return;

		if (Time.time < timeToSpawnShoot)
			return;

		// The bullet and the cooldown are spent before the switch, so an OneShotNumBullet other
		// than 1, 2 or 5 uses a bullet without firing.
		GunClass.cBullet--;

		timeToSpawnShoot = Time.time + shootSpawnTime;

		float angle = currentAngle;
		// Turns the facing-relative aim into a world angle for a left-facing enemy.
		if (!facingRight)
		{
			angle = 180 - angle;
		}

		switch (GunClass.WeaponInfo.OneShotNumBullet)
		{
			case 1:
				shootAngle(angle);
				ThrowBulletShell();
				break;
			case 2:
				// Fires one bullet, turned by a random 0 to AngleChange degrees.
				shootAngle(angle + UnityEngine.Random.Range(0, GunClass.WeaponInfo.AngleChange));
				ThrowBulletShell();
				break;
			case 5:
				int n = GunClass.WeaponInfo.OneShotNumBullet;

				for (int i = 0; i < n; i++)
				{
					// Offsets are (i - 2) times a random 0.8 to 1, which gives a fan of about -2
					// to +2 degrees around the aim.
					float newAngle = angle + (i - n / 2) * UnityEngine.Random.Range(0.8f, 1);
					shootAngle(newAngle);
				}
				ThrowBulletShell();
				break;
		}
	}

	public void ShooMulti(int numShoot, float time)
	{
		// InvokeRepeating takes the first delay and then the repeat interval, so numShoot is the
		// number of seconds before the first call.
		InvokeRepeating(StringTable.cy(9620), numShoot, time);
	}

	public void SetChatBoxPosition(GameObject chatbox)
	{
		Vector3 pos = transform.position;
		// For example, facing right at (3, -1) gives (3.2, -1.4), which the clamp then moves to
		// (3.2, -2).
		float xDelta = facingRight ? 0.2f : -1.6f;
		Vector3 newPos = pos + new Vector3(xDelta, -0.4f, 0);
		if (newPos.y > -2)
		{
			newPos.y = -2;
		}
		chatbox.transform.position = newPos;
	}

	public void ChangeDirectionToPosition(Vector3 pos)
	{
		// When the x values are equal, the enemy ends up facing right.
		if (transform.position.x > pos.x)
		{
			if (facingRight)
			{
				Flip();
			}
			return;

		}
		if (!facingRight)
		{
			Flip();
		}
	}

	public void MoveToPosWithDis(Vector3 pos, float dis = 3f)
	{
		// Does nothing while already moving, when within dis + 0.1 of the target, or when standing
		// outside x from -0.1 to 8.1.
		if (IsMoveHorizontal)
			return;
		if (Mathf.Abs(transform.position.x - pos.x) < dis + 0.1f)
		{
			return;
		}

		if (transform.position.x < -0.1f || transform.position.x > 8.1f)
		{
			return;
		}

		// The enemy stops dis units short on its own side. For example, at x = 1 with a target at
		// 6 and dis = 3, it moves to x = 3.
		float offXDelta = (pos.x > transform.position.x) ? -dis : dis;
		MoveToPos(new Vector3(pos.x + offXDelta, transform.position.y, transform.position.z));
	}

	public void ChangeAngleStepForPosition(Vector3 position)
	{
		float dataX = position.x - transform.position.x;
		if (!facingRight)
		{
			dataX = -dataX;
		}
		float dataY = position.y - transform.position.y;

		//tinh góc tính từ hướng nhìn của player 90 độ
		float angle = Mathf.Atan2(dataY, dataX) * Mathf.Rad2Deg;

		// For example, a target straight above gives 90 degrees, and a target straight ahead gives
		// 0.
		ChangeAngle(angle);
	}

	public void ChangeAngleStep(float angle)
	{
		// No turn is made when the aim is already within one step of the target angle.
		if (Mathf.Abs(currentAngle - angle) > speedAngle)
		{

		}
		else
		{
			return;
		}

		// For example, at 30 with a target of 23 and a step of 5, the result is 2, which is below
		// 3, so the aim stays put. At 20 with a target of 0, the aim moves to 15.
		if (Mathf.Abs(currentAngle - angle - speedAngle) < 3)
		{
			return;
		}


		float tmpAngle = currentAngle;

		// Each call moves currentAngle one speedAngle step toward angle.
		if (currentAngle > angle)
		{
			tmpAngle -= 1 * speedAngle;
		}
		else
		{
			tmpAngle += 1 * speedAngle;
		}



		ChangeAngle(tmpAngle);
	}

	public void Death()
	{
		if (IsDead)
		{
			return;
		}
		IsDead = true;

		DropWeapon(false);

		Collider2D[] colliders = GetComponentsInChildren<Collider2D>();

		for (int i = 0; i < colliders.Length; i++)
		{
			// The colliders become solid so that the body collides physically after death.
			colliders[i].isTrigger = false;
		}

		// The death animation depends on whether the last hit was a head shot.
		mAnimator.SetTrigger(IsLastShootHead ? StringTable.cy(9428) : StringTable.cy(9445));

		OnEDeath();

		// The AI is stopped one second later.
		StartCoroutine(DestroyMeDelay());
	}


	public void SlowTime(float slowSpeed)
	{
		// Repeat calls are ignored so that the saved values are not overwritten with the slowed
		// ones.
		if (mIsSlowTime)
		{
			return;
		}

		mOldAccerator = Accletor;
		mOldMaxSpeed = MaxSpeed;
		this.mIsSlowTime = true;

		this.Accletor = slowSpeed;
		this.MaxSpeed = 1f;

		mAnimator.speed = 0.05f;
	}

	public void EndSLowTime()
	{


		// Restores whatever SlowTime last saved, whether or not a slowdown is active.
		this.Accletor = this.mOldAccerator;
		this.MaxSpeed = this.mOldMaxSpeed;

		this.mIsSlowTime = false;
		mAnimator.speed = 1f;
	}

	protected override void Reset()
	{

		// The sort order is reset before the base Reset runs.
		GetComponent<SkinController>().ResetSortOrder(sortOrder);

		base.Reset();

		mIsSlowTime = false;
	}

	private void StopAIExcute()
	{
		iTween[] tweens = GetComponents<iTween>();
		// iTween.Stop is called only when iTween components are present.
		if (tweens.Length > 0)
		{
			iTween.Stop(this.gameObject);
		}
		if (mAi != null)
		{
			mAi.OnDeadth();
		}
	}

	IEnumerator DestroyMeDelay()
	{
		yield return new WaitForSeconds(1f);

		StopAIExcute();
	}

	public delegate void CallBackFunc();

	public void CallFunc(CallBackFunc funcCall, float secondWaitCall)
	{
		// The coroutine belongs to this MonoBehaviour, so the callback never runs if the object is
		// destroyed or deactivated before the delay ends.
		StartCoroutine(AiExcuteYield(funcCall, secondWaitCall));
	}

	IEnumerator AiExcuteYield(CallBackFunc func, float timeWait)
	{
		yield return new WaitForSeconds(timeWait);

		func();
	}
}

public class EnemyFactory
{
}
