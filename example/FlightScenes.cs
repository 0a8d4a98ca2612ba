/*
 * Builds the objects of the flight levels in code, with one builder registered for each scene
 * name. Mission calls Level for the shared frame: camera, ground, runway, map bounds and spawner,
 * plus a UI root whose screens are wired into the LevelController by field name. It then creates a
 * MissionController with its spawn and overview points and passes it to a per-mission method,
 * which adds objectives, stars, checkpoints and scenery. Level names its objects "MapBounds" and
 * "Level", and other scene builders look them up by those names, so Level must run before them.
 */
using System;
using UnityEngine;

/// <summary>
/// The level scenes, as the scene files would hold them. Every level has the same frame: the
/// overview camera, the level's screens, the level controller, the ground with its runway along
/// north from the origin, the mission area and the airplane spawner; each mission adds its
/// objectives and checkpoints.
/// </summary>
public static class FlightScenes
{
    /// <summary>
    /// The lambda is passed, not called, so registering builds nothing; Mission(FirstFlight) runs
    /// only when the lambda is invoked.
    /// </summary>
    public static void Register()
    {
        Host.RegisterScene("R0L0", () => Mission(FirstFlight));
    }

    /// <summary>
    /// Take off, climb, fly through the ring, land.
    /// </summary>
    private static void FirstFlight(MissionController mission)
    {
        // Each objective takes its number from the mission's child count when it is added, so the
        // order of these calls sets the numbering: take off is 1, climb 2, the ring 3 and landing
        // 4. The star and the checkpoints have no parent, so they do not count.
        Objective<AirplaneStateMissionObjective>(mission, "Take off", new Vector3(0f, 0f, 200f))
            .Set("_airplaneStates", new[] { Airplane.State.GainAltitude, Airplane.State.Flying });
        // Set returns the objective with its own type, so the target altitude lands on the same
        // component in one chained expression.
        Objective<AltitudeMissionObjective>(mission, "Climb to 330 ft", new Vector3(0f, 100f, 1500f))
            .Set("_targetAltitude", 100f);
        // The star sits off the z line, 50 to one side, between the climb point at z 1500 and the
        // ring at z 2500.
        Star(new Vector3(-50f, 100f, 1800f));
        Ring(mission, "Fly through the ring", new Vector3(0f, 120f, 2500f));
        Objective<AirplaneStateMissionObjective>(mission, "Land and stop", new Vector3(0f, 0f, 500f))
            .Set("_airplaneStates", new[] { Airplane.State.Landed });
        // Checkpoint 1 is at z 1200, before the climb point. Checkpoint 2 is at z 2700, just past
        // the ring.
        Checkpoint(new Vector3(0f, 60f, 1200f), 1);
        Checkpoint(new Vector3(0f, 120f, 2700f), 2);
        // The scenery partition loads its subdivision data from Resources under the scene's own
        // name.
        Ui.Add<SpacePartition>("Scenery", null).Set("_subdivisionData", Resources.Load<SpaceSubdivisionData>("Scenery/R0L0"));
    }

    /// <summary>
    /// An extension for any Component: it passes the field name and value to Ui.Set and returns the
    /// same component typed as T. That return is what lets the scene code chain several Sets on one
    /// object, as in Level's wiring of the LevelController.
    /// </summary>
    public static T Set<T>(this T component, string field, object value) where T : Component
    {
        Ui.Set(component, field, value);
        return component;
    }

    public static T Objective<T>(MissionController mission, string description, Vector3 position) where T : MissionObjective
    {
        // The objective is created as a child of the mission transform, which is what the child
        // count below measures.
        T objective = Ui.Add<T>(description, mission.transform);
        objective.transform.position = position;
        // The count is read after parenting, so a mission's first objective gets 1, not 0, and the
        // nth gets n. The description serves as both the object's name and its _description.
        objective.Set("_description", description).Set("_number", mission.transform.childCount);
        return objective;
    }

