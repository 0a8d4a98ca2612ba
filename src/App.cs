/*
 * Creates the game's player profile and services once and keeps them across scene loads. On wake
 * it builds the profile from the serialized inventory, levels, regions, starting airplane and
 * coins, then overlays the saved game read from the device's persistent data folder. Remote config
 * is fetched at start and again on each resume. Static accessors reach everything through the
 * singleton instance. PlayLevel and GotoModeSelect store the level or region in fields before
 * loading a scene, so the next scene can read them back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Framework;
using User;
using UnityEngine;

/// <summary>
/// The game's services and the player, made from the App prefab on first use and kept across
/// scenes; the player is loaded from the saved game at start.
/// </summary>
public class App : Singleton<App>
{
    [SerializeField] private Inventory.InventoryData _inventory;
    [SerializeField] private Levels.LevelsData _levels;
    [SerializeField] private List<RegionData> _regions;
    [SerializeField] private AirplaneData _initialAirplane;
    [SerializeField] private int _initialSoftCurrency;
    [SerializeField] private Offers _offers;

    private UserProfile _user;
    private RemoteConfig _remoteConfig;
    private Ads _ads;
    private Levels.Level _lastPlayedLevel;
    private RegionData _initialRegion;

    public static event Action<string, int> LevelLoaded;

    private static string SavePath
    {
        get { return Path.Combine(Application.persistentDataPath, "savegame.json"); }
    }

    protected override void Awake()
    {
        // base.Awake runs first so the instance is set and kept across loads before the profile is
        // built; an accessor used during the rest of Awake finds this object instead of creating
        // another.
        base.Awake();
        _user = new UserProfile(_inventory, _levels, _regions, _initialAirplane, _initialSoftCurrency);
        SaveDocument document = SaveDocument.Read(SavePath);
        _user.Load(document.Root, document);
        _remoteConfig = new RemoteConfig();
        _ads = new Ads();
    }

    private void Start()
    {
        StartCoroutine(_remoteConfig.Load());
    }

    /// <summary>
    /// The remote keys are fetched again each time the app comes back.
    /// </summary>
    private void OnApplicationPause(bool paused)
    {
        if (!paused)
        {
            // Only a resume triggers a fetch; the pause itself (paused true) does nothing.
            StartCoroutine(_remoteConfig.Load());
        }
    }

    private void OnLevelWasLoaded(int level)
    {
        if (LevelLoaded != null)
        {
            LevelLoaded(Application.loadedLevelName, level);
        }
    }

    public static UserProfile User { get { return Instance._user; } }

    /// <summary>
    /// Store, Quality and ScreenOverlay are looked up on the App's object at each call rather than
    /// held in fields.
    /// </summary>
    public static Store Store { get { return Instance.GetComponent<Store>(); } }

    public static Offers Offers { get { return Instance._offers; } }

    public static RemoteConfig RemoteConfig { get { return Instance._remoteConfig; } }

    public static Quality Quality { get { return Instance.GetComponent<Quality>(); } }

    public static ScreenOverlay ScreenOverlay { get { return Instance.GetComponentInChildren<ScreenOverlay>(); } }

    public static Ads Ads { get { return Instance._ads; } }

    public static Levels.Level LastPlayedLevel { get { return Instance._lastPlayedLevel; } }

    public static RegionData InitialRegion { get { return Instance._initialRegion; } }

    public static void SaveGame()
    {
        // A fresh document is built on each save, so the file holds only what User.Save puts into
        // it as the root.
        SaveDocument document = new SaveDocument();
        document.Root = User.Save(document);
        document.Write(SavePath);
    }

    public static void PlayLevel(LevelData level)
    {
        // Stored before the scene load; the App survives the load, so the new scene can read
        // LastPlayedLevel.
        Instance._lastPlayedLevel = User.Levels[level];
        Application.LoadLevel(level.Scene);
    }

    /// <summary>
    /// A region brings the mission select back to that region's page; null starts at mode select.
    /// </summary>
    public static void GotoModeSelect(RegionData initialRegion)
    {
        Instance._initialRegion = initialRegion;
        Application.LoadLevel("ModeSelect");
    }

    public static void GotoAirplaneSelect()
    {
        Application.LoadLevel("AirplaneSelect");
    }

    public static void GotoHome()
    {
        Application.LoadLevel("Home");
    }
}
