/*
 * Runs one play session in a Unity scene: it loads the map chosen in the saved player data and
 * builds a map object whose class depends on the map type. It starts play after a one-second
 * delay, then calls the map's Update whenever the map's own next-update time has passed. Enemies
 * and items come from an object pool and are tracked in static lists; a shared lock guards those
 * lists and the running indexes used to find entries for removal. Enemy events feed the hit and
 * kill counters, which CalStar turns into gold and stars when the game ends. Awake must run first
 * to set the layer masks and lists; Start then finds the UI and calls LoadMap, which runs
 * ResetGame, InitGame and DelayBegin in that order.
 */
using Assets.Scripts;
using Assets.Scripts.FileStorage;
using Assets.Scripts.Game.Map;
using Assets.Scripts.MenuControl;
using Assets.Scripts.Wind.Pattern;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Game Manager. Game Controller. Call all method for controll game.
/// 
/// Game Manager created object map, enemy, player, weapon(bonus).
/// Game Manager knowledge all status for controller game.
/// 
/// This is singleton pattern and inherited MonoBehaviour. 
/// Use with for Unity.
/// 
/// Dependency all base object game.
/// </summary>
public class GameManager : MonoBehaviour
{
    /// <summary>
    /// In editor mode, DelayBegin hides the resume screen instead of starting the map, StartGame
    /// plays no music, and InitGame leaves the player's skin unchanged.
    /// </summary>
    public bool IsEditor;  // Game Editor or Game Play.

    /// <summary>
    /// Singleton instance: Awake sets it from the first instance, and the Instance getter can set
    /// it lazily.
    /// </summary>
    private static GameManager mObjGM; // Object GameManager.

    /// <summary>
    /// True while the slow-time power is active: UseSlowTime sets it, and EndPowerTime and
    /// ResetGame clear it. While it is set, enemies created by CreateEnemy(BotInfo) start slowed.
    /// </summary>
    public bool IsUseSlowTime;

    /// <summary>
    /// LayerMask for Bullet collide.
    /// </summary>
    public static LayerMask BulletCollideLayer;
    /// <summary>
    /// Plain layer numbers, not bit masks like the LayerMask fields, and not looked up by name, so
    /// they must match the project's layer order.
    /// </summary>
    public static int GroundLayer = 8;
    public static int ItemLayer = 13;

    /// <summary>
    /// LayerMask for Enemy.
    /// </summary>
    public static LayerMask EnemyLayer;

    /// <summary>
    /// LayerMask for Player.
    /// </summary>
    public static LayerMask PlayerLayer;

    /// <summary>
    /// Map backgournd.
    /// </summary>
    public GameObject MapBackground;

    /// <summary>
    /// Current map id.
    /// </summary>
    public int CurrentMap;


    /// <summary>
    /// 1 in normal play and 0.1 while slow time is active; EndPowerTime and ResetGame set it back
    /// to 1.
    /// </summary>
    public static float SpecialTime = 1f;


    // list of enemy
    private static System.Collections.Generic.List<Enemy> mObjListEnemy;

    // list of item
    private static System.Collections.Generic.List<Item> mObjListItem;

    /// <summary>
    /// Guards the enemy and item lists and the index counters handed out with them.
    /// </summary>
    private readonly object mObjGameLocker = new object();

    /// <summary>
    /// Both fields are read from the object named "UI" in Start, so the UI helpers below need Start
    /// to have run.
    /// </summary>
    private UIManager mScriptUiManager;
    private AudioSource mAudio;

    /// <summary>
    /// Assigned from outside this class. InitGame skips player setup when it is null, but pause,
    /// resume, slow time and scoring use it directly.
    /// </summary>
    public Player MPlayer;
    /// <summary>
    /// mBIsPause makes Update skip map and item work; mBIsEndGame makes PauseGame and ResumeGame
    /// switch to exiting, reloading or advancing.
    /// </summary>
    private bool mBIsPause, mBIsEndGame;

    /// <summary>
    /// Set only by the first instance's Awake path; the create methods call Awake when it is unset,
    /// so the lists exist before any enemy is spawned.
    /// </summary>
    private bool mBIsCallInit;

    /// <summary>
    /// While true, EndGame returns at once; this class only ever sets it to false, in Start.
    /// </summary>
    private bool mBIsWatchingAd;


    /// <summary>
    /// Current map logic; InitGame destroys the old one before building a replacement.
    /// </summary>
    private Assets.Scripts.Game.Map.BaseMap mObjMap;

    // Global index for enemy.
    private static int mGlobalIndexEnemy;

    // Global index for item.
    private static int mGlobalIndexItem;

