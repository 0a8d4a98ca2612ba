/*
 * Runs the airplane selection screen for the mission picked from the user's selected level. It
 * builds a horizontal list of airplane buttons, spawns a 3D hangar model of the chosen airplane,
 * and shows that airplane's stats and the right action button. Start orders the list and spawns a
 * first airplane. Clicks on list buttons pass through OnAirplaneSelected into SpawnAirplane, which
 * updates the highlight and the action buttons. Purchases go through App.Store, and its callback
 * refreshes every list button. Equipping saves the choice and starts the selected level.
 */
using System.Linq;
using System.Collections.Generic;
using System;
using UnityEngine;

public class AirplaneSelectUIController : UIScreen {
    [SerializeField] private HangarCamera _hangarCamera;
    [SerializeField] private Transform _spawnPoint;

    [SerializeField] private BuyButton _buyButton;
    [SerializeField] private GameObject _equipButton;
    [SerializeField] private GameObject _equippedButton;
    [SerializeField] private GameObject _specificMissionsButton;

    [SerializeField] private UIProgressBar _maxSpeedBar;
    [SerializeField] private UIProgressBar _handlingBar;
    [SerializeField] private UIProgressBar _weightBar;
    [SerializeField] private UILabel _seatsLabel;

    [SerializeField] private GameObject _listItem;
    [SerializeField] private UIScrollView _listAnchor;

    [SerializeField] private GameObject _requiredLabel;

    [SerializeField] private ParticleSystem _buyParticle;

    private AirplaneData _selected;
    private GameObject _instance;

    private TopBarController _topbar;

    private ScreenController _screenController;

    MissionData _mission;
    private AirplaneData _recommended;

    /// <summary>
    /// Runs before Start, so _screenController and the top bar hooks are ready when Start calls
    /// ShowScreen.
    /// </summary>
    void Awake() {
        _topbar = FindObjectOfType<TopBarController>();
        _topbar.RegisterBack(TopBarBackPressed);
        _topbar.EventMoreCoinsPressed += MoreCoinsPressed;

        _screenController = FindObjectOfType<ScreenController>();

        _buyButton.EventButtonPressed += BuyAirplane;

    }

    void Start() {
        _screenController.ShowScreen<AirplaneSelectUIController>();
        
        float pos = 0f;

        // The selected level must be a MissionData or this cast throws.
        _mission = (MissionData)App.User.Regions.Selected.SelectedLevel;

        // The first mission airplane becomes the recommended one, which BuildHorizontalList flags
        // on its button.
        if(_mission.MissionAirplanes.Count() > 0) {
            _recommended = _mission.MissionAirplanes[0];
        }

        List<AirplaneData> items;

        // Missions that don't require specific airplanes list every airplane in the inventory; the
        // others list only the mission's airplanes.
        if(!_mission.AirplanesRequired) {
            items = new List<AirplaneData>(App.User.Inventory.GetItemsData<AirplaneData>());
        }
        else {
            items = new List<AirplaneData>(_mission.MissionAirplanes);
        }

        // Each mission airplane is moved to the front in turn, so they end up in reverse order:
        // mission [A, B] gives B, A, then the rest. An airplane not already in the list is simply
        // inserted.
        foreach(var item in _mission.MissionAirplanes) {
            var itemCopy = item;
            items.Remove(items.Find(x => x.UniqueId == itemCopy.UniqueId));
            items.Insert(0, itemCopy);
        }

        // The equipped airplane, if listed, goes ahead of everything. For example, [B, A, C] with
        // C equipped becomes [C, B, A].
        var equiped = items.Find(x => x.UniqueId == App.User.SelectedAirplane.UniqueId);
        if(equiped) {
            items.Remove(equiped);
            items.Insert(0, equiped);
        }

        // pos starts at 0 and grows by each button's width, laying the buttons out left to right.
        BuildHorizontalList(items, ref pos);
        _listAnchor.ResetPosition();
        if(_listAnchor.shouldMoveHorizontally) {
            _listAnchor.horizontalScrollBar.value = 0f;
        }

        _requiredLabel.SetActive(_mission.AirplanesRequired);

        // The start selection is the first mission airplane, in MissionAirplanes order, that the
        // user owns. If none is owned it stays at index 0, the equipped or front airplane.
        int selectedIndex = 0;
        
        foreach(var item in _mission.MissionAirplanes) {
            if(App.User.Inventory[item].Amount > 0) {
                selectedIndex = items.IndexOf(item);
                break;
            }
        }

        SpawnAirplane(items[selectedIndex]);

        // Buying a plane pack in the store changes ownership, so the buttons and the action button
        // are refreshed.
        _screenController.GetScreen<StoreBoxScreen>().EventBoughtPlanePack += RefreshItems;

        MusicContainer.PlayMusic();
    }

