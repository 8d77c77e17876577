/*
 * Drives the shop panel from the main menu and checks its buttons, coin label, messages and the
 * player data saved after each action. Each test sets PlayerData.current before the game starts,
 * so the shop builds its item rows from that player's Shopdata. Button reads which of the three
 * mutually exclusive buttons an item row shows, which encodes its state: Buy when not bought,
 * UseButton when bought but not equipped, NoUseButton when equipped. Paid coin purchases are
 * simulated through the UnityPurchasing.paid flag, which is reset afterwards.
 */
using Assets.Scripts.MenuControl;
using EnemyBehaviors;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class ShopTests : GameTest
{
    const string Shop = "MenuRoot/ShopPanel/";

    /// <summary>Opens the shop for a player past the first stage.</summary>
    void OpenShop(PlayerData player)
    {
        PlayerData.current = player;
        StartGame();
        // Marks the user as valid in the stored preferences before the shop button is clicked.
        PlayerPrefs.SetInt(Base.CONST_USER_VALID, 1);
        Click("MenuRoot/MainPanel/btnShop");
    }

    static string Button(string weapon)
    {
        // Probes the three names in order and returns the first present; null means the item row
        // has no button or is not shown.
        foreach (string b in new[] { "Buy", "UseButton", "NoUseButton" })
            if (GameObject.Find(Shop + "ItemBG/Item" + weapon + "/" + b) != null) return b;
        return null;
    }

    [Fact]
    public void ShopOpensOnceTheFirstStageIsWonWithTheButtonsOfThePlayersItems()
    {
        StartGame();
        Click("MenuRoot/MainPanel/btnShop");
        // Before the first stage is won, the shop shows only the step2 panel and a message, with
        // no item rows.
        Assert.True(GameObject.Find(Shop + "step2") != null);
        Assert.Null(GameObject.Find(Shop + "ItemBG"));
        Assert.Equal("第1ステージをクリアしたらアイテムを購入できるようになります", Find<UILabel>(Shop + "MessageLabel").text);

        Win(Play(1));
        // Leaves the won stage and waits half a second of engine time so the menu scene is back
        // before the shop is opened again.
        GameManager.Instance.ExitGame();
        Engine.Run(0.5f);
        PlayerData.current.NumGold = 1234;
        PlayerData.current.Shopdata[1].IsBuy = true;
        PlayerData.current.Shopdata[2].IsBuy = PlayerData.current.Shopdata[2].IsUsed = true;
        Click("MenuRoot/MainPanel/btnShop");
        Assert.Null(GameObject.Find(Shop + "step2"));
        // Item 0 is not bought, item 1 is bought only, item 2 is bought and used, and item 3 is
        // not bought.
        Assert.Equal(new[] { "Buy", "UseButton", "NoUseButton", "Buy" }, new[] { Button("Weapon_0"), Button("Weapon_1"), Button("Weapon_2"), Button("Weapon_3") });
        Assert.Equal("1234", Find<UILabel>(Shop + "MyCoinNum").text);
        Assert.Equal(string.Empty, Find<UILabel>(Shop + "MessageLabel").text);

        PlayerData.current.Shopdata[3].IsBuy = true;
        // Sending gotoTwitter to the menu makes the shop rebuild its rows, so item 3, now marked
        // bought, shows UseButton.
        GameObject.Find("MenuRoot").SendMessage("gotoTwitter");
        Assert.Equal("UseButton", Button("Weapon_3"));
    }

    [Fact]
    public void BuyingTakesTheCoinsOnlyWhenThereAreEnough()
    {
        OpenShop(new PlayerData { NumGold = 2000 });
        Click(Shop + "ItemBG/ItemWeapon_2/Buy");
        // Weapon 2 costs 1500 here: 2000 minus 1500 leaves 500, which is also what gets saved.
        Assert.Equal(500, PlayerData.current.NumGold);
        Assert.True(MenuTests.Saved().Shopdata[2].IsBuy);
        Assert.Equal(500, MenuTests.Saved().NumGold);
        Assert.Equal("UseButton", Button("Weapon_2"));
        Assert.Equal("500", Find<UILabel>(Shop + "MyCoinNum").text);

        Click(Shop + "ItemBG/ItemWeapon_0/Buy");
        // With 500 coins weapon 0 is too expensive, so the message appears and coins, the bought
        // flag and the button all stay unchanged.
        Assert.Equal("お金足りないよ", Find<UILabel>(Shop + "MessageLabel").text);
        Assert.Equal(500, PlayerData.current.NumGold);
        Assert.False(PlayerData.current.Shopdata[0].IsBuy);
        Assert.Equal("Buy", Button("Weapon_0"));
    }

    [Fact]
    public void UseEquipsOneWeaponTheNextGameHoldsAndUnuseDropsIt()
    {
        var player = new PlayerData { IsFirst = false, BuyDefaultWeapon = 1 };
        player.Shopdata[1].IsBuy = player.Shopdata[1].IsUsed = player.Shopdata[2].IsBuy = true;
        OpenShop(player);
        Click(Shop + "ItemBG/ItemWeapon_2/UseButton");
        // Equipping is exclusive: using weapon 2 clears IsUsed on weapon 1, which was equipped
        // before.
        Assert.Equal(new[] { false, false, true, false }, PlayerData.current.Shopdata.ConvertAll(s => s.IsUsed).ToArray());
        Assert.Equal(2, PlayerData.current.BuyDefaultWeapon);
        Assert.Equal(2, MenuTests.Saved().BuyDefaultWeapon);
        Assert.Equal(("UseButton", "NoUseButton"), (Button("Weapon_1"), Button("Weapon_2")));

        Play(0);
        // The next game gives the player the equipped weapon's id.
        Assert.Equal(2, Find<Player>("HeartBar").CurrentWeaponId);

        Engine.LoadScene("Menu");
        Engine.Run(0.5f);
        Click("MenuRoot/MainPanel/btnShop");
        Click(Shop + "ItemBG/ItemWeapon_2/NoUseButton");
        // Unequipping sets BuyDefaultWeapon back to -1, the same value a new player starts with.
        Assert.Equal(-1, PlayerData.current.BuyDefaultWeapon);
        Assert.False(PlayerData.current.Shopdata[2].IsUsed);
        Assert.Equal("UseButton", Button("Weapon_2"));
    }

    [Fact]
    public void CoinsComeOnlyFromAPaidPurchaseAndTheRewardedAdIsShown()
    {
        OpenShop(new PlayerData { NumGold = 10 });
        Click(Shop + "BuyCoinButton");
        // Without a paid purchase the coin button adds nothing and leaves the ad flag off.
        Assert.Equal(10, PlayerData.current.NumGold);
        Assert.False(PlayerData.current.IsNotAd);
        try
        {
            UnityPurchasing.paid = true;
            Click(Shop + "BuyCoinButton");
        }
        finally
        {
            // The flag is cleared in finally so later tests never run with purchases marked as
            // paid.
            UnityPurchasing.paid = false;
        }
        // One paid purchase adds 999 coins (10 becomes 1009) and turns on IsNotAd.
        Assert.Equal(1009, PlayerData.current.NumGold);
        Assert.True(PlayerData.current.IsNotAd);
        Assert.Equal(1009, MenuTests.Saved().NumGold);
        Assert.Equal("1009", Find<UILabel>(Shop + "MyCoinNum").text);

        Find<ShopMenu>("MenuRoot/ShopPanel").ShowRewardedAd();
        Assert.Contains("The ad was successfully shown.", Log);
    }
}