    /// <summary>
    /// A ring to fly through: the airplane's body entering its trigger.
    /// </summary>
    public static AcrobaticMissionObjective Ring(MissionController mission, string description, Vector3 position)
    {
        // A ring goes through Objective like any other objective, so it takes the next number in
        // the mission.
        AcrobaticMissionObjective ring = Objective<AcrobaticMissionObjective>(mission, description, position);
        ring.Set("_airplaneStates", new[] { Airplane.State.GainAltitude, Airplane.State.Flying });
        // The trigger is 60 wide, 60 high and only 10 deep along z, so a plane flying north along
        // the runway line passes through its thin side.
        Trigger(ring.gameObject, new Vector3(60f, 60f, 10f));
        return ring;
    }

    /// <summary>
    /// A star to collect by flying through it, for star 2.
    /// </summary>
    public static CollectableStar Star(Vector3 position)
    {
        // A null parent puts the star at the scene root, outside the mission's objective count.
        CollectableStar star = Ui.Add<CollectableStar>("Star", null);
        star.transform.position = position;
        // The star's trigger is 40 wide, 60 high and 10 deep, slightly narrower than a ring.
        Trigger(star.gameObject, new Vector3(40f, 60f, 10f));
        return star;
    }

    /// <summary>
    /// Adds a BoxCollider of the given size and makes it a trigger, so it reports overlaps without
    /// blocking movement. The size is in the object's local space and centred on its pivot unless
    /// the caller moves center afterwards, as the free-flight Spot does.
    /// </summary>
    public static BoxCollider Trigger(GameObject go, Vector3 size)
    {
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = true;
        return box;
    }

    public static CheckpointTrigger Checkpoint(Vector3 position, int id)
    {
        // The object is named "Checkpoint" plus the id, for example "Checkpoint2", and the same id
        // goes into _id.
        CheckpointTrigger checkpoint = Ui.Add<CheckpointTrigger>("Checkpoint" + id, null).Set("_id", id);
        checkpoint.transform.position = position;
        // The trigger is 300 wide, 200 high and 10 deep: a wide gate across the z axis.
        Trigger(checkpoint.gameObject, new Vector3(300f, 200f, 10f));
        return checkpoint;
    }

    /// <summary>
    /// Creates an empty root object as a marker, with its position and its rotation given as Euler
    /// angles in degrees. It is used for spawn points and overview camera positions.
    /// </summary>
    public static Transform Point(string name, Vector3 position, Vector3 euler)
    {
        Transform point = Ui.Object(name, null).transform;
        point.position = position;
        point.eulerAngles = euler;
        return point;
    }

    /// <summary>
    /// A mission level: the frame, a mission controller with its spawn and overview points, and
    /// what the mission adds.
    /// </summary>
    public static MissionController Mission(Action<MissionController> objectives)
    {
        // Level runs first, so the camera, ground, runway and LevelController exist before the
        // mission. The spawn point at the origin with zero rotation is the runway's south end,
        // facing north along it.
        Level();
        MissionController mission = Ui.Add<MissionController>("Mission", null);
        mission.Set("_airplaneSpawnPoint", Point("SpawnPoint", Vector3.zero, Vector3.zero))
            .Set("_overviewCameraPosition", Point("Overview", new Vector3(30f, 15f, -40f), new Vector3(15f, -35f, 0f)));
        // The mission-specific method runs last, after the controller is wired, and adds its
        // objectives as children.
        objectives(mission);
        return mission;
    }

