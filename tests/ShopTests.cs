/*
 * Runs the shop, equipment, reward and coin-pack screens through Game.Do clicks on object names,
 * then checks the stored weapons data, the balance, PlayerPrefs and recorded analytics events.
 * Fresh resets the stored operations, the rewarded-view counter and the weapons, saves, and
 * credits the coins asked for; Own buys items at net zero cost. These tests call Game.Do directly,
 * so harness error output is not checked here.
 */
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;
using Events = UnityEngine.Analytics.Analytics;

public class ShopTests
{
    public static OfflineShop Shop { get { return SingletonShop<OfflineShop>.GetInstance(); } }

    public static PlayerBinaryDataManager.WeaponsInfo Weapons { get { return PlayerBinaryDataManager.WeaponsData; } }

    /// <summary>
    /// The menu with no stored operations, the default weapons, no rewarded views yet and the coins given.
    /// </summary>
    public static void Fresh(int coins = 0)
    {
        Game.Menu();
        // Blanking "store" and resetting the weapons and saving keep earlier tests' purchases from
        // leaking in.
        PlayerPrefs.SetString("store", "");
        PlayerPrefs.SetInt("UnityAdsRewardedCounter", 0);
        PlayerBinaryDataManager.WeaponsData = new PlayerBinaryDataManager.WeaponsInfo();
        PlayerBinaryDataManager.SaveBinaryPrefs();
        Shop.CreditPlayer(coins);
    }

    public static void Own(params IAPid[] skus)
    {
        // Credits exactly the item's price and then buys it, so the balance ends where it started.
        // The failure callback throws, so a failed purchase fails the test.
        foreach (var sku in skus)
        {
            Shop.CreditPlayer((int)Shop.GetItemPrice(sku.ToString()));
            Shop.Purchase(sku.ToString(), null, () => throw new Exception("not bought"));
        }
    }

    public static string Text(string name)
    {
        return Game.Find(name).GetComponent<TextMeshProUGUI>().text;
    }

    /// <summary>
    /// The options of the one sight dropdown on screen.
    /// </summary>
    static string[] SightOptions()
    {
        return UnityEngine.Object.FindObjectsOfType<UnityEngine.UI.Dropdown>().Single().options.Select(o => o.text).ToArray();
    }

    [Fact]
    public void S1_ShopTriesBuysEquipsAndCloses()
    {
        Fresh(3000);
        Game.Do("click ShopButton");
        Game.Do("click Benelli M1014");
        // Trying the M1014 and confirming marks it as owned without charging: the balance later
        // reads 3000 - 2166 = 834.
        Game.Do("click TryButton");
        Game.Do("click Button");
        Assert.True(Shop.CheckIAP("weapon_sg_m1014"));
        Game.Do("click AA-12");
        Assert.Equal("Model: AA-12", Text("ItemName"));
        Assert.Equal(new[] { "iron", "dot" }, SightOptions());
        // Prices are shown with a thousands separator, while the balance is not (compare "1750" in
        // S5).
        Assert.Equal("2,166", Text("ItemPriceText"));
        Game.Do("click BuyButton");
        Game.Do("click OK");
        Assert.True(Shop.CheckIAP("weapon_sg_aa12"));
        Assert.Equal("834", Text("BalanceText"));
        // An owned item's buy button turns into Equip, and pressing it sets the heavy weapon.
        Assert.Equal("Equip", Text("BuyButtonText"));
        Game.Do("click BuyButton");
        Assert.Equal("weapon_sg_aa12", Weapons.HeavyWeapon);
        Game.Do("click ExitButton");
        Assert.Null(Game.Find("ItemInfo"));
        Assert.True(Game.Find("MainUI").activeSelf);
    }

    [Fact]
    public void S2_EquipmentSavesTheChoiceAndComesBackFromTheShop()
    {
        Fresh();
        Own(IAPid.weapon_p_cz75);
        Game.Do("click EquipButton");
        Assert.Equal(new[] { "iron", "dot" }, SightOptions());
        Game.Do("click CZ 75");
        Assert.Equal("weapon_p_cz75", Weapons.LightWeapon);
        // Entering the shop from equipment and leaving it returns to the equipment screen with its
        // StartButton.
        Game.Do("click ShopButton");
        Assert.NotNull(Game.Find("ItemInfo"));
        Game.Do("click ExitButton");
        Assert.NotNull(Game.Find("StartButton"));
        Game.Do("click StartButton");
        Assert.Null(Game.Find("StartButton"));
    }

