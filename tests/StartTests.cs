/*
 * Checks how the player record starts, persists and is read back. The first start builds a default
 * player; a quit writes it to player.dat under the persistent data path, and a reset followed by a
 * new start reads that file back. The record parser returns null on empty or malformed text.
 */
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
        // A new player has 17 map entries, and only the first one is shown and unlocked.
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
        PlayerData.current.PlayerName = "Alice";
        // Gives map 0 two stars; the map 1 check after reload shows that this call also reveals
        // the next map.
        PlayerData.current.SetPointLevel(0, 2, 20, true, true);
        PlayerData.current.Shopdata[1].IsBuy = PlayerData.current.Shopdata[1].IsUsed = true;
        Application.Quit();
        // One engine frame lets the quit handling run, and that handling writes the save file.
        Engine.Frame();
        Assert.True(File.Exists(Application.persistentDataPath + "player.dat"));

        Engine.Reset();
        // Clearing current makes the next start load the player from the file instead of keeping
        // the one already in memory.
        PlayerData.current = null;
        StartGame();

        // NumPlay is 1 after the second start.
        Assert.Equal(1, PlayerData.current.NumPlay);
        Assert.Equal(0.25f, PlayerData.current.MusicValue);
        Assert.Equal("1_2_-1_-1_0_-1", PlayerData.current.Skin);
        Assert.Equal("Alice", PlayerData.current.PlayerName);
        Assert.True(PlayerData.current.Mapdata[0].MapStar == 2 && PlayerData.current.Mapdata[1].IsShow);
        Assert.True(PlayerData.current.Shopdata[1].IsUsed);
    }

    [Fact]
    public void EmptyOrBrokenSaveTextGivesNoPlayer()
    {
        Assert.Null(PlayerData.Parse(string.Empty));
        Assert.Null(PlayerData.Parse("not,a,save"));
    }
}