    /// <summary>
    /// The frame every level has; it returns the UI root.
    /// </summary>
    public static Transform Level()
    {
        // The tag lets Camera.main find this camera.
        Ui.Object("Main Camera", null).AddComponent<Camera>().tag = "MainCamera";
        // The ground box is centred at y -5 and 10 high, so its top is at y 0. The runway is
        // centred at y -0.5 and 1 high, so its top is also at y 0. It is centred at z 500 and 1000
        // long, so it runs from z 0 to 1000.
        Ground("Ground", new Vector3(0f, -5f, 0f), new Vector3(20000f, 10f, 20000f));
        Ground("Runway", new Vector3(0f, -0.5f, 500f), new Vector3(30f, 1f, 1000f));
        Ui.Add<MapBounds>("MapBounds", null);
        Ui.Add<AirplaneSpawner>("AirplaneSpawner", null);

        // The UI root is made before the screens because every screen helper below parents its
        // screen to it.
        Transform root = Ui.Object("UI Root", null).transform;
        root.gameObject.AddComponent<UIRoot>();
        root.gameObject.AddComponent<ScreenController>();
        LevelController level = Ui.Add<LevelController>("Level", null);
        level.gameObject.AddComponent<AudioSource>();
        // Each helper returns the screen component, which is stored straight into the matching
        // LevelController field within one chain.
        level.Set("_radio", level.gameObject.AddComponent<RadioMsgController>())
            .Set("_checkpointController", Ui.Add<CheckpointController>("Checkpoints", null))
            .Set("_homeScreen", Ui.Fill(Ui.Add<HomeScreen>("Home", root, false)))
            .Set("_hudScreen", Hud(root))
            .Set("_pauseScreen", Pause(root))
            .Set("_missionCompleteScreen", Complete(root))
            .Set("_missionFailScreen", Fail(root))
            .Set("_warningOutOfBounds", Ui.Fill(Ui.Add<WarningOutOfBounds>("OutOfBounds", root, false)));
        // Each sound field gets a new AudioClipInfo holding a new AudioClip named after the field
        // without its leading underscore; for example "_checkpointAudio" gives "checkpointAudio".
        foreach (string sound in new[] { "_radioAudio", "_checkpointAudio", "_collectStarAudio", "_collectBalloonAudio" })
        {
            AudioClipInfo info = ScriptableObject.CreateInstance<AudioClipInfo>();
            AudioClip clip = new AudioClip();
            clip.name = sound.TrimStart('_');
            level.Set(sound, info);
            Ui.Set(info, "_clip", clip);
        }
        // The same info popup the menu scenes build, here under the level's UI root.
        MenuScenes.Popup(root);
        // The Tips prefab is loaded from Resources, instantiated and moved under the UI root.
        UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Tips")).transform.parent = root;
        return root;
    }

    /// <summary>
    /// The object stays at the origin; only the collider's center and size place the box, so the
    /// surface height comes from center.y plus half of size.y.
    /// </summary>
    private static void Ground(string name, Vector3 center, Vector3 size)
    {
        BoxCollider box = Ui.Object(name, null).AddComponent<BoxCollider>();
        box.center = center;
        box.size = size;
    }

    /// <summary>
    /// A feedback that fades out after it plays.
    /// </summary>
    private static TweenAlpha Feedback(Transform parent, string name, string text)
    {
        // The label starts at alpha 0, so it stays invisible until the tween plays. The tween runs
        // from 1 to 0 over 3 seconds and is disabled so it does not start on creation. The HUD
        // holds the tween, so enabling it shows the text and then fades it out.
        UILabel label = Ui.Label(name, parent, text);
        label.alpha = 0f;
        TweenAlpha tween = label.gameObject.AddComponent<TweenAlpha>();
        tween.from = 1f;
        tween.to = 0f;
        tween.duration = 3f;
        tween.enabled = false;
        return tween;
    }

    private static UILabel Hidden(Transform parent, string name, string text)
    {
        // The label is created and its object deactivated, so the HUD field holds a label that
        // starts hidden.
        UILabel label = Ui.Label(name, parent, text);
        label.gameObject.SetActive(false);
        return label;
    }