    /// <summary>
    /// An open store overlay is closed first. Otherwise the screen returns to mode select, passing
    /// null when the selected region is hidden.
    /// </summary>
    void TopBarBackPressed() {
        if(_screenController.GetScreen<StoreBoxScreen>().IsActive()) {
            _screenController.Back();
        }
        else if(App.User.Regions.Selected.Hidden) {
            App.GotoModeSelect(null);
        }
        else {
            App.GotoModeSelect(App.User.Regions.Selected);
        }
    }

    void MoreCoinsPressed() {
        var storeScreen = _screenController.GetScreen<StoreBoxScreen>();
        // Shows the coin page only if the store isn't already open, so a second press does
        // nothing.
        if(!storeScreen.IsActive()) {
            _screenController.ShowScreen<StoreBoxScreen>();
            storeScreen.ShowCoins();
        }
    }

    void SpawnAirplane(AirplaneData airplane) {
        // Replaces the previous hangar model, if any.
        Destroy(_instance);
        // _selected must be set before HighlightSelected, which reads it.
        _selected = airplane;
        HighlightSelected();
        SetupBuyButton(airplane);

        // The hangar prefab must carry a HangarAirplane component, which supplies the camera zoom
        // limits and the stat values.
        _instance = Instantiate(airplane.AirplaneHangar, _spawnPoint.position, _spawnPoint.rotation) as GameObject;
        HangarAirplane hangarAirplane = _instance.GetComponent<HangarAirplane>();
        _hangarCamera.DistanceMax = hangarAirplane.CameraDistanceMax;
        _hangarCamera.DistanceMin = hangarAirplane.CameraDistanceMin;

        _maxSpeedBar.value = hangarAirplane.MaxSpeed;
        _handlingBar.value = hangarAirplane.Handling;
        _weightBar.value = hangarAirplane.Weight;
        _seatsLabel.text = airplane.PassengersCapacity.ToString();
    }

    private void SetupBuyButton(AirplaneData airplane) {
        // A "specific missions only" airplane is blocked on missions that don't require airplanes.
        // An airplane type the mission doesn't support is also blocked.
        bool specificMissionCheck = !_mission.AirplanesRequired && airplane.SpecificMissionOnly;
        bool notAllowedCheck = !_mission.SupportsGlider && airplane.IsGlider || 
                               !_mission.SupportsSeaAirplanes && airplane.IsWater || 
                               !_mission.SupportsAmphibiusAirplanes && airplane.IsAmphibius;
        // Restrictions win over ownership: an owned glider on a mission without glider support
        // shows the restricted button, not equip.
        if(specificMissionCheck || notAllowedCheck) {
            _specificMissionsButton.SetActive(true);
            _equippedButton.SetActive(false);
            _equipButton.SetActive(false);
            _buyButton.gameObject.SetActive(false);
        }
        else if(App.User.Inventory[airplane].Amount > 0) {
            _specificMissionsButton.SetActive(false);
            _equippedButton.SetActive(false);
            _equipButton.SetActive(true);
            _buyButton.gameObject.SetActive(false);
        }
        else {
            _specificMissionsButton.SetActive(false);
            _equippedButton.SetActive(false);
            _equipButton.SetActive(false);
            _buyButton.gameObject.SetActive(true);
            var storeItem = airplane.StoreItem;
            _buyButton.Setup(storeItem);
        }
    }

    public void EquipAirplane() {
        EquipAndPlay(_selected);
    }

    public void BuyAirplane() {
        App.Store.Buy(_selected.StoreItem, (result) => {
            // The store callback can arrive after this screen is destroyed; Unity's overloaded
            // null check detects that and skips the UI work.
            if(this == null) {
                return;
            }

            switch(result) {
                case Store.BuyResult.Succeeded:
                    _buyParticle.Play();
                    RefreshItems();
                    Analytics.PurchaseItem(_selected.StoreItem);
                    // Only coin-priced items (no IapId) log a currency change, recorded as the
                    // negative coin cost.
                    if(_selected.StoreItem.IapId == null) {
                        Analytics.CurrencyVariation("Airplane", _selected.StoreItem, -_selected.StoreItem.SoftCurrencyCost);
                    }
                    break;
                case Store.BuyResult.FailedNotEnoughCurrency:
                    var popupScreen = _screenController.GetScreen<InfoPopupScreen>();
                    popupScreen.Show();
                    popupScreen.Setup("You need more coins", "Do you want to get more?", "No", "Get Coins");
                    // These handlers are added on every shortfall and removed in
                    // NoCoinsRegisters or NoCoinsGetCoins, whichever button is pressed.
                    popupScreen.EventButtonPressed += NoCoinsGetCoins;
                    popupScreen.EventCancelPressed += NoCoinsRegisters;
                    RefreshItems();
                    break;
                case Store.BuyResult.FailedCantBuyApply:
                    RefreshItems();
                    break;
                case Store.BuyResult.FailedIap:
                    RefreshItems();
                    break;
            }
        });
    }

