/*
 * Drives a 2D side-view character that both players and enemies share. It covers kinematic
 * movement, weapons, damage, blood effects and a jetpack-style fly bag. FixedUpdate turns the
 * per-axis time budgets set by MoveToPos, Jump, Velocity and AddForce into target speeds, eases
 * the current speeds toward them with Approach, then translates the transform after ground and
 * wall probes. Weapon methods keep the Weapon component (GunClass) and the held and stored weapon
 * ids and ammo counts consistent, locking aim and shooting while timed tweens and coroutines run.
 * State changes set UiUpdate flags and raise the Living events so subclasses and listeners can
 * react.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BaseHuman : MonoBehaviour {
    /// <summary>
    /// Weapon id treated as the empty-handed state: both weapon slots start with it, GetItem only
    /// picks up while holding it, and DropWeapon always ends by swapping to it.
    /// </summary>
    public const int HandWeaponId = 66;

    /// <summary>
    /// Upper bound on children under MEffects; SpawnBloodEffect stops adding blood sprites once it
    /// is reached.
    /// </summary>
    private const int MaxEffectChildCount = 10;
    protected const int shootEffectSpwanRate = 2;

    /// <summary>
    /// Bit mask built from the ground layer index, because Physics2D.OverlapPoint takes a layer
    /// mask rather than a layer number.
    /// </summary>
    private static readonly int GroundLayerMask = 1 << GameManager.GroundLayer;

    [HideInInspector]
    public const string TypePlayer = "Player";

    [HideInInspector]
    public const string TypeEnemy = "Enemy";

    public float beatForce = 2;
    public float beatYForce = 4;
    public float jumpForce = 1000;
    public float moveForce = 5;
    public float MaxSpeed = 3;
    [HideInInspector]
    public bool facingRight = true;

    protected bool isDoubleJump;

    public GameObject MWeapon;
    public Transform MEffects;
    public GameObject MReloadBar;
    protected Transform groundCheckPoint;
    protected Transform frontCheckPoint;
    protected Transform bodyCenterPoint;
    public Transform shootpoint;

    [HideInInspector]
    public Weapon GunClass;

    public float minAngleRadius = 0.1f;
    public float currentAngle;
    private float nextBloodTime;
    protected float timeToSpawnShootEffect;
    protected float timeToSpawnShoot;
    /// <summary>
    /// Cooldown in seconds between melee or gun hits in BeatEnemy; UpdateWeaponInfo overwrites it
    /// with the weapon's TimeShootLimit.
    /// </summary>
    protected float shootSpawnTime = 10;
    protected Vector3 tempGunShootPoint;

    public bool IsGroundTop;
    public bool IsGrounded;
    public bool IsFire;
    public bool IsBeat;
    public bool IsPauseFixedUpdate;
    public bool IsSpecial;
    public bool IsDead;
    public bool IsLockAngle;
    public bool IsLockMove;
    public bool IsLockShoot;
    public bool IsReload;
    public bool IsLockJump;
    public bool IsBlockDamage;
    public bool IsFly;
    public bool IsHaveFlyBag;
    /// <summary>
    /// Animator of the spawned fly bag; it stays null until GetFlyBag succeeds, so every use checks
    /// for null.
    /// </summary>
    private Animator flyBagAnimator;
    public bool IsLastShootHead;
    protected bool IsAllowChangeUi;

    public string TypeName;
    public float MaxHp;
    public float HP = 100;

    /// <summary>
    /// Dirty flags for the HP, heart and bullet displays; mutators set them and leave the redraw to
    /// the UI side.
    /// </summary>
    public HeartBarUiUpdate UiUpdate = new HeartBarUiUpdate();

    public int Life;
    public int MaxLife = 5;

    public Vector3 GunCenterPoint;
    protected Animator mAnimator;

    public int SecondWeaponId;
    public int CurrentWeaponId;
    /// <summary>
    /// Magazine and reserve counts belonging to the weapon in SecondWeaponId, swapped with
    /// GunClass's counts in SwapBackRoutine.
    /// </summary>
    protected int secondBullet;
    protected int secondBulletStack;

    private SkinController skinController;
    protected AudioSource MshootAudioSource;
    protected object _lock = new object();
    /// <summary>
    /// Indices passed to GameResource.GetGameBlooodSprite; one entry is picked at random per blood
    /// splash, from the head table or the normal table.
    /// </summary>
    private readonly int[] normalBloodSteps = new int[]{2, 3, 4, 5, 6, 8, 9, 10};
    private readonly int[] headBloodSteps = new int[]{0, 1, 4, 5, 12, 13, 14};
    /// <summary>
    /// Events are copied to a local before the null check in the On* raisers, so an unsubscribe
    /// between check and call cannot cause a null invoke.
    /// </summary>
    public delegate void LivingEventHande(object sender, EventArgs e);
    public delegate void LivingTargetEventHande(object sender, LivingEventArgs e);

    public event LivingEventHande DeathEvent;

    public event LivingEventHande TakeDamageShootEvent;

    public event LivingEventHande ShootEvent;

    public event LivingTargetEventHande BeatEvent;

    public event LivingEventHande SwapWeaponEvent;

    public event LivingEventHande ReloadWeaponEvent;

    /// <summary>
    /// Running counters: shootAngle adds one per shot and Reset zeroes both.
    /// </summary>
    public float ReNumShoot;
    public float ReNumTakeDamage;

    public bool IsMoveLeft;
    public bool IsMoveRight;
    protected int sortOrder;

    /// <summary>
    /// Current and target speeds in world units per second, eased toward each other in FixedUpdate
    /// by Approach.
    /// </summary>
    public float currentspeedX;
    public float currentspeedY;
    protected float targetspeedX;
    protected float targetspeedY;

    public float gravity = 25;
    /// <summary>
    /// Acceleration in units per second squared used by Approach; with the default 30 and a fixed
    /// step of 0.02 the speed changes by 0.6 per tick.
    /// </summary>
    public float Accletor = 30;
    /// <summary>
    /// Both the rate at which the move budgets drain (per second) and the multiplier MoveToPos
    /// applies when filling them.
    /// </summary>
    private float moveTimeScale = 1;

    public bool IsFrontCheck;
    /// <summary>
    /// Remaining seconds of horizontal motion at MaxSpeed; its sign gives the direction and
    /// FixedUpdate drains it toward zero.
    /// </summary>
    private float timeForMoveX;

    public float flyDistance = 10;

    /// <summary>
    /// Vertical counterpart of timeForMoveX: while non-zero it targets MaxSpeed up or down, and at
    /// zero gravity takes over.
    /// </summary>
    public float timeForMoveY;

    public bool IsJump;
    public bool IsJoyStickMoveDown;

    /// <summary>
    /// Looks up the child transforms by name, so the prefab must contain GroundCheckPoint,
    /// FrontCheckPoint, BodyCenterPoint and InHand/Effect, or FixedUpdate and the effect code will
    /// fail. The MEffects lookup replaces any inspector value.
    /// </summary>
    public virtual void Awake() {
        groundCheckPoint = base.transform.Find("GroundCheckPoint");
        frontCheckPoint = base.transform.Find("FrontCheckPoint");
        skinController = GetComponent<SkinController>();
        MEffects = this.transform.Find("InHand/Effect");
        bodyCenterPoint = base.transform.Find("BodyCenterPoint");
        mAnimator = base.GetComponent<Animator>();
        SecondWeaponId = BaseHuman.HandWeaponId;
        CurrentWeaponId = BaseHuman.HandWeaponId;
        MshootAudioSource = base.GetComponent<AudioSource>();
        if (Assets.Scripts.MenuControl.PlayerData.current != null) {
            MshootAudioSource.volume = Assets.Scripts.MenuControl.PlayerData.current.AudioValue;
        }
    }

    /// <summary>
    /// Melee or point-blank hit: a linecast from a point one unit below the body centre to the
    /// shoot point collects the targets. Nothing happens when the two points are under one unit
    /// apart or under 0.3 apart horizontally.
    /// </summary>
    public void BeatEnemy(float xdistance, float angle) {
        Vector3 shootPosition = shootpoint.position;
        Vector3 bodyPosition = bodyCenterPoint.position + new Vector3(0, -1, 0);
        if (Vector2.Distance(bodyPosition, shootPosition) < 1f || Mathf.Abs(bodyPosition.x - shootPosition.x) < 0.3f)
            return;
        RaycastHit2D[] hits = Physics2D.LinecastAll(bodyPosition, shootPosition, GameManager.EnemyLayer);
        if (hits != null && hits.Length > 0) {
            // The cooldown is checked only after something was hit, so misses do not consume it.
            if (Time.time < this.timeToSpawnShoot)
                return;
            this.timeToSpawnShoot = Time.time + this.shootSpawnTime;
            foreach (RaycastHit2D hit in hits) {
                // Damage and force scale with the horizontal offset, for example an offset of 0.5
                // gives damage times 1.0 and force times 1.5, pushing away from the attacker by
                // the sign of the offset.
                float offsetX = hit.transform.position.x - base.transform.position.x;
                float force = Mathf.Sign(offsetX) * this.GunClass.WeaponInfo.Force * Mathf.Abs(2f - offsetX);
                BaseHuman human = hit.collider.GetComponent<BaseHuman>();
                // A hit without a BaseHuman stops processing of all remaining hits.
                if (human == null)
                    break;
                float damage = this.GunClass.WeaponInfo.Damage * Mathf.Abs(1.5f - offsetX);
                // Guns used as clubs deal half damage and half force and stop after the first
                // target; melee weapons go on through every hit.
                if (this.GunClass.WeaponInfo.IsGun) {
                    damage /= 2f;
                    force /= 2f;
                }
                human.TakeBeatDamage(damage, force, this.beatYForce, new Vector3(0.0f, 0.0f), true);
                if (this.MshootAudioSource != null && !this.GunClass.WeaponInfo.IsGun)
                    this.MshootAudioSource.Play();
                this.OnBeat(human);
                // Each extra target lengthens the cooldown, so with shootSpawnTime 10 hitting
                // three targets blocks the next beat for 40 seconds.
                this.timeToSpawnShoot += this.shootSpawnTime;
                if (this.GunClass.WeaponInfo.IsGun)
                    break;
            }
        }
    }

    /// <summary>
    /// Places the weapon on an offset from the weapon's centre values by the cosine and sine of
    /// currentAngle. For example, angle 0 with radius 0.1 gives an x offset of 0.05 and y offset of
    /// 0. The result is cached in tempGunShootPoint.
    /// </summary>
    public void ResetGunPos() {
        Vector2 gunPosition = new Vector2(GunClass.WeaponInfo.Cx + Mathf.Cos(currentAngle * Mathf.Deg2Rad) * minAngleRadius / 2f, GunClass.WeaponInfo.Cy + Mathf.Sin(currentAngle * Mathf.Deg2Rad) * minAngleRadius);
        MWeapon.transform.localPosition = new Vector3(gunPosition.x, gunPosition.y);
        tempGunShootPoint = gunPosition;
    }

    /// <summary>
    /// Rotates by the difference from the current world z angle, so the weapon ends at exactly the
    /// given absolute angle whatever its prior rotation.
    /// </summary>
    public void ChangeAngle(float angle) {
        currentAngle = angle;
        float z = angle - MWeapon.transform.rotation.eulerAngles.z;
        MWeapon.transform.Rotate(0, 0, z, Space.World);
    }

    /// <summary>
    /// Also repositions the weapon: x is centre plus half of xDistance plus the radius in the
    /// direction of xDistance, so centre 0.2, xDistance 0.4 and radius 0.1 give 0.5.
    /// </summary>
    public void ChangeAngle(float angle, float xDistance, float yDistance) {
        currentAngle = angle;
        Vector2 gunPosition = new Vector2(0, 0);
        gunPosition.x = GunCenterPoint.x + xDistance / 2f + Mathf.Sign(xDistance) * minAngleRadius;
        gunPosition.y = GunCenterPoint.y + yDistance;
        MWeapon.transform.localPosition = new Vector3(gunPosition.x, gunPosition.y);
        float z = angle - MWeapon.transform.rotation.eulerAngles.z;
        MWeapon.transform.Rotate(0, 0, z, Space.World);
        tempGunShootPoint = gunPosition;
    }

    /// <summary>
    /// Returns false without change when the magazine is empty, so callers can use the result to
    /// decide whether a shot happens.
    /// </summary>
    public bool RemoveBullet() {
        if (GunClass.cBullet < 1)
            return false;
        --GunClass.cBullet;
        UiUpdate.IsBulletUpdate = true;
        return true;
    }

    /// <summary>
    /// Falls back to a fresh GetComponent when the cached SkinController is missing, for calls made
    /// before Awake has run.
    /// </summary>
    public void SetSecondWeapon(int id) {
        SecondWeaponId = id;
        if (skinController != null)
            skinController.SetSecondWeapon(id);
        else
            GetComponent<SkinController>().SetSecondWeapon(id);
    }

    public void SetSkin(string skin) {
        if (skinController == null)
            return;
        skinController.SetSkin(skin);
    }

    public void SetHeadColor(Color color) {
        if (skinController == null)
            return;
        skinController.SetHeadColor(color);
    }

    /// <summary>
    /// Uses one reserve stack to refill the magazine to BulletQuantity; rounds still in the
    /// magazine are replaced, not added.
    /// </summary>
    public bool RemoveBuletStack() {
        if (GunClass.cBulletStack < 1)
            return false;
        --GunClass.cBulletStack;
        GunClass.cBullet = GunClass.WeaponInfo.BulletQuantity;
        UiUpdate.IsBulletUpdate = true;
        return true;
    }

    /// <summary>
    /// Sets an absolute x scale of 1 or -1, unlike Flip, which negates whatever scale is present.
    /// </summary>
    public void ChangeDir(bool dir) {
        if (dir) {
            this.facingRight = true;
            Vector3 localScale = this.transform.localScale;
            localScale.x = 1f;
            this.transform.localScale = localScale;
        } else {
            this.facingRight = false;
            Vector3 localScale = this.transform.localScale;
            localScale.x = -1f;
            this.transform.localScale = localScale;
        }
    }

    public void SetWorldPosition(Vector3 position) {
        this.transform.position = position;
    }

    protected void Flip() {
        this.facingRight = !this.facingRight;
        Vector3 localScale = this.transform.localScale;
        localScale.x *= -1f;
        this.transform.localScale = localScale;
    }

    /// <summary>
    /// Only when facing left, gives the weapon the character's scale with x negated, so a character
    /// scale of (-1,1,1) yields a weapon scale of (1,1,1).
    /// </summary>
    private void FixWeaponDirection() {
        if (this.facingRight)
            return;
        Vector3 localScale = this.transform.localScale;
        localScale.x *= -1f;
        this.MWeapon.transform.localScale = localScale;
    }

    /// <summary>
    /// Does nothing unless a gun is held, no reload is running, the magazine is not full and at
    /// least one reserve stack exists.
    /// </summary>
    public void ReloadGun() {
        //先判断是否可以进行换子弹操作
        if (GunClass == null || GunClass.WeaponInfo.IsGun == false || IsReload)
            return;
        if (GunClass.cBullet == GunClass.WeaponInfo.BulletQuantity || GunClass.cBulletStack <= 0)
            return;
        //开始旋转枪动画
        iTween.RotateTo(MWeapon, iTween.Hash("time", GunClass.WeaponInfo.ReloadBulletTime / 2f, "rotation", new Vector3(0, 0, 90)));
        iTween.RotateTo(MWeapon, iTween.Hash("delay", GunClass.WeaponInfo.ReloadBulletTime, "time", GunClass.WeaponInfo.ReloadBulletTime / 2f, "rotation", new Vector3(0, 0, currentAngle)));
        //设置锁定角度锁定射击
        IsReload = true;
        IsLockAngle = true;
        IsLockShoot = true;
        //生成换子弹进度条显示
        var temp = Instantiate(MReloadBar, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0)) as GameObject;
        var tempscript = temp.GetComponent<ReloadBar>();
        if (tempscript != null) {
            tempscript.StartTime = Time.time;
            tempscript.delayTime = GunClass.WeaponInfo.ReloadBulletTime;
        }
        temp.transform.parent = MEffects;
        temp.transform.localPosition = new Vector3(-0.677f, -1.1f, 0);
        temp.transform.localScale = new Vector3(1, 1, 1);
        // The coroutine is what clears IsReload and the locks, so the character stays locked if
        // the object is disabled before it finishes.
        StartCoroutine(ReloadRoutine());
    }

    /// <summary>
    /// Waits the reload time, stops and removes every iTween on the weapon, then raises the reload
    /// event before the refill so listeners still see the old counts.
    /// </summary>
    IEnumerator ReloadRoutine() {
        yield return new WaitForSeconds(GunClass.WeaponInfo.ReloadBulletTime);
        //删除总动画
        foreach (iTween tween in MWeapon.GetComponents<iTween>()) {
            tween.isRunning = false;
            Destroy(tween);
        }
        //刷载弹药更换函数
        OnReloadWeapon();
        RemoveBuletStack();
        IsReload = false;
        IsLockAngle = false;
        IsLockShoot = false;
    }

    /// <summary>
    /// Creates the weapon object only once; later calls are ignored while MWeapon exists, and
    /// weapon changes go through SwapWeapon.
    /// </summary>
    public void CreateGun(int gunid) {
        if (MWeapon != null)
            return;
        var tempgun = GameResource.GetPrefabReource(1);
        MWeapon = Instantiate(tempgun, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0)) as GameObject;
        if (MWeapon != null) {
            MWeapon.transform.parent = transform.Find("InHand");
            MWeapon.transform.Translate(Vector3.zero - MWeapon.transform.position);
            // UpdateWeaponInfo must run before ResetGunPos, which reads GunClass.WeaponInfo and
            // the radius it sets.
            UpdateWeaponInfo(gunid);
            ResetGunPos();
            GunClass.InitWeapon();
        } else {
            GameDebug.LogError("Gun is null");
        }
    }

    /// <summary>
    /// 截取物品信息
    /// </summary>
    private void UpdateWeaponInfo(int weaponid) {
        FixWeaponDirection();//方向矫正
        GunClass = MWeapon.GetComponent<Weapon>();
        GunClass.WeaponInfo = GameResource.GetWeaponInfo(weaponid);
        GunClass.InitWeapon();
        shootSpawnTime = GunClass.WeaponInfo.TimeShootLimit;
        minAngleRadius = GunClass.WeaponInfo.WeaponRadius;
        GunCenterPoint = new Vector3(GunClass.WeaponInfo.Cx, GunClass.WeaponInfo.Cy, 0f);
        CurrentWeaponId = weaponid;
        ChangeAngle(currentAngle);
        shootpoint = MWeapon.transform.Find("ShootPoint");
        if (shootpoint != null) {
            shootpoint.transform.localPosition = new Vector3(GunClass.WeaponInfo.Sx, GunClass.WeaponInfo.Sy);
            if (GunClass.effectspoint != null) {
                GunClass.effectspoint.localPosition = new Vector3(GunClass.WeaponInfo.Sx, GunClass.WeaponInfo.Sy);
            }
        }
        if (MshootAudioSource != null) {
            MshootAudioSource.clip = GameResource.GetAudioClip(GameResource.MAudioClipType.Weapon, GunClass.WeaponInfo.SoundId);
        }
    }

    /// <summary>
    /// The -1 defaults keep whatever counts InitWeapon produced; non-guns always end with zero
    /// bullets and stacks. The swap event is raised before the change, so handlers see the outgoing
    /// weapon.
    /// </summary>
    public void SwapWeapon(int weaponid, int cbullet = -1, int cbulletstack = -1) {
        if (MWeapon == null || GunClass == null)
            return;
        OnSwapWeapon();
        lock (_lock) {
            IsLockShoot = true;
            UpdateWeaponInfo(weaponid);
            if (cbullet >= 0)
                GunClass.cBullet = cbullet;
            if (cbulletstack >= 0)
                GunClass.cBulletStack = cbulletstack;
            //非枪械子弹计数为零
            if (GunClass.WeaponInfo.IsGun == false) {
                GunClass.cBulletStack = GunClass.cBullet = 0;
            }
            IsLockShoot = false;
            UiUpdate.IsBulletUpdate = true;
        }
    }

    /// <summary>
    /// Tilts the weapon over 0.25 seconds and locks aim and shooting; SwapBackRoutine performs the
    /// real exchange half a second later.
    /// </summary>
    public void SwitchToSecondWeapon() {
        IsLockAngle = true;
        IsLockShoot = true;
        var tempangle = facingRight ? 40 : 40;
        iTween.RotateTo(MWeapon, iTween.Hash("time", 0.25f, "rotation", new Vector3(0, 0, MWeapon.transform.rotation.eulerAngles.z + tempangle)));
        StartCoroutine(SwapBackRoutine());
    }

    /// <summary>
    /// Exchanges the two slots. The current counts and id are saved first, the stored weapon is
    /// equipped with its stored counts, and the saved values become the stored slot. Holding id 7
    /// with 12 bullets while storing the hand thus ends with the hand held and id 7 stored with 12
    /// bullets.
    /// </summary>
    IEnumerator SwapBackRoutine() {
        yield return new WaitForSeconds(0.5f);
        var temp_c = GunClass.cBullet;
        var temp_cstack = GunClass.cBulletStack;
        var temp_id = GunClass.WeaponInfo.Id;
        SwapWeapon(SecondWeaponId, secondBullet, secondBulletStack);
        SetSecondWeapon(temp_id);
        secondBullet = temp_c;
        secondBulletStack = temp_cstack;
        IsLockAngle = false;
        IsLockShoot = false;
        iTween.RotateTo(MWeapon, iTween.Hash("time", 0.25f, "rotation", new Vector3(0, 0, currentAngle)));
    }

    /// <summary>
    /// Drops the held weapon as an item, then always returns to the hand. A weapon with bullets, or
    /// any melee weapon, drops with data [id, bullets, stacks, direction]. An empty gun drops only
    /// for players, carries five entries ending with the angle and vanishes on landing.
    /// </summary>
    public void DropWeapon(bool useForce = false) {
        if (GunClass.WeaponInfo != null && (GunClass.cBullet != 0 || GunClass.WeaponInfo.IsGun == false) && CurrentWeaponId != BaseHuman.HandWeaponId) {
            string tempbullo = GunClass.cBullet.ToString();
            int tempfo = facingRight ? 1 : -1;
            // Aiming past 90 degrees points backwards, so the throw direction is reversed.
            if (currentAngle > 90) {
                tempfo *= -1;
            }
            Vector3 tempweapondropvector = MWeapon.transform.position;
            if (TypeName == TypeEnemy) {
                // In game mode 0 enemy drops carry no magazine rounds, only their reserve stacks.
                if (GameManager.GAME_MODE == 0) {
                    tempbullo = "0";
                }
            } else {
                tempweapondropvector = new Vector3(bodyCenterPoint.position.x, MWeapon.transform.position.y, 1);
            }
            Item tempitem = GameManager.Instance.AddItem(tempweapondropvector, 1, new string[]{CurrentWeaponId.ToString(), tempbullo,
				GunClass.cBulletStack.ToString(), tempfo.ToString()});
            if (tempitem != null) {
                if (TypeName == TypePlayer)
                    tempitem.IsPlayerDrop = true;
            }
        }
        //扔空枪
        else {
            if (GunClass.cBullet == 0 && GunClass.cBulletStack == 0 && CurrentWeaponId != BaseHuman.HandWeaponId)
                if (TypeName == TypePlayer) {
                    float tempfo = facingRight ? 0.5f : -0.5f;
                    if (currentAngle > 90)
                        tempfo *= -1;
                    Item tempitem = GameManager.Instance.AddItem(MWeapon.transform.position + new Vector3(tempfo, 0, 0), 1, new string[]{
						CurrentWeaponId.ToString(), "0","0","0", currentAngle.ToString()
					});
                    if (tempitem != null) {
                        tempitem.Gravity.IsDeleteOnGround = true;
                    }
                }
        }
        SwapWeapon(BaseHuman.HandWeaponId, -1, -1);
    }

    /// <summary>
    /// 拾取物品
    /// </summary>
    public void GetItem() {
        if (CurrentWeaponId == BaseHuman.HandWeaponId) {
            Collider2D[] temparr = Physics2D.OverlapAreaAll(bodyCenterPoint.position + new Vector3(1, 1), bodyCenterPoint.position + new Vector3(-1, -1), 1 << GameManager.ItemLayer);
            if (temparr == null || temparr.Length == 0)
                return;

            Item temp = null;
            foreach (UnityEngine.Collider2D collider in temparr) {
                temp = collider.transform.GetComponent<Item>();
                if (temp.IsPlayerDrop == false)
                    break;
            }
            if (temp == null)
                return;

            int temptype = temp.ItemType;
            switch (temptype) {
                case 1:
                    // Requires at least four data entries, which both DropWeapon formats supply;
                    // int.Parse throws if an entry is not an integer.
                    if (temp.Itemdata.Length > 3) {
                        int tempid = int.Parse(temp.Itemdata[0]);
                        int tempbullo = int.Parse(temp.Itemdata[1]);
                        int tempbullostack = int.Parse(temp.Itemdata[2]);
                        SwapWeapon(tempid, tempbullo, tempbullostack);
                        GameManager.Instance.RemoveItem(temp);
                    }
                    break;
            }
        } else {
            DropWeapon(true);
        }
    }

    /// <summary>
    /// Ranged hit: head shots take 1.5 times damage, so 20 becomes 30. It applies knockback, raises
    /// TakeDamageShootEvent and spawns blood nudged 0.1 to 0.32 units in the shot's horizontal
    /// direction.
    /// </summary>
    public void TakeDamage(float damage, float xforce, float yforce, float angle, Vector3 desPosition, bool ishead) {
        if (IsBlockDamage) {
            return;
        }
        AddForce(xforce, yforce);
        IsLastShootHead = ishead;
        float tempdamage = damage;
        if (ishead)
            tempdamage *= 1.5f;
        RemoveHp(tempdamage);
        OnTakeDamageShoot();
        desPosition.x += Mathf.Sign(Mathf.Cos(Mathf.Deg2Rad * angle)) * UnityEngine.Random.Range(0.1f, 0.32f);
        var blood_type = ishead ? GameResource.MGameBloodType.ShootHead : GameResource.MGameBloodType.Shoot;
        SpawnBloodEffect(desPosition, (int)blood_type, ishead ? (int)GameResource.MGameBloodEffectType.Head : (int)GameResource.MGameBloodEffectType.Normal);
    }

    /// <summary>
    /// Same damage and knockback as TakeDamage, but raises no event and always uses the plain shot
    /// blood type.
    /// </summary>
    public void TakeBeatDamage(float damage, float xforce, float yforce, Vector3 desPosition, bool ishead = false) {
        if (IsBlockDamage) {
            return;
        }
        AddForce(xforce, yforce);
        IsLastShootHead = ishead;
        float tempdamage = damage;
        if (ishead)
            tempdamage *= 1.5f;
        RemoveHp(tempdamage);
        var blood_type = GameResource.MGameBloodType.Shoot;
        SpawnBloodEffect(desPosition, (int)blood_type, ishead ? (int)GameResource.MGameBloodEffectType.Head : (int)GameResource.MGameBloodEffectType.Normal);
    }

    /// <summary>
    /// Adds one death effect under MEffects, and only while it has fewer than two children, so
    /// repeated calls do not stack effects.
    /// </summary>
    protected void effDeathDamage() {
        if (MEffects.childCount < 2) {
            var tempeffect = GameResource.GetPrefabReource(8);
            var temp = Instantiate(tempeffect, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0)) as GameObject;
            if (temp != null) {
                temp.transform.parent = MEffects;
                temp.transform.localPosition = new Vector3(-1.14f, -2.1f, 0);
                var tempanimator = temp.GetComponent<Animator>();
                tempanimator.SetFloat("seed", 1);
            }
        }
    }

    ///一下为控制HP的扣除血量增加血量设置血量的加血方法
    public void RemoveHp(float hp) {
        HP -= hp;
        UiUpdate.IsHpUpdate = true;
    }

    public void AddHp(float hp) {
        HP += hp;
        HP = Mathf.Clamp(HP, 0f, MaxHp);
        UiUpdate.IsHpUpdate = true;
    }

    public void SetHp(float hp) {
        HP = hp;
        HP = Mathf.Clamp(HP, 0f, MaxHp);
        UiUpdate.IsHpUpdate = true;
    }

    /// <summary>
    /// Keeps Life within 0 to MaxLife, so adding 3 to 4 with MaxLife 5 gives 5.
    /// </summary>
    public void AddLife(int value) {
        Life += value;
        if (Life > MaxLife)
            Life = MaxLife;
        if (Life < 0)
            Life = 0;
        UiUpdate.IsHeartUpdate = true;
    }

    /// <summary>
    /// Ignores melee weapons and values of zero or less.
    /// </summary>
    public void AddBulletStack(int value) {
        if (!GunClass.WeaponInfo.IsGun)
            return;
        if (value > 0) {
            GunClass.cBulletStack += value;
            UiUpdate.IsBulletUpdate = true;
        }
    }

    /// <summary>
    /// Converts the hit point to local space and pins it onto the body. An x outside -0.3 to 0 is
    /// replaced by a random value in -0.2 to 0, and any y above -0.34 becomes -0.36. Nothing spawns
    /// when dead or when MEffects already holds MaxEffectChildCount children.
    /// </summary>
    public void SpawnBloodEffect(Vector3 postion, int type, int bloodeffectype) {
        if (IsDead)
            return;
        Vector3 tempp = this.transform.InverseTransformPoint(postion);
                if (tempp.x < -0.3f || tempp.x > 0)
                    tempp.x = UnityEngine.Random.Range(-0.2f, 0);
        if (tempp.y > -0.34f)
            tempp.y = -0.36f;
        if (Time.time >= nextBloodTime) {
            nextBloodTime = Time.time;
            int tempstep;
            // The head table is used when bloodeffectype is 2 and the hit animation is triggered
            // when type is 2; the callers pass these as casts of GameResource enums.
            if (bloodeffectype == 2)
                tempstep = this.headBloodSteps[UnityEngine.Random.Range(0, this.headBloodSteps.Length)];
            else
                tempstep = this.normalBloodSteps[UnityEngine.Random.Range(0, this.normalBloodSteps.Length)];
            if (type == 2)
                this.mAnimator.SetTrigger("BeTake");
            Sprite tempsprite = GameResource.GetGameBlooodSprite(tempstep);
            if (tempsprite != null) {
                var tempblood = GameResource.GetPrefabReource(3);
                if (tempblood != null && MEffects.childCount < MaxEffectChildCount) {
                    var temp = Instantiate(tempblood, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0)) as GameObject;
                    if (temp != null) {
                        SpriteRenderer bloodrenderer = temp.GetComponent<SpriteRenderer>();
                        bloodrenderer.sortingLayerName = "Item";
                        bloodrenderer.sortingOrder = 4;
                        bloodrenderer.transform.parent = MEffects.transform;
                        temp.transform.localPosition = tempp;
                        bloodrenderer.sprite = tempsprite;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Fires one projectile at the given angle. BulletPrefTab 1 instantiates a rocket launched with
    /// force 6, and any other value takes a pooled bullet, tinted red for tab 2. OnShoot is raised
    /// even when no projectile could be created.
    /// </summary>
    protected void shootAngle(float angle, bool isMulti = true) {
        ReNumShoot += 1.0f;
        switch (this.GunClass.WeaponInfo.BulletPrefTab) {
            case 1:
                var shellobj = UnityEngine.Object.Instantiate<GameObject>(GameResource.GetPrefabReource(10));
                if (shellobj != null) {
                    shellobj.transform.position = shootpoint.position;
                    shellobj.transform.rotation = Quaternion.Euler(0.0f, 0.0f, angle);
                    Assets.Scripts.Game.Physic.Rocket rocket = shellobj.GetComponent<Assets.Scripts.Game.Physic.Rocket>();
                    rocket.shooter = TypeName;
                    rocket.AddForce(angle, 6f);
                    this.PlayShootEffect(UnityEngine.Vector3.zero, currentAngle, GunClass.WeaponInfo.ShootEffectType, this.IsSpecial);
                    if (this.MshootAudioSource != null)
                        this.MshootAudioSource.Play();
                }
                break;
            default:
                var tmp_pf = ObjectPool.current.GetObject(this.GunClass.bulletPretab.gameObject);
                if (tmp_pf != null) {
                    SpriteRenderer bulletRenderer = tmp_pf.GetComponent<SpriteRenderer>();
                    bulletRenderer.color = this.GunClass.WeaponInfo.BulletPrefTab == 2 ? Color.red : Color.white;
                    tmp_pf.transform.position = shootpoint.position;
                    tmp_pf.transform.rotation = Quaternion.Euler(0.0f, 0.0f, angle);
                    tmp_pf.SetActive(true);
                    Bullet bullet = tmp_pf.GetComponent<Bullet>();
                    bullet.angle = angle;
                    bullet.damage = this.GunClass.WeaponInfo.Damage;
                    bullet.punchForce = this.GunClass.WeaponInfo.Force;
                    bullet.shooter = TypeName;
                    bullet.IsSpecial = this.IsSpecial;
                    // Multi-pellet shots get up to 0.01 of extra speed per bullet so simultaneous
                    // pellets separate.
                    if (isMulti)
                        bullet.speed += UnityEngine.Random.Range(0.0f, 1f / 100f);
                    // The muzzle effect follows currentAngle, not the per-bullet angle, so spread
                    // shots share one flash direction.
                    this.PlayShootEffect(UnityEngine.Vector3.zero, currentAngle, GunClass.WeaponInfo.ShootEffectType, this.IsSpecial);
                    if (this.MshootAudioSource != null)
                        this.MshootAudioSource.Play();
                }
                break;
        }
        OnShoot();
    }

    /// <summary>
    /// Ejects a pooled shell halfway between the weapon and the shoot point and throws it sideways
    /// in the facing direction. The integer Random.Range gives 45 to 59, with a small downward
    /// component, and the shell is removed when it lands.
    /// </summary>
    protected void ThrowBulletShell() {
        GameObject tempobj = ObjectPool.current.GetObject(GameResource.GetPrefabReource(5));
        if (tempobj != null) {
            Vector3 tempt = this.shootpoint.position - this.MWeapon.transform.position;
            Vector3 temppos = this.MWeapon.transform.position + tempt / 2f;
            tempobj.transform.position = temppos;
            tempobj.transform.FindChild("Sprite").GetComponent<SpriteRenderer>().sprite = GameResource.GetGameBulletSprite(this.GunClass.WeaponInfo.BulletType);
            GravityObject tempgravity = tempobj.GetComponent<GravityObject>();
            tempgravity.Reset();
            tempgravity.IsDeleteOnGround = true;
            tempobj.SetActive(true);
            tempgravity.AddForce(this.facingRight ? UnityEngine.Random.Range(45, 60) : -UnityEngine.Random.Range(45, 60), -UnityEngine.Random.Range(2f, 3f));
        }
    }

    /// <summary>
    /// 生成枪的开火特效
    /// </summary>
    private void PlayShootEffect(Vector3 position, float angle, int effectType, bool special) {
        var tempanimator = GunClass.effectspoint.GetComponent<Animator>();
        if (UnityEngine.Mathf.Approximately(tempanimator.GetFloat("IsStart"), 0f)) {
            tempanimator.SetFloat("IsStart", special ? 2f : 1f);
            StartCoroutine(EffectResetRoutine());
            tempanimator.SetFloat("BulletTyle", effectType == 1 ? UnityEngine.Random.Range(0, 3) : UnityEngine.Random.Range(4, 6));
        }
        float zfixangle = angle - GunClass.effectspoint.transform.rotation.eulerAngles.z;
        GunClass.effectspoint.transform.Rotate(0f, 0f, zfixangle, Space.World);
        // Weapons with a zero DelayEffect skip the weapon's own shoot animation.
        if (UnityEngine.Mathf.Approximately(GunClass.WeaponInfo.DelayEffect, 0f))
            return;
        if (UnityEngine.Time.time >= this.timeToSpawnShootEffect) {
            this.timeToSpawnShootEffect = UnityEngine.Time.time;
            // Two-bullet weapons play the "shoot2" state, all others "shoot".
            if (GunClass.WeaponInfo.OneShotNumBullet == 2)
                GunClass.WeaponAnimator.Play("shoot2");
            else
                GunClass.WeaponAnimator.Play("shoot");
        }
    }

    IEnumerator EffectResetRoutine() {
        yield return new WaitForSeconds(0.5f);
        this.GunClass.effectspoint.GetComponent<Animator>().SetFloat("IsStart", 0.0f);
    }

    protected virtual void OnEDeath() {
        var tempdeath = DeathEvent;
        if (tempdeath == null)
            return;
        tempdeath(this, new EventArgs());
    }

    protected virtual void OnTakeDamageShoot() {
        var tempdamage = TakeDamageShootEvent;
        if (tempdamage == null)
            return;
        tempdamage(this, new EventArgs());
    }

    protected virtual void OnShoot() {
        var tempshoot = ShootEvent;
        if (tempshoot == null)
            return;
        tempshoot(this, new EventArgs());
    }

    protected virtual void OnBeat(BaseHuman target) {
        var tempbeat = BeatEvent;
        if (tempbeat == null)
            return;
        tempbeat(this, new LivingEventArgs(target));
    }
    
    protected virtual void OnSwapWeapon() {
        LivingEventHande tempweapon = this.SwapWeaponEvent;
        if (tempweapon == null)
            return;
        tempweapon(this, new EventArgs());
    }

    protected virtual void OnReloadWeapon() {
        var tempreload = ReloadWeaponEvent;
        if (tempreload == null)
            return;
        tempreload(this, new EventArgs());
    }

    ///等待子类重写
    protected virtual void UpdateUI() {
    }

    /// <summary>
    /// Honours IsLockMove; MoveToPos called directly does not.
    /// </summary>
    public void Move(float dis) {
        if (IsLockMove)
            return;
        MoveToPos(base.transform.position + new Vector3(dis, 0.0f, 0.0f));
    }

    /// <summary>
    /// Applies the order to the skin and, when a fly bag exists, puts its flame six above the body
    /// and its frame at the body's order.
    /// </summary>
    public void SetSortOrder(int cSortOrder) {
        sortOrder = cSortOrder;
        GetComponent<SkinController>().SetSortingOrder(sortOrder);
        if (!IsHaveFlyBag)
            return;
        if (flyBagAnimator != null) {
            flyBagAnimator.transform.FindChild("FlyKuang/FlyAir").GetComponent<SpriteRenderer>().sortingOrder = sortOrder + 6;
            flyBagAnimator.transform.FindChild("FlyKuang/Kuang").GetComponent<SpriteRenderer>().sortingOrder = sortOrder;
        }
    }

    /// <summary>
    /// Does nothing if a bag is already held. The prefab's renderers are moved to the sorting layer
    /// named by TypeName and offset by the current sortOrder on top of their own. The bag is
    /// parented under MEffects, so Reset's effect cleanup also removes it.
    /// </summary>
    public void GetFlyBag()
    {
        if (IsHaveFlyBag)
            return;
        IsHaveFlyBag = true;
        GameObject flybagpre = GameResource.GetPrefabReource(2);
        GameObject tempp = Instantiate(flybagpre, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0)) as GameObject;
        if (tempp != null) {
            SpriteRenderer rendererfly = tempp.transform.FindChild("FlyKuang/FlyAir").GetComponent<SpriteRenderer>(); ;
            rendererfly.sortingLayerName = TypeName;
            rendererfly.sortingOrder += sortOrder;
           SpriteRenderer rendererkuang=tempp.transform.FindChild("FlyKuang/Kuang").GetComponent<SpriteRenderer>(); 
           rendererkuang.sortingLayerName = TypeName;

           rendererkuang.sortingOrder += sortOrder;
            flyBagAnimator = tempp.GetComponent<Animator>();
            flyBagAnimator.Play("fly");
            tempp.transform.parent = MEffects;
            tempp.transform.localPosition = new Vector3(-0.54f, -1.1f, 0);
            tempp.transform.localRotation = Quaternion.Euler(0, 0, 0);
            tempp.transform.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// Destroys direct children of MEffects whose names contain "FlyKuang"; flyBagAnimator is left
    /// as it was.
    /// </summary>
    public void RemoveFlyBag() {
        if (!IsHaveFlyBag)
            return;
        IsHaveFlyBag = false;
        for (int i = 0; i < MEffects.childCount; i++) {
            Transform tempchild = MEffects.GetChild(i);
            if (tempchild != null && tempchild.name.Contains("FlyKuang")) {
                Destroy(tempchild.gameObject);
            }
        }
    }

    /// <summary>
    /// Re-enabling restores the flying animation when in flight and sets the body animator to the
    /// not-moving trigger, clearing both movement triggers first so neither one fires late.
    /// </summary>
    private void OnEnable()
    {
        if (IsFly)
        {
            if (flyBagAnimator != null)
            {
                flyBagAnimator.SetTrigger("IsFlying");
            }
        }
        if (!IsDead)
        {
            if (mAnimator)
                if (gameObject.activeSelf)
                {
                    mAnimator.ResetTrigger("IsMoving");
                    mAnimator.ResetTrigger("IsNotMoving");
                    mAnimator.SetTrigger("IsNotMoving");
                }
        }
    }

    /// <summary>
    /// Clears flags, locks, move budgets, gravity and sort order and destroys every effect under
    /// MEffects, including any fly bag. HP, Life and the held weapon are left unchanged.
    /// </summary>
    protected virtual void Reset() {
        SetSecondWeapon(BaseHuman.HandWeaponId);
        gravity = 25;

        ReNumShoot = 0f;
        ReNumTakeDamage = 0f;
        IsPauseFixedUpdate = false;
        IsLockAngle = false;
        IsLockMove = false;
        IsLockShoot = false;
        IsDead = false;
        IsLockJump = false;
        IsBlockDamage = false;
        IsFly = false;
        IsHaveFlyBag = false;
        IsGrounded = false;
        IsGroundTop = false;
        IsFire = false;
        timeForMoveX = timeForMoveY = 0f;
        sortOrder = 0;
        //清除身体所有特效
        if (MEffects != null) {
            for (int i = 0; i < MEffects.childCount; i++) {
                Transform tempchild = MEffects.GetChild(i);
                if (tempchild != null) {
                    Destroy(tempchild.gameObject);
                }
            }
        }
        if (mAnimator)
            if (gameObject.activeSelf)
            {
                mAnimator.ResetTrigger("IsMoving");
                mAnimator.ResetTrigger("IsNotMoving");
                mAnimator.SetTrigger("IsNotMoving");
            }
    }

    /// <summary>
    /// One physics tick. Budgets set the target speeds, Approach eases the speeds, and the result
    /// is blocked by the ground and front probes before translating. IsGrounded from the previous
    /// tick zeroes vertical speed and handles landing, and is then recomputed for this tick's move.
    /// </summary>
    protected virtual void FixedUpdate() {
        if (IsPauseFixedUpdate)
            return;
        if (IsFrontCheck) {
            currentspeedX = 0;
            targetspeedX = 0;
        }
        if (!IsJoyStickMoveDown) {
            // With MaxSpeed 3, any non-zero budget targets plus or minus 3, and the budget drains
            // by moveTimeScale per second until it reaches zero.
            targetspeedX = Mathf.Approximately(timeForMoveX, 0) ? 0f : Mathf.Sign(timeForMoveX) * MaxSpeed;
            timeForMoveX = Approach(timeForMoveX, 0, moveTimeScale);
        }

        currentspeedX = Approach(currentspeedX, targetspeedX, Accletor);

        if (!IsJoyStickMoveDown) {
            if (IsFly) {
                // While flying with no vertical budget, gravity flips sign each time the speed
                // passes 1 either way and the speed restarts from zero, which makes the character
                // bob. The flight acceleration of 2 keeps the bob slow.
                if (Mathf.Approximately(timeForMoveY, 0)) {
                    if (currentspeedY < -1 || currentspeedY > 1) {
                        gravity *= -1;
                        currentspeedY = 0;
                    }
                }
            }
            targetspeedY = Mathf.Approximately(timeForMoveY, 0) ? -gravity : Mathf.Sign(timeForMoveY) * MaxSpeed;
            timeForMoveY = Approach(timeForMoveY, 0, moveTimeScale);
        }
        currentspeedY = Approach(currentspeedY, targetspeedY, IsFly ? 2 : Accletor);

        if (IsGrounded) {
            currentspeedY = 0;
            // Touching ground ends flight, because FlyOrDownFly toggles IsFly off.
            if (IsFly)
                FlyOrDownFly();
            if (IsJump)
                IsJump = false;
        }
        float tempdelatx = currentspeedX * Time.fixedDeltaTime;
        float tempdelaty = currentspeedY * Time.fixedDeltaTime;

        // When rising, the ground probe is raised 0.4 units so the character does not count as
        // grounded in the tick it leaves the floor.
        Vector3 tempgroundCheckPosition = currentspeedY <= 0 ? groundCheckPoint.position : groundCheckPoint.position + new Vector3(0, 0.4f, 0);
        IsGrounded = Physics2D.OverlapPoint(tempgroundCheckPosition, GroundLayerMask);
        IsFrontCheck = Physics2D.OverlapPoint(frontCheckPoint.position, GroundLayerMask);
        if (IsFly) {
            if(!IsGrounded)
            {
                // A ceiling one unit above while climbing turns the step into a slight downward
                // drift of 0.2 units per second.
                IsGroundTop = Physics2D.OverlapPoint(tempgroundCheckPosition + new Vector3(0, 1, 0), GroundLayerMask);
                if (IsGroundTop && targetspeedY > 0)
                {
                    tempdelaty = -0.2f * Time.fixedDeltaTime;
                }
            }
        }
        if(IsFrontCheck)
        {
            tempdelatx = 0;
            currentspeedX = 0;
            timeForMoveX = 0;
        }
        if (IsGrounded)
        {
            tempdelaty = 0;
            timeForMoveY = 0;
        }

        // Skips Translate when neither axis moves, so a resting character leaves its transform
        // untouched.
        if (Mathf.Approximately(tempdelatx, 0) && Mathf.Approximately(tempdelaty, 0))
            return;
        Vector3 tempspeed = new Vector3(tempdelatx, tempdelaty, 0f);
        transform.Translate(tempspeed, Space.World);
    }

    /// <summary>
    /// Sets the move budgets directly in seconds at MaxSpeed, for example Velocity(1, 0) walks
    /// right at full speed for about one second.
    /// </summary>
    public void Velocity(float x, float y) {
        timeForMoveX = x;
        timeForMoveY = y;
    }

    public bool IsMoveHorizontal {
        get {
            return !Mathf.Approximately(currentspeedX, 0);
        }
    }

    public void StopAllMoving() {
        currentspeedX = 0;
        currentspeedY = 0;
        timeForMoveX = 0;
        timeForMoveY = 0;
        targetspeedX = 0;
        targetspeedY = 0;
    }

    /// <summary>
    /// Faces the target and fills the move budgets from the distance. With MaxSpeed 3, a 6-unit
    /// move gives 2 seconds. Below MaxSpeed squared over 2 times Accletor, which is 0.15 with the
    /// defaults, a square-root formula is used: 0.1 units gives sqrt(3)/30, about 0.058 seconds.
    /// The horizontal budget is only set while standing still, and the vertical one only while
    /// flying.
    /// </summary>
    public void MoveToPos(Vector3 pos) {
        if (base.transform.position.x > pos.x) {
            if (facingRight)
                Flip();
        } else if (!facingRight) {
            Flip();
        }

        float deltapox = pos.x - base.transform.position.x;
        if (!Mathf.Approximately(deltapox, 0f)) {
            if (Mathf.Approximately(currentspeedX, 0f)) {
                timeForMoveX = deltapox / MaxSpeed * moveTimeScale;
                if (Mathf.Abs(deltapox) < (MaxSpeed * MaxSpeed / (Accletor * 2))) {
                    timeForMoveX = Mathf.Sign(deltapox) * Mathf.Sqrt(Mathf.Abs(deltapox) * Accletor) * moveTimeScale / Accletor;
                }
                mAnimator.SetTrigger("IsMoving");
            }
        }

        float deltapoy = pos.y - base.transform.position.y;
        if (!Mathf.Approximately(deltapoy, 0f) && IsFly) {
            timeForMoveY = deltapoy / MaxSpeed * moveTimeScale;
            if (Mathf.Abs(deltapoy) < (MaxSpeed * MaxSpeed / (Accletor * 2))) {
                timeForMoveY = Mathf.Sign(deltapoy) * Mathf.Sqrt(Mathf.Abs(deltapoy) * Accletor) * moveTimeScale / Accletor;
            }
        }
    }

    /// <summary>
    /// Moves value toward target by rate times the fixed step without overshooting. From 0 toward 3
    /// at rate 30 it goes up by 0.6 per tick. At 2.8 the next step would reach 3.4, so the
    /// direction check sees the sign flip and returns 3.
    /// </summary>
    private float Approach(float value, float target, float rate) {
        if (UnityEngine.Mathf.Approximately(value, target))
            return value;
        float tempfo = Mathf.Sign(target - value);
        value += rate * UnityEngine.Time.fixedDeltaTime * tempfo;
        return UnityEngine.Mathf.Approximately(Mathf.Sign(target - value), tempfo) ? value : target;
    }

    public bool IsFalling {
        get {
            return !IsGrounded && currentspeedY < 0;
        }
    }

    /// <summary>
    /// Knockback through the move budgets rather than the Rigidbody2D. The horizontal speed jumps
    /// to half MaxSpeed in the push direction, and x over mass times 32 is added to the horizontal
    /// budget, so mass 1 and x 2 add 0.0625 seconds. The vertical budget is replaced, not added to.
    /// A mass of zero or less makes the call do nothing.
    /// </summary>
    public void AddForce(float x, float y) {
        if (GetComponent<Rigidbody2D>().mass <= 0)
            return;
        currentspeedX = Mathf.Sign(x)*(MaxSpeed/2);
        timeForMoveX += x / (GetComponent<Rigidbody2D>().mass * 32f);
        timeForMoveY = y / (GetComponent<Rigidbody2D>().mass * 32f);
        IsJump = true;
        IsGrounded = false;
    }

    /// <summary>
    /// Toggles flight. Stopping restores the default gravity of 25. Starting sets a 0.35-second
    /// climb budget and, from the ground, an upward speed of 2 and leaves the grounded state so
    /// FixedUpdate does not end the flight at once.
    /// </summary>
    public void FlyOrDownFly() {
        if (IsFly) {
            IsFly = false;
            if (flyBagAnimator != null) {
                flyBagAnimator.SetTrigger("IsLose");
            }
            gravity = 25;
            IsFly = false;
        } else {
            timeForMoveY = 0.35f;//期望y轴上升值
            if (IsGrounded) {
                currentspeedY = 2;
                IsGrounded = false;
            }
            IsFly = true;
            if(flyBagAnimator!=null)
                if (gameObject.activeSelf)
                {
                    flyBagAnimator.SetTrigger("IsFlying");
                }
        }
    }

    public void SetTrigerFlyBag()
    {
        if (flyBagAnimator != null)
        {
            flyBagAnimator.SetTrigger("IsFlying");
        }
    }

    /// <summary>
    /// With a fly bag, jumping toggles flight; otherwise a grounded character rises at MaxSpeed for
    /// 0.4 seconds before gravity takes over.
    /// </summary>
    public void Jump() {
        if (IsLockJump)
            return;
        if (IsHaveFlyBag) {
            FlyOrDownFly();
        } else {
            if (IsGrounded) {
                timeForMoveY = 0.4f;
                IsJump = true;
                IsGrounded = false;
            }
        }
    }

    public void PlayAnimation(string animationname) {
        if (mAnimator != null) {
            mAnimator.Play(animationname);
        }
    }

    public void PlayTriggerAnimation(string triggername) {
        if (mAnimator != null) {
            mAnimator.SetTrigger(triggername);
        }
    }
}