    private static HudScreen Hud(Transform root)
    {
        HudScreen hud = Ui.Add<HudScreen>("Hud", root, false);
        Transform t = hud.transform;
        // Two 1x1 textures named "button on" and "button off" become the HUD's activated and
        // deactivated button images. Below, the brakes sprite starts as "button off" and the
        // landing gear as "button on".
        Texture2D on = new Texture2D(1, 1);
        on.name = "button on";
        Texture2D off = new Texture2D(1, 1);
        off.name = "button off";
        // The throttle starts at 0. Both sliders call HudScreen methods by name on every change.
        UISlider throttle = Ui.Add<UISlider>("Throttle", t);
        throttle.value = 0f;
        throttle.onChange.Add(new EventDelegate(hud, "ThrottleChanged"));
        UISlider rudder = Ui.Add<UISlider>("Rudder", t);
        rudder.onChange.Add(new EventDelegate(hud, "RudderChanged"));
        GameObject brakes = Ui.Object("Brakes", t);
        GameObject gear = Ui.Object("LandingGear", t);
        GameObject flyAgain = Ui.Object("FlyAgain", t, false);
        flyAgain.AddComponent<TweenAlpha>();
        flyAgain.AddComponent<TweenScale>();
        GameObject cash = Ui.Object("Cash", t, false);
        UILabel cashLabel = Ui.Label("CashGained", cash.transform, "");
        GameObject progress = Ui.Object("MissionProgress", t, false);
        GameObject wing = Ui.Object("WingAngle", t, false);
        GameObject spot = Ui.Object("MissionSpot", t, false);
        spot.AddComponent<UISprite>().spriteName = "spot";
        spot.AddComponent<WorldToScreenIcon>();
        // All the explicitly built HUD parts are assigned here, before Ui.Fill(hud) runs further
        // down.
        hud.Set("_UIRoot", root.GetComponent<UIRoot>())
            .Set("_activatedButton", on).Set("_deactivatedButton", off)
            .Set("_throttleBar", throttle).Set("_rudderBar", rudder)
            .Set("_breaksGroup", brakes).Set("_breaksButton", MenuScenes.Sprite("Button", brakes.transform, "button off"))
            .Set("_landingGearGroup", gear).Set("_landingGeardButton", MenuScenes.Sprite("Button", gear.transform, "button on"))
            .Set("_gliderFlyAgain", flyAgain).Set("_cashGained", cash).Set("_cashGainedLabel", cashLabel)
            .Set("_cashGainedTweenPos", cash.AddComponent<TweenPosition>()).Set("_cashGainedTweenAlpha", cash.AddComponent<TweenAlpha>())
            .Set("_missionProgress", progress).Set("_progressBar", Ui.Add<UIProgressBar>("Progress", progress.transform))
            .Set("_percentageLabel", Ui.Label("Percentage", progress.transform, ""))
            .Set("_wingAngle", wing).Set("_missionSpot", spot)
            .Set("_radioSpeaker", Ui.Add<TweenAlpha>("RadioSpeaker", t))
            .Set("_checkpointFeedback", Feedback(t, "CheckpointFeedback", "Checkpoint!"))
            .Set("_tryAgainFeedback", Feedback(t, "TryAgainFeedback", "Try again"))
            .Set("_missionCompletedFeedback", Feedback(t, "MissionCompletedFeedback", "Mission completed"))
            .Set("_passengerFluxFeedback", Feedback(t, "PassengerFluxFeedback", ""))
            .Set("_collectStarFeedback", Feedback(t, "CollectStarFeedback", "Star collected!"))
            .Set("_objectiveTime", Hidden(t, "ObjectiveTime", ""))
            .Set("_targetDistance", Hidden(t, "TargetDistance", ""))
            .Set("_racePositionLabel", Hidden(t, "RacePosition", ""))
            .Set("_passengerCounterLabel", Hidden(t, "PassengerCounter", ""))
            .Set("_engineFailLabel", Hidden(t, "EngineFail", "Engine failure! Glide down and land"))
            .Set("_breakAlert", Hidden(t, "BrakeAlert", "Brake!").gameObject)
            .Set("_landingGearAlert", Hidden(t, "LandingGearAlert", "Landing gear!").gameObject)
            .Set("_gliderWind", Hidden(t, "GliderWind", "Rising air").gameObject)
            .Set("_targetFocus", MenuScenes.Sprite("TargetFocus", t, "aim"));
        // The "Fly again" label goes under the flyAgain group that the HUD field holds.
        Ui.Label("Text", flyAgain.transform, "Fly again");
        ((TweenAlpha)Ui.Get(hud, "_cashGainedTweenAlpha")).onFinished.Add(new EventDelegate(hud, "FinishedGainedCash"));
        // Fill runs after every explicit Set. The fields read next (_altitudeUIController, the
        // needles, _radarUIController and _dropButton) are set nowhere above, so these reads
        // depend on Fill having run first.
        Ui.Fill(hud);
        // Sets the display ranges: maximum altitude 1000, airspeed needle up to 200, and the
        // altitude needle up to 10.
        Ui.Set(Ui.Get(hud, "_altitudeUIController"), "_maxAltitude", 1000f);
        Ui.Set(Ui.Get(hud, "_airSpeedKnotsNeedle"), "_maxValue", 200f);
        Ui.Set(Ui.Get(hud, "_altitudeFeedsNeedle"), "_maxValue", 10f);
        ((Component)Ui.Get(Ui.Get(hud, "_radarUIController"), "_icon")).gameObject.SetActive(false);
        // Each control calls a HudScreen method by name; the engines toggle is created switched
        // on.
        Ui.Toggle("Engines", t, hud, "ToggleEngines", true);
        Ui.Button("Brakes", brakes.transform, hud, "ToggleBrakes");
        Ui.Button("Gear", gear.transform, hud, "ToggleLandingGear");
        Ui.Button("Drop", ((UIButton)Ui.Get(hud, "_dropButton")).transform, hud, "Drop");
        Ui.Button("Pause", t, hud, "TogglePause");
        Ui.Button("GameSpeed", t, hud, "ToggleTimeScale");
        Ui.Button("RadarScale", t, hud, "ChangeRadarSize");
        Ui.Button("FlyAgain", flyAgain.transform, hud, "GliderFlyAgainPressed");
        return hud;
    }