    // Count of bullets that hit an enemy.
    private static int mGlobalIndexNumBullet;

    /// <summary>
    /// Incremented by enemy_Death and zeroed by ResetGame; CalStar uses it for gold and for the
    /// best total-kill score.
    /// </summary>
    public static int totalKilledEnemy;

    /// <summary>
    /// Game mode.
    /// </summary>
    public static int GAME_MODE;

    /// <summary>
    /// Draw order handed to each pooled enemy, growing by 10 each time: the first enemy after a
    /// reset gets 0, the third gets 20.
    /// </summary>
    private int mGlobalIndexSortOrder;

    /// <summary>
    /// Time.time when the game paused; ResumeGame subtracts it to get the paused span.
    /// </summary>
    public float LastPauseTime;
    /// <summary>
    /// Set by UIshowTotalKill and cleared by UIhideTotalKill; it switches EndGame and CalStar to
    /// the total-kill score path.
    /// </summary>
    private bool mBIsShowAdInGameOverMenu;

    private void Awake()
    {
        // The first instance becomes the singleton and builds the masks and lists; any other
        // instance destroys its whole game object.
        if (mObjGM == null)
        {
            mObjGM = this;

            // Because sure GameManager gameobject wake first.
            // so we can use value in another script awake for init assets.


            BulletCollideLayer = 1 << LayerMask.NameToLayer("Player")
                                 | 1 << LayerMask.NameToLayer("Enemy") | 1 << LayerMask.NameToLayer("WallBullet");
            // Each mask sets the bit for the named layer's index, for example layer 9 gives 1 <<
            // 9; BulletCollideLayer ORs three such bits so one mask covers all three layers.
            PlayerLayer = 1 << LayerMask.NameToLayer("Player");
            EnemyLayer = 1 << LayerMask.NameToLayer("Enemy");


            // init list enemy and item
            mObjListEnemy = new System.Collections.Generic.List<Enemy>(50);
            // These capacities match the caps enforced in AddEnemy (50) and AddItem (20).
            mObjListItem = new System.Collections.Generic.List<Item>(20);

            mBIsCallInit = true;
        }
        else
        {
            if (this != mObjGM)
            {
                Destroy(gameObject);
            }
        }
    }
    public void SetAudio()
    {
        // Sets the global listener volume for all audio; StartGame separately sets the music
        // source's own volume.
        AudioListener.volume = Assets.Scripts.MenuControl.PlayerData.current.AudioValue;
    }

    // Use this for initialization
    private void Start()
    {
        // With vSyncCount at 2 the frame waits for every second vertical blank, and Unity ignores
        // targetFrameRate whenever vSyncCount is not zero.
        Application.targetFrameRate = 30;
        QualitySettings.vSyncCount = 2;

        PlayerData.current.NextPanel = string.Empty;

        mScriptUiManager = GameObject.Find("UI").GetComponent<UIManager>();


        mAudio = GameObject.Find("UI").GetComponent<AudioSource>();

        mBIsWatchingAd = false;
        CurrentMap = Assets.Scripts.MenuControl.PlayerData.current.SelectedMapId;
        
        // Skins and base map info are loaded before LoadMap, which reads map data by id.
        GameResource.LoadSkin();
        GameResource.LoadBaseInfoForMap();
            
        LoadMap();
    }

    /// <summary>
    /// Reset runs first so the previous map's enemies and items go back to the pool before the new
    /// map spawns any; map data and resources are loaded before InitGame reads GetMapData.
    /// </summary>
    private void LoadMap()
    {
        SetAudio();
        ResetGame();

        mScriptUiManager.HideAllGameButton();
        GameResource.LoadMapData(CurrentMap);

        GameResource.LoadMapResource(CurrentMap);
        InitGame(GameResource.GetMapData(CurrentMap));

        StartCoroutine(DelayBegin());
    }

    private System.Collections.IEnumerator DelayBegin()
    {
        // WaitForSeconds counts scaled time, so this delay does not finish while Time.timeScale is
        // 0.
        yield return new WaitForSeconds(1);
        if (!IsEditor)
            StartGame();
        else
        {
            UIhideResumeScreen();
            
        }
    }

    public void StartGame()
    {
        mObjMap.Start();
        if (!IsEditor)
        {
            if (PlayerData.current != null)
                mAudio.volume = PlayerData.current.MusicValue;
            // The music clip is looked up by the map's MapSound entry.
            mAudio.clip = GameResource.GetAudioClip(GameResource.MAudioClipType.Map, GameResource.GetMapData(CurrentMap).MapSound);
            mAudio.Play();
        }
    }

