/*
 * Drives the player character on top of BaseHuman by turning joystick and aim-wheel input into
 * movement, aiming, melee and shooting, running a timed power gauge, and handling death and
 * respawn. Move and ChangeAngleForWheel only set flags and target speeds. FixedUpdate then acts on
 * IsFire and IsBeat once per physics step, clears them, advances the power gauge and calls Dead
 * when HP runs out. The gauge state in _lastTimePower, _endTimePower, _isUsePowerTime and
 * PowerPercent is shared by UpdatePowerTime, UsePowerTime, ResetPowerTime, SetCanUsePower and
 * SyncPowerTime. InitForMap restores weapons, HP, lives and gauge timings from MapData when a map
 * starts.
 */
using UnityEngine;
using System.Collections;
using Assets.Scripts.Game.Map;
using Assets.Scripts.MenuControl;

public class Player : BaseHuman
{
    //power
    public float TimeWaitPower = 7;
    /// <summary>
    /// Time.time from which the charging gauge counts; moving it earlier makes the gauge fuller.
    /// </summary>
    private float _lastTimePower;
    public float TimeUsePower = 7;
    private bool _isUsePowerTime;
    /// <summary>
    /// Time.time at which the active power period ends, set by UsePowerTime.
    /// </summary>
    private float _endTimePower;
    public float PowerPercent = 2; // 1~0 use time 2: can not use power

    public bool IsEndLife = false;

    public bool IsLockPowerTime = false;

    private AudioSource mAudioGun;

    void Start()
    {
        // Uses the second AudioSource on this object, so at least two must exist; its volume
        // follows the saved setting only when save data is loaded.
        mAudioGun = GetComponents<AudioSource>()[1];
        if (PlayerData.current != null)
        {
            mAudioGun.volume = PlayerData.current.AudioValue;
        }
    }

    public override void Awake()
    {
        base.Awake();

        TypeName = TypePlayer;
        IsAllowChangeUi = true;

        // Starts the gauge empty on spawn; InitForMap restarts it again for each map.
        StartCoroutine(ResetPowerTime());
    }

    public void InitForMap(MapData data)
    {
        IsEndLife = false;
        // Reset ends any active power use and restarts charging from the current time.
        Reset();
        // 枪
        CreateGun(data.Weaponid);

        //买了无限手枪
        if (PlayerData.current.BuyDefaultWeapon != -1)
        {
            // A bought default weapon takes priority over the map's weapon; -1 means none was
            // bought.
            SwapWeapon(PlayerData.current.BuyDefaultWeapon, -1, 1);
        }
        // 有武器
        else if ((data.IsSetWeapon && data.Weaponid > 0) || CurrentWeaponId == BaseHuman.HandWeaponId)
        {
            // The map weapon is also applied whenever the player currently holds only hands.
            SwapWeapon(data.Weaponid, data.WeaponBullet, data.WeaponBulletStack);
        }
        // 之前武器
        else
        {
            GunClass.InitWeapon();
        }

        if (data.IsSetWeapon == true && data.SecondWeaponId > 0)
        {
            SecondWeaponId = data.SecondWeaponId;
            secondBullet = data.SecondWeaponBullet;
            secondBulletStack = data.SecondWeaponBulletStack;
        }

        // Both slots are loaded so either weapon can be swapped in later.
        GameResource.LoadWeaponResource(CurrentWeaponId);
        GameResource.LoadWeaponResource(SecondWeaponId);

        //血
        if (data.Maxhp > 0)
        {
            MaxHp = data.Maxhp;

            SetHp(MaxHp);
        }

        // Lives are only raised to the map's value, never lowered: Life 1 with data.Life 3 becomes
        // 3, while Life 5 stays 5.
        Life = Life < data.Life ? data.Life : Life;

        // 减cd
        if (data.TimeUsePower > 0 && data.TimeWaitPower > 0)
        {
            // Both durations must be positive for either to be replaced.
            TimeUsePower = data.TimeUsePower;
            TimeWaitPower = data.TimeWaitPower;
        }

        SetWorldPosition(data.PlayerPos);
        UiUpdate.UpdateAll();

        StartCoroutine(ResetPowerTime());

    }

    protected override void FixedUpdate()
    {
        if (IsDead)
        {
            return;
        }

        if (IsPauseFixedUpdate)
        {
            return;
        }

        // Bullet Control 射击控制
        if (IsFire)
        {
            // IsFire and IsBeat are set by ChangeAngleForWheel and cleared below, so each aim
            // input gives at most one shot and one melee attempt per physics step.
            Shoot();
        }

        if (IsBeat)
        {
            BeatEnemy(1, currentAngle);
        }

        base.FixedUpdate();

        // Power Time
        UpdatePowerTime();

        IsFire = false;
        IsBeat = false;

        //血尽了
        if (HP <= 0f && IsDead == false)
        {
            // Checking IsDead keeps Dead from running again while the respawn coroutine is still
            // pending.
            Dead();

        }
    }