    /// <summary>
    /// Removes both popup handlers before opening the coin store, so the next shortfall starts with
    /// a clean subscription.
    /// </summary>
    void NoCoinsGetCoins() {
        var popupScreen = _screenController.GetScreen<InfoPopupScreen>();
        popupScreen.EventButtonPressed -= NoCoinsGetCoins;
        popupScreen.EventCancelPressed -= NoCoinsRegisters;
        MoreCoinsPressed();
    }

    void NoCoinsRegisters() {
        var popupScreen = _screenController.GetScreen<InfoPopupScreen>();
        popupScreen.EventButtonPressed -= NoCoinsGetCoins;
        popupScreen.EventCancelPressed -= NoCoinsRegisters;

        // Invoke finds the method by name, so this string must match the tip method's name
        // exactly.
        Invoke("NoCoinstTip", 0.3f);
    }

    void NoCoinstTip() {
        int count = PlayerPrefs.GetInt("NoCoinsTipCount", 0);
        // The tip is shown at most twice, ever: a stored count of 0 or 1 shows it and increments,
        // and 2 skips it. The count persists through PlayerPrefs.
        if(count < 2) {
            PlayerPrefs.SetInt("NoCoinsTipCount", count + 1);
            PlayerPrefs.Save();
            
            var popupScreen = _screenController.GetScreen<InfoPopupScreen>();
            popupScreen.Setup("Info", "You can earn coins by playing [ffff00]free flight mode[-] or playing missions again", "Got It");
            popupScreen.Show();
        }
    }

    void OnAirplaneSelected(AirplaneData airplane) {
        SpawnAirplane(airplane);
    }

    void BuildHorizontalList(IEnumerable<AirplaneData> items, ref float pos) {
        GameObject newBtn;
        foreach(var item in items) {
            newBtn = InstantiateListItem(ref pos, _listItem, _listAnchor.transform);
            var airplaneButton = newBtn.GetComponent<AirplaneButton>();
            // Compares references with the recommended airplane to decide the recommended flag.
            if(item == _recommended) {
                airplaneButton.Setup(item, true);
            }
            else {
                airplaneButton.Setup(item, false);
            }
            // Each button's selection event leads to SpawnAirplane.
            airplaneButton.EventAirplaneSelected += OnAirplaneSelected;
        }
    }
    
    private GameObject InstantiateListItem(ref float pos, GameObject item, Transform parent) {
        GameObject newBtn = Instantiate(item) as GameObject;
        newBtn.SetActive(true);
        newBtn.transform.parent = parent;
        // Resets the clone to the parent's origin at unit scale, then offsets it along its own x
        // axis by the running pos.
        newBtn.transform.localPosition = Vector3.zero;
        newBtn.transform.localScale = Vector3.one;
        // Width comes from the collider's bounds on x. For example, widths of 100 place buttons at
        // 0, 100 and 200.
        float spriteSize = newBtn.collider2D.bounds.size.x * newBtn.transform.localScale.x;
        newBtn.transform.Translate(new Vector3(pos, 0f, 0f));
        pos += spriteSize;
        return newBtn;
    }

    /// <summary>
    /// Refreshes each list button, then re-evaluates the action buttons for the current airplane,
    /// since ownership may have changed.
    /// </summary>
    void RefreshItems() {
        var buttons = _listAnchor.GetComponentsInChildren<AirplaneButton>();
        foreach(var button in buttons) {
            button.Refresh();
        }
        SetupBuyButton(_selected);
    }

    void HighlightSelected() {
        var buttons = _listAnchor.GetComponentsInChildren<AirplaneButton>();
        foreach(var button in buttons) {
            button.SetSelected(_selected);
        }
    }

    /// <summary>
    /// The selected airplane is saved before PlayLevel, so the choice persists into the level.
    /// </summary>
    void EquipAndPlay(AirplaneData airplane) {
        MusicContainer.StopMusic();
        App.User.SelectedAirplane = airplane;
        App.SaveGame();
        App.PlayLevel(App.User.Regions.SelectedLevel);
    }
}
