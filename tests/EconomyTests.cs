/*
 * Checks the offline shop's stored record, balance, ownership, trials, rewards and ad limits,
 * along with the shop screens built from them. The record is a JSON array kept in PlayerPrefs
 * under "store". Stored and Store read and overwrite it, so a test can alter entries and see how
 * Shop reacts. Fresh and Own come from the static import of ShopTests. Screen tests drive the menu
 * with text commands, and Shown reports whether a named child of a root object is active.
 */
using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Events = UnityEngine.Analytics.Analytics;
using static ShopTests;

public class EconomyTests
{
    static JArray Stored()
    {
        // The record is parsed anew on each call, so every caller gets its own array to change.
        return JArray.Parse(PlayerPrefs.GetString("store"));
    }

    static void Store(JArray operations)
    {
        PlayerPrefs.SetString("store", operations.ToString());
    }

    static bool Shown(string root, string path)
    {
        // transform.Find searches only below the root, and activeSelf ignores whether the parents
        // are active.
        return Game.Find(root).transform.Find(path).gameObject.activeSelf;
    }

    [Fact]
    public void AlteredOperationDoesNotCountAndADisagreeingBalanceGivesZero()
    {
        Fresh(1000);
        Own(IAPid.weapon_p_cz75);
        Assert.Equal(1000, Shop.GetBalance());
        JArray good = Stored();

        JArray altered = Stored();
        // Changing the id in entry 2 must leave neither the new item nor the original one owned,
        // and must make the balance 0.
        altered[2]["id"] = (int)IAPid.weapon_p_k5;
        Store(altered);
        Assert.False(Shop.CheckIAP("weapon_p_k5"));
        Assert.False(Shop.CheckIAP("weapon_p_cz75"));
        Assert.Equal(0, Shop.GetBalance());

        altered = (JArray)good.DeepClone();
        // Raising entry 0's delta and entry 2's result to the same 5000 still gives a balance of
        // 0.
        altered[0]["balanceDelta"] = altered[2]["balanceResult"] = 5000;
        Store(altered);
        Assert.Equal(0, Shop.GetBalance());

        altered = (JArray)good.DeepClone();
        // Removing entry 1 keeps weapon_p_cz75 owned but still zeroes the balance, so ownership
        // and balance are judged separately.
        altered.RemoveAt(1);
        Store(altered);
        Assert.True(Shop.CheckIAP("weapon_p_cz75"));
        Assert.Equal(0, Shop.GetBalance());

        // Restoring the untouched copy brings 1000 back, so the zeros came only from the altered
        // entries.
        Store(good);
        Assert.Equal(1000, Shop.GetBalance());
    }

    [Fact]
    public void OnlyDefaultItemsAreOwnedAtFirst()
    {
        Fresh();
        Assert.True(Shop.CheckIAP("defaultLightWeapon"));
        Assert.True(Shop.CheckIAP("defaultGrenade"));
        Assert.False(Shop.CheckIAP("weapon_ar_ak47"));
        Assert.False(Shop.CheckIAP("scope_acog"));
        Assert.Equal(0, Shop.GetBalance());
    }

    [Fact]
    public void PurchaseWithTooFewCoinsFails()
    {
        // 709 coins must be too few for weapon_p_cz75. The success callback throws to fail the
        // test, the failure callback sets the flag, and neither the coins nor the ownership
        // change.
        Fresh(709);
        bool failed = false;
        Shop.Purchase("weapon_p_cz75", () => throw new Exception("bought"), () => failed = true);
        Assert.True(failed);
        Assert.False(Shop.CheckIAP("weapon_p_cz75"));
        Assert.Equal(709, Shop.GetBalance());
        Game.Do("click ShopButton");
        Game.Do("click Secondary");
        Game.Do("click CZ 75");
        // The shop screen must then show the buy button as not interactable.
        Assert.Contains("BuyButton [button, not interactable]", Game.Do("show"));
    }