    protected override void Reset()
    {
        base.Reset();
        _isUsePowerTime = false;
        IsLockPowerTime = false;
        _lastTimePower = Time.time;
    }

    /// <summary>
    ///  死亡逻辑
    /// </summary>
    void Dead()
    {
        if (IsDead)
        {
            return;
        }
        // IsDead makes FixedUpdate return early and IsBlockDamage stops further hits until the
        // respawn coroutine finishes.
        IsDead = true;
        IsBlockDamage = true;

        mAnimator.SetTrigger(IsLastShootHead ? "ExplosionNode" : "explosion");

        if (Life == 0)
        {
            IsEndLife = true;
        }

        StartCoroutine(DeadForDouMu());
    }

    IEnumerator DeadForDouMu()
    {
        // Gives the death animation three seconds, then waits one more frame before deciding
        // between game over and respawn.
        yield return new WaitForSeconds(3);

        yield return null;

        IsDead = false;

        // No lives left means game over: every lock is set, and in the "Map" scene the game menu
        // is destroyed after the current frame ends.
        if (Life == 0)
        {

            IsEndLife = true;

            SetAllLock(true);

            switch (SceneLoadScript.mCurrentScene)
            {
                case "Map":
                    yield return new WaitForEndOfFrame();

                    GameMenu.DestoryInstance();
                    break;
            }

            yield break;

        }
        else if (Life > 0)
        {
            // Spends one life and empties the second slot back to hands.
            Life -= 1;

            SecondWeaponId = BaseHuman.HandWeaponId;
            secondBulletStack = 0;
            secondBullet = 0;

            if (PlayerData.current.BuyDefaultWeapon != -1)
            {
                // The player respawns with the bought default weapon if there is one, otherwise
                // with bare hands and no ammo.
                SwapWeapon(PlayerData.current.BuyDefaultWeapon, -1, -1);
            }
            else
            {
                SwapWeapon(BaseHuman.HandWeaponId, 0, 0);
            }

            SetSecondWeapon(BaseHuman.HandWeaponId);

            mAnimator.Play("spawn_resurrection", -1, 0);

            // Health is restored to full and the UI is refreshed.
            HP = MaxHp;

            UiUpdate.UpdateAll();
            if (IsHaveFlyBag)
            {
                RemoveFlyBag();
            }
            // Damage stays blocked for four more seconds after respawn.
            StartCoroutine(UnBlockDamage());
        }
    }

    IEnumerator UnBlockDamage()
    {
        yield return new WaitForSeconds(4f);// 复活后，需要 延时解除无敌状态
        IsBlockDamage = false;
    }

    /// <summary>
    /// 护盾的动画 无敌持续时间
    /// </summary>
    /// <param name="shielddelay"> 无敌时间</param>
    public void AddhieldEffect(float shielddelay)
    {
        // Spawns the shield particle effect and parents it to MEffects at a fixed local offset.
        var shield = Instantiate(GameResource.GetPrefabReource(7), new Vector3(0, -1, 0), Quaternion.Euler(0, 0, 0)) as GameObject;

        if (shield != null)
        {
            var ps = shield.GetComponent<ParticleSystem>();
            ps.Play();
            shield.transform.parent = MEffects;
            shield.transform.localPosition = new Vector3(-0.2f, -1.2f, 0f);
            
        }

        // After shielddelay seconds the effect is destroyed and IsBlockDamage is cleared.
        StartCoroutine(DestoryEffect(shield, shielddelay));
    }

    /// <summary>
    /// 销毁护盾的动画函数
    /// </summary>
    IEnumerator DestoryEffect(GameObject p, float time)
    {

        yield return new WaitForSeconds(time);

        Destroy(p);
        IsBlockDamage = false;
    }

    /// <summary>
    /// 重置射击条
    /// </summary>
    public IEnumerator ResetPowerTime()
    {
        // Empties the gauge and restarts charging from now; one second later any active power use
        // ends and the UI is flagged for redraw.
        _lastTimePower = Time.time;
        PowerPercent = 0;

        yield return new WaitForSeconds(1f);

        _isUsePowerTime = false;
        UiUpdate.IsTimeUpdate = true;
    }