    private static PauseScreen Pause(Transform root)
    {
        // The pause screen is filled first because its _restartButton is read from it to place the
        // Restart button.
        PauseScreen pause = Ui.Fill(Ui.Add<PauseScreen>("Pause", root, false));
        Ui.Button("Resume", pause.transform, pause, "Resume");
        Ui.Button("Calibrate", pause.transform, pause, "Calibrate");
        Ui.Button("Arcade", pause.transform, pause, "SetControlArcade");
        Ui.Button("Simulation", pause.transform, pause, "SetControlSimulation");
        Ui.Button("Restart", ((GameObject)Ui.Get(pause, "_restartButton")).transform, pause, "Restart");
        Ui.Button("Exit", pause.transform, pause, "Exit");
        return pause;
    }

    private static MissionCompleteScreen Complete(Transform root)
    {
        MissionCompleteScreen complete = Ui.Add<MissionCompleteScreen>("MissionComplete", root, false);
        // The reward label carries an AnimatedNumericalText. The format {0:N0} adds group
        // separators and no decimals, so 12500 shows as "Reward: 12,500" under an English culture.
        AnimatedNumericalText reward = Ui.Add<UILabel>("Reward", complete.transform).gameObject.AddComponent<AnimatedNumericalText>();
        complete.Set("_reward", reward.Set("_stringFormat", "Reward: {0:N0}"));
        // The fields _star1 to _star3 each get a sprite named "star 1" to "star 3".
        for (int star = 1; star <= 3; star++)
        {
            complete.Set("_star" + star, MenuScenes.Sprite("Star" + star, complete.transform, "star " + star));
        }
        Ui.Button("Continue", complete.transform, complete, "Continue");
        return complete;
    }

    private static MissionFailScreen Fail(Transform root)
    {
        MissionFailScreen fail = Ui.Add<MissionFailScreen>("MissionFail", root, false);
        GameObject retry = Ui.Object("RetryGroup", fail.transform);
        GameObject noRetry = Ui.Object("NoRetryGroup", fail.transform);
        AirplaneOffer offer = Ui.Add<AirplaneOffer>("Offer", fail.transform);
        // The card is filled first because its _buySoftButton and _buyIapButton objects are read
        // right after; both buy buttons call the same OnButtonPress method.
        MissionBriefingAirplaneCard card = Ui.Fill(Ui.Add<MissionBriefingAirplaneCard>("Card", offer.transform));
        foreach (string button in new[] { "_buySoftButton", "_buyIapButton" })
        {
            Ui.Button("Buy", ((GameObject)Ui.Get(card, button)).transform, card, "OnButtonPress");
        }
        // The retry group, no-retry group, offer and retry controls are assigned before
        // Ui.Fill(fail), which runs after them.
        fail.Set("_retryGroup", retry).Set("_noRetryGroup", noRetry).Set("_offerScreen", offer.Set("_card", card))
            .Set("_retryButton", Ui.Button("Retry", retry.transform, fail, "RetryMission"))
            .Set("_retryPriceLabel", Ui.Label("RetryPrice", retry.transform, ""));
        Ui.Label("Text", noRetry.transform, "No checkpoint to retry from");
        Ui.Fill(fail);
        // Continue and Restart call MissionFailScreen methods by name.
        Ui.Button("Continue", fail.transform, fail, "Continue");
        Ui.Button("Restart", fail.transform, fail, "RestartMission");
        return fail;
    }
}