    [Fact]
    public void ATriedWeaponLastsOneLevel()
    {
        Fresh();
        Own(IAPid.weapon_p_cz75);
        // After Try and CleanupTrial the trial weapon still counts as owned. After one level and a
        // return to the menu it is gone, the heavy slot falls back to defaultHeavyWeapon, and the
        // light slot is kept.
        Shop.Try("weapon_ar_ak47");
        Shop.CleanupTrial("weapon_ar_ak47");
        Assert.True(Shop.CheckIAP("weapon_ar_ak47"));
        Weapons.LightWeapon = "weapon_p_cz75";
        Weapons.HeavyWeapon = "weapon_ar_ak47";
        Game.Do("click NewGameButton");
        Game.Do("click StartButton");
        Assert.Equal(IAPid.weapon_ar_ak47, Camera.main.GetComponent<Agent_Human>().WeaponSlots[1].SlotWeapon.GoogleIAPKey);
        Game.Menu();
        Assert.False(Shop.CheckIAP("weapon_ar_ak47"));
        Assert.Equal("defaultHeavyWeapon", Weapons.HeavyWeapon);
        Assert.Equal("weapon_p_cz75", Weapons.LightWeapon);
    }

    [Fact]
    public void LevelRewardAndDailyCoinsStayBehindTheGenuineCheck()
    {
        Fresh(100);
        var stats = Singleton<StatisticsManager>.GetInstance();
        // Even with these stats, every LevelEndType must give 0 coins. The daily reward must leave
        // the balance at 100 and the record at one entry, while the daily reward still reports as
        // available.
        stats.Shots = 50;
        stats.Hits = 40;
        stats.HeadShots = 10;
        foreach (OfflineShop.LevelEndType end in Enum.GetValues(typeof(OfflineShop.LevelEndType)))
        {
            Assert.Equal(0, Shop.LevelEnd(end));
        }
        Shop.GetRewardedCoins();
        Assert.Equal(100, Shop.GetBalance());
        Assert.Single(Stored());
        Assert.True(Shop.isDialyCoinsRewardAlailable);
    }

    [Fact]
    public void RewardedViewsStopAtTwentyUntilADayHasPassed()
    {
        Fresh();
        var ad = Singleton<UnityAdProvider>.GetInstance();
        int rewards = 0;
        try
        {
            // 25 attempts yield only 20 rewards. A timestamp 23 hours old keeps the limit and one
            // 25 hours old lifts it; the next view then sets the stored counter to 1. The finally
            // block resets the counter for later tests.
            for (int i = 0; i < 25; i++)
            {
                if (ad.isRewardedAdAvailable) ad.ShowRewardedAD(null, () => rewards++);
            }
            Assert.Equal(20, rewards);
            Assert.False(ad.isRewardedAdAvailable);
            PlayerPrefs.SetString("UnityAdsTimestamp", DateTime.Now.AddHours(-23).Ticks.ToString());
            Assert.False(ad.isRewardedAdAvailable);
            PlayerPrefs.SetString("UnityAdsTimestamp", DateTime.Now.AddHours(-25).Ticks.ToString());
            Assert.True(ad.isRewardedAdAvailable);
            ad.ShowRewardedAD(null, () => rewards++);
            Assert.Equal(1, PlayerPrefs.GetInt("UnityAdsRewardedCounter"));
        }
        finally
        {
            PlayerPrefs.SetInt("UnityAdsRewardedCounter", 0);
        }
    }

    [Fact]
    public void AnalyticsCleansNamesAndRefusesADuplicateKey()
    {
        Game.Menu();
        // The space and the exclamation mark must both be dropped.
        Assert.Equal("MainMenu", UnityAnalytics.RemoveSpecialCharacters("Main Menu!"));
        var analytics = Singleton<UnityAnalytics>.GetInstance();
        int before = Events.Events.Count;
        // A repeated key must throw ArgumentException before any event is recorded, so the event
        // count stays the same.
        Assert.Throws<ArgumentException>(() => analytics.Send(AnalyticsEvents.GetCoins, new AnalyticsData("value", 1), new AnalyticsData("value", 2)));
        Assert.Equal(before, Events.Events.Count);
    }

    [Fact]
    public void ItemListShowsEquippedThenOwnedThenTheRest()
    {
        Fresh();
        // M4A1 is equipped, so it must come first, then the owned AK-47 and HK417, then the
        // unowned FAMAS G2. Unowned items such as CZ 700 must still be listed.
        Own(IAPid.weapon_ar_hk417, IAPid.weapon_ar_ak47, IAPid.weapon_ar_m4a1);
        Weapons.HeavyWeapon = "weapon_ar_m4a1";
        Game.Do("click ShopButton");
        Game.Do("click Support");
        Game.Do("click Assault rifle");
        var names = Game.Find("AllItems").transform.Find("ScrollView/Viewport/Content").Cast<Transform>()
            .Select(t => t.Find("ItemName").GetComponent<TextMeshProUGUI>().text).ToList();
        Assert.Equal(new[] { "M4A1", "AK-47", "HK417", "FAMAS G2" }, names.Take(4));
        Assert.Contains("CZ 700", names);
    }

