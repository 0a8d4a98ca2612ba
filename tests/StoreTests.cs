/*
 * Exercises the store, offers and app services end to end through the GameTest helpers, after
 * Start. Tap drives UI actions and Show returns a text dump of the screen, which the tests search
 * for labels and buttons. Purchases go through App.Store and the GoogleIAB test hooks, whose
 * TestSetPaid and TestAddOwned switch the billing outcome and the owned products. Balances and
 * inventory are then checked on App.User and in savegame.json under Data. Several tests also set
 * PlayerPrefs keys or Application.internetReachability before tapping, to choose which screen or
 * failure path appears.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class StoreTests : GameTest
{
    private static T Load<T>(string path) where T : UnityEngine.Object
    {
        return Resources.Load<T>(path);
    }

    /// <summary>
    /// Reads the inventory Amount for the airplane asset at Airplanes/&lt;name&gt;. The tests
    /// multiply two of these, so a product of 1 means both planes are owned exactly once.
    /// </summary>
    private static int Owned(string airplane)
    {
        return App.User.Inventory[Load<AirplaneData>("Airplanes/" + airplane)].Amount;
    }

    [Fact]
    public void TheStoreBoxShowsCoinPacksWithTheirPricesAndThePlanePacksAndGoesBack()
    {
        Start();
        Tap("HomeUIController.AirplaneSelect");
        // The starter pack card owns BuyButton[0] and shows a real-money price, while the
        // adventure pack appears on the same airplane-select store screen.
        Assert.Contains("\"Starter Pack: Cessna and Extra\"\n  button StarterBuy -> tap BuyButton[0].ButtonPress\n  \" $1.99\"\n  \"Adventure Pack: Glider and Seaplane\"", Show());
        Tap("StoreBoxScreen.BackPressed");
        Tap("TopBarController.MoreCoinsPressed");
        string coins = Show();
        Assert.Contains("\" $0.99\"\n  \"1,000\"\n  \"Pile of Coins\"\n  button Buy -> tap CoinPackCard[0].Buy", coins);
        Assert.Contains("\" $7.99\"\n  \"12,000\"\n  \"Chest of Coins\"", coins);
        // The coin view lists only coin packs, so no plane pack text appears in it.
        Assert.DoesNotContain("Adventure Pack", coins);
        Tap("StoreBoxScreen.BackPressed");
        // Backing out of the store from the coin view returns to the hangar.
        Assert.Contains("[HangarScreen]", Show());
    }

    [Fact]
    public void APackBoughtWithCoinsIsGrantedAndSavedAndThenCannotBeBoughtAgain()
    {
        Start();
        // 7000 coins covers one Adventure pack, which costs 3500 as the balance after the buy
        // shows. Asking CanBuy for two copies gives the cap result.
        App.User.SoftCurrency = 7000;
        Tap("HomeUIController.AirplaneSelect");
        Assert.Equal(Store.BuyResult.FailedCantBuyApply, App.Store.CanBuy(Load<ItemPackData>("Packs/Adventure"), 2));
        Tap("BuyButton[1].ButtonPress");
        Assert.Equal(3500, App.User.SoftCurrency);
        Assert.Equal(1, Owned("Glider") * Owned("Seaplane"));
        // The purchase is written to savegame.json at once, with the seaplane entry at Amount 1.
        Assert.Contains("\"seaplane\":{\"Amount\":1}", File.ReadAllText(Path.Combine(Data, "savegame.json")));
        // A second buy is refused as already owned and takes no coins.
        Tap("BuyButton[1].ButtonPress");
        Assert.Contains("Already owned", Show());
        Assert.Equal(3500, App.User.SoftCurrency);
    }

    [Fact]
    public void ARealMoneyPurchaseFailsUnpaidOrOfflineAndWhenPaidGrantsEachPackOfItsQuantityAndSaves()
    {
        Start();
        Tap("TopBarController.MoreCoinsPressed");
        Tap("CoinPackCard[0].Buy");
        // The billing stub fails while unpaid, and the Processing popup is gone within two
        // seconds.
        Assert.Contains("[Processing]\n  \"PURCHASE FAILED\"", Show());
        Wait(2f);
        Assert.DoesNotContain("[Processing]", Show());
        // Offline also fails. Both failures leave the starting 500 coins untouched and Buyer
        // false.
        Application.internetReachability = NetworkReachability.NotReachable;
        Tap("CoinPackCard[0].Buy");
        Assert.Contains("PURCHASE FAILED", Show());
        Wait(2f);
        Assert.Equal(500, App.User.SoftCurrency);
        Assert.False(App.User.Buyer);

        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        // After TestSetPaid, the small pack adds 1000 (500 to 1500), marks the user as a Buyer and
        // saves the new balance.
        GoogleIAB.TestSetPaid(true);
        Tap("CoinPackCard[0].Buy");
        Assert.Contains("PURCHASE SUCCESSFUL", Show());
        Assert.Equal(1500, App.User.SoftCurrency);
        Assert.True(App.User.Buyer);
        Assert.Contains("\"SoftCurrency\":1500", File.ReadAllText(Path.Combine(Data, "savegame.json")));
        Wait(2f);
        // A quantity of 3 grants the 1000-coin pack three times: 1500 + 3000 = 4500.
        App.Store.Buy(Load<CoinsPackData>("CoinPacks/Small").StoreItem, result => { }, 3); // bought as coins_small3
        Wait(2.5f);
        Assert.Equal(4500, App.User.SoftCurrency);
        Tap("StoreBoxScreen.BackPressed");
        Tap("HomeUIController.AirplaneSelect");
        // The starter pack bought with money grants both of its planes.
        Tap("BuyButton[0].ButtonPress");
        Wait(2f);
        Assert.Equal(1, Owned("Cessna") * Owned("Extra"));
    }

    [Fact]
    public void RestoreSaysNothingThenCountsTheOwnedProductsAndGrantsThemAndFailsOffline()
    {
        Start();
        Tap("HomeUIController.Options");
        // With no owned products on the billing stub, restore reports nothing to restore.
        Tap("OptionsScreen.RestorePurchasesPressed");
        Assert.Contains("NOTHING TO RESTORE", Show());
        Wait(2f);
        GoogleIAB.TestAddOwned("airplane_extra", "nonconsume");
        // Restore counts every owned product each time, so the second run reports two: the earlier
        // airplane_extra plus pack_starter. Granting pack_starter is what gives the Cessna.
        Tap("OptionsScreen.RestorePurchasesPressed");
        Assert.Contains("1 PRODUCT RESTORED", Show());
        Assert.Equal(1, Owned("Extra"));
        Assert.True(App.User.Buyer);
        Wait(2f);
        GoogleIAB.TestAddOwned("pack_starter", "nonconsume");
        Tap("OptionsScreen.RestorePurchasesPressed");
        Assert.Contains("2 PRODUCTS RESTORED", Show());
        Assert.Equal(1, Owned("Cessna"));
        Wait(2f);
        // With no connection, restore reports failure.
        Application.internetReachability = NetworkReachability.NotReachable;
        Tap("OptionsScreen.RestorePurchasesPressed");
        Assert.Contains("RESTORE FAILED", Show());
    }

    [Fact]
    public void AnOfferShowsItsDiscountAndOriginalPriceOnTheBuyButton()
    {
        Start();
        // Selecting R2L3 brings an offer on the airplane select: 20% off 1,500 gives 1,200, shown
        // next to the original price.
        App.User.Regions.SelectedLevel = Load<LevelData>("Levels/R2L3");
        App.GotoAirplaneSelect();
        Wait(0.5f);
        Assert.Contains("button BuyButton -> tap BuyButton.ButtonPress\n  \"1,200\"\n  \"20%\"\n  \"1,500\"", Show());
    }

    [Fact]
    public void TheStarterPackShowsOnceAndItsCountdownHidesOnceBoughtOrExpired()
    {
        Start();
        PlayerPrefs.SetInt("AppRaterAsked", 1);
        for (int i = 0; i < 4; i++)
        {
            Win("Levels/R0L" + i, "111");
        }
        OpenMissionSelect(3f);
        Assert.Contains("[StarterPackScreen]\n  \"Starter Pack: Cessna and Extra\"", Show());
        // The starter pack countdown starts just under 48 hours.
        Assert.Contains("\"47:59:", Show());
        Tap("StarterPackScreen.Hide");
        // Once hidden, the starter pack screen does not return on the next visit.
        OpenMissionSelect(3f);
        Assert.DoesNotContain("[StarterPackScreen]", Show());

        GoogleIAB.TestSetPaid(true);
        Tap("TopBarController.SpecialPackPressed");
        // Buying the pack from the top bar removes every SpecialPack element and grants its
        // planes.
        Tap("BuyButton.ButtonPress");
        Wait(2.5f);
        Assert.DoesNotContain("SpecialPack", Show());
        Assert.Equal(1, Owned("Extra"));

        // The bought flag is cleared and the first display is moved 49 hours back. This shows the
        // pack also stays hidden once its countdown has run out.
        PlayerPrefs.DeleteKey(Notifications.SpecialPackBoughtSaveKey);
        PlayerPrefs.SetString(Notifications.FirstDisplayDateTimeSaveKey, DateTime.Now.AddHours(-49).ToString());
        OpenMissionSelect(3f);
        Assert.DoesNotContain("SpecialPack", Show());
    }

    [Fact]
    public void TheOneTimeOfferShowsOnceForItsTierThenTheInterstitialIsAsked()
    {
        Start();
        StringWriter log = new StringWriter();
        Host.Log = log;
        PlayerPrefs.SetInt("AppRaterAsked", 1);
        // The starter pack is marked as already shown so that mission select reaches the one-time
        // offer.
        PlayerPrefs.SetInt(MissionSelectController.StarterPackDisplayedSaveKey, 1);
        Win("Levels/R1L3", "100");
        // 2000 coins covers the Glider at its offer price of 1200.
        App.User.SoftCurrency = 2000;
        OpenMissionSelect(3f);
        Assert.Contains("[OneTimeOfferScreen]\n  \"Glider\"\n  button buySoftButton -> tap MissionBriefingAirplaneCard.OnButtonPress\n  \"1200\"\n  \"20%\"\n  \"Before the offer:\"\n  \"1,500\"", Show());
        Tap("MissionBriefingAirplaneCard.OnButtonPress");
        Assert.Equal(1, Owned("Glider"));
        Assert.Contains("[MissionSelectController]", Show());
        // No interstitial is requested on the visit that shows the offer. It is logged only on the
        // next mission-select opening, when the offer does not return.
        Assert.DoesNotContain("interstitial", log.ToString());
        OpenMissionSelect(3f);
        Assert.DoesNotContain("[OneTimeOfferScreen]", Show());
        Assert.Contains("Ads: interstitial MissionSelect", log.ToString());
    }

    [Fact]
    public void NewsShowsTheRemoteTextAndTheAlertGoesOffOnceReadAndComesBackWhenItChanges()
    {
        Directory.CreateDirectory(Data);
        // The config is written before Start, so the first load already has the news text.
        File.WriteAllText(Path.Combine(Data, "remote-config.json"), "{\"News\": {\"Text\": \"Rain is here\"}}");
        Start();
        Assert.Contains("\"New!\"", Show());
        Tap("HomeUIController.News");
        Assert.Contains("\"Rain is here\"", Show());
        Tap("NewsScreen.BackPressed");
        Assert.DoesNotContain("\"New!\"", Show());

        File.WriteAllText(Path.Combine(Data, "remote-config.json"), "{\"News\": {\"Text\": \"Snow is here\"}}");
        // Resuming rereads remote-config.json, and changed text turns the New! alert back on. An
        // empty config leaves the screen on its fallback text.
        Host.SendApplicationPause(false);
        Wait(0.2f);
        Assert.Contains("\"New!\"", Show());
        File.WriteAllText(Path.Combine(Data, "remote-config.json"), "{}");
        Host.SendApplicationPause(false);
        Wait(0.2f);
        Tap("HomeUIController.News");
        Assert.Contains("\"No news today.\"", Show());
    }

    [Fact]
    public void PauseSchedulesTheComeBackAndLastChanceNotificationsAndResumeClearsThem()
    {
        Start();
        Host.SendApplicationPause(true);
        // Pausing schedules six notifications, the last about 56 days out. Resuming clears all of
        // them.
        Assert.Equal(6, GameNotificationServices.Scheduled.Count);
        Assert.Equal(56, (int)Math.Round((GameNotificationServices.Scheduled[5].fireUTCDate - DateTime.UtcNow).TotalDays));
        Host.SendApplicationPause(false);
        Assert.Empty(GameNotificationServices.Scheduled);

        // A starter pack first shown just now adds a seventh notification, the last chance one.
        PlayerPrefs.SetString(Notifications.FirstDisplayDateTimeSaveKey, DateTime.Now.ToString());
        Host.SendApplicationPause(true);
        Assert.Equal(7, GameNotificationServices.Scheduled.Count);
        Assert.Contains("last chance", GameNotificationServices.Scheduled[6].alertBody);
    }

    [Fact]
    public void TheQualityLevelFollowsTheDeviceAndIsAppliedAgainWhenItChanges()
    {
        // The variable is cleared right after Start, so only startup detection sees this GPU name.
        // That detection picks the Simple level.
        Environment.SetEnvironmentVariable("UNITY_GRAPHICS_DEVICE", "Adreno (TM) 320");
        Start();
        Environment.SetEnvironmentVariable("UNITY_GRAPHICS_DEVICE", null);
        Assert.Contains("quality: Simple, 60 fps, shader LOD 400, fog on", Show());
        // Index 8 of the detail layer distances goes from 600 at Simple to 300 at Fastest once the
        // command applies.
        Assert.Equal(600f, App.Quality.TerrainDetailLayerDistances[8]);
        Program.Execute(new[] { "quality", "0" });
        Assert.Contains("quality: Fastest, 30 fps, shader LOD 200, fog off", Show());
        Assert.Equal(300f, App.Quality.TerrainDetailLayerDistances[8]);
    }

    [Fact]
    public void CanBuyChecksTheCapBeforeTheCoinsAndPacksAddEachItemWithinItsCap()
    {
        Start();
        Store store = App.Store;
        // Cub fails on the cap, Glider on coins, and Extra succeeds with the starting balance.
        Assert.Equal(Store.BuyResult.FailedCantBuyApply, store.CanBuy(Load<AirplaneData>("Airplanes/Cub")));
        Assert.Equal(Store.BuyResult.FailedNotEnoughCurrency, store.CanBuy(Load<AirplaneData>("Airplanes/Glider")));
        Assert.Equal(Store.BuyResult.Succeeded, store.CanBuy(Load<AirplaneData>("Airplanes/Extra")));
        App.User.SoftCurrency = 2400;
        Assert.Equal(Store.BuyResult.Succeeded, store.CanBuy(Load<AirplaneData>("Airplanes/Glider")));
        // Two Gliders give the cap result rather than the coin one, because the cap is checked
        // first.
        Assert.Equal(Store.BuyResult.FailedCantBuyApply, store.CanBuy(Load<AirplaneData>("Airplanes/Glider"), 2));

        App.User.Inventory.Add(Load<AirplaneData>("Airplanes/Seaplane"));
        // Owning only the Seaplane already blocks the Adventure pack, which contains it.
        Assert.Equal(Store.BuyResult.FailedCantBuyApply, store.CanBuy(Load<ItemPackData>("Packs/Adventure")));
        // Adding the Starter pack twice still leaves one of each plane. Each item stays within its
        // cap of one, so the pack then cannot be bought.
        App.User.Inventory.Add(Load<ItemPackData>("Packs/Starter"), 2);
        Assert.Equal(1, Owned("Cessna") * Owned("Extra"));
        Assert.Equal(Store.BuyResult.FailedCantBuyApply, store.CanBuy(Load<ItemPackData>("Packs/Starter")));
    }
}
