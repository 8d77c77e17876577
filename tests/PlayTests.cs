/*
 * Plays real maps and checks how the game plays: map setup, winning and losing, bot scripts and AI
 * types, weapons and damage, items, pausing, the HUD, and the line formats for bots and items.
 * Bots are added mid-map with Spawn, which parses a comma-separated bot line and creates the enemy
 * at once. ThePlayer reads the current GameManager on every access, so it follows whichever map is
 * loaded. Timing relies on Engine.Run and RunUntil, so the expected positions and counts hold for
 * the simulated frame clock.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Font;
using Assets.Scripts.Game.Map;
using Assets.Scripts.MenuControl;
using UnityEngine;
using Xunit;

public class PlayTests : GameTest
{
    /// <summary>
    /// The tail after id through weapon: skin, blood 100, ai type 6, bullet stack 2, speed 2,
    /// bullets 12, an empty script, default angle 0, angle distance 10 and shooting rate 10. A bot
    /// with this tail stays put and does not shoot.
    /// </summary>
    const string Passive = "0_-1_-1_-1_-1_-1,100,6,2,2,12,,0,10,10";

    static Player ThePlayer { get { return GameManager.Instance.MPlayer; } }

    /// <summary>A bot of the line "id,waiting,time,x,y,dir,weapon,skin,...", brought in at once.</summary>
    static Enemy Spawn(string line)
    {
        return GameManager.Instance.CreateEnemy(BotInfo.ParseBot(line));
    }

    [Fact]
    public void EveryMapStartsWithItsBackgroundPlayerMusicAndBots()
    {
        // Plays maps 0 to 16 and the endless map 100 in turn, exiting each and allowing half a
        // second to get back to the menu before the next Play.
        foreach (int id in Enumerable.Range(0, 17).Concat(new[] { 100 }))
        {
            GameManager manager = Play(id);
            MapData data = GameResource.GetMapData(id);
            Assert.Equal("Map_" + data.MapPath + "_Obg(Clone)", manager.MapBackground.name);
            // At least one collider in the background, counting inactive ones, must be on layer 8.
            Assert.Contains(manager.MapBackground.GetComponentsInChildren<Collider2D>(true), c => c.gameObject.layer == 8);
            Assert.Equal(data.Maxhp, ThePlayer.MaxHp);
            // The starting weapon is the map's own unless BuyDefaultWeapon holds a shop weapon; -1
            // there means none is set.
            Assert.Equal(PlayerData.current.BuyDefaultWeapon == -1 ? data.Weaponid : PlayerData.current.BuyDefaultWeapon, ThePlayer.CurrentWeaponId);
            Assert.Equal(data.MapSound, Find<AudioSource>("UI").clip.name);
            Assert.True(Map(manager).IsStart);
            // Maps with scripted bots, and the endless map, must bring in a bot within 8 seconds.
            if (data.BotDataItem.Count > 0 || id == 100)
                RunUntil(() => manager.GetAllEnemy().Length > 0, 8);
            manager.ExitGame();
            Engine.Run(0.5f);
        }
        Assert.DoesNotContain("ない", Log);
    }

    [Fact]
    public void WinningAMapGivesTheStarsCalStarComputesAndThenTheNextMap()
    {
        GameManager manager = Play(0);
        // Win kills each bot as it appears until the map reports IsWin.
        Win(manager);

        ScoreData score = Find<UIManager>("UI").ResultScore;
        // A clean win scores 10 each for shoot, life and time, gives 3 stars and 1 gold, marks map
        // 0 finished and opens and unlocks map 1.
        Assert.Equal(new[] { 10, 10, 10, 3 }, new[] { score.ShootPoint, score.LifePoint, score.TimePoint, score.NumStar });
        Assert.Equal(1, score.GoldGet);
        Assert.True(PlayerData.current.Mapdata[0].IsFinish && PlayerData.current.Mapdata[0].MapStar == 3);
        Assert.True(PlayerData.current.Mapdata[1].IsShow && !PlayerData.current.Mapdata[1].IsLocked);
        // After 7.5 s the result screen has finished counting up: a summary of 30 matches the
        // three points of 10, and the bonus reads 20.
        Engine.Run(7.5f);
        Assert.Equal("30", Find<UILabel>("UI/GUI/ResultGUI/SummaryLabel").text);
        Assert.Equal("20", Find<UILabel>("UI/GUI/ResultGUI/TotalBonusLabel").text);
        Assert.True(Find<Transform>("UI/GUI/ResultGUI/Star3") != null);

        // Next goes straight to map 1 and records it as the last map played.
        Click("UI/GUI/btn_next");
        Assert.Equal(1, manager.CurrentMap);
        Assert.Equal(1, PlayerData.current.Lastmapid);

        manager.ExitGame();
        Engine.Run(0.5f);
        manager = Play(0);
        // Replaying with no lives left scores 5 life points and 2 stars, but map 0 keeps its best
        // of 3 stars.
        ThePlayer.Life = 0;
        Win(manager);
        Assert.Equal((5, 2), (Find<UIManager>("UI").ResultScore.LifePoint, Find<UIManager>("UI").ResultScore.NumStar));
        Assert.Equal(3, PlayerData.current.Mapdata[0].MapStar);
    }

    [Fact]
    public void LosingShowsRetryAndTheEndlessMapBringsHarderBotsAndKeepsTheBestKills()
    {
        GameManager manager = Play(1);
        // Killing the player with no lives left loses the map, and retry appears with 0 stars.
        // Retry brings the player back, and one kill on the new run counts as 1.
        Spawn("7,0,0,6,-0.5,0,4," + Passive);
        ThePlayer.Life = 0;
        Kill(ThePlayer);
        RunUntil(() => GameObject.Find("UI/GUI/btn_resume_game") != null, 8);
        Assert.Equal(0, Find<UIManager>("UI").ResultScore.NumStar);
        Click("UI/GUI/btn_resume_game");
        Kill(Spawn("7,0,0,6,-0.5,0,4," + Passive));
        Engine.Run(1.5f);
        Assert.False(ThePlayer.IsEndLife);
        Assert.Equal(1, GameManager.totalKilledEnemy);
        manager.ExitGame();
        Engine.Run(0.5f);

        // In the endless map the first ten kills are all 100-HP bots, and the bots that arrive
        // after them have 150 HP.
        manager = Play(100);
        var killedHp = new List<float>();
        RunUntil(() =>
        {
            foreach (Enemy enemy in manager.GetAllEnemy().Where(e => !e.IsDead))
            {
                killedHp.Add(enemy.MaxHp);
                Kill(enemy);
            }
            return GameManager.totalKilledEnemy >= 10;
        }, 60);
        Assert.All(killedHp, hp => Assert.Equal(100f, hp));
        RunUntil(() => manager.GetAllEnemy().Any(e => !e.IsDead), 8);
        Assert.All(manager.GetAllEnemy().Where(e => !e.IsDead), e => Assert.Equal(150f, e.MaxHp));
        // Losing sets the best kill score to this run's count and shows it on the total-kill
        // panel.
        ThePlayer.Life = 0;
        Kill(ThePlayer);
        RunUntil(() => GameObject.Find("UI/GUI/TotalKillPanel/NewScoreLabel") != null, 8);
        Assert.Equal(GameManager.totalKilledEnemy, PlayerData.current.TotalKillBestScore);
        Assert.Equal(GameManager.totalKilledEnemy.ToString(), Find<UILabel>("UI/GUI/TotalKillPanel/CurrentTotalKillLabel").text);
    }

    [Fact]
    public void ScriptedBotWaitsMovesAndTurnsBeforeItFights()
    {
        Play(0);
        // The fields after the bullet count form the script. Under it the bot holds x = 7 for the
        // first 0.8 s, then ends between 4.4 and 5.6 facing 30 degrees.
        Enemy bot = Spawn("7,0,0,7,-0.5,0,4,0_-1_-1_-1_-1_-1,100,0,2,2,12,1;1;2;5;-0.5;3;30;0.2;0,0,-2,100");
        Engine.Run(0.8f);
        Assert.Equal(7f, bot.transform.position.x, 2);
        RunUntil(() => bot.currentAngle == 30f, 8);
        Assert.InRange(bot.transform.position.x, 4.4f, 5.6f);
        // ChangeAngleStep(60) from 30 gives 35, so here one step turns the bot 5 degrees toward
        // the target.
        bot.ChangeAngleStep(60);
        Assert.Equal(35f, bot.currentAngle);
    }

    [Fact]
    public void BulletHurtsTheOtherSideAndPassesItsOwnAHeadHitHalfAgainAndItsBloodGoesBack()
    {
        Play(0);
        // The target at x = 6 fires toward the player through the bot at x = 3. That bot is on its
        // own side and loses nothing, while the player takes 25.
        Enemy target = Spawn("7,0,0,6,-0.5,0,4," + Passive);
        Enemy between = Spawn("8,0,0,3,-0.5,0,4," + Passive);
        Engine.Run(0.2f);
        target.ChangeAngle(0);
        int rounds = target.GunClass.cBullet;
        // Two back-to-back Shoot calls spend only one round.
        target.Shoot();
        target.Shoot();
        Assert.Equal(rounds - 1, target.GunClass.cBullet);
        Engine.Run(1f);
        Assert.Equal(100f, between.HP);
        Assert.Equal(ThePlayer.MaxHp - 25f, ThePlayer.HP);

        // Aiming 10 degrees higher gives a head hit worth half again: 25 × 1.5 = 37.5.
        target.ChangeAngle(10);
        target.Shoot();
        Engine.Run(1f);
        Assert.Equal(ThePlayer.MaxHp - 25f - 37.5f, ThePlayer.HP);
        // Blood effects sit under MEffects and are gone a second later. Each of eleven more small
        // hits must produce one again, so the pooled effects keep being reused.
        Assert.NotEmpty(ThePlayer.MEffects.GetComponentsInChildren<PoolDestroyer>());
        Engine.Run(1f);
        Assert.Empty(ThePlayer.MEffects.GetComponentsInChildren<PoolDestroyer>());
        for (int hit = 0; hit < 11; hit++)
        {
            ThePlayer.TakeDamage(1, 0, 0, 0, ThePlayer.transform.position, false);
            Assert.NotEmpty(ThePlayer.MEffects.GetComponentsInChildren<PoolDestroyer>());
            Engine.Run(1f);
        }

        // With IsFire set, the player shoots the bot between, which loses 25 of its 100 HP.
        ThePlayer.IsFire = true;
        Engine.Run(1f);
        Assert.Equal(75f, between.HP);
    }

    [Fact]
    public void RocketHurtsMostAtTheCentreOfItsBlast()
    {
        Play(0);
        // Two 1000-HP bots are used. One rocket is placed 1 below the centre bot and another 1
        // below and 0.35 to the side of the edge bot, so the edge bot must end with more HP.
        Enemy centre = Spawn("7,0,0,3,-0.5,0,4,0_-1_-1_-1_-1_-1,1000,6,2,2,12,,0,10,10");
        Enemy edge = Spawn("8,0,0,7,-0.5,0,4,0_-1_-1_-1_-1_-1,1000,6,2,2,12,,0,10,10");
        Engine.Run(0.2f);
        Object.Instantiate(GameResource.GetPrefabReource(10), centre.transform.position + new Vector3(0, -1, 0), Quaternion.identity);
        Object.Instantiate(GameResource.GetPrefabReource(10), edge.transform.position + new Vector3(0.35f, -1, 0), Quaternion.identity);
        Engine.Run(0.1f);
        Assert.True(centre.HP < edge.HP);
    }

    [Fact]
    public void StrikeHurtsAsMuchOnTheLeftAsOnTheRight()
    {
        Play(0);
        var hurt = new List<float>();
        // One bot with direction 1 at x = 2 and one with direction 0 at x = 8. The player is
        // placed half a unit in front of each and struck the same way, and the two HP losses must
        // agree to two decimals.
        foreach (string line in new[] { "7,0,0,2,-0.5,1,12,", "8,0,0,8,-0.5,0,12," })
        {
            Enemy bot = Spawn(line + Passive);
            Engine.Run(0.2f);
            ThePlayer.SetWorldPosition(bot.transform.position + new Vector3(bot.facingRight ? 0.5f : -0.5f, 0, 0));
            float hp = ThePlayer.HP;
            bot.BeatPlayer(2, 90);
            Engine.Run(0.6f);
            hurt.Add(hp - ThePlayer.HP);
        }
        Assert.True(hurt[0] > 0);
        Assert.Equal(hurt[0], hurt[1], 2);
    }

    [Fact]
    public void ShotsThatLeaveThePlayAreaAreRemoved()
    {
        Play(0);
        // Holding stick 0 upward and releasing it fires a bullet, which is switched off once it
        // has passed above y = 5.
        TouchStick shoot = Find<TouchController>("TouchController").GetStick(0);
        shoot.Hold(new Vector2(0, 1));
        Engine.Run(0.2f);
        shoot.Release();
        var bullet = (Bullet)Object.FindObjectOfType(typeof(Bullet));
        RunUntil(() => !bullet.gameObject.activeSelf, 1);
        Assert.True(bullet.transform.position.y > 5f);

        // A rocket placed at x = 10.5 is outside the play area and must be destroyed within one
        // frame, which the null comparison detects.
        var rocket = (GameObject)Object.Instantiate(GameResource.GetPrefabReource(10), new Vector3(10.5f, 0, 0), Quaternion.identity);
        Engine.Frame();
        Assert.True(rocket == null);
    }

    [Fact]
    public void HealItemsAddHpOrHealFully()
    {
        Play(0);
        // Type 2 with 50 adds 50 HP, so 100 becomes 150, and with -1 heals to MaxHp. ItemCount
        // ending where it began shows that both items were used up.
        int items = GameManager.Instance.ItemCount();
        ThePlayer.SetHp(100);
        Vector3 above = ThePlayer.transform.position + new Vector3(0, -0.5f, 0);
        GameManager.Instance.AddItem(above, 2, "50");
        Engine.Run(0.5f);
        Assert.Equal(150f, ThePlayer.HP);
        GameManager.Instance.AddItem(above, 2, "-1");
        Engine.Run(0.5f);
        Assert.Equal(ThePlayer.MaxHp, ThePlayer.HP);
        Assert.Equal(items, GameManager.Instance.ItemCount());
    }

    [Fact]
    public void PauseShiftsTheMapClockAndResumeGoesOn()
    {
        GameManager manager = Play(0);
        // Three seconds of pause push StartTime forward by about three, so paused time does not
        // count toward the map clock.
        float start = Map(manager).StartTime;
        Click("UI/GUI/btn_pause");
        Assert.True(manager.IsPause && ThePlayer.IsLockMove);
        Engine.Run(3f);
        Click("UI/GUI/btn_resume_game");
        Assert.False(manager.IsPause || ThePlayer.IsLockMove);
        Assert.InRange(Map(manager).StartTime - start, 2.9f, 3.2f);

        // Escape also pauses, and the exit button then returns to the main menu.
        Input.Press(KeyCode.Escape);
        Engine.Frame();
        Assert.True(manager.IsPause);
        Engine.Run(1.2f);
        Click("UI/GUI/btn_exit");
        Engine.Run(0.5f);
        Assert.True(GameObject.Find("MenuRoot/MainPanel") != null);
    }

    [Fact]
    public void AppPauseStopsTimeAndHoldsTheBotsUntilThePlayerResumes()
    {
        GameManager manager = Play(0);
        Enemy bot = Spawn("7,0,0,7,-0.5,0,4,0_-1_-1_-1_-1_-1,100,0,2,2,12,2;3;-0.5,0,10,0");
        Engine.Run(0.2f);
        // Engine.Pause(true) stops time and pauses the game with the player locked. Pause(false)
        // restores the time scale but leaves the game paused with resume shown, so the bot has not
        // moved.
        Engine.Pause(true);
        float x = bot.transform.position.x;
        Engine.Run(1f);
        Assert.True(Time.timeScale == 0f && manager.IsPause && ThePlayer.IsLockMove);
        Engine.Pause(false);
        Engine.Run(1f);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(x, bot.transform.position.x);
        Assert.True(GameObject.Find("UI/GUI/btn_resume_game") != null);

        // Escape from this pause resumes play, and the scripted bot then moves more than half a
        // unit to the left.
        Input.Press(KeyCode.Escape);
        Engine.Frame();
        Engine.Run(1f);
        Assert.False(manager.IsPause || ThePlayer.IsLockMove);
        Assert.True(bot.transform.position.x < x - 0.5f);
    }

    [Fact]
    public void HudFollowsBulletsHpHeartsAndKills()
    {
        GameManager manager = Play(0);
        Assert.Equal("12-3", Find<UILabel>("UI/GUI/InLifePic/InGun/GunLabel").text);
        Assert.Contains("InAni", Find<Animator>("UI/GUI/InLifePic/HeartDisplay/heart2").triggers);
        // After a loss of 250 HP the bar's x scale is expected to be 1.5.
        ThePlayer.RemoveHp(250);
        Engine.Run(0.1f);
        Assert.Equal(1.5f, Find<Transform>("UI/GUI/HeartBar/GUIBar/HpBartPic").localScale.x, 3);
        Kill(Spawn("7,0,0,6,-0.5,0,4," + Passive));
        Engine.Run(0.1f);
        Assert.Equal("1", Find<UILabel>("UI/GUI/TotalKillPanel/TotalKillLabel").text);
        // RemoveHeart(1) triggers the out animation on the second heart and not on the first.
        Find<UIManager>("UI").RemoveHeart(1);
        Assert.DoesNotContain("OutAni", Find<Animator>("UI/GUI/InLifePic/HeartDisplay/heart1").triggers);
        Assert.Contains("OutAni", Find<Animator>("UI/GUI/InLifePic/HeartDisplay/heart2").triggers);

        // A death while a life remains leaves the player with one life after 7 s.
        Kill(ThePlayer);
        Engine.Run(7f);
        Assert.Equal(1, ThePlayer.Life);
    }

    [Fact]
    public void PlayerMovesJumpsAndFliesWithTheMoveStick()
    {
        Play(0);
        // Stick 1 moves the player: right walks and faces right, up jumps, and releasing lands
        // within 0.1 of the start height. With the fly bag, holding up keeps the player flying.
        TouchStick move = Find<TouchController>("TouchController").GetStick(1);
        float x = ThePlayer.transform.position.x, ground = ThePlayer.transform.position.y;
        move.Hold(new Vector2(1, 0));
        Engine.Run(0.5f);
        Assert.True(ThePlayer.transform.position.x > x + 0.5f && ThePlayer.facingRight);
        move.Hold(new Vector2(0, 1));
        Engine.Run(0.3f);
        Assert.True(ThePlayer.transform.position.y > ground + 0.3f);
        move.Release();
        Engine.Run(1.5f);
        Assert.InRange(ThePlayer.transform.position.y, ground - 0.1f, ground + 0.1f);

        ThePlayer.GetFlyBag();
        move.Hold(new Vector2(0, 1));
        Engine.Run(1f);
        Assert.True(ThePlayer.IsFly && ThePlayer.transform.position.y > ground + 0.5f);
    }

    [Fact]
    public void PlayerReloadsSwitchesDropsAndPicksUpWeaponsAndSlowsTime()
    {
        // Map 16 is used for its weapons. The slow-time button does nothing until SetCanUsePower
        // has been called.
        GameManager manager = Play(16);
        Click("UI/GUI/btn_slow_time");
        Assert.False(manager.IsUseSlowTime);
        Weapon gun = ThePlayer.GunClass;
        // With 3 rounds left, reloading shows the bar half full halfway through. It then removes
        // the bar and leaves 20 rounds with 3 stacks.
        gun.cBullet = 3;
        float reload = gun.WeaponInfo.ReloadBulletTime;
        Click("UI/GUI/btn_reload");
        Engine.Run(reload / 2);
        Assert.Equal(0.5f, ThePlayer.MEffects.Find("ReloadBar(Clone)/ReloadBar").localScale.x, 1);
        Engine.Run(reload / 2 + 0.1f);
        Assert.Null(ThePlayer.MEffects.Find("ReloadBar(Clone)"));
        Assert.Equal(new[] { 20, 3 }, new[] { gun.cBullet, gun.cBulletStack });

        // The second-weapon button swaps the weapons, leaving 4 in hand and 7 as the second.
        Click("UI/GUI/btn_second_weapon");
        Engine.Run(0.6f);
        Assert.Equal(new[] { 4, 7 }, new[] { ThePlayer.CurrentWeaponId, ThePlayer.SecondWeaponId });

        // The item button puts the hand weapon out, and pressing it again a second later brings
        // back weapon 4.
        Click("UI/GUI/btn_item");
        Assert.Equal(BaseHuman.HandWeaponId, ThePlayer.CurrentWeaponId);
        Engine.Run(1f);
        Click("UI/GUI/btn_item");
        Assert.Equal(4, ThePlayer.CurrentWeaponId);

        ThePlayer.SetCanUsePower();
        Engine.Run(0.1f);
        Click("UI/GUI/btn_slow_time");
        Assert.True(manager.IsUseSlowTime && GameManager.SpecialTime < 1f);
    }

    [Fact]
    public void EveryAiTypeActsAsItsClassSays()
    {
        Play(0);
        ThePlayer.SetWorldPosition(new Vector3(4, -0.5f, 0));
        // One bot each of ai types 2, 1, 4, 3 and 6. The turret stays and fires, the flier flies,
        // the hover bot has a fly bag and moves, the bomber dies after hurting the player, and the
        // passive bot holds x = 0.8 without firing.
        Enemy turret = Spawn("11,0,0,7.5,-0.5,0,4,0_-1_-1_-1_-1_-1,100,2,2,2,12,,0,-1,2");
        Enemy flier = Spawn("12,0,0,5,1,0,4,0_-1_-1_-1_-1_-1,100,1,2,2,99,,0,10,2");
        Enemy hover = Spawn("13,0,0,3,1,1,4,0_-1_-1_-1_-1_-1,100,4,2,2,12,,0,-1,2");
        Enemy bomber = Spawn("14,0,0,5.5,-0.5,0,66,0_-1_-1_-1_-1_-1,100,3,0,4,0,,0,10,10");
        Enemy passive = Spawn("15,0,0,0.8,-0.5,1,4," + Passive);
        float hoverX = hover.transform.position.x;
        Engine.Run(6f);

        Assert.Equal(7.5f, turret.transform.position.x, 2);
        Assert.True(turret.ReNumShoot > 0);
        Assert.True(flier.IsFly && hover.IsHaveFlyBag);
        Assert.NotEqual(hoverX, hover.transform.position.x);
        Assert.True(bomber.IsDead);
        Assert.True(ThePlayer.HP < ThePlayer.MaxHp || ThePlayer.Life < 2);
        Assert.Equal(0.8f, passive.transform.position.x, 2);
        Assert.Equal(0f, passive.ReNumShoot);
    }

    [Fact]
    public void BossCutSceneLocksThePlayerSpeaksAndUnlocksThenTheBossCanBeKilled()
    {
        // The boss of map 16 is set to 3900 HP. The cut scene then locks the player, the boss
        // switches to weapon 67, and the bubble shows the localized line before the player is
        // freed and the boss can be killed for the win.
        GameManager manager = Play(16);
        RunUntil(() => manager.GetAllEnemy().Length > 0, 5);
        Enemy boss = manager.GetAllEnemy()[0];
        boss.HP = 3900;
        RunUntil(() => ThePlayer.IsLockMove, 2);
        Engine.Run(5f);
        Assert.Equal(67, boss.CurrentWeaponId);
        FontSpeakText bubble = (FontSpeakText)Object.FindObjectOfType(typeof(FontSpeakText));
        Assert.Equal(EnemyBehaviors.LocalString.GetString(5000021), bubble.text);
        Assert.NotEmpty(bubble.text);
        RunUntil(() => !ThePlayer.IsLockMove, 10);

        Kill(boss);
        RunUntil(() => Map(manager).IsWin, 3);
    }

    [Fact]
    public void BotAndItemLinesParseOrGiveNull()
    {
        // Fields in order: id, waiting, time, x, y, dir, weapon, skin, blood, ai type, bullet
        // stack, speed, bullets, script, default angle, angle distance and shooting rate. Waiting
        // and dir of 1 read as true, and the script is split on semicolons into Data.
        BotInfo bot = BotInfo.ParseBot("3,1,2.5,7,-0.5,1,12,1_2_-1_0_-1_3,120,0,4,2.5,9,1;1;2;5;-0.5,15,-2,6");
        Assert.True(bot.IsWaiting && bot.Dir);
        Assert.Equal(new object[] { 3, 2.5f, 7f, 12, 120f, 0, 4, 2.5f, 9, 15f, -2, 6 },
            new object[] { bot.Id, bot.Time, bot.Position.x, bot.Weaponid, bot.Blood, bot.Aitype, bot.Bulletstack, bot.Speed, bot.Bullet, bot.DefaultAngle, bot.AngleDistance, bot.ShootingRate });
        Assert.Equal(new[] { "1", "1", "2", "5", "-0.5" }, bot.Data);
        // A skin of x still parses, and an empty script gives empty Data. A line of only seven
        // fields, or one with a non-number id, gives null.
        Assert.Empty(BotInfo.ParseBot("3,0,0,7,-0.5,1,12,x,120,0,4,2.5,9,,0,10,6").Data);
        Assert.Null(BotInfo.ParseBot("3,0,0,7,-0.5,1,12"));
        Assert.Null(BotInfo.ParseBot("a,0,0,7,-0.5,1,12,x,120,0,4,2.5,9,,0,10,6"));

        // Item lines are x, y and type, with everything after kept as one string. Three fields or
        // a non-number x give null.
        ItemInfo item = ItemInfo.ParseItemInfo("3.5,-1,1,7,20,2,1");
        Assert.Equal(new object[] { 3.5f, -1f, 1, "7,20,2,1" }, new object[] { item.Pos.x, item.Pos.y, item.ItemType, item.Itemdata });
        Assert.Null(ItemInfo.ParseItemInfo("3.5,-1,1"));
        Assert.Null(ItemInfo.ParseItemInfo("x,-1,2,50"));
    }

    [Fact]
    public void BadScriptCommandsAreLoggedAndTheBotFights()
    {
        Play(0);
        // An unknown command 9 and a move of 0 both write a log line containing the bot's Id text,
        // and both bots still go on to shoot.
        Enemy unknown = Spawn("21,0,0,7,-0.5,0,4,0_-1_-1_-1_-1_-1,100,0,2,2,12,9;1,0,10,0");
        Enemy zeroMove = Spawn("22,0,0,6,-0.5,0,4,0_-1_-1_-1_-1_-1,100,0,2,2,12,2;0;-0.5,0,10,0");
        Engine.Run(1f);
        Assert.Contains("Id = 21", Log);
        Assert.Contains("Id = 220", Log);
        Assert.True(unknown.ReNumShoot > 0 && zeroMove.ReNumShoot > 0);
    }
}
