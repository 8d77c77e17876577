/*
 * Drives the main menu through its buttons, addressed by path under MenuRoot. It covers settings,
 * panel slides and Escape, the map list, first-play routing, the character editor, the last-map
 * button and the link buttons. Most tests set PlayerData.current before StartGame, so the menu
 * opens on a prepared player. Saved reads the file in the test's data folder to show what reached
 * disk.
 */
using System.IO;
using Assets.Scripts.MenuControl;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    const string Root = "MenuRoot/";

    /// <summary>The player as saved on disk.</summary>
    internal static PlayerData Saved() { return PlayerData.Parse(File.ReadAllText(Application.persistentDataPath + PlayerData.FileName)); }

    /// <summary>
    /// Returns a panel's local x, which shows whether it has slid into view: 0 means shown, 900
    /// means moved aside.
    /// </summary>
    static float X(string panel) { return Find<Transform>(Root + panel).localPosition.x; }

    [Fact]
    public void SettingsShowTheSavedValuesAndOkStoresNewOnes()
    {
        PlayerData.current = new PlayerData { AudioValue = 0.3f, MusicValue = 0.6f, IsControlDynamicMode = true };
        StartGame();
        Click(Root + "MainPanel/btnSetting");
        UISlider vol = Find<UISlider>(Root + "SettingPanel/sliderVol"), music = Find<UISlider>(Root + "SettingPanel/sliderMusic");
        UIToggle dynamic = Find<UIToggle>(Root + "SettingPanel/UIToggleDynamicMode");
        Assert.Equal((0.3f, 0.6f, true), (vol.value, music.value, dynamic.value));

        // Back discards the slider and toggle changes, leaving the loaded values in place. Ok
        // stores the new values and also sets the listener volume.
        vol.value = 0.5f; music.value = 0.2f; dynamic.value = false;
        Click(Root + "SettingPanel/btnBack");
        Assert.Equal((0.3f, 0.6f, true), (PlayerData.current.AudioValue, PlayerData.current.MusicValue, PlayerData.current.IsControlDynamicMode));

        Click(Root + "MainPanel/btnSetting");
        vol.value = 0.45f; music.value = 0.2f; dynamic.value = false;
        Click(Root + "SettingPanel/btnOk");
        Assert.Equal((0.45f, 0.2f, false), (PlayerData.current.AudioValue, PlayerData.current.MusicValue, PlayerData.current.IsControlDynamicMode));
        Assert.Equal(0.45f, AudioListener.volume);
    }

    [Fact]
    public void PanelsSlideAndEscapeGoesBackThenQuits()
    {
        StartGame();
        Click(Root + "MainPanel/btnSetting");
        // 1.3 seconds lets the slide finish, with settings at x 0 and the main panel at 900.
        Engine.Run(1.3f);
        Assert.Equal((0f, 900f), (X("SettingPanel"), X("MainPanel")));

        // The first Escape slides back to the main panel. A second Escape there quits the game,
        // and by then a play count of 1 is stored both in memory and on disk.
        Input.Press(KeyCode.Escape);
        Engine.Frame();
        Engine.Run(1.3f);
        Assert.Equal((900f, 0f), (X("SettingPanel"), X("MainPanel")));
        Assert.False(Engine.HasQuit);

        Input.Press(KeyCode.Escape);
        Engine.Frame();
        Assert.True(Engine.HasQuit);
        Assert.Equal(1, PlayerData.current.NumPlay);
        Assert.Equal(1, Saved().NumPlay);
    }

    [Fact]
    public void MapListShowsStarsAndLocksAndPlaysOpenMaps()
    {
        // SetPointLevel gives map 0 its stars, and map 1 is shown but left locked. The list is
        // then expected to hold three entries.
        var player = new PlayerData { IsFirst = false, SelectedMapId = 4 };
        player.SetPointLevel(0, 3, 10, true, false);
        player.Mapdata[1].IsShow = true;
        PlayerData.current = player;
        StartGame();
        Click(Root + "MainPanel/btnPlay");
        Transform list = Find<Transform>(Root + "PlayPanel/WrapMap");
        Assert.Equal(3, list.childCount);
        Transform open = list.GetChild(0), locked = list.GetChild(1);
        // Each earned star on the open map uses the bullet_small_0 sprite. The locked map hides
        // its stars and shows map_locked instead.
        foreach (string star in new[] { "sprite_star01", "sprite_star02", "sprite_star03" })
        {
            Assert.Equal("bullet_small_0", open.Find(star).GetComponent<UISprite>().spriteName);
            Assert.False(locked.Find(star).gameObject.activeSelf);
        }
        Assert.Equal("map_locked", locked.GetComponent<UISprite>().spriteName);

        // Tapping the locked map stays in the menu and keeps the earlier SelectedMapId of 4.
        locked.gameObject.SendMessage("OnClick");
        Engine.Run(0.5f);
        Assert.True(GameObject.Find("MenuRoot") != null);
        Assert.Equal(4, PlayerData.current.SelectedMapId);

        open.gameObject.SendMessage("OnClick");
        Engine.Run(1.5f);
        Assert.Equal(0, GameManager.Instance.CurrentMap);
    }

    [Fact]
    public void FirstPlayStartsMapZeroThenEndlessAndNewGameOpen()
    {
        // A new player counts as first-time, so tapping the second map entry still starts map 0.
        // The endless button is absent until then, and afterwards the first-time flag is cleared
        // in memory and on disk.
        var player = new PlayerData();
        player.Mapdata[3].IsShow = true;
        player.Mapdata[3].IsLocked = false;
        PlayerData.current = player;
        StartGame();
        Assert.Null(GameObject.Find(Root + "MainPanel/btnEndless"));
        Find<Transform>(Root + "PlayPanel/WrapMap").GetChild(1).gameObject.SendMessage("OnClick");
        Engine.Run(1.5f);
        Assert.Equal(0, GameManager.Instance.CurrentMap);
        Assert.False(PlayerData.current.IsFirst);
        Assert.False(Saved().IsFirst);

        // Loading Menu directly returns to the menu without the Loading scene. From there endless
        // starts map 100 and new game starts map 0.
        Engine.LoadScene("Menu");
        Engine.Run(0.5f);
        Click(Root + "MainPanel/btnEndless");
        Engine.Run(1.5f);
        Assert.Equal(100, GameManager.Instance.CurrentMap);

        Engine.LoadScene("Menu");
        Engine.Run(0.5f);
        Click(Root + "MainPanel/btnNewGame");
        Engine.Run(1.5f);
        Assert.Equal(0, GameManager.Instance.CurrentMap);
    }

    [Fact]
    public void CharacterEditorShowsChangesAndSavesTheSkinTheNextGameWears()
    {
        // The skin has six underscore-separated indices for head, hat, glass, bear, shirt and
        // skirt, where -1 shows none. So 2_3_-1_1_0_-1 shows Giraffe, Chinese, none,
        // three-point-apron, Bow and none.
        PlayerData.current = new PlayerData { Skin = "2_3_-1_1_0_-1" };
        StartGame();
        Click(Root + "MainPanel/btnCharacter");
        string[] lists = { "head", "hat", "glass", "bear", "shirt", "skirt" };
        string[] shown = System.Array.ConvertAll(lists, l => Find<UIPopupList>(Root + "EditCharcPanel/" + l + "PopupList").value);
        Assert.Equal(new[] { "Giraffe", "Chinese", "none", "three-point-apron", "Bow", "none" }, shown);

        // Choosing Pilot and Pink moves the hat from 3 to 9 and the skirt from -1 to 3, giving
        // 2_9_-1_1_0_3. The hat sprite changes at once, before Ok.
        Find<UIPopupList>(Root + "EditCharcPanel/hatPopupList").value = "Pilot";
        Find<UIPopupList>(Root + "EditCharcPanel/skirtPopupList").value = "Pink";
        SkinController editor = Find<SkinController>(Root + "EditCharcPanel/chooseSkinCharacter");
        Assert.Equal("2_9_-1_1_0_3", editor.GetSkin());
        Assert.Equal("Hat_9", editor.transform.Find("Body/Hat").GetComponent<SpriteRenderer>().sprite.name);

        // Ok saves the skin to memory and disk, and the player in the next map wears it, down to
        // the Skirt_3 sprite.
        Click(Root + "EditCharcPanel/btnOk");
        Assert.Equal("2_9_-1_1_0_3", PlayerData.current.Skin);
        Assert.Equal("2_9_-1_1_0_3", Saved().Skin);
        Play(1);
        Assert.Equal("2_9_-1_1_0_3", Find<SkinController>("HeartBar").GetSkin());
        Assert.Equal("Skirt_3", Find<SpriteRenderer>("HeartBar/Body/Skirt").sprite.name);
    }

    [Fact]
    public void LastMapButtonAndSkinTextRules()
    {
        // With Lastmapid 1 and maps 1, 2 and 5 finished, the button is expected to start map 5.
        // After Lastmapid is set to 3, it starts map 3.
        var player = new PlayerData { IsFirst = false, Lastmapid = 1 };
        foreach (int id in new[] { 1, 2, 5 }) player.Mapdata[id].IsFinish = true;
        PlayerData.current = player;
        StartGame();
        Click(Root + "PlayPanel/btnPlayTutorial");
        Engine.Run(1.5f);
        Assert.Equal(5, GameManager.Instance.CurrentMap);

        PlayerData.current.Lastmapid = 3;
        Engine.LoadScene("Menu");
        Engine.Run(0.5f);
        Click(Root + "PlayPanel/btnPlayTutorial");
        Engine.Run(1.5f);
        Assert.Equal(3, GameManager.Instance.CurrentMap);

        SkinController skin = Find<SkinController>("HeartBar");
        // A valid six-part skin is kept as given. A non-number part, too few parts or null all
        // reset it to 0_-1_-1_-1_-1_-1 and leave all six part sprites empty.
        skin.SetSkin("3_10_3_3_3_3");
        Assert.Equal("3_10_3_3_3_3", skin.GetSkin());
        Assert.Equal("Head_3", Find<SpriteRenderer>("HeartBar/Body/Head").sprite.name);
        foreach (string bad in new[] { "1_2_x_0_0_0", "1_2_3", null })
        {
            skin.SetSkin(bad);
            Assert.Equal("0_-1_-1_-1_-1_-1", skin.GetSkin());
        }
        foreach (string part in new[] { "Head", "Hat", "Glass", "Bear", "Shirt", "Skirt" })
            Assert.Null(Find<SpriteRenderer>("HeartBar/Body/" + part).sprite);
    }

    [Fact]
    public void StoreAndSocialButtonsOpenTheirPagesAndFollowingIsKept()
    {
        // The rate and other-apps buttons both open the same store page, so that line appears
        // twice in the log.
        const string store = "OpenURL https://play.google.com/store/apps/details?id=com.game.char_adv_3";
        StartGame();
        Click(Root + "MainPanel/btnRateus");
        Click(Root + "MainPanel/btnOtherApp");
        Assert.Equal(2, Log.Split(store).Length - 1);

        Click(Root + "MainPanel/btnInfomation");
        Engine.Run(1.3f);
        Assert.Equal(0f, X("InfoPanel"));
        // followus starts at 0, and each follow button sets it to 1. It is reset between the two
        // buttons, so each is checked on its own.
        Assert.Equal(0, PlayerPrefs.GetInt("followus"));
        Click(Root + "InfoPanel/btnFacebook");
        Assert.Contains("OpenURL https://www.facebook.com/sytevel", Log);
        Assert.Equal(1, PlayerPrefs.GetInt("followus"));

        PlayerPrefs.SetInt("followus", 0);
        Click(Root + "InfoPanel/btnTweet");
        Assert.Contains("OpenURL https://twitter.com/sytevel", Log);
        Assert.Equal(1, PlayerPrefs.GetInt("followus"));
    }
}