    public void EndGame()
    {
        // While an ad is being watched, ending the game is ignored entirely.
        if (mBIsWatchingAd)
            return;

        mBIsEndGame = true;

        // Scores are computed before any result screen is shown, because the screens read
        // ResultScore.
        CalStar();

        // Enemies are only flagged dead here; they stay in the list until ResetGame pools them.
        foreach (Enemy enemy in mObjListEnemy)
        {
            enemy.IsDead = true;
        }

        if (mObjMap.IsWin)
        {
            mScriptUiManager.ShowYouWin();
            // On a win, the next map's data, background and resources are preloaded while the win
            // screen shows.
            ShowNextMap();
        }
        else
        {
            if (mBIsShowAdInGameOverMenu)
            {
                mScriptUiManager.ShowYourScore();
            }
            else
                mScriptUiManager.ShowYouLose();
        }
    }

    /// <summary>
    /// Works only after the game has ended. The map id is advanced and saved before the bounds
    /// check, so with MapCount 30 and CurrentMap 29 the saved Lastmapid becomes 30 and the scene
    /// exits.
    /// </summary>
    public void NextGame()
    {
        if (!mBIsEndGame)
            return;

        mBIsEndGame = false;

        ++CurrentMap;

        PlayerData.current.Lastmapid = CurrentMap;

        if(CurrentMap >= PlayerData.MapCount)
        {
            ExitGame();
            return;
        }

        LoadMap();
    }

    /// <summary>
    /// Reset Game.
    /// Reset level controller.
    /// Reset Screen controller.
    /// Reset bullet.
    /// Reset enemy.
    /// Reset all GameObject.
    /// </summary>
    private void ResetGame()
    {
        // Handlers are unsubscribed before the list is cleared. If the pool hands the same Enemy
        // back, AddEnemy subscribes again, and a leftover subscription would count each hit and
        // kill twice.
        lock (mObjGameLocker)
        {

            // destory all item.
            foreach (Item object2d in mObjListItem)
            {
                if (object2d != null)
                    ObjectPool.current.PoolObject(object2d.gameObject);
            }
            // destory all enemy
            foreach (Enemy object2d in mObjListEnemy)
            {
                if (object2d != null)
                {
                    ObjectPool.current.PoolObject(object2d.gameObject);
                    object2d.TakeDamageShootEvent -= enemy_TakeDamageShoot;
                    object2d.DeathEvent -= enemy_Death;
                }
            }

            // clear data.
            mObjListItem.Clear();
            mObjListEnemy.Clear();

        }

        // Counters and flags return to a fresh-game state, and the kill display is refreshed after
        // the counter is zeroed.
        mGlobalIndexNumBullet = 0;
        mGlobalIndexSortOrder = 0;
        totalKilledEnemy = 0;
        mGlobalIndexItem = 0;
        mGlobalIndexEnemy = 0;
        SpecialTime = 1f;
        mBIsEndGame = false;
        mBIsPause = false;
        IsUseSlowTime = false;
        mScriptUiManager.UpdateTotalKill();
    }

    /// <summary>
    /// Init game for mode game/edit.
    /// MapData.
    /// any data init before useing method.
    /// </summary>
    /// <param name="objMap">Map Data.</param>
    public void InitGame(MapData objMap)
    {
        if (mObjMap != null)
        {
            mObjMap.Destroy();
            mObjMap = null;
        }

        // Map type picks the map class, and unknown types fall back to NormalMap: type 16 gives
        // CheckpointMap, and type 3 gives NormalMap.
        switch (objMap.MapType)
        {
            case 2: mObjMap = new TutorialMap(this, objMap); break;
            case 1: mObjMap = new FirstMap(this, objMap); break;
            case 16: mObjMap = new CheckpointMap(this, objMap); break;
            case 100: mObjMap = new BossMap(this, objMap); break;
            default: mObjMap = new NormalMap(this, objMap); break;
        }


        if (MPlayer != null)
        {
            if (!IsEditor)
                if (PlayerData.current != null && PlayerData.current.Skin != null)
                    MPlayer.SetSkin(PlayerData.current.Skin);
            MPlayer.InitForMap(objMap);
        }

        // Ads run from map id 5 upward unless the player has IsNotAd: map 4 shows none, and map 7
        // with IsNotAd set shows none.
        mScriptUiManager.IsShowAd = objMap.MapId >= 5;

        if(mScriptUiManager.IsShowAd && PlayerData.current != null)
            mScriptUiManager.IsShowAd = !PlayerData.current.IsNotAd;

        if (mScriptUiManager.IsShowAd)
        {
            Assets.Scripts.Wind.Pattern.MonoBehaviourSingleton<Assets.UAdMono>.Instance.SetUpAd();
            Assets.Scripts.Wind.Pattern.MonoBehaviourSingleton<Assets.UAdMono>.Instance.HideBanner();
        }

        // Nothing here sets GAME_MODE back once a map above id 9 has set it to 2.
        if (objMap.MapId > 9)
        {
            GAME_MODE = 2;
        }

        // Unless total-kill mode is on, the total-kill UI is hidden; UIhideTotalKill also clears
        // the mode flag.
        if (!mBIsShowAdInGameOverMenu)
            UIhideTotalKill();
    }