    /// <summary>
    /// 更新射击条
    /// </summary>
    private void UpdatePowerTime()
    {
        if (IsLockPowerTime)
        {
            return;
        }

        if (_isUsePowerTime)
        {
            // While power is in use the gauge drains as the remaining time divided by
            // TimeUsePower, so 3.5 s left of 7 gives 0.5. Once the time runs out the value stops
            // changing until ResetPowerTime clears the flag.
            var residueTime = _endTimePower - Time.time;
            if (residueTime >= 0)
            {
                PowerPercent = residueTime / TimeUsePower;
                UiUpdate.IsTimeUpdate = true;
            }
        }
        else
        {
            var distance = Time.time - _lastTimePower;
            // The check uses the previous value, so the gauge may pass 1 once and then freeze.
            // With TimeWaitPower 7, a reading at 7.1 s gives about 1.014 and later frames leave it
            // there.
            if (PowerPercent > 1f)
            {
                return;
            }

            PowerPercent = distance / TimeWaitPower;
            UiUpdate.IsTimeUpdate = true;
        }
    }

    /// <summary>
    ///   立刻使用
    /// </summary>
    public void SetCanUsePower()
    {
        // Moves the charging start back one full wait, so the next update gives a gauge of at
        // least 1.
        _lastTimePower = Time.time - TimeWaitPower;
    }

    /// <summary>
    ///   使用射击条
    /// </summary>
    /// <param name="time">时间</param>
    public void UsePowerTime(float time)
    {
        _endTimePower = Time.time + time;
        _isUsePowerTime = true;
    }

    public void SyncPowerTime(float distancetime)
    {
        // Shifts the charging start by the given seconds; a positive value delays a full gauge.
        _lastTimePower += distancetime;
    }

    public void SetPauseLock(bool value)
    {
        IsLockAngle = value;
        IsLockMove = value;

        IsLockShoot = value;

        // Setting IsDead also makes FixedUpdate skip shooting, melee, gauge updates and the death
        // check.
        IsDead = value;
        IsLockJump = value;
        IsBlockDamage = value;

        IsLockPowerTime = value;

        IsPauseFixedUpdate = value;


    }

    public void SetAllLock(bool value)
    {
        IsPauseFixedUpdate = value;// Attention：先设置锁，再播放动画

        IsLockAngle = value;
        IsLockMove = value;

        IsLockShoot = value;

        IsDead = value;
        // Unlike SetPauseLock, this also sets IsEndLife.
        IsEndLife = value;
        IsLockJump = value;
        IsBlockDamage = value;

        IsLockPowerTime = value;
      

    }

    /// <summary>
    /// Leaves IsDead and damage blocking unchanged, so the player can still be hurt while movement
    /// is locked.
    /// </summary>
    public void SetMoveLock(bool value)
    {
        IsLockAngle = value;
        IsLockShoot = value;
        IsLockPowerTime = value;

        IsPauseFixedUpdate = value;
        IsLockMove = value;

        IsLockJump = value;
    }

    public void Move(Vector2 moveVec)
    {
        IsJoyStickMoveDown = true;
        // A strong upward push does one of three things: it toggles the fly bag on, climbs while
        // flying, or starts a jump only when grounded, not already jumping and with vertical speed
        // near zero.
        if (moveVec.y > 0.8)
        {
            if (IsLockJump)
            {
                return;
            }

            if (IsHaveFlyBag && !IsFly)
            {
                FlyOrDownFly();
                return;
            }

            if (IsFly)
            {
                targetspeedY = MaxSpeed;
            }
            else if (IsGrounded && !IsJump && Mathf.Approximately(currentspeedY, 0))
            {
                IsJoyStickMoveDown = false;
                timeForMoveY = 0.5f;
                IsJump = true;
                IsGrounded = false;
            }
        }
        else if(moveVec.y < -0.5f )
        {
            // Pushing down while airborne drives downward at full speed; on the ground it clears
            // IsGrounded so the player can drop.
            if (!IsGrounded)
            {
                targetspeedY = -MaxSpeed;
            }
            else
            {
                IsGrounded = false;
            }
        }

        // During a jump without flying, horizontal input is ignored.
        if (IsJump && !IsFly)
        {
            IsJoyStickMoveDown = false;
            return;
        }

        // An x of exactly zero leaves targetspeedX unchanged.
        if (moveVec.x > 0)
        {
            targetspeedX = MaxSpeed;
            mAnimator.SetTrigger("run");
            if (facingRight == false)
            {
                Flip();
            }
        }
        else if (moveVec.x < 0)
        {
            targetspeedX = -MaxSpeed;
            mAnimator.SetTrigger("run");
            if (facingRight == true)
            {
                Flip();
            }
        }
    }

