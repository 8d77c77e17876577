using System.IO;
using Assets.Scripts.MenuControl;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void FirstSceneMakesANewPlayerAndOpensTheMenu()
    {
        StartGame();

        Assert.True(GameObject.Find("MenuRoot/MainPanel/btnPlay") != null);
        Assert.Equal("Menu", SceneLoadScript.mCurrentScene);
        PlayerData player = PlayerData.current;
        Assert.True(player.IsFirst);
        Assert.Equal(-1, player.BuyDefaultWeapon);
        Assert.Equal("UseridName", player.PlayerName);
        Assert.Equal(17, player.Mapdata.Count);
        Assert.True(player.Mapdata[0].IsShow && !player.Mapdata[0].IsLocked);
        Assert.True(!player.Mapdata[1].IsShow && player.Mapdata[1].IsLocked);
        Assert.Equal(new[] { "Weapon_0", "Weapon_1", "Weapon_2", "Weapon_3" }, player.Shopdata.ConvertAll(s => s.ItemId));
    }

    [Fact]
    public void QuitSavesThePlayerAndTheNextStartReadsItBack()
    {
        StartGame();
        PlayerData.current.MusicValue = 0.25f;
        PlayerData.current.Skin = "1_2_-1_-1_0_-1";
        Application.Quit();
        Engine.Frame();
        Assert.True(File.Exists(Application.persistentDataPath + "player.dat"));

        Engine.Reset();
        PlayerData.current = null;
        StartGame();

        Assert.Equal(1, PlayerData.current.NumPlay);
        Assert.Equal(0.25f, PlayerData.current.MusicValue);
        Assert.Equal("1_2_-1_-1_0_-1", PlayerData.current.Skin);
    }

    [Fact]
    public void SaveTextRoundTripsThroughTheLoader()
    {
        var player = new PlayerData { AudioValue = 0.5f, IsControlDynamicMode = true, BuyDefaultWeapon = 2, IsFirst = false, IsNotAd = true,
            Lastmapid = 4, SelectedMapId = 3, NumGold = 1200, NumPlay = 7, TotalKillBestScore = 33, PlayerName = "Alice", Skin = "3_4_-1_0_-1_2" };
        player.SetPointLevel(0, 2, 20, true, true);
        player.Shopdata[1].IsBuy = true;
        player.Shopdata[1].IsUsed = true;

        PlayerData read = PlayerData.Parse(player.GetSaveData());

        Assert.Equal(player.GetSaveData(), read.GetSaveData());
        Assert.Equal("Alice", read.PlayerName);
        Assert.Equal(2, read.Mapdata[0].MapStar);
        Assert.True(read.Mapdata[1].IsShow);
        Assert.True(read.Shopdata[1].IsUsed);
    }

    [Fact]
    public void EmptyOrBrokenSaveTextGivesNoPlayer()
    {
        Assert.Null(PlayerData.Parse(string.Empty));
        Assert.Null(PlayerData.Parse("not,a,save"));
    }
}