    /// <summary>
    /// Pause game.
    /// </summary>
    public void PauseGame()
    {
        // Acts as a toggle: a paused game resumes, and an ended game exits. Pausing does not
        // change Time.timeScale; it only flags the player and enemies and makes Update skip its
        // work.
        if (IsPause)
        {
            ResumeGame();
            return;
        }
        
        if (mBIsEndGame)
        {
            ExitGame();
            return;
        }
        
        mBIsPause = true;

        LastPauseTime = Time.time;

        MPlayer.SetPauseLock(true);


        // show screen pause
        mScriptUiManager.ShowResumeGameScreen();

        foreach (Enemy enemy in mObjListEnemy)
        {
            enemy.IsPauseFixedUpdate = true;
        }
    }

    private System.Collections.IEnumerator ResumeGameCoroutine()
    {
        // After six seconds of scaled time, sets timeScale to 0 if the game is paused then,
        // otherwise to 1.
        yield return new WaitForSeconds(6);
        Time.timeScale = IsPause ? 0 : 1;
    }
    
    public void ResumeGame()
    {
        // After the game ends, resuming continues play: a win advances to the next map, and
        // anything else reloads the same map.
        if (mBIsEndGame)
        {
            if (mObjMap != null && mObjMap.IsWin)
                NextGame();
            else
                LoadMap();

            return;
        }

        if (!IsPause)
            return;

        // Shifts timers by the paused span. Paused at 100 s and resumed at 112 s gives l = 12, so
        // the player's power timers and the map's timers both move 12 s later.
        float l = Time.time - LastPauseTime;
        MPlayer.SyncPowerTime(l);
        mObjMap.SyncTime(l);

        mBIsPause = false;

        MPlayer.SetPauseLock(false);


        foreach (Enemy enemy in mObjListEnemy)
        {
            enemy.IsPauseFixedUpdate = false;
        }

        mScriptUiManager.HideResumeGameScreen();
    }

    public void ExitGame()
    {
        // The shutdown steps run only on the first call; if the game has already ended, it only
        // hides the banner and changes scene.
        if (!mBIsEndGame)
        {
            mAudio.Stop();
            mBIsEndGame = true;

            MPlayer.SetAllLock(true);

            mObjMap.End();
        }

        if (mScriptUiManager.IsShowAd)
        {
            Assets.Scripts.Wind.Pattern.MonoBehaviourSingleton<Assets.UAdMono>.Instance.HideBanner();
        }
        SceneManager.LoadScene("Loading");
    }

    private void ShowNextMap()
    {
        // Past the last map there is nothing to preload.
        if (CurrentMap+1 >= PlayerData.MapCount)
            return;

        GameResource.LoadMapData(CurrentMap + 1);
        GameResource.LoadMapBackGround(CurrentMap + 1);
        GameResource.LoadMapResource(CurrentMap + 1);
    }

    private void Update()
    {
        // Escape also works while paused, because PauseGame then resumes.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            PauseGame();
        }

        if (mBIsPause)
            return;

        // update map
        if (mObjMap != null)
        {
            // The map runs on its own schedule through NextTimeUpdate rather than every frame.
            if (Time.time > mObjMap.NextTimeUpdate)
                mObjMap.Update();
        }

