/*
 * Builds the three menu scenes. Each scene starts with Menu, which creates the camera tagged
 * MainCamera and a UI root holding the top bar, info popup, store box and tips, then returns the
 * root for the scene's own screens. Hangar finds that camera through Camera.main, so it must run
 * after Menu. Screens get their fields set by name and are then filled; objects read back from a
 * filled screen with Ui.Get are reparented or given buttons. Popup and Sprite are also used by the
 * flight scenes.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The menu scenes, as the scene files would hold them: Home, ModeSelect and AirplaneSelect.
/// </summary>
public static class MenuScenes
{
    public static void Register()
    {
        Host.RegisterScene("Home", BuildHome);
        Host.RegisterScene("ModeSelect", BuildModeSelect);
        Host.RegisterScene("AirplaneSelect", BuildAirplaneSelect);
    }

    /// <summary>
    /// What every menu has: a camera, the UI root with the screen controller, the top bar, the
    /// popup, the store box and the tips.
    /// </summary>
    public static Transform Menu()
    {
        // The tag is what lets Camera.main, used by Hangar, find this camera.
        GameObject camera = Ui.Object("Main Camera", null);
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        GameObject root = Ui.Object("UI Root", null);
        root.AddComponent<UIRoot>();
        root.AddComponent<ScreenController>();

        // The top bar is filled first because _specialPack and _specialPackTime are read from it
        // just below.
        TopBarController topBar = Ui.Fill(Ui.Add<TopBarController>("TopBar", root.transform));
        Ui.Button("Back", topBar.transform, topBar, "BackPressed");
        Ui.Button("MoreCoins", topBar.transform, topBar, "MoreCoinsPressed");
        GameObject specialPack = (GameObject)Ui.Get(topBar, "_specialPack");
        Ui.Button("SpecialPack", specialPack.transform, topBar, "SpecialPackPressed");
        ((UILabel)Ui.Get(topBar, "_specialPackTime")).transform.parent = specialPack.transform;
        // The special pack group is hidden only after its button and time label have been placed
        // under it.
        specialPack.SetActive(false);

        Popup(root.transform);

        StoreBoxScreen store = Ui.Fill(Ui.Add<StoreBoxScreen>("StoreBox", root.transform, false));
        Ui.Button("Back", store.transform, store, "BackPressed");
        StoreBox(store);

        GameObject tips = Object.Instantiate(Resources.Load<GameObject>("Tips"));
        tips.transform.parent = root.transform;
        return root.transform;
    }

    public static void Popup(Transform root)
    {
        // Left calls CancelPressed; middle and right both call ButtonPressed.
        InfoPopupScreen popup = Ui.Fill(Ui.Add<InfoPopupScreen>("InfoPopup", root, false));
        Button(popup, "_buttonMiddle", "_middleButtonLabel", "ButtonPressed");
        Button(popup, "_buttonLeft", "_leftButtonLabel", "CancelPressed");
        Button(popup, "_buttonRight", "_rightButtonLabel", "ButtonPressed");
    }

    /// <summary>
    /// A button object of the screen, with its label moved under it, that calls the method.
    /// </summary>
    public static void Button(MonoBehaviour screen, string buttonField, string labelField, string method)
    {
        // The button field must hold a GameObject and the label field a Component; otherwise the
        // cast throws InvalidCastException. The label is moved under the button, and then a
        // UIButton is added whose click calls the method on the screen by name.
        GameObject button = (GameObject)Ui.Get(screen, buttonField);
        ((Component)Ui.Get(screen, labelField)).transform.parent = button.transform;
        button.AddComponent<UIButton>().onClick.Add(new EventDelegate(screen, method));
    }

    /// <summary>
    /// The store box's contents: a card for each coin pack, a name and a buy button for each
    /// airplane pack.
    /// </summary>
    private static void StoreBox(StoreBoxScreen store)
    {
        // _coins is read from the store, which Menu has already filled before calling this.
        Transform coins = ((GameObject)Ui.Get(store, "_coins")).transform;
        foreach (string name in new[] { "Small", "Medium", "Large" })
        {
            // CoinPackCard is internal to the game (declared without public), so it is looked up by name.
            MonoBehaviour card = (MonoBehaviour)Ui.Object("CoinPack" + name, coins).AddComponent(System.Type.GetType("CoinPackCard, Game"));
            // Each pack's data is loaded from Resources under its size name and set before
            // Ui.Fill(card).
            Ui.Set(card, "_coinPacks", Resources.Load<CoinsPackData>("CoinPacks/" + name));
            Ui.Fill(card);
            Ui.Button("Buy", card.transform, card, "Buy");
        }
        Transform packages = ((GameObject)Ui.Get(store, "_packages")).transform;
        // Three parallel lists get one entry per pack in the same order, Starter at index 0 and
        // Adventure at index 1, so they keep equal length.
        List<ItemPackData> packs = new List<ItemPackData>();
        List<UILabel> names = new List<UILabel>();
        List<BuyButton> buttons = new List<BuyButton>();
        foreach (string name in new[] { "Starter", "Adventure" })
        {
            packs.Add(Resources.Load<ItemPackData>("Packs/" + name));
            names.Add(Ui.Label(name, packages, ""));
            buttons.Add(BuyButton(name + "Buy", packages));
        }
        Ui.Set(store, "_packs", packs);
        Ui.Set(store, "_packNames", names);
        Ui.Set(store, "_packButtons", buttons);
    }

    /// <summary>
    /// A buy button: each price label inside the background it goes with, the offer's labels
    /// inside the offer badge.
    /// </summary>
    private static BuyButton BuyButton(string name, Transform parent)
    {
        // The button is filled first so its price and offer fields exist to be moved. The whole
        // object then gets a UIButton that calls ButtonPress.
        BuyButton buy = Ui.Fill(Ui.Add<BuyButton>(name, parent));
        buy.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(buy, "ButtonPress"));
        Move(buy, "_priceIap", "_iapBG");
        Move(buy, "_price", "_softBG");
        Move(buy, "_percentage", "_Offer");
        Move(buy, "_originalPrice", "_Offer");
        return buy;
    }

    /// <summary>
    /// Reparents the transform of the component in the named field under the GameObject in the
    /// other field; the first must be a Component and the second a GameObject, or the cast throws.
    /// </summary>
    private static void Move(MonoBehaviour owner, string field, string into)
    {
        ((Component)Ui.Get(owner, field)).transform.parent = ((GameObject)Ui.Get(owner, into)).transform;
    }

    public static UISprite Sprite(string name, Transform parent, string spriteName)
    {
        // Creates a UISprite under the parent showing the named sprite; menus and the flight HUD
        // both use it.
        UISprite sprite = Ui.Add<UISprite>(name, parent);
        sprite.spriteName = spriteName;
        return sprite;
    }

    private static Transform Hangar(MonoBehaviour screen)
    {
        // The spawn point sits at the origin. The HangarCamera is added to the main camera and
        // aimed at it, and the screen receives both the camera and the spawn point.
        Transform spawn = Ui.Object("SpawnPoint", null).transform;
        HangarCamera camera = Camera.main.gameObject.AddComponent<HangarCamera>();
        Ui.Set(camera, "_target", spawn);
        Ui.Set(screen, "_hangarCamera", camera);
        Ui.Set(screen, "_spawnPoint", spawn);
        return spawn;
    }

    private static void BuildHome()
    {
        Transform root = Menu();
        HomeUIController home = Ui.Add<HomeUIController>("Home", null);
        Hangar(home);
        // On Home the top bar's Back clicks HomeUIController first (the quit prompt), then goes back.
        root.Find("TopBar/Back").GetComponent<UIButton>().onClick.Insert(0, new EventDelegate(home, "OnClick"));

        // The hangar screen's buttons call HomeUIController methods by name.
        Transform hangar = Ui.Add<HangarScreen>("Hangar", root, false).transform;
        Ui.Button("Play", hangar, home, "MissionSelect");
        Ui.Button("Airplanes", hangar, home, "AirplaneSelect");
        Ui.Button("Options", hangar, home, "Options");
        // The news alert and its "New!" label are placed under the News button.
        Transform newsButton = Ui.Button("News", hangar, home, "News").transform;
        NewsAlert alert = Ui.Add<NewsAlert>("NewsAlert", newsButton);
        Ui.Set(alert, "_alert", Ui.Label("Alert", alert.transform, "New!"));

        OptionsScreen options = Ui.Add<OptionsScreen>("Options", root, false);
        Ui.Button("Back", options.transform, options, "BackPressed");
        Ui.Button("RestorePurchases", options.transform, options, "RestorePurchasesPressed");

        // The news screen is filled, then its _emptyText is set, then its Back button added.
        NewsScreen news = Ui.Fill(Ui.Add<NewsScreen>("News", root, false));
        Ui.Set(news, "_emptyText", "NoNews");
        Ui.Button("Back", news.transform, news, "BackPressed");
    }

    private static void BuildModeSelect()
    {
        Transform root = Menu();
        // _freeflightMission is set before Ui.Fill(mode). The locked group and the stars-needed
        // label are read only after the fill.
        ModeSelectController mode = Ui.Add<ModeSelectController>("ModeSelect", root);
        Ui.Set(mode, "_freeflightMission", Resources.Load<MissionData>("Levels/R1L0"));
        Ui.Fill(mode);
        GameObject locked = (GameObject)Ui.Get(mode, "_lockedGroup");
        Ui.Label("Locked", locked.transform, "Free flight locked, stars needed:");
        ((UILabel)Ui.Get(mode, "_starsNeededlabel")).transform.parent = locked.transform;
        Ui.Button("Missions", mode.transform, mode, "OnMissionsSelected");
        Ui.Button("FreeFlight", mode.transform, mode, "OnFreeflightSelected");

        // The mission list centres on a child page and uses a horizontal scroll bar. RegionPage
        // provides the page template.
        MissionSelectController missions = Ui.Add<MissionSelectController>("MissionSelect", root, false);
        UIScrollView list = Ui.Add<UIScrollView>("List", missions.transform);
        list.gameObject.AddComponent<UICenterOnChild>();
        list.horizontalScrollBar = Ui.Add<UIScrollBar>("ScrollBar", missions.transform);
        Ui.Set(missions, "_listAnchor", list);
        Ui.Set(missions, "_listItem", RegionPage(missions.transform));
        GameObject comingSoon = Ui.Object("ComingSoon", missions.transform, false);
        // The "coming soon" page gets the same 800 by 400 collider as a region page.
        comingSoon.AddComponent<BoxCollider2D>().size = new Vector2(800f, 400f);
        Ui.Label("Text", comingSoon.transform, "More regions coming soon");
        Ui.Set(missions, "_ComingSoonlistItem", comingSoon);
        Ui.Button("Previous", missions.transform, missions, "Previous");
        Ui.Button("Next", missions.transform, missions, "Next");

        MissionBriefingController briefing = Ui.Add<MissionBriefingController>("Briefing", root, false);
        // _star1Check to _star3Check are set before Ui.Fill(briefing).
        for (int star = 1; star <= 3; star++)
        {
            Ui.Set(briefing, "_star" + star + "Check", Sprite("Star" + star + "Check", briefing.transform, "check " + star));
        }
        Ui.Fill(briefing);
        Ui.Button("Accept", briefing.transform, briefing, "Accpet");
        Ui.Button("Close", briefing.transform, briefing, "Hide");

        StarterPackScreen starter = Ui.Add<StarterPackScreen>("StarterPack", root, false);
        // The starter pack screen loads the same "Packs/Starter" data that the store box lists
        // first.
        Ui.Set(starter, "_pack", Resources.Load<ItemPackData>("Packs/Starter"));
        Ui.Set(starter, "_name", Ui.Label("Name", starter.transform, ""));
        Ui.Set(starter, "_buyButton", BuyButton("Buy", starter.transform));
        Ui.Button("Close", starter.transform, starter, "Hide");

        OneTimeOfferScreen offer = Ui.Add<OneTimeOfferScreen>("OneTimeOffer", root, false);
        // The offer's card is filled, its two buy buttons wired, and its offer percentage moved
        // into _offer before the card is assigned to the offer screen.
        MissionBriefingAirplaneCard card = Ui.Fill(Ui.Add<MissionBriefingAirplaneCard>("Card", offer.transform));
        Button(card, "_buySoftButton", "_priceSoftLabel", "OnButtonPress");
        Button(card, "_buyIapButton", "_priceIapLabel", "OnButtonPress");
        Move(card, "_offerPercentage", "_offer");
        Ui.Set(offer, "_card", card);
        Ui.Label("Was", offer.transform, "Before the offer:");
        Ui.Fill(offer);
        Ui.Button("Close", offer.transform, offer, "Close");
    }

    /// <summary>
    /// The page template of the region list: four mission buttons, the locked overlay, the unlock
    /// feedback and the free flight entry.
    /// </summary>
    private static GameObject RegionPage(Transform parent)
    {
        // The page template, 800 by 400, from which the mission list builds its pages.
        MissionButtonsListItem page = Ui.Add<MissionButtonsListItem>("RegionPage", parent, false);
        page.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(800f, 400f);
        MissionButton[] buttons = new MissionButton[4];
        for (int i = 0; i < buttons.Length; i++)
        {
            // Four buttons, Mission1 to Mission4. Each one's background and three stars are set
            // before Ui.Fill on that button, and its Select button is added after.
            buttons[i] = Ui.Add<MissionButton>("Mission" + (i + 1), page.transform);
            Ui.Set(buttons[i], "_buttonBG", Sprite("Background", buttons[i].transform, "button"));
            for (int star = 1; star <= 3; star++)
            {
                Ui.Set(buttons[i], "_star" + star, Sprite("Star" + star, buttons[i].transform, "star"));
            }
            Ui.Fill(buttons[i]);
            Ui.Button("Select", buttons[i].transform, buttons[i], "OnClick");
        }
        Ui.Set(page, "_buttons", buttons);
        // The page is filled after _buttons is set. The locked group, unlock feedback and
        // free-flight fields are read only after that.
        Ui.Fill(page);
        GameObject locked = (GameObject)Ui.Get(page, "_lockedGroup");
        ((UILabel)Ui.Get(page, "_starsNeededlabel")).transform.parent = locked.transform;
        GameObject feedback = (GameObject)Ui.Get(page, "_unlockFeedback");
        Ui.Label("Text", feedback.transform, "Region unlocked!");
        feedback.SetActive(false);
        // The free-flight button carries a FreeFlightEntry and holds the flight time label and the
        // locked group with its stars-needed label.
        Transform freeFlight = Ui.Button("FreeFlight", page.transform, page, "FreeFlightSelected").transform;
        freeFlight.gameObject.AddComponent<FreeFlightEntry>();
        ((UILabel)Ui.Get(page, "_freeFlightFlightTimeLabel")).transform.parent = freeFlight;
        GameObject freeFlightLocked = (GameObject)Ui.Get(page, "_freeFlightLockedGroup");
        freeFlightLocked.transform.parent = freeFlight;
        Ui.Label("Locked", freeFlightLocked.transform, "Free flight locked, stars needed:");
        ((UILabel)Ui.Get(page, "_freeFlightStarsNeededLabel")).transform.parent = freeFlightLocked.transform;
        return page.gameObject;
    }

    private static void BuildAirplaneSelect()
    {
        Transform root = Menu();
        AirplaneSelectUIController select = Ui.Add<AirplaneSelectUIController>("AirplaneSelect", root);
        Hangar(select);
        Ui.Set(select, "_buyButton", BuyButton("BuyButton", select.transform));

        // The airplane item template is filled, given a 200 by 100 collider and made clickable as
        // a whole through its OnClick.
        AirplaneButton item = Ui.Fill(Ui.Add<AirplaneButton>("AirplaneItem", select.transform, false));
        item.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(200f, 100f);
        item.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(item, "OnClick"));
        Ui.Label("Text", ((GameObject)Ui.Get(item, "_recommended")).transform, "Recommended");
        Ui.Label("Text", ((GameObject)Ui.Get(item, "_owned")).transform, "Owned");
        Ui.Label("Text", ((GameObject)Ui.Get(item, "_selected")).transform, "Selected");
        Ui.Set(select, "_listItem", item.gameObject);

        UIScrollView list = Ui.Add<UIScrollView>("List", select.transform);
        list.horizontalScrollBar = Ui.Add<UIScrollBar>("ScrollBar", select.transform);
        Ui.Set(select, "_listAnchor", list);
        // The select screen is filled after _buyButton, _listItem and _listAnchor are set. The
        // equip, equipped, missions and required objects are read after the fill.
        Ui.Fill(select);
        Ui.Button("Equip", ((GameObject)Ui.Get(select, "_equipButton")).transform, select, "EquipAirplane");
        Ui.Label("Text", ((GameObject)Ui.Get(select, "_equippedButton")).transform, "Equipped");
        Ui.Label("Text", ((GameObject)Ui.Get(select, "_specificMissionsButton")).transform, "Not allowed in this mission");
        Ui.Label("Text", ((GameObject)Ui.Get(select, "_requiredLabel")).transform, "Mission airplanes required");
    }
}