    [Fact]
    public void S3_TopBarRewardsGiveGrenadesAndMedkitsButNoCoins()
    {
        Fresh();
        Game.Do("click ShopButton");
        // Each PlusButton opens a reward prompt confirmed by "Button". After one view each,
        // grenades read 3 and medkits 1, the balance plus gives no coins, and the counter records
        // all three views.
        Game.Do("click GrenadesButton/PlusButton/Button");
        Game.Do("click Button");
        Game.Do("click MedkitButton/PlusButton/Button");
        Game.Do("click Button");
        Game.Do("click Balance/PlusButton/Button");
        Game.Do("click Button");
        Assert.Equal(3, Weapons.Grenades);
        Assert.Equal(1, Weapons.Medkits);
        Assert.Equal("3", Text("GrenadesButtonText"));
        Assert.Equal(0, Shop.GetBalance());
        Assert.Equal("0", Text("BalanceText"));
        Assert.Equal(3, PlayerPrefs.GetInt("UnityAdsRewardedCounter"));
    }

    [Fact]
    public void S4_CoinPackTileCallsThePurchaseAndCloses()
    {
        Fresh();
        Game.Load("Level1");
        Game.Menu();
        Game.Do("click BuyCoinsButton");
        Assert.Single(UnityEngine.Object.FindObjectsOfType<Transform>(), t => t.name == "BuyCoins");
        // Exactly one BuyCoins panel opens, with six packs across its two rows. Events are counted
        // first so that only new ones are searched.
        Assert.Equal(6, Game.Find("Row1").transform.childCount + Game.Find("Row2").transform.childCount);
        int before = Events.Events.Count;
        Game.Do("click currency_big_pack");
        Assert.Null(Game.Find("BuyCoins"));
        Assert.Contains(Events.Events.Skip(before), e => e.name == "Purchase" && (string)e.parameters["SKU"] == "currency_big_pack");
    }

    [Fact]
    public void S5_CreditedCoinsShowInTheShop()
    {
        // 1500 + 250 = 1750.
        Fresh(1500);
        Shop.CreditPlayer(250);
        Game.Do("click ShopButton");
        Assert.Equal("1750", Text("BalanceText"));
    }

    [Fact]
    public void S6_RewardedAdRewardsOnlyAFinishedView()
    {
        Fresh();
        Game.Do("click ShopButton");
        try
        {
            // A skipped view grants no medkit and opens no "<RewardMedkit>" window. The result is
            // set back to Finished in finally.
            Advertisement.TestResult = ShowResult.Skipped;
            Game.Do("click MedkitButton/PlusButton/Button");
            Game.Do("click Button");
            Assert.Equal(0, Weapons.Medkits);
            Assert.Null(Game.Find("<RewardMedkit>"));
        }
        finally
        {
            Advertisement.TestResult = ShowResult.Finished;
        }
        Game.Do("click MedkitButton/PlusButton/Button");
        Game.Do("click Button");
        Assert.Equal(1, Weapons.Medkits);
        bool granted = false;
        // Both callbacks are checked straight after the call, so each provider calls back before
        // returning.
        Singleton<DummyAdProvider>.GetInstance().ShowRewardedAD(null, () => granted = true);
        Assert.True(granted);
        bool closed = false;
        Singleton<UnityAdProvider>.GetInstance().ShowAD(() => closed = true);
        Assert.True(closed);
    }

    [Fact]
    public void S7_AnalyticsRecordsTheShopAndThePurchase()
    {
        Fresh(1000);
        // Opening the shop records a "Shop" event, and buying the Makarov records a "Purchase"
        // with its SKU and a value of 565.
        int before = Events.Events.Count;
        Game.Do("click ShopButton");
        Game.Do("click Secondary");
        Game.Do("click Makarov PM");
        Game.Do("click BuyButton");
        Game.Do("click OK");
        var events = Events.Events.Skip(before).ToList();
        Assert.Contains(events, e => e.name == "Shop");
        Assert.Contains(events, e => e.name == "Purchase" && (string)e.parameters["SKU"] == "weapon_p_makarovpistol" && (long)e.parameters["value"] == 565);
    }
}