    [Fact]
    public void EquippingSavesOnlyTheItemsOwnSlot()
    {
        Fresh();
        // Equipping the light weapon must leave the heavy one at its default, and the other way
        // round. An attachment has no BuyButton, and after leaving the shop the silencer must not
        // appear on the equip screen.
        Own(IAPid.weapon_p_cz75, IAPid.weapon_ar_ak47, IAPid.attachment_silencer);
        Game.Do("click ShopButton");
        Game.Do("click Secondary");
        Game.Do("click CZ 75");
        Game.Do("click BuyButton");
        Assert.Equal("weapon_p_cz75", Weapons.LightWeapon);
        Assert.Equal("defaultHeavyWeapon", Weapons.HeavyWeapon);
        Game.Do("click Primary");
        Game.Do("click Assault rifle");
        Game.Do("click AK-47");
        Game.Do("click BuyButton");
        Assert.Equal("weapon_ar_ak47", Weapons.HeavyWeapon);
        Assert.Equal("weapon_p_cz75", Weapons.LightWeapon);
        Game.Do("click Attachment");
        Game.Do("click Silencer");
        Assert.Null(Game.Find("BuyButton"));
        Game.Do("click ExitButton");
        Game.Do("click EquipButton");
        Assert.Contains("StartButton", Game.Do("show"));
        Assert.DoesNotContain("ItemName \"Silencer\"", Game.Do("show"));
    }

    [Fact]
    public void SightsAndAttachmentsAreSavedPerWeapon()
    {
        Fresh();
        Own(IAPid.attachment_silencer);
        Game.Do("click ShopButton");
        Game.Do("click Assault rifle");
        Game.Do("click AK-47");
        // The sight is set through the dropdown command and the silencer toggle is set directly;
        // five engine frames run before the saved values are read. Only the AK-47 gets them: the
        // M4A1 keeps sight 0 and no silencer, and the reloaded shop item for the AK-47 carries the
        // same values.
        Game.Do("set Dropdown dot");
        UnityEngine.Object.FindObjectsOfType<TextMeshProUGUI>().Single(t => t.name == "ToggleLabel" && t.text == "Silencer")
            .GetComponentInParent<Toggle>().isOn = true;
        EngineLoop.Run(5);
        Assert.Equal((int)Weapon.SightType.dot, Weapons.GetSight("weapon_ar_ak47"));
        Assert.True(Weapons.GetSilencer("weapon_ar_ak47"));
        Assert.Equal(0, Weapons.GetSight("weapon_ar_m4a1"));
        Assert.False(Weapons.GetSilencer("weapon_ar_m4a1"));
        var ak = Shop.LoadShopItems().Find(i => i.SKUid == IAPid.weapon_ar_ak47).ItemObject;
        Assert.Equal(Weapon.SightType.dot, ak.CurrentSight);
        Assert.True(ak.Attachments.Find(a => a.Type == Weapon.AttachmentType.Silencer).isOn);
    }

    [Fact]
    public void PlusButtonsFollowTheCountsAndTheAds()
    {
        Fresh();
        // With 5 grenades the grenade plus button is hidden, while with 4 medkits the medkit plus
        // button shows. A counter of 20 with a current timestamp uses up the ads, which hides all
        // three plus buttons and the TryButton. The finally block resets the counter.
        Weapons.Grenades = 5;
        Weapons.Medkits = 4;
        Game.Do("click ShopButton");
        Assert.False(Shown("GrenadesButton", "PlusButton"));
        Assert.True(Shown("MedkitButton", "PlusButton"));
        Assert.True(Shown("Balance", "PlusButton"));
        Game.Do("click ExitButton");
        try
        {
            PlayerPrefs.SetInt("UnityAdsRewardedCounter", 20);
            PlayerPrefs.SetString("UnityAdsTimestamp", DateTime.Now.Ticks.ToString());
            Weapons.Grenades = 0;
            Game.Do("click ShopButton");
            Game.Do("click AA-12");
            Assert.False(Shown("GrenadesButton", "PlusButton"));
            Assert.False(Shown("MedkitButton", "PlusButton"));
            Assert.False(Shown("Balance", "PlusButton"));
            Assert.Null(Game.Find("TryButton"));
        }
        finally
        {
            PlayerPrefs.SetInt("UnityAdsRewardedCounter", 0);
        }
    }
}