    public void ChangeAngleForWheel(float angle, float xDistance, float yDistance)
    {
        if (MWeapon == null || GunClass == null)
        {
            return;
        }

        if (IsLockAngle)
        {
            return;
        }

        // Mirrors the input when facing left so the angle stays relative to the facing direction.
        if (facingRight == false)
        {
            angle = -angle;
            xDistance = -xDistance;
        }

        // Maps the wheel angle onto the gun angle, where 90 gives 0, 0 gives 90 and 270 gives 180.
        angle = (angle - 90) * Mathf.Sign(angle - 180);
        
        // Holding the aim within 4 degrees of the previous angle fires; a larger change triggers a
        // melee attack instead.
        if( Mathf.Abs( currentAngle - angle ) < 4.0 )
        {
            IsFire = true;
        }
        else
        {
            IsBeat = true;
        }
        currentAngle = angle;

        // Rotates by the difference so the weapon's z rotation ends at the new angle.
        var angleChange = angle - MWeapon.transform.rotation.eulerAngles.z;

        MWeapon.transform.Rotate(0, 0, angleChange, Space.Self);

        var vecCenty = new Vector2(0f,0f);

        var x = GunCenterPoint.x  +  xDistance  / 2  + Mathf.Cos(angle * Mathf.Deg2Rad) * minAngleRadius;

        // When aiming beyond 200 or below -45 degrees, the vertical offset is halved.
        if ((angle > 200 || angle < (-45))) //下面攻击。间距肯定大了
        {
            yDistance = yDistance/2; 
        }

        vecCenty.x = x;
        var y = GunCenterPoint.y + yDistance + Mathf.Sin(angle * Mathf.Deg2Rad) * minAngleRadius;
        vecCenty.y = y;
        MWeapon.transform.localPosition = new Vector3(vecCenty.x, vecCenty.y);

        // The computed position is kept as the origin for shots.
        tempGunShootPoint = vecCenty;
    }
 
    /// <summary>
    /// 人本身的发射子弹控制
    /// </summary>
    public void Shoot()
    {
        if (IsLockShoot)
        {
            return;
        }

        if (GunClass == null || GunClass.WeaponInfo == null)
        {
            GameDebug.LogError("没有武器使用", 0);
            return;
        }
        else
        {
            if (GunClass.WeaponInfo.IsGun != true)
            {
                return;
            }
        }


        // Rate-limits shots by shootSpawnTime. While power is in use, weapons faster than 0.3 s
        // get 0.2 s added, so a 0.1 s interval becomes 0.3 s.
        if (Time.time < timeToSpawnShoot)
        {
            return;
        }
        timeToSpawnShoot = Time.time + shootSpawnTime;

        if (_isUsePowerTime && shootSpawnTime < 0.3f)
        {
            timeToSpawnShoot += 0.2f;
        }
        
        // With both the magazine and the reserve empty, an empty-click sound plays and the weapon
        // is dropped.
        if (GunClass.cBullet == 0 && GunClass.cBulletStack == 0)
        {
            if (mAudioGun != null)
            {
                mAudioGun.clip = GameResource.GetAudioClip(GameResource.MAudioClipType.Weapon,
                    GameResource.AudioGunEmpty);
                mAudioGun.Play();
            }

            DropWeapon(true);
            return;
        }

        // When no bullet can be taken, the gun reloads instead of firing this step.
        if (RemoveBullet() == false)
        {
            ReloadGun();
            return;
        }

        var angle = currentAngle;
        if (facingRight == false)
        {
            // Mirrors the angle for a left-facing shot.
            angle = 180 - angle;
        }

        switch (GunClass.WeaponInfo.OneShotNumBullet)
        {
            case 1:
                shootAngle(angle, true);
                ThrowBulletShell();
                break;
            case 2:
                shootAngle(angle + Random.Range(0f, GunClass.WeaponInfo.AngleChange), true);
                ThrowBulletShell();
                break;
            default:
                {
                    var oneNum = GunClass.WeaponInfo.OneShotNumBullet;
                    for (var i = 0; i < oneNum; i++)
                    {
                        // Spreads the pellets around the aim using integer division. With 5
                        // pellets the offsets are -2 to 2, each scaled by 0.8 to 1 degree; with 4
                        // pellets they are -2 to 1.
                        var newAngle = angle + ((i - oneNum / 2) * UnityEngine.Random.Range(0.8f, 1f));
                        shootAngle(newAngle, oneNum == 1);
                    }

                    ThrowBulletShell();
                }
                break;
        }
    }

    protected override void OnReloadWeapon()
    {
        base.OnReloadWeapon();

        if (mAudioGun != null)
        {
            // Plays the reload sound after the base reload handling.
            mAudioGun.clip = GameResource.GetAudioClip(GameResource.MAudioClipType.Weapon, GameResource.AudioGunReload);
            mAudioGun.Play();
        }
    }

    /// <summary>
    /// 交换武器
    /// </summary>
    protected override void OnSwapWeapon()
    {
        base.OnReloadWeapon();
        
        if (mAudioGun != null)
        {
            mAudioGun.clip = GameResource.GetAudioClip(GameResource.MAudioClipType.Weapon, GameResource.AudioGunSwap);
            mAudioGun.Play();
        }
    }
}
