/*
 * Runs the home hangar. Start spawns the equipped airplane's hangar model and sets camera zoom
 * limits from it. It then wires the top bar and the options, news and store screen events before
 * showing the hangar screen. Public methods serve the store, options, news and mission buttons. A
 * click with no registered back action opens a quit confirmation. Remote config changes are passed
 * on to the whole UI tree.
 */
using UnityEngine;

public class HomeUIController : MonoBehaviour {
    [SerializeField] private HangarCamera _hangarCamera;
    [SerializeField] private Transform _spawnPoint;

    private TopBarController _topbar;

    private ScreenController _screenController;

    void Start() {
        GameObject instance = Instantiate(App.User.SelectedAirplane.AirplaneHangar, _spawnPoint.position, _spawnPoint.rotation) as GameObject;
        HangarAirplane hangarAirplane = instance.GetComponent<HangarAirplane>();
        _hangarCamera.DistanceMax = hangarAirplane.CameraDistanceMax;
        _hangarCamera.DistanceMin = hangarAirplane.CameraDistanceMin;

        _topbar = FindObjectOfType<TopBarController>();
        _topbar.EventMoreCoinsPressed += MoreCoinsPressed;

        _screenController = FindObjectOfType<ScreenController>();

        var optionsUI = _screenController.GetScreen<OptionsScreen>();
        // Options and news back buttons jump straight to the hangar screen; the store's back
        // button uses the screen history instead.
        optionsUI.EventBackPressed += BackPressedHide;
        optionsUI.EventRestorePurchasesPressed += RestorePurchases;

        var newsUI = _screenController.GetScreen<NewsScreen>();
        newsUI.EventBackPressed += BackPressedHide;

		var boxUI = _screenController.GetScreen<StoreBoxScreen>();
		boxUI.EventBackPressed += BackPressed;
		
        MusicContainer.PlayMusic();
        // Tips are enabled only while the first region has no completed levels.
        TipSystemManager.Enabled = App.User.Regions[0].Levels.GetCompletedCount() == 0;
        TipSystemManager.ShowTip("TapToPlay", 0.0f);
        _screenController.ShowScreen<HangarScreen>();
    }

    void OnEnable() {
        // Subscribed in OnEnable and removed in OnDisable; the validity check avoids recreating App
        // while it is being torn down at quit.
        App.RemoteConfig.Changed += OnRemoteConfigChanged;
    }

    void OnDisable() {
        if(Framework.Singleton<App>.IsValid) {
            App.RemoteConfig.Changed -= OnRemoteConfigChanged;
        }
    }

    void OnRemoteConfigChanged() {
        UIRoot.Broadcast("OnRemoteConfigChanged");
    }

    void MoreCoinsPressed() {
		var storeScreen = _screenController.GetScreen<StoreBoxScreen>();
        if(!storeScreen.IsActive()) {
            _screenController.ShowScreen<StoreBoxScreen>();
            storeScreen.ShowCoins();
        }
    }

    public void AirplaneSelect() {
        var boxScreen = _screenController.ShowScreen<StoreBoxScreen>();
        boxScreen.ShowPackages();
    }

    public void Options() {
        _screenController.ShowScreen<OptionsScreen>();
    }

    public void News() {
        _screenController.ShowScreen<NewsScreen>();
    }

	void BackPressed() {
        _screenController.Back();
    }
    
    void BackPressedHide() {
        _screenController.ShowScreen<HangarScreen>();
    }

    void OnClick() {
        var infoScreen = _screenController.GetScreen<InfoPopupScreen>();
        // The popup opens only when the top bar has no back action and it isn't already showing.
        // That also keeps duplicate handlers from piling up.
        if(!_topbar.IsBackRegistered() && !infoScreen.IsActive()) {
            infoScreen.Show();
            infoScreen.Setup("Quit", "Are you sure?", "Quit", "Return");

            // Cancel quits the app. The main button only unsubscribes both handlers and leaves the
            // popup flow.
            infoScreen.EventCancelPressed += ExitGame;
            infoScreen.EventButtonPressed += ReturnGame;
        }
    }

    void ReturnGame() {
        var infoScreen = _screenController.GetScreen<InfoPopupScreen>();
        infoScreen.EventCancelPressed -= ExitGame;
        infoScreen.EventButtonPressed -= ReturnGame;
    }

    void ExitGame() {
        Application.Quit();
    }

    void RestorePurchases() {
        App.Store.RestorePurchases();
    }

    public void MissionSelect() {
        // Until the first level of the first region is completed, this button starts that level
        // directly instead of going to mode select.
        if(App.User.Regions[0].Levels[0].IsCompleted) {
            App.GotoModeSelect(null);
        }
        else {
            MusicContainer.StopMusic();
            App.User.Regions.SelectedLevel = App.User.Regions[0].Levels[0];
            App.PlayLevel(App.User.Regions.SelectedLevel);
        }
    }
}
