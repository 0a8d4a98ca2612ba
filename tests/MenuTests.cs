/*
 * Walks the menus from a fresh start. It covers Home's hangar, music, panels and quit prompt,
 * where Play leads, ModeSelect's licence and balloon count, the paged mission select with stars,
 * rewards and region unlocks, the briefing, buying an airplane and the coin prompts, and progress
 * read back after a restart. Screens are checked through Show's text and navigation through
 * Application.loadedLevelName.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void HomeShowsTheAirplaneMusicAndTipAndItsPanelsGoBack()
    {
        Start();
        string home = Show();
        // The hangar camera starts at 10 m within its range of 6 to 14.
        Assert.Contains("hangar: Cub, camera at 10.0 m (6..14)", home);
        Assert.Contains("playing: MenuMusic", home);
        Assert.Contains("Tap Play to fly", home);
        Tap("HomeUIController.News");
        Assert.Contains("No news today.", Show());
        Tap("NewsScreen.BackPressed");
        Tap("HomeUIController.Options");
        // The top bar's back button closes Options and returns to the hangar. From AirplaneSelect
        // it opens neither the store nor the quit prompt.
        Tap("TopBarController.BackPressed");
        Assert.Contains("[HangarScreen]", Show());
        Tap("HomeUIController.AirplaneSelect");
        Tap("TopBarController.BackPressed");
        Assert.DoesNotContain("[StoreBoxScreen]", Show());
        Assert.DoesNotContain("Are you sure?", Show());

        // A back press on Home itself asks to quit. In this popup ButtonPressed stays in the game
        // and CancelPressed confirms, as Host.QuitRequested shows.
        Tap("TopBarController.BackPressed");
        Assert.Contains("Are you sure?", Show());
        Tap("InfoPopupScreen.ButtonPressed");
        Assert.DoesNotContain("Are you sure?", Show());
        Assert.False(Host.QuitRequested);
        Tap("TopBarController.BackPressed");
        Tap("InfoPopupScreen.CancelPressed");
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void PlayStartsTheFirstLevelUntilItIsCompletedThenGoesToModeSelect()
    {
        Start();
        Tap("HomeUIController.MissionSelect");
        Assert.Equal("R0L0", Application.loadedLevelName);

        App.GotoHome();
        Wait(0.5f);
        // Once R0L0 is won, even with one star, Play goes to ModeSelect and the Home tip is gone.
        Win("Levels/R0L0", "100");
        Tap("HomeUIController.MissionSelect");
        Assert.Equal("ModeSelect", Application.loadedLevelName);
        Assert.DoesNotContain("Tap Play to fly", Show());
    }

    [Fact]
    public void ModeSelectShowsLicenceAndBalloonsAndOpensMissionsAndGoesHome()
    {
        Start();
        // The count is set before ModeSelect opens so that its line reads 4.
        App.User.TotalLoons = 4;
        App.GotoModeSelect(null);
        Wait(0.5f);
        string mode = Show();
        Assert.Contains("Pilot Licence: [dca500]Green Valley[-]", mode);
        Assert.Contains("Collected balloons: [dca500]4[-]", mode);
        Assert.Contains("Free flight locked", mode);
        Tap("ModeSelectController.OnMissionsSelected");
        Assert.Contains("[MissionSelectController]", Show());
        Tap("TopBarController.BackPressed");
        Assert.Equal("Home", Application.loadedLevelName);
    }

    [Fact]
    public void MissionSelectShowsPagesStarsAndRewardsAndUnlocksRegionsByStars()
    {
        Start();
        // Each string gives one flag per star. R0L0 has all three and R0L1 two, 5 in total, which
        // is one short of the 6 region 1 asks for.
        Win("Levels/R0L0", "111");
        Win("Levels/R0L1", "110");
        OpenMissionSelect(1f);
        string page = Show();
        Assert.DoesNotContain("FreeFlight", page);
        // The fully starred level has a coloured button and three white stars. Two stars leave the
        // third black and the button white.
        Assert.Contains("sprite button RGBA(0.608, 1.000, 0.337, 1.000)\n  sprite star white\n  sprite star white\n  sprite star white\n  \"First Flight\"\n  \"+50\"\n  button Select -> tap MissionButton[0].OnClick", page);
        Assert.Contains("sprite button white\n  sprite star white\n  sprite star white\n  sprite star black\n  \"Valley Tour\"\n  \"+210\"", page);
        Assert.DoesNotContain("Blue Coast", page);
        Tap("MissionSelectController.Next");
        // Page 2 still asks for 6 stars but already offers its free flight button. Pages 3 and 4
        // ask to complete Blue Coast.
        Assert.Contains("[ff9900]6[-] Stars needed\"\n  button FreeFlight -> tap MissionButtonsListItem[1].FreeFlightSelected", Show());
        Tap("MissionSelectController.Next");
        Assert.Contains("Complete Blue Coast\n[ff9900]Special Mission[-]", Show());
        Tap("MissionSelectController.Next");
        Assert.Contains("Complete Blue Coast", Show());

        // One more star brings the total to 6. The unlock banner shows on the next visit only, and
        // the unlock is written to the save.
        Win("Levels/R0L2", "100");
        OpenMissionSelect(1f);
        Assert.Contains("Region unlocked!", Show());
        Assert.Contains("\"UnlockedRegions\":[1]", File.ReadAllText(Path.Combine(Data, "savegame.json")));
        OpenMissionSelect(1f);
        Assert.DoesNotContain("Region unlocked!", Show());
    }

    [Fact]
    public void BriefingShowsRewardsAndChecksAndAcceptOpensAirplaneSelect()
    {
        Start();
        Win("Levels/R0L0", "110");
        OpenMissionSelect(1f);
        Tap("MissionButton[0].OnClick");
        // With R0L0 won on "110", the first two checks show white.
        Assert.Contains("[MissionBriefingController]\n  sprite check 1 white\n  sprite check 2 white\n  \"First Flight\"\n  \"Take off, climb, fly through the ring and land back on the runway.\"\n  \"Complete the mission\"\n  \"Find the Star\"\n  \"Do not use a Retry\"\n  \"50\"\n  \"0\"\n  \"100\"", Show());
        Tap("MissionBriefingController.Accpet");
        Assert.Equal("AirplaneSelect", Application.loadedLevelName);
    }

    [Fact]
    public void AirplaneSelectBuysWithCoinsOrOffersMoreCoinsAndTheTipTwiceAtMost()
    {
        Start();
        // R0L2 is selected first so that equipping ends by loading it.
        App.User.Regions.SelectedLevel = Resources.Load<LevelData>("Levels/R0L2");
        App.GotoAirplaneSelect();
        Wait(0.5f);
        Tap("AirplaneButton[1].OnClick");
        // AirplaneButton[1] is an unowned plane priced 2,000, saved as cessna once bought.
        Assert.Contains("button BuyButton -> tap BuyButton.ButtonPress\n  \"2,000\"", Show());
        // After each of the first two failed buys, cancelling the need-more-coins popup brings up
        // the earn-coins tip, which is then dismissed. The third time the tip does not show, so it
        // appears twice at most.
        for (int i = 0; i < 3; i++)
        {
            Tap("BuyButton.ButtonPress");
            Assert.Contains("You need more coins", Show());
            Tap("InfoPopupScreen.CancelPressed");
            Wait(0.5f);
            Assert.Equal(i < 2, Show().Contains("You can earn coins"));
            if (i < 2)
            {
                Tap("InfoPopupScreen.ButtonPressed");
            }
        }
        Tap("BuyButton.ButtonPress");
        // The popup's main button opens the store.
        Tap("InfoPopupScreen.ButtonPressed");
        Assert.Contains("[StoreBoxScreen]", Show());
        Tap("StoreBoxScreen.BackPressed");

        // 2500 - 2000 leaves 500.
        App.User.SoftCurrency = 2500;
        Tap("BuyButton.ButtonPress");
        Assert.Equal(500, App.User.SoftCurrency);
        Assert.Contains("button Equip -> tap AirplaneSelectUIController.EquipAirplane", Show());
        Tap("AirplaneSelectUIController.EquipAirplane");
        Assert.Equal("R0L2", Application.loadedLevelName);
        Assert.Contains("\"SelectedAirplane\":\"cessna\"", File.ReadAllText(Path.Combine(Data, "savegame.json")));
    }

    [Fact]
    public void ProgressIsTheSameAfterQuittingAndStartingAgain()
    {
        Start();
        // "101" and "100" give 2 + 1 = 3 stars. Region 2 is unlocked while region 1 stays locked,
        // and after SaveGame the second Start must read all of it back.
        Win("Levels/R0L0", "101");
        Win("Levels/R1L3", "100");
        App.User.Regions[2].Unlock();
        App.User.SoftCurrency = 1234;
        Equip("Glider");
        App.SaveGame();

        Start();
        Assert.Equal(1234, App.User.SoftCurrency);
        Assert.Equal(1, App.User.Inventory[Resources.Load<AirplaneData>("Airplanes/Glider")].Amount);
        Assert.Equal("glider", App.User.SelectedAirplane.UniqueId);
        Assert.Equal(3, App.User.TotalStars());
        MissionData first = Resources.Load<MissionData>("Levels/R0L0");
        Assert.True(first.IsCompleted && first.Star1IsCompleted && !first.Star2IsCompleted && first.Star3IsCompleted);
        Assert.True(App.User.Regions[2].IsUnlocked);
        Assert.False(App.User.Regions[1].IsUnlocked);
    }
}
