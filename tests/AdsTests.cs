/*
 * Checks the ad, sharing and screen-shape behaviour by playing real maps through GameTest. The
 * banner shows while the game is paused on map five but not on map four, and an interstitial
 * appears once the player runs out of lives. The share button logs a share and play goes on, and a
 * 16:10 screen gives a taller background. Ad state is read from UAdMono's private fields by
 * reflection, so these tests depend on the field names _bannerView and _interstitialAd.
 */
using System;
using System.Reflection;
using Assets;
using EnemyBehaviors;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

public class AdsTests : GameTest
{
    /// <summary>
    /// Reads a private instance field by name. GetField returns null for a name that does not
    /// exist, so a misspelled name makes the GetValue call throw.
    /// </summary>
    static T Field<T>(UAdMono ads, string name)
    {
        return (T)typeof(UAdMono).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(ads);
    }

    /// <summary>
    /// Returns false when there is no UAdMono or no banner has been created yet, so the test can
    /// ask before the first pause.
    /// </summary>
    static bool BannerShowing()
    {
        var ads = (UAdMono)UnityEngine.Object.FindObjectOfType(typeof(UAdMono));
        BannerView banner = ads == null ? null : Field<BannerView>(ads, "_bannerView");
        return banner != null && banner.showing;
    }

    [Fact]
    public void AdsShowFromMapFiveOn()
    {
        GameManager game = Play(4);
        game.PauseGame();
        Engine.Frame();
        Assert.False(BannerShowing());

        // Reloads the Loading scene, so map 5 is entered from a fresh menu after the map-4 run.
        StartGame();
        game = Play(5);
        Assert.False(BannerShowing());
        game.PauseGame();
        Engine.Frame();
        Assert.True(BannerShowing());
        game.ResumeGame();
        Engine.Frame();
        Assert.False(BannerShowing());

        var ads = (UAdMono)UnityEngine.Object.FindObjectOfType(typeof(UAdMono));
        Assert.Null(Field<InterstitialAd>(ads, "_interstitialAd"));
        Player player = Find<Player>("HeartBar");
        // Setting both lives and HP to zero ends the run, and the test expects the interstitial to
        // exist and be showing two seconds later.
        player.Life = 0;
        player.HP = 0;
        Engine.Run(2f);
        Assert.True(Field<InterstitialAd>(ads, "_interstitialAd").showing);
    }

    [Fact]
    public void FacebookButtonSharesAndTheGameGoesOn()
    {
        Play(1);
        Click("UI/GUI/btn_facebook");
        Assert.Contains("NativePlugin.FacebookShare", Log);
        Engine.Run(1f);
        Assert.True(Find<Player>("HeartBar").gameObject.activeInHierarchy);
    }

    [Fact]
    public void SixteenByTenScreensStretchTheBackground()
    {
        Assert.Equal("16:9", ScreenInfo.GetAspectResolution(1280, 720));
        Assert.Equal("16:10", ScreenInfo.GetAspectResolution(1280, 800));
        Assert.Equal("4:3", ScreenInfo.GetAspectResolution(1024, 768));

        // GAME_SCREEN sets the simulated screen size that is read when the map loads. 1280x800 is
        // 16:10, which scales the background's height by 1.3, while 16:9 leaves it at 1.
        Environment.SetEnvironmentVariable("GAME_SCREEN", "1280x800");
        Assert.Equal(1.3f, Play(1).MapBackground.transform.localScale.y);

        Environment.SetEnvironmentVariable("GAME_SCREEN", "1280x720");
        StartGame();
        Assert.Equal(1f, Play(1).MapBackground.transform.localScale.y);
    }
}