        if (mObjListItem != null)
        {
            // destroy item
            if (mObjListItem.Count > 0)
            {
                // Expired items are collected first and removed afterwards, because RemoveItem
                // changes the list and changing it inside the foreach would throw; i counts the
                // collected items.
                var objects = new Item[mObjListItem.Count];
                var i = 0;

                foreach (Item item in mObjListItem)
                {
                    // Only dropped items whose endtime has passed are removed.
                    if (item.IsDrop && Time.time > item.endtime)
                    {
                        objects[i++] = item;
                    }
                }

                for (var j = 0; j < i; j++)
                {
                    RemoveItem(objects[j]);
                }
            }
        }
    }

    private void OnApplicationQuit()
    {
        // Saves player progress to its file on quit.
        MFileUtils.SaveData(PlayerData.FileName, PlayerData.current.GetSaveData());
    }

    private void OnApplicationPause(bool paused)
    {
        if (paused)
        {
            // Unlike PauseGame, this also sets timeScale to 0 and records the pause time, whether
            // or not the game has ended.
            mBIsPause = true;

            LastPauseTime = Time.time;

            MPlayer.SetPauseLock(true);
            foreach (Enemy enemy in mObjListEnemy)
            {
                enemy.IsPauseFixedUpdate = true;
            }

            // On return the resume screen waits for the player.
            if (!mBIsEndGame)
                mScriptUiManager.ShowResumeGameScreen();

            Time.timeScale = 0;  // pause game when application on background.
        }
        else
        {
            // Only the time scale is restored; mBIsPause and the locks stay set until ResumeGame
            // runs.
            Time.timeScale = 1;
        }
    }

    /// <summary>
    /// Create enemy random.
    /// This overload for call at runtime.
    /// Only for runtime. For create enemy on player controller at editor has other method.
    /// </summary>
    public void CreateEnemy(Vector3 pos, int weapon, string skin, int aiType, float hp, int bulletStack)
    {
        if (!mBIsCallInit)
            Awake();

        // Creates a fresh instance of prefab 4 instead of taking one from the pool, and
        // initializes it from BotInfo.RandomBot().
        var gameObjectEnemy = Instantiate(GameResource.GetPrefabReource(4), new Vector3(-1, -1, -1), Quaternion.Euler(0, 0, 0)) as GameObject;

        if (gameObjectEnemy == null)
            return;

        var enemy = gameObjectEnemy.GetComponent<Enemy>();
      
        enemy.InitEnemy(BotInfo.RandomBot(), this);
    }

    /// <summary>
    /// Create enemy for editor
    /// </summary>
    /// <param name="botInfo"></param>
    /// <returns></returns>
    public Enemy CreateEnemyEditor(BotInfo botInfo)
    {
        // The editor enemy is a fresh instance returned to the caller. It is not added to the
        // tracked list, so the counters and ResetGame never see it.
        Debug.Log("Create enemy edit");

        if (!mBIsCallInit)
            Awake();

        var gameObjectEnemy = Instantiate(GameResource.GetPrefabReource(4), new Vector3(-1, -1, -1), Quaternion.Euler(0, 0, 0)) as GameObject;

        if (gameObjectEnemy == null)
            return null;

        var enemy = gameObjectEnemy.GetComponent<Enemy>();

        enemy.InitEnemy(botInfo, this);

        Debug.Log("Done create enemy edit");

        return enemy;
    }

    public Enemy CreateEnemy(BotInfo botInfo)
    {
        if (!mBIsCallInit)
            Awake();

        // Pooled path: position and rotation are set before InitEnemy, and the object is activated
        // only after it has been initialized.
        var gameObjectEnemy = ObjectPool.current.GetObject(GameResource.GetPrefabReource(4));

        if (gameObjectEnemy == null)
            return null;

        gameObjectEnemy.transform.position = new Vector3(-1, -1, 0);
        gameObjectEnemy.transform.rotation = Quaternion.Euler(0, 0, 0);

        var enemy = gameObjectEnemy.GetComponent<Enemy>();

        enemy.InitEnemy(botInfo, this);
        gameObjectEnemy.SetActive(true);

        enemy.SetSortOrder(mGlobalIndexSortOrder);
        mGlobalIndexSortOrder += 10;

        if (IsUseSlowTime)
            enemy.SlowTime(0.5f);

        // At 50 tracked enemies AddEnemy does nothing, so the returned enemy is active but not
        // tracked.
        AddEnemy(enemy);

        return enemy;
    }

    private void CalStar()
    {
        // In total-kill mode only the best score is updated and a PlayerPrefs flag is set; no gold
        // or stars are given.
        if (mBIsShowAdInGameOverMenu)
        {
            if (PlayerData.current.TotalKillBestScore < totalKilledEnemy)
            {
                PlayerData.current.TotalKillBestScore = totalKilledEnemy;
                PlayerPrefs.SetInt("TOTALKILL", 1);
            }
            return;
        }

        // Integer division: 7 kills give 3 gold.
        int gold = totalKilledEnemy/2;

        PlayerData.current.AddGold(gold);

        // cal star
        int shootAccuracy = 100;
        // With zero shots, accuracy stays at 100. Otherwise 45 hits from 60 shots give 75, which
        // is 7 shoot points; a result above 100 is capped.
        if (!Mathf.Approximately(MPlayer.ReNumShoot, 0))
        {
            shootAccuracy = Mathf.RoundToInt((mGlobalIndexNumBullet*100)/MPlayer.ReNumShoot);
            if (shootAccuracy > 100)
                shootAccuracy = 100;
        }
        float time = Time.time - mObjMap.StartTime;
        int life = MPlayer.Life;

        int shootPoint = shootAccuracy / 10;
        int lifePoint = 5;

        // Two or more lives give 10 points, one life gives 8, and none gives 5.
        if (life >= 2)
            lifePoint = 10;
        else  if (life >= 1)
            lifePoint = 8;

        // Minutes are rounded: 80 s gives 1 and 10 points, 100 s gives 2 and 8 points, and 200 s
        // gives 3 and 5 points.
        int timePoint = Mathf.RoundToInt(time / 60);
        if (timePoint < 2)
            timePoint = 10;
        else if (timePoint < 3)
            timePoint = 8;
        else timePoint = 5;

        int totalpoint = shootPoint + lifePoint + timePoint;

        int iStar = 1;

        // Out of 30 points, 27 or more earns 3 stars, 19 to 26 earns 2, and less earns 1; for
        // example 7+10+10 = 27 earns 3. A loss gives 0 stars, and progress is saved only on a win.
        if (mObjMap.IsWin)
        {
            if (totalpoint >= 27)
                iStar = 3;
            else if (totalpoint > 18)
                iStar = 2;
            

            PlayerData.current.SetPointLevel(CurrentMap, iStar, totalpoint, true, true);
        }
        else
            iStar = 0;

        mScriptUiManager.ResultScore.GoldGet = gold;
        mScriptUiManager.ResultScore.ShootPoint = shootPoint;
        mScriptUiManager.ResultScore.LifePoint = lifePoint;
        mScriptUiManager.ResultScore.TimePoint = timePoint;
        mScriptUiManager.ResultScore.ShootAccuracy = mGlobalIndexNumBullet + " / " + MPlayer.ReNumShoot;
        mScriptUiManager.ResultScore.PlayerLife = life;
        // Seconds are not zero-padded, so 65 s shows as "1:5".
        mScriptUiManager.ResultScore.Time = Mathf.FloorToInt(time / 60) + ":" + (Mathf.FloorToInt(time % 60));
        mScriptUiManager.ResultScore.NumStar = iStar;
    }

    /// <summary>
    /// Add item.
    /// Return new Item add.
    /// Only add when item count is below 20.
    /// Return null if count item reaches 20.
    /// Use ObjectPool object reuse for optimize.
    /// </summary>
    /// <param name="itemInfo">Item info.</param>
    /// <returns>Return item added to list.</returns>
    public Item AddItem(Assets.Scripts.Game.Map.ItemInfo itemInfo)
    {
        // The cap is checked first; null is returned both at 20 items and when the pool yields
        // nothing. Item data is split on commas, so "a,b" becomes two entries.
        if (mObjListItem.Count >= 20)
            return null;

        var gameObjectItem = ObjectPool.current.GetObject(GameResource.GetPrefabReource(0));

        if (gameObjectItem != null)
        {

            gameObjectItem.transform.position = itemInfo.Pos;

            var item = gameObjectItem.GetComponent<Item>();

            item.SetItem(itemInfo.ItemType, itemInfo.Itemdata.Split(','));

            gameObjectItem.SetActive(true);

            lock (mObjGameLocker)
            {
                // GIndex is unique per reset and is the key RemoveItem matches on.
                item.GIndex = mGlobalIndexItem++;
                mObjListItem.Add(item);
            }
            return item;
        }

        return null;
    }

    public Item AddItem(Vector3 pos, int type, params string[] objectdatas)
    {
        if (mObjListItem.Count >= 20)
            return null;

        var gameObjectItem = ObjectPool.current.GetObject(GameResource.GetPrefabReource(0));

        if (gameObjectItem != null)
        {
            gameObjectItem.transform.position = pos;

            var item = gameObjectItem.GetComponent<Item>();

            item.SetItem(type, objectdatas);

            gameObjectItem.SetActive(true);

            lock (mObjGameLocker)
            {
                item.GIndex = mGlobalIndexItem++;
                mObjListItem.Add(item);
            }
            return item;
        }

        return null;
    }
    public Item AddItem(Vector3 pos, int type, Vector2 force, params string[] objectdatas)
    {
        if (mObjListItem.Count >= 20)
            return null;

        var gameObjectItem = ObjectPool.current.GetObject(GameResource.GetPrefabReource(0));

        if (gameObjectItem != null)
        {
            gameObjectItem.transform.position = pos;

            var item = gameObjectItem.GetComponent<Item>();
            
            item.SetItem(type, objectdatas);
            // Passes force.x and the constant 3 to GravityObject.AddForce before the object is
            // activated.
            gameObjectItem.GetComponent<GravityObject>().AddForce(force.x, 3);

            gameObjectItem.SetActive(true);

            lock (mObjGameLocker)
            {
                item.GIndex = mGlobalIndexItem++;
                mObjListItem.Add(item);
            }
            return item;
        }

        return null;
    }

    /// <summary>
    /// Remove item from list item.
    /// </summary>
    public void RemoveItem(Item item)
    {
        lock (mObjGameLocker)
        {
            // Matches on GIndex, not by reference, and removes only the first match; an item not
            // in the list leaves everything unchanged.
            for (var i = 0; i < mObjListItem.Count; i++)
                if (mObjListItem[i].GIndex.Equals(item.GIndex))
                {
                    ObjectPool.current.PoolObject(mObjListItem[i].gameObject);
                    mObjListItem[i].Reset();
                    mObjListItem.RemoveAt(i);
                    break;
                }
        }
    }

    /// <summary>
    /// Add enemy to list.
    /// </summary>
    /// <param name="enemy"></param>
    public void AddEnemy(Enemy enemy)
    {
        // At 50 tracked enemies the enemy is neither tracked nor subscribed.
        if (mObjListEnemy.Count >= 50)
            return;

        lock (mObjGameLocker)
        {
            enemy.GIndex = mGlobalIndexEnemy++;
            mObjListEnemy.Add(enemy);

            enemy.TakeDamageShootEvent += enemy_TakeDamageShoot;
            enemy.DeathEvent += enemy_Death;
        }
    }

    void enemy_TakeDamageShoot(object sender, System.EventArgs args)
    {
        // Counts one hit for each TakeDamageShootEvent from a tracked enemy.
        mGlobalIndexNumBullet++;
    }

    public void enemy_Death(object human, System.EventArgs e)
    {
        // Counts one kill for each DeathEvent and refreshes the kill display.
        totalKilledEnemy++;
        mScriptUiManager.UpdateTotalKill();
    }

    public void RemoveEnemy(Enemy enemy)
    {
        lock (mObjGameLocker)
        {
            for (var i = 0; i < mObjListEnemy.Count; i++)
            {
                // Matches on GIndex, then unsubscribes the enemy passed in so that a pooled reuse
                // does not double-count.
                if (mObjListEnemy[i].GIndex.Equals(enemy.GIndex))
                {
                    ObjectPool.current.PoolObject(mObjListEnemy[i].gameObject);
                    mObjListEnemy.RemoveAt(i);

                    enemy.TakeDamageShootEvent -= enemy_TakeDamageShoot;
                    enemy.DeathEvent -= enemy_Death;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Find player liveing.
    /// if player die.
    /// Return null.
    /// Find player current.
    /// </summary>
    /// <returns></returns>
    public Player FindPlayerLiving()
    {
        // Returns null both when no player is set and when the player's lives are used up.
        if (MPlayer != null)
            if (!MPlayer.IsEndLife)
                return MPlayer;

        return null;
    }

    /// <summary>
    /// Find player.
    /// </summary>
    /// <returns></returns>
    public Player FindPlayer()
    {
        return MPlayer;
    }

    public int EnemyLiveCount()
    {
        var count = 0;
        // Reads the list without the lock and skips null or dead entries.
        foreach (Enemy enemy in mObjListEnemy)
        {
            if (enemy != null)
                if (!enemy.IsDead)
                    count++;
        }
        return count;
    }

    /// <summary>
    /// Return array enmey living.
    /// </summary>
    /// <returns></returns>
    public Enemy[] GetAllEnemy()
    {
        Enemy[] objectArray;
        lock (mObjGameLocker)
        {
            // The copy is taken under the lock; it includes enemies flagged IsDead, since nothing
            // filters them out.
            objectArray = mObjListEnemy.ToArray();
        }

        return objectArray;
    }

    public int ItemCount()
    {
        if (mObjListItem != null)
            return mObjListItem.Count;

        return 0;
    }
    
    /// <summary>
    /// Fix background for use all phone.
    /// </summary>
    public void FixResolution(GameObject obj)
    {
        // Only wider screens are changed: 1920x1080 gives 8.53, a scale of 1.067 and an x offset
        // of about -0.27; 1280x800 gives 7.68 and is left as it is.
        float realWidhtByHeigh = 4.8f * Screen.width / Screen.height;

        if (realWidhtByHeigh < 8)
            return;

        obj.transform.localScale = new Vector3(realWidhtByHeigh / 8, 1, 1);

        float offset = -((realWidhtByHeigh / 8) - 1) * 4;
        obj.transform.localPosition = new Vector3(offset, 0, 0);
    }

    /// <summary>
    /// Set map background.
    /// </summary>
    /// <param name="mapid">mapid load background.</param>
    public void SetMapBackGround(int mapid)
    {
        if (MapBackground != null)
            Destroy(MapBackground);

        MapBackground = Instantiate(GameResource.LoadMapBackGround(mapid));
        FixResolution(MapBackground);
        // At 16:10 this scale and position replace whatever FixResolution set.
        if (ResolutionManager.Instance.AspectRatio == "16:10")
        {
            MapBackground.transform.localScale = new Vector3(1f, 1.3f, 1f);
            MapBackground.transform.localPosition = new Vector3(0, 0.64f, 0);
        }        
    }

    /// <summary>
    /// Use instanceObj with localPosion Fix.
    /// </summary>
    /// <param name="instanceObj"></param>
    public GameObject CreateGameObjectWithFixResolution(GameObject instanceObj)
    {
        GameObject childObj = Instantiate(instanceObj);

        if (childObj != null)
        {
            // The local position is zeroed before FixResolution, which may then move it along x.
            childObj.transform.localPosition = new Vector3(0, 0, 0);
            FixResolution(childObj);
            GameDebug.LogVector(childObj.transform.localScale);
            GameDebug.LogVector(childObj.transform.localPosition);

            return childObj;
        }

        return null;
    }

    public void UseSlowTime()
    {
        if (IsUseSlowTime)
            return;

        // Refused while already active or when PowerPercent is below 1, for example at 0.9.
        if (MPlayer.PowerPercent < 1)
            return;

        IsUseSlowTime = true;
        SpecialTime = 0.1f;
        foreach (Enemy enemy in mObjListEnemy)
        {
            if (enemy != null)
            {
                if(!enemy.IsDead)
                    enemy.SlowTime(0.5f);
            }
        }
        
        MPlayer.UsePowerTime(MPlayer.TimeUsePower);

        StartCoroutine(EndPowerTime());
    }

    private System.Collections.IEnumerator EndPowerTime()
    {
        // Slow time lasts TimeUsePower seconds of scaled time; a PauseGame pause does not stop
        // this count, because it leaves timeScale unchanged.
        yield return new WaitForSeconds(MPlayer.TimeUsePower);

        SpecialTime = 1f;
        IsUseSlowTime = false;

        foreach (Enemy enemy in mObjListEnemy)
        {
            if (enemy != null)
            {
                if (!enemy.IsDead)
                    enemy.EndSLowTime();
            }
        }

        // Player power recovery starts only after the enemies return to normal speed.
        StartCoroutine(MPlayer.ResetPowerTime());
    }

    public static GameManager Instance
    {
        get
        {
            // On this lazy path the found object is also kept across scene loads; Awake does not
            // do that.
            if (mObjGM == null)
            {
                mObjGM = FindObjectOfType(typeof (GameManager)) as GameManager;
                if (mObjGM != null) DontDestroyOnLoad(mObjGM.gameObject);
            }

            return mObjGM;
        }
    }

    public bool IsPause
    {
        get { return mBIsPause; }
    }

    public void PauseMap()
    {
        // Forwards to the map, and does nothing while no map exists.
        if (mObjMap != null)
            mObjMap.PauseMap();
    }
    public void EndPauseMap()
    {
        if (mObjMap != null)
            mObjMap.EndPauseMap();
    }
    public void UIhideButtonGame()
    {
        // These UI helpers need Start to have found the UIManager.
        mScriptUiManager.HideAllGameButton();
    }

    public void UIshowButtonGame()
    {
        mScriptUiManager.ShowAllGameButton();
    }

    public void UIshowPauseScreen()
    {
        mScriptUiManager.ShowPauseScreen();
    }
    public void UIhidePauseScreen()
    {
        mScriptUiManager.HidePauseScreen();
    }

    public void UIhideResumeScreen()
    {
        mScriptUiManager.HideResumeGameScreen();
    }

    public void UIaddChildren(GameObject childObj)
    {
        // After parenting, the child is placed at the parent's origin at unit scale.
        mScriptUiManager.AddChildrenUI(childObj);
        childObj.transform.localPosition = Vector3.zero;
        childObj.transform.localScale = Vector3.one;
    }

    public void UIshowTotalKill()
    {
        // Turns on total-kill mode, which EndGame, CalStar and InitGame all check.
        mBIsShowAdInGameOverMenu = true;
        mScriptUiManager.ShowTotalKill();
    }

    public void UIhideTotalKill()
    {
        mBIsShowAdInGameOverMenu = false;
        mScriptUiManager.HideTotalKill();
    }
}
