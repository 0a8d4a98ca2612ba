/*
 * Runs one level scene. Awake connects the HUD, pause, result screens and scene controllers to the
 * handlers here. When App.LevelLoaded fires, an overview coroutine spawns the airplane, fades to
 * black and starts either a mission (if a MissionController exists) or free flight (if a
 * FreeFlightController exists). Each unpaused frame, Update sends flight data to the HUD, checks
 * the tutorial triggers, streams nearby scenery in and out in small batches, drives the gear and
 * brake alerts and counts down the out-of-bounds timer. PauseLogic and ResumeLogic only freeze or
 * resume gameplay, while Pause and Resume also swap screens and mute audio. A level ends through
 * MissionCompleted or ShowMissionFail, and from a fail RetryMission restores the last checkpoint
 * together with the remaining time saved there.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Framework;

public class LevelController : MonoBehaviour
{  
	/// <summary>
	/// Seconds the airplane may stay outside the map. OutOfBounds copies this into _remaning, and
	/// Update counts that down with GameTime.DeltaTime.
	/// </summary>
	[SerializeField] private float _outOfBoundsTime = 20;
	[SerializeField] private string _spawnPointTag;
	[SerializeField] private HomeScreen _homeScreen;
	[SerializeField] private HudScreen _hudScreen;
	[SerializeField] private PauseScreen _pauseScreen;
	[SerializeField] private MissionCompleteScreen _missionCompleteScreen;
	[SerializeField] private MissionFailScreen _missionFailScreen;
	[SerializeField] private WarningOutOfBounds _warningOutOfBounds;
	[SerializeField] private RadioMsgController _radio;
	[SerializeField] private AudioClipInfo _radioAudio;
	[SerializeField] private CheckpointController _checkpointController;
	[SerializeField] private AudioClipInfo _checkpointAudio;
	[SerializeField] private AudioClipInfo _collectStarAudio;
	[SerializeField] private FreeFlightMissionScreen _freeFlightMissionScreen;
	[SerializeField] private AudioClipInfo _collectBalloonAudio;
		
	SpaceSubdivisionData _subdivisionData;
	SpaceSubdivisionNavigator _navigator;
	/// <summary>
	/// Regions around the airplane, filled by the navigator through a ref argument in Update.
	/// _lastSurroundingRegions keeps the set from the previous change so UpdateDiff can find the
	/// regions that were left.
	/// </summary>
	List<SpaceSubdivisionData.SubdivisionRegion> _surroundingRegions;
	List<SpaceSubdivisionData.SubdivisionRegion> _lastSurroundingRegions;
	/// <summary>
	/// Work queues for scenery streaming. The in queue holds every current surrounding region and
	/// the out queue holds the regions left behind. ProcessIn and ProcessOut drain them across
	/// several frames, using the cursor fields below.
	/// </summary>
	List<SpaceSubdivisionData.SubdivisionRegion> _regionsDiffIn;
	List<SpaceSubdivisionData.SubdivisionRegion> _regionsDiffOut;
	FreeFlightController _freeFlightController;
	MissionController _missionController;
	bool _paused = false;
	Airplane _airplane;
	AirplaneController _airPlaneController;
	AirplaneSpawner _airplaneSpawner;
	MapBounds _mapBounds;
	/// <summary>
	/// Out-of-bounds countdown in seconds. It only means something while _outOfBounds is true.
	/// </summary>
	float _remaning = 0;
	bool _outOfBounds = false;
	MissionObjective _currentObjective;
	FollowAirplaneTracker _airplaneTracker;
	/// <summary>
	/// Set by CheckRegionUnlocked when a region is unlocked. MissionContinue then goes to the top
	/// region instead of the selected one.
	/// </summary>
	bool _regionJustUnlocked = false;
	/// <summary>
	/// Mission or objective time left, captured at the last checkpoint. It stays -1 until
	/// OnEnterCheckpoint runs, and RetryMission writes it back into the timer.
	/// </summary>
	float _currentMissionSavedRemaningTime = -1;
	
	List<VisibleOnRadar> _visibleOnRadar;
	/// <summary>
	/// Region and element cursors into the two diff queues. They persist between frames, so a batch
	/// stopped by the per-frame budget resumes exactly where it stopped.
	/// </summary>
	int _currentInRegionIndex = 0;
	int _currentOutRegionIndex = 0;
	int _currentInElementIndex = 0;
	int _currentOutElementIndex = 0;
	/// <summary>
	/// Budget of pool instantiations or destroys per call of ProcessIn or ProcessOut. Elements
	/// already in the wanted state are skipped without using it.
	/// </summary>
	int _InOutAmountPerFrame = 10;
	int _collectedStars = 0;
	/// <summary>
	/// Value written to Time.timeScale. ToggleTimeScale cycles it 1 → 2 → 1.
	/// </summary>
	int _timeScale = 1;
	/// <summary>
	/// Retries used in this run. Any retry denies the third star in MissionCompleted and is sent to
	/// Analytics.WinLevel.
	/// </summary>
	int _usedRetrys = 0;
	
	/// <summary>
	/// Tutorial triggers, each built in Awake with its handler as ResultEvent. ThrottleChanged and
	/// the CheckTutorial methods feed them conditions.
	/// </summary>
	TriggerHelper _tutorial1EndTrigger;
	TriggerHelper _tutorial2StartTrigger;
	TriggerHelper _tutorial3StartTrigger;
	TriggerHelper _tutorial4StartTrigger;
	TriggerHelper _tutorial5StartTrigger;
	TriggerHelper _tutorial6StartTrigger;
	TriggerHelper _tutorial7StartTrigger;
	TriggerHelper _tutorial8StartTrigger;
	TriggerHelper _tutorial9StartTrigger;
	TriggerHelper _tutorial10StartTrigger;
	FollowTrackAI[] _movingObjects;
	/// <summary>
	/// Set when the airplane enters the Landing state with brakes off, and cleared once it is
	/// Flying again. ToggleBrakes only changes the brake alert while this is true.
	/// </summary>
	bool _landing = false;
	/// <summary>
	/// Region number times ten plus level number, set in Awake. For example, region 1, level 1
	/// gives 11. It selects which tutorial checks run and whether tips are enabled.
	/// </summary>
	int _currentLevelNumber = 0;
	/// <summary>
	/// Coin balance at level start. CheckEnoughtCoins raises it to the current balance when it
	/// shows its popup, so the same purchase threshold cannot trigger the popup again.
	/// </summary>
	int _startSoftCurrency;
	BalloonManager _balloonManager;
	
	/// <summary>
	/// Neighbourhood size passed to UpdateSurroundingRegions around the airplane position.
	/// </summary>
	[SerializeField] int _mapDetailViewRegions = 1;	
	/// <summary>
	/// Price passed to the fail screen for a checkpoint retry.
	/// </summary>
	[SerializeField] int _retryMissionPrice = 10;
	
	PushUpAirCurrents _airCurrents;
	Rain _rain;
	
	void Awake()
	{
		// Pause sets the listener volume to 0, so the level starts by restoring full volume.
		AudioListener.volume = 1;
		GameTime.Resume();
		// Baseline for the coin popup check in CheckEnoughtCoins.
		_startSoftCurrency = App.User.SoftCurrency;
		_pauseScreen.EventCalibrate += Calibrate;
		_pauseScreen.EventExitMission += ExitMission;
		_pauseScreen.EventRestartMission += RestartMission;
		_pauseScreen.EventTogglePause += ToglePauseGame;
		_pauseScreen.EventSetControlArcade += SetControlArcade;
		_pauseScreen.EventSetControlSimulation += SetControlSimulation;
		_hudScreen.EventThrottleChanged += ThrottleChanged;
		_hudScreen.EventToggleEngines += ToggleEngines;	
		_hudScreen.EventToggleBrakes += ToggleBrakes;	
		_hudScreen.EventToggleLandingGear += ToggleLandingGear;	
		_hudScreen.EventRudderChanged += RudderChanged;	
		_hudScreen.EventTogglePause += ToglePauseGame;	
		_hudScreen.EventDropPressed += DropPressed;	
		_hudScreen.EventToggleTimeScale += ToggleTimeScale;
		
		// Result screens: continue after a win changes scene; after a fail, the player can exit,
		// restart the whole level or retry from a checkpoint behind a fade.
		_missionCompleteScreen.EventContinue += MissionContinue;
		_missionFailScreen.EventContinue += ExitMission;
		_missionFailScreen.EventRestartMission += RestartMission;
		_missionFailScreen.EventRetryMission += RetryMissionFaded;
		
		_checkpointController.OnEnterCheckpoint += OnEnterCheckpoint;

		// Controllers are found by type. If both a MissionController and a FreeFlightController
		// exist, the branch below wires mission mode only.
		_missionController = FindObjectOfType<MissionController>();
		_freeFlightController = FindObjectOfType<FreeFlightController>();
		_airplaneSpawner = FindObjectOfType<AirplaneSpawner>();
		_mapBounds = FindObjectOfType<MapBounds>();
		_movingObjects = FindObjectsOfType<FollowTrackAI>();	
		_balloonManager = FindObjectOfType<BalloonManager>();
		_airCurrents = FindObjectOfType<PushUpAirCurrents>();
		_rain = FindObjectOfType<Rain>();
					 	
		// Each trigger calls its handler through ResultEvent once the CheckCondition calls report
		// the condition.
		_tutorial1EndTrigger = new TriggerHelper();
		_tutorial1EndTrigger.ResultEvent = OnTutorial1Trigger;

		_tutorial2StartTrigger = new TriggerHelper();
		_tutorial2StartTrigger.ResultEvent = OnTutorial2Trigger;

		_tutorial3StartTrigger = new TriggerHelper();
		_tutorial3StartTrigger.ResultEvent = OnTutorial3Trigger;
		
		_tutorial4StartTrigger = new TriggerHelper();
		_tutorial4StartTrigger.ResultEvent = OnTutorial4Trigger;
		
		_tutorial5StartTrigger = new TriggerHelper();
		_tutorial5StartTrigger.ResultEvent = OnTutorial5Trigger;
		
		_tutorial6StartTrigger = new TriggerHelper();
		_tutorial6StartTrigger.ResultEvent = OnTutorial6Trigger;
		
		_tutorial7StartTrigger = new TriggerHelper();
		_tutorial7StartTrigger.ResultEvent = OnTutorial7Trigger;
		
		_tutorial8StartTrigger = new TriggerHelper();
		_tutorial8StartTrigger.ResultEvent = OnTutorial8Trigger;

		_tutorial9StartTrigger = new TriggerHelper();
		_tutorial9StartTrigger.ResultEvent = OnTutorial9Trigger;
		
		_tutorial10StartTrigger = new TriggerHelper();
		_tutorial10StartTrigger.ResultEvent = OnTutorial10Trigger;
	
		// Map bounds are optional here, but both overview coroutines call _mapBounds.SetTarget.
		if (_mapBounds != null)
		{
			_mapBounds.EventOutOfBounds += OutOfBounds;
			_mapBounds.EventBackToBounds += BackToBounds;
		}

		_radio.DisplayMessageEvent += OnRadioMessage;
		
		// Scenery streaming is set up only when a SpacePartition with subdivision data exists.
		// Otherwise _navigator stays null and Update skips streaming.
		SpacePartition partition = FindObjectOfType<SpacePartition>();
		if (partition != null)
		{
			_subdivisionData = partition.SubdivisionData;
			if (_subdivisionData != null)
			{
				_navigator = new SpaceSubdivisionNavigator(_subdivisionData);
				_navigator.EventRegionsChanged += OnRegionsChanged;
				_surroundingRegions = new List<SpaceSubdivisionData.SubdivisionRegion>();
				_lastSurroundingRegions = new List<SpaceSubdivisionData.SubdivisionRegion>();
				_regionsDiffIn = new List<SpaceSubdivisionData.SubdivisionRegion>();
				_regionsDiffOut = new List<SpaceSubdivisionData.SubdivisionRegion>();
			}
		}

		// The radar list is captured once. The free flight objective handlers later toggle the
		// enabled flags of these components.
		_visibleOnRadar = new List<VisibleOnRadar>(FindObjectsOfType<VisibleOnRadar>());
		
		if (_missionController != null)
		{
			_missionController.EventMissionCompleted += MissionCompleted;	
			_missionController.EventObjectiveCompleted += ObjectiveCompleted;
			_missionController.EventObjectiveStarted += ObjectiveStarted;
			_missionController.EventObjectiveTimeOut += ObjectiveTimeOut;
			_missionController.EventMissionTimeOut += MissionTimeOut;
			_missionController.EventStarCollected += StarCollected;
			
			// Race and wing-walking fail events are bound only for those mission kinds.
			if (_missionController.IsRace)
			{
				_missionController.EventObjectiveFailRace += MissionFail;
				_missionController.EventChangedRacePosition += ChangedRacePosition;
			}
			if (_missionController.IsWingWalking)
			{
				_missionController.EventObjectiveFailWing += MissionFailWing;
			}			
			// The mission gets its objectives and its own radar scale. The free flight branch
			// below passes null objectives and a scale of 1.
			_hudScreen.Setup(_missionController.Objectives, _visibleOnRadar, _missionController.RadarViewScale);
			_hudScreen.SetTargetFocusState(false);
		}
		else if (_freeFlightController != null)
		{
			_freeFlightController.EventObjectiveCompleted += FreeflightObjectiveCompleted;
			_freeFlightController.EventObjectiveStarted += FreeflightObjectiveStarted;
			_freeFlightController.EventObjectiveTimeOut += FreeflightObjectiveTimeOut;
			_freeFlightController.EventObjectiveProgress += FreeflightObjectiveProgress;
			_freeFlightController.EventObjectiveProgressPrepare += FreeflightObjectiveProgressPrepare;
			_freeFlightController.EventSpotsLoaded += MissionSpotsLoaded;
			_freeFlightMissionScreen.EventMissionSelected += StartFreeFlightMission;
			// The fly-again button is only wired for a glider, which has no engine to take off
			// again.
			if (App.User.SelectedAirplane.IsGlider)
			{
				_hudScreen.EventGliderFlyAgainPressed += ResetGliderFreeFlight;
			}
			_hudScreen.Setup(null, _visibleOnRadar, 1);
			_hudScreen.SetTargetFocusState(false);
		}
		
		if (_balloonManager != null)
		{
			_balloonManager.EventBalloonAquired += BalloonCollected;
		}
	
		// Example: if the selected region has Number 0 and the selected level has Number 3, the
		// level number is 3.
		_currentLevelNumber = App.User.Regions.Selected.Number * 10 + App.User.Regions.SelectedLevel.Number;
		
		// Level startup waits for App.LevelLoaded, which starts the overview coroutines.
		App.LevelLoaded += LevelLoaded;
		
		// aplico culling
		if (Camera.main != null)
		{
			// Per-layer culling distances come from the quality settings, measured spherically
			// from the camera.
			Camera.main.layerCullSpherical = true;
			Camera.main.layerCullDistances = App.Quality.TerrainDetailLayerDistances;
		}
	}
	
	private void LevelLoaded(string name, int number)
	{
		// Tips are on only for level numbers 0, 1, 3 and 11, and for any free flight. Update runs
		// the tutorial checks only while this is true.
		TipSystemManager.Enabled = (_currentLevelNumber == 0 || _currentLevelNumber == 1 || _currentLevelNumber == 3 || _currentLevelNumber == 11 || _freeFlightController != null);
		
		if (_missionController != null)
		{
			// Mission and free flight each play their own overview, which spawns the airplane and
			// hands control to the player.
			StartCoroutine(MissionOverview());
		}
		if (_freeFlightController != null)
		{
			StartCoroutine(FreeFlightOverview());
			Analytics.StartFreeFlight(0f, App.User.TotalLoons);
		}
		if (_balloonManager != null)
		{
			_balloonManager.PlaceLoonsRandom();
		}
		// Gliders get randomly placed air currents. For any other airplane, every current is
		// turned off.
		if (_airCurrents != null && App.User.SelectedAirplane.IsGlider)
		{
			_airCurrents.PlaceCurrentsRandom();
		}
		else if (_airCurrents != null)
		{
			_airCurrents.DeactivateAllCurrents();
		}
	}
	
	/// <summary>
	/// Detaches handlers subscribed in Awake. It also puts Time.timeScale back to 1, because that
	/// value is global and a doubled speed would otherwise outlast this scene.
	/// </summary>
	void OnDisable()
	{
		_pauseScreen.EventCalibrate -= Calibrate;
		_pauseScreen.EventExitMission -= ExitMission;
		_pauseScreen.EventTogglePause -= ToglePauseGame;
		_pauseScreen.EventSetControlArcade -= SetControlArcade;
		_pauseScreen.EventSetControlSimulation -= SetControlSimulation;
		_hudScreen.EventThrottleChanged -= ThrottleChanged;
		_hudScreen.EventToggleEngines -= ToggleEngines;	
		_hudScreen.EventToggleBrakes -= ToggleBrakes;	
		_hudScreen.EventToggleLandingGear -= ToggleLandingGear;	
		_hudScreen.EventRudderChanged -= RudderChanged;
		_hudScreen.EventTogglePause -= ToglePauseGame;
		_hudScreen.EventToggleTimeScale -= ToggleTimeScale;
		Time.timeScale = 1;
		
		_missionCompleteScreen.EventContinue -= MissionContinue;
		_missionFailScreen.EventContinue -= ExitMission;
		_missionFailScreen.EventRestartMission -= RestartMission;
		_missionFailScreen.EventRetryMission -= RetryMissionFaded;
		
		if (_missionController != null)
		{
			_missionController.EventMissionCompleted -= MissionCompleted;
			_missionController.EventObjectiveCompleted -= ObjectiveCompleted;
			_missionController.EventObjectiveStarted -= ObjectiveStarted;
			_missionController.EventObjectiveTimeOut -= ObjectiveTimeOut;
			_missionController.EventMissionTimeOut -= MissionTimeOut;
		}
		
		App.LevelLoaded -= LevelLoaded;
	}
	
	/// <summary>
	/// Runs from MissionOverview while the screen is black. It starts the mission, sets up the HUD
	/// for timed, wing-walking and glider cases, then shows either the first-level take-off
	/// tutorial or the HUD.
	/// </summary>
	void StartMission()
	{
		_landing = false;
		_missionController.StartMission();
		_hudScreen.SetTargetTimeVisible(_missionController.IsTimedMission);
		if (_missionController.IsTimedMission)
		{
			_hudScreen.SetTargetTime(_missionController.RemaningTime);
		}
		if (_missionController.IsWingWalking)
		{
			_hudScreen.SetWingAngleState(true, _missionController.MaxWingAngle);
		}
		if (App.User.SelectedAirplane.IsGlider)
		{

			// A glider listens to every air current trigger so the HUD wind indicator follows
			// entry and exit. Its throttle control is turned off.
			PushUpAirTrigger[] pushUpTriggers = FindObjectsOfType<PushUpAirTrigger>();
			foreach (PushUpAirTrigger t in pushUpTriggers)
			{
				t.EventEnterAirCurrent += EnterAirCurrent;
				t.EventExitAirCurrent += ExitAirCurrent;
			}
			_hudScreen.SetThrottleState(false);
		}
		_hudScreen.SetLandingGearButtonActive(!App.User.SelectedAirplane.FixedLandingGear);
		UpdateRadar();
		
		// Only level 0 with the HoldDevice tip not yet done starts the tutorial chain. In all
		// other cases the HUD is shown at once.
		if (_currentLevelNumber == 0 && !TipSystemManager.IsTipDone("HoldDevice"))
		{
			StartTakeOffTutorial();
		}
		else
		{
			ShowHud();
		}
	}
	
	/// <summary>
	/// Shows HoldDevice and schedules its hide. After 3 seconds, Invoke calls
	/// StartAccelerateTutorial by its string name, so renaming that method stops the call without a
	/// compile error.
	/// </summary>
	void StartTakeOffTutorial()
	{
		TipSystemManager.ShowTip("HoldDevice", 0);
		TipSystemManager.Hide("HoldDevice", 3);
		Invoke("StartAccelerateTutorial", 3);		
	}
	
	void StartAccelerateTutorial()
	{		
		if (!TipSystemManager.IsTipDone("Accelerate") && _currentLevelNumber == 0)
		{	
			TipSystemManager.ShowTip("Accelerate", 1);
		}
		ShowHud();
	}
	
	/// <summary>
	/// Free flight counterpart of StartMission, run while the screen is black. It hides the
	/// mission-only HUD parts, queues welcome radio messages, sets up glider air currents and
	/// schedules the free flight tips.
	/// </summary>
	void StartFreeFlight()
	{
		_landing = false;		
		_hudScreen.SetTargetTimeVisible(false);
		_hudScreen.SetTargetDistanceVisible(false);
		_hudScreen.SetTargetFocusState(false);
		_hudScreen.SetMissionProgressVisible(false);
		_hudScreen.SetLandingGearButtonActive(!App.User.SelectedAirplane.FixedLandingGear);
		
		RadioMsg msg = ScriptableObject.CreateInstance<RadioMsg>();
		msg.Init("Welcome to free flight", 10, false, false, false);
		_radio.EnqueueMsg(msg);
		
		msg = ScriptableObject.CreateInstance<RadioMsg>();
		msg.Init("Collect the ballons to earn coins", 10, false, false, false);
		_radio.EnqueueMsg(msg);

		msg = ScriptableObject.CreateInstance<RadioMsg>();
		// The third message differs for gliders and gets a longer duration argument (60) than the
		// first two.
		string message = "Land on airports for missions";
		if (App.User.SelectedAirplane.IsGlider)
		{
			message = "Use the air currents to gain altitude";
		}
		
		msg.Init(message, 60, false, true, false);
		_radio.EnqueueMsg(msg);

		UpdateRadar();
		ShowHud();
		
		if (App.User.SelectedAirplane.IsGlider)
		{
			PushUpAirTrigger[] pushUpTriggers = FindObjectsOfType<PushUpAirTrigger>();
			foreach (PushUpAirTrigger t in pushUpTriggers)
			{
				t.EventEnterAirCurrent += EnterAirCurrent;
				t.EventExitAirCurrent += ExitAirCurrent;
			}
			_hudScreen.SetThrottleState(false);
		}
		// The tip key gets a "Glider" suffix for gliders, giving "FreeFlightGlider".
		string tipKey = "FreeFlight";
		if (App.User.SelectedAirplane.IsGlider)
		{
			tipKey += "Glider";
		}
		TipSystemManager.ShowTip(tipKey, 0);
		TipSystemManager.Hide(tipKey, 5);
		TipSystemManager.ShowTip("FreeFlightLeaveTip", 30);
		TipSystemManager.Hide("FreeFlightLeaveTip", 35);
	}
		
	/// <summary>
	/// Spawns the selected airplane at the given point and subscribes to its state and drop events.
	/// It starts the engines and always begins with arcade controls, so _airPlaneController exists
	/// before any HUD input arrives.
	/// </summary>
	void SpawnAirplane(Transform spawnPoint)
	{
		_airplane = _airplaneSpawner.SpawnAirplane(App.User.SelectedAirplane, spawnPoint);
		_airplane.EventStateChanged += AiplaneStateChanged;
		_airplane.EventEnterDropZone += AiplaneEnterDropZone;
		_airplane.EventExitDropZone += AiplaneExitDropZone;
		_airplane.EventObjectDropped += AiplaneObjectDropped;
		
		_airplane.StartEngines();
		
		SetControlArcade();
		
		// On level 0, before the Accelerate tip is done, all control surfaces are locked.
		// OnTutorial2Trigger unlocks the elevator and OnTutorial3Trigger unlocks the rest.
		if (!TipSystemManager.IsTipDone("Accelerate") && _currentLevelNumber == 0)
		{
			_airplane.SteerEnabled = false;
			_airplane.AileronEnabled = false;
			_airplane.RudderEnabled = false;
			_airplane.ElevatorEnabled = false;
		
		}
	}
	
	/// <summary>
	/// Fired by the navigator when the surrounding region set changes. It rebuilds the streaming
	/// queues.
	/// </summary>
	void OnRegionsChanged()
	{
		UpdateDiff();
	}
	
	/// <summary>
	/// Returns scenery of departed regions to the pool, at most _InOutAmountPerFrame per call. The
	/// batch end "to" is the cursor plus the unused budget, clamped to the region size, and each
	/// already-null element pushes it one further. Example with a budget of 10: at cursor 0,
	/// elements 0–2 are null and 3–20 are live, so "to" grows from 10 to 13. Elements 3–12 are
	/// destroyed and the cursor stays at 13 for the next frame.
	/// </summary>
	void ProcessOut()
	{
		int processAmount = 0;
		while (_currentOutRegionIndex < _regionsDiffOut.Count)
		{			
			SpaceSubdivisionData.SubdivisionRegion r = _regionsDiffOut[_currentOutRegionIndex];
		
			int to = Mathf.Clamp(_currentOutElementIndex + _InOutAmountPerFrame - processAmount, 0, r.Elements.Count);
			while(_currentOutElementIndex < to)
			{							
				SpaceSubdivisionData.SubdivisionElement e = r.Elements[_currentOutElementIndex];
				if (e.Instance == null) //already out
				{
					to = Mathf.Clamp(to + 1, 0, r.Elements.Count);	
				}
				else
				{
					// Instance is cleared after the pool destroy so ProcessIn knows to instantiate
					// this element again later.
					SceneGameObjectPool.Pool.Destroy(e.Instance, 0f);
					e.Instance = null;
					processAmount++;
				}
				_currentOutElementIndex++;
			}
			
			// When a region is fully walked, the element cursor resets and the next region begins
			// with whatever budget is left.
			if (_currentOutElementIndex == r.Elements.Count)
			{
				_currentOutElementIndex = 0;
				_currentOutRegionIndex++;
			}
			
			// The loop stops only when the budget is exactly used up. Otherwise it moves on to the
			// next queued region in the same call.
			if (processAmount == _InOutAmountPerFrame)
			{
				break;
			}
		}
	}
	
	/// <summary>
	/// Mirror of ProcessOut: it instantiates pooled copies of each element's object at its stored
	/// position and rotation. Every current region is re-queued on each change, but elements that
	/// already have an Instance are skipped free, so regions still loaded cost only the walk.
	/// </summary>
	void ProcessIn()
	{			
		int processAmount = 0;
		while (_currentInRegionIndex < _regionsDiffIn.Count)
		{			
			SpaceSubdivisionData.SubdivisionRegion r = _regionsDiffIn[_currentInRegionIndex];
			
			int to = Mathf.Clamp(_currentInElementIndex + _InOutAmountPerFrame - processAmount, 0, r.Elements.Count);
			while(_currentInElementIndex < to)
			{							
				SpaceSubdivisionData.SubdivisionElement e = r.Elements[_currentInElementIndex];
				if (e.Instance != null) //already in
				{					
					to = Mathf.Clamp(to + 1, 0, r.Elements.Count);	
				}
				else
				{
					// The pool result is stored on the element, and that is the marker ProcessOut
					// checks before destroying.
					e.Instance = SceneGameObjectPool.Pool.Instantiate(e.Object, e.Position, e.Rotation) as GameObject;
					processAmount++;
				}
				_currentInElementIndex++;
			}
		
			if (_currentInElementIndex == r.Elements.Count)
			{
				_currentInElementIndex = 0;
				_currentInRegionIndex++;
			}
			
			if (processAmount == _InOutAmountPerFrame)
			{
				break;
			}
		}
	}
	
	/// <summary>
	/// Rebuilds the streaming queues from the current and previous region sets. Example: if the
	/// last set was {A,B,C} and the current set is {B,C,D}, the in queue becomes {B,C,D} and A is
	/// added to the out queue.
	/// </summary>
	void UpdateDiff()
	{
		// The out queue is reset only once fully drained. Otherwise newly departed regions are
		// appended, so a half-finished unload keeps its cursor.
		if (_currentOutRegionIndex == _regionsDiffOut.Count)
		{
			_regionsDiffOut.Clear();
			_currentOutElementIndex = 0;
			_currentOutRegionIndex = 0;
		}
		// The in queue always restarts from the full current set, because skipped elements cost
		// nothing.
		_regionsDiffIn.Clear();
		_currentInElementIndex = 0;
		_currentInRegionIndex = 0;		
		
		if (_surroundingRegions != null)
		{
			foreach(SpaceSubdivisionData.SubdivisionRegion r in _surroundingRegions)
			{
				_regionsDiffIn.Add(r);			
			}
		}
		
		if (_lastSurroundingRegions != null)
		{	
			foreach(SpaceSubdivisionData.SubdivisionRegion r in _lastSurroundingRegions)
			{	
				if (_surroundingRegions == null || !_surroundingRegions.Contains(r))
				{
					_regionsDiffOut.Add(r);						
				}
			}
		}
					
		// A copy is kept because _surroundingRegions is the list the navigator refills through ref
		// in Update.
		_lastSurroundingRegions.Clear();
		if (_surroundingRegions != null)
		{
			_lastSurroundingRegions.AddRange(_surroundingRegions);		
		}
	}
	
	/// <summary>
	/// Shows the free flight overview from the controller's camera point and spawns the airplane at
	/// a random mission spot. It prepares water and glider starts and initialises the controllers.
	/// After 2.5 seconds it fades to black, starts free flight, switches to the airplane camera and
	/// fades back in.
	/// </summary>
	IEnumerator FreeFlightOverview()
	{			
		Camera.main.transform.position = _freeFlightController.OverviewCameraPosition.position;
		Camera.main.transform.rotation = _freeFlightController.OverviewCameraPosition.rotation;
		
		_homeScreen.Show();		
		_homeScreen.SetLocationDescription("Free flight");
		
		MissionSpot spot = _freeFlightController.RandomMissionSpot;
				
		SpawnAirplane(spot.AirplaneSpawnPoint);
		
		// An amphibious airplane starting on a water spot gets its landing gear toggled through
		// the HUD.
		if (spot.SpotType == MissionSpot.SpotPlaceType.Water && App.User.SelectedAirplane.IsAmphibius)
		{
			_hudScreen.ToggleLandingGear();
		}
		
		if (App.User.SelectedAirplane.IsWater)
		{				
			_hudScreen.SetBreaksGroupState(false);
		}
		
		if (App.User.SelectedAirplane.IsGlider)
		{
			// A glider starts from the stored snapshot with full throttle. Unless its gear is
			// fixed, the gear is toggled through the HUD.
			_airplane.RestoreSnapshot(_freeFlightController.AirplaneStart.AirplaneSnapshot);
			ThrottleChanged(1);
			_hudScreen.SetThrottle(1f);
			if (!App.User.SelectedAirplane.FixedLandingGear){ _hudScreen.ToggleLandingGear(); }
		}
		
		_mapBounds.SetTarget(_airplane.transform);
		
		_freeFlightController.Init(_airplane);
		_checkpointController.Init(_airplane);

		spot.ClearMission();
		
		// The home screen stays up for 2.5 seconds. StartFreeFlight and the camera switch then
		// happen while the screen is black.
		yield return new WaitForSeconds(2.5f);
				
		yield return App.ScreenOverlay.FadeToBlack();		
		
		_homeScreen.Hide();
		
		StartFreeFlight();
		
		_airplane.Aircraft.ChangeCamera();
		_airplane.Aircraft.AircraftCamera.Reset();
		
		if (_rain != null)
		{
			_rain.InitAirplaneRain(_airplane);
		}
		
		yield return App.ScreenOverlay.FadeFromBlack();
	}
	
	/// <summary>
	/// Mission version of the overview. It spawns at the mission's spawn point and applies the
	/// optional AirplaneStart snapshot with full throttle. After the 2.5-second overview,
	/// StartMission and the camera switch run behind the black fade.
	/// </summary>
	IEnumerator MissionOverview()
	{	
		//aplico el transform a la camara solo aca
		Camera.main.transform.position = _missionController.OverviewCameraPosition.position;
		Camera.main.transform.rotation = _missionController.OverviewCameraPosition.rotation;
		
		_homeScreen.Show();
		_homeScreen.SetLocationDescription(App.LastPlayedLevel.GetData<MissionData>().Location);
		
		SpawnAirplane(_missionController.AirplaneSpawnPoint);
		
		_missionController.Init(_airplane);
		
		if (App.User.SelectedAirplane.IsWater)
		{				
			_hudScreen.SetBreaksGroupState(false);
		}

		if (_missionController.AirplaneStart != null)
		{
			_airplane.RestoreSnapshot(_missionController.AirplaneStart.AirplaneSnapshot);
			ThrottleChanged(1);
			_hudScreen.SetThrottle(1f);
			if (!App.User.SelectedAirplane.FixedLandingGear){ _hudScreen.ToggleLandingGear(); }
		}

		_mapBounds.SetTarget(_airplane.transform);
		_checkpointController.Init(_airplane);
		
		yield return new WaitForSeconds(2.5f);
				
		//fade to black
		yield return App.ScreenOverlay.FadeToBlack();
		
		_homeScreen.Hide();
		StartMission();
			
		_airplane.Aircraft.ChangeCamera();
		_airplane.Aircraft.AircraftCamera.Reset();
		
		if (_rain != null)
		{
			_rain.InitAirplaneRain(_airplane);
		}
		yield return App.ScreenOverlay.FadeFromBlack();
	}
	
	/// <summary>
	/// Without an end cutscene camera, gameplay pauses and the complete screen shows at once.
	/// Otherwise the airplane moves between the cutscene positions for 2.5 seconds, the wait
	/// matches that, and only then does gameplay pause.
	/// </summary>
	IEnumerator EndMissionCutscene(bool star1, bool star2, bool star3, int reward)
	{		
		if (_missionController.EndCutseneCameraPosition == null)
		{
			PauseLogic();
			_missionCompleteScreen.Show(star1, star2, star3, reward);
		}
		else
		{
			_airplane.StartCutseneState(_missionController.EndCutseneStartPosition, _missionController.EndCutseneEndPosition, 2.5f);
			_airplane.Aircraft.DisableAllCameras();
			Camera.main.transform.position = _missionController.EndCutseneCameraPosition.position;
			Camera.main.transform.rotation = _missionController.EndCutseneCameraPosition.rotation;
			_hudScreen.Hide();
			if (_rain != null)
			{
				_rain.InitCameraRain();
			}
			yield return new WaitForSeconds(2.5f);
			PauseLogic();
			_missionCompleteScreen.Show(star1, star2, star3, reward);
		}
	}	

	/// <summary>
	/// Swaps the airplane's control component through the spawner and hides the rudder slider. It
	/// needs _airplane to exist, so it is first called from SpawnAirplane.
	/// </summary>
	void SetControlArcade()
	{
		_airPlaneController = _airplaneSpawner.SetControlType<ArcadeAirplaneController>(_airplane);
		_hudScreen.ShowRudder(false);		
	}
	
	void SetControlSimulation()
	{
		_airPlaneController = _airplaneSpawner.SetControlType<SimulationAirplaneController>(_airplane);
		_hudScreen.ShowRudder(false);		
	}
	
	/// <summary>
	/// Only the keyboard controller shows the HUD rudder slider.
	/// </summary>
	void SetControlKeyboard()
	{
		_airPlaneController = _airplaneSpawner.SetControlType<KeyboardAirplaneController>(_airplane);
		_hudScreen.ShowRudder(true);		
	}
	
	/// <summary>
	/// Besides setting throttle, this releases the brakes through the HUD when the airplane is
	/// landed with brakes on. It also feeds two tutorial triggers: throttle above 0.8 ends the
	/// Accelerate tip, and after tutorial 5, throttle below 0.2 hides SlowDown.
	/// </summary>
	void ThrottleChanged(float value)
	{
		_airPlaneController.SetThrottle(value);
		if (_airplane.GetCurrentState() == Airplane.State.Landed && _airplane.BrakesEnabled)
		{
			_hudScreen.ToggleBrakes();
		}
		
		_tutorial1EndTrigger.CheckCondition(value > 0.8f);
		_tutorial7StartTrigger.CheckCondition(_tutorial5StartTrigger.Activated && value < 0.2f);
	}
	
	void RudderChanged(float value)
	{
		_airPlaneController.SetRudder(value);
	}
	
	void ToggleEngines(bool enabled)
	{
		if(enabled)
		{
			_airPlaneController.StartEngines();
		}
		else
		{
			_airPlaneController.StopEngines();
		}
	}
	
	/// <summary>
	/// During a landing, the brake alert turns off while the brakes are held and back on when they
	/// are released.
	/// </summary>
	void ToggleBrakes(bool enabled)
	{
		if(enabled)
		{
			_airPlaneController.ActivateWheelsBrake();
			if (_landing)
			{
				_hudScreen.SetBreakAlertState(false);
			}
		}
		else
		{
			_airPlaneController.ReleaseWheelsBrake();
			if (_landing)
			{
				_hudScreen.SetBreakAlertState(true);
			}
		}
	}
	
	void ToggleLandingGear(bool enabled)
	{
		if(enabled)
		{
			_airPlaneController.OpenLandingGear();
		}
		else
		{
			_airPlaneController.CloseLandingGear();
		}
	}

	void Calibrate()
	{
		_airPlaneController.Calibrate();
	}
	
	/// <summary>
	/// Ignored once crashed. Each exit restarts the countdown from the full _outOfBoundsTime.
	/// </summary>
	void OutOfBounds()
	{
		if (_airplane.GetCurrentState() != Airplane.State.Crashed)
		{		
			_remaning = _outOfBoundsTime;		
			_outOfBounds = true;
			_warningOutOfBounds.Show();
		}
	}
	
	void BackToBounds()
	{
		_outOfBounds = false;
		_warningOutOfBounds.Hide();
	}
	
	/// <summary>
	/// A crash pauses gameplay, hides the HUD and shows the fail screen through Invoke after 2
	/// seconds. LandingReduceSpeed cuts throttle on both the HUD and the controller.
	/// </summary>
	void AiplaneStateChanged(Airplane aiplane, Airplane.State previous, Airplane.State current)
	{
		if (current == Airplane.State.Crashed)
		{
			PauseLogic();
			_hudScreen.Hide();
			Invoke("ShowMissionFailCrash", 2);
		}
		else if (current == Airplane.State.LandingReduceSpeed)
		{
			_hudScreen.SetThrottle(0);
			ThrottleChanged(0);
		}
	}
	
	void AiplaneEnterDropZone()
	{
		_hudScreen.SetDropButtonActive(true);
	}
	
	void AiplaneExitDropZone()
	{
		_hudScreen.SetDropButtonActive(false);
	}
	
	public void AiplaneObjectDropped(DropObject dropObject)
	{
		_hudScreen.SetDropButtonActive(false);
	}
	
	/// <summary>
	/// Star 1 is always earned, star 2 needs at least one collected star and star 3 needs zero
	/// retries. For example, 2 stars collected and 1 retry gives true, true, false. BackToBounds
	/// stops any running out-of-bounds countdown. ApplyReward calls Win before CheckRegionUnlocked
	/// reads the star total and level completion, and the game is saved after both.
	/// </summary>
	void MissionCompleted()
	{
		_hudScreen.Hide();
		BackToBounds();
		
		bool star1 = true;
		bool star2 = _collectedStars > 0;
		bool star3 = _usedRetrys == 0;
		int reward = ApplyReward(star1, star2, star3);
		CheckRegionUnlocked();
		
		App.SaveGame();
		
		Analytics.WinLevel(App.LastPlayedLevel.Data, App.LastPlayedLevel.Data.NumberOfStars, _usedRetrys);
		Analytics.CurrencyVariation("MissionReward", null, reward);

		StartCoroutine(EndMissionCutscene(star1, star2, star3, reward));
	}
	
	/// <summary>
	/// Regions with a required level unlock when that level is completed. Regions without one
	/// unlock when the user's total stars reach StarsNeeded; for example, 12 stars against
	/// StarsNeeded 12 unlocks. Regions already unlocked are left alone.
	/// </summary>
	void CheckRegionUnlocked()
	{		
		int totalStars = App.User.TotalStars();
		foreach(RegionData r in App.User.Regions)
		{	
			if (r.LevelRequiredToUnlock != null)
			{
				if (!r.IsUnlocked)
				{
					if(r.LevelRequiredToUnlock.IsCompleted)
					{
						r.Unlock();
						_regionJustUnlocked = true;
					}
				}
			}
			else if (totalStars >= r.StarsNeeded)
			{
				if (!r.IsUnlocked)
				{
					r.Unlock();
					_regionJustUnlocked = true;
				}
			}
		}		
	}
	
	/// <summary>
	/// The total is FixedReward plus ApplyRewardForStar for each star earned now that was not
	/// completed before. The completion flags are read before Win runs, so earlier stars do not
	/// count again. This method adds only FixedReward to SoftCurrency directly; the returned total
	/// goes to the complete screen and analytics.
	/// </summary>
	int ApplyReward(bool star1, bool star2, bool star3)
	{	
		MissionData data = App.User.Regions.SelectedLevel as MissionData;
				
		int reward = data.FixedReward;
		if (star1 && !data.Star1IsCompleted)
		{		
			reward += data.ApplyRewardForStar(0);		
		}
		if (star2 && !data.Star2IsCompleted)
		{		
			reward += data.ApplyRewardForStar(1);		
		}
		if (star3 && !data.Star3IsCompleted)
		{		
			reward += data.ApplyRewardForStar(2);
		}
		
		App.User.SoftCurrency += data.FixedReward;
		
		App.User.Regions.SelectedLevel.Win(star1, star2, star3);
		
		return reward;
	}
	
	/// <summary>
	/// Each radio message replaces the HUD objective line, with its radar alert flag, and plays the
	/// radio clip.
	/// </summary>
	void OnRadioMessage(RadioMsg msg)
	{
		_hudScreen.SetCurrentObjectiveDescription(msg.Message, msg.RadarAlert);
		audio.PlayOneShot(_radioAudio);
	}
	
	/// <summary>
	/// Makes the objective current and queues its radio messages. If it has none, a message is
	/// built from its description with duration argument 4. A follow-target objective creates the
	/// tracker that UpdateDistanceTotarget checks every frame.
	/// </summary>
	void ObjectiveStarted(MissionObjective started)
	{
		_currentObjective = started;
		
		foreach(RadioMsg msg in started.RadioMessages)
		{
			_radio.EnqueueMsg(msg);
		}
		if (started.RadioMessages.Count == 0)
		{
			RadioMsg msg = ScriptableObject.CreateInstance<RadioMsg>();
			msg.Init(started.Description, 4, false, false, false);
			_radio.EnqueueMsg(msg);
		}
				
		_hudScreen.SetTargetDistanceVisible(false);
		if (started.IsTimedObjective)
		{
			_hudScreen.SetTargetTimeVisible(true);
			_hudScreen.SetTargetTime(started.RemaningTime);
		}
		
		if (started is FollowTargetMissionObjective)
		{
			FollowTargetMissionObjective obj = started as FollowTargetMissionObjective;
			
			_airplaneTracker = new FollowAirplaneTracker(_airplane.transform, obj.Target, obj.MinDistance, obj.MaxDistance, obj.ToleranceNear, obj.ToleranceFar);
			_hudScreen.SetTargetDistanceVisible(true);
			_hudScreen.SetTargetFocusState(true);
			
			UpdateDistanceTotarget();
		}
		
		_hudScreen.SetMissionProgressVisible(started.IsProgressMission);
		if (started.IsProgressMission)
		{
			_hudScreen.SetMissionProgress(_currentObjective.GetProgress());
		}
	}
	
	/// <summary>
	/// Clearing the objective and tracker stops the per-frame distance and progress checks. The
	/// timer display falls back to the mission-level timer.
	/// </summary>
	void ObjectiveCompleted(MissionObjective completed, MissionObjective next)
	{
		_currentObjective = null;
		_airplaneTracker = null;
		_hudScreen.SetTargetDistanceVisible(false);
		_hudScreen.SetTargetFocusState(false);
		
		if (completed.IsEngineFail)
		{
			_hudScreen.SetEngineFailLabelState(true);
		}
		else
		{
			_hudScreen.SetEngineFailLabelState(false);
		}
		
		_hudScreen.SetTargetTimeVisible(_missionController.IsTimedMission);
		
		Analytics.ObjectiveCompleted(App.LastPlayedLevel.Data, completed.Number);
	}
	
	void EnterAirCurrent()
	{
		_hudScreen.SetGliderWindState(true);
	}
	
	void ExitAirCurrent()
	{
		_hudScreen.SetGliderWindState(false);
	}
	
	void ObjectiveTimeOut(MissionObjective objective)
	{
		_currentObjective = null;
		ShowMissionFailOutOfTime();
	}
	
	void MissionTimeOut()
	{
		ShowMissionFailOutOfTime();
	}
	
	/// <summary>
	/// Subscribes to each spot's landing and leaving events, which open and close the mission
	/// selection window.
	/// </summary>
	void MissionSpotsLoaded(List<MissionSpot> spots)
	{
		foreach(MissionSpot spot in spots)
		{
			spot.LandedSpotEvent += OnLandedSpot;
			spot.LeaveSpotEvent += OnLeaveSpot;
		}
	}
	
	/// <summary>
	/// Pays the objective reward, saves and checks for the coin popup. It then re-enables every
	/// radar marker that FreeflightObjectiveStarted had narrowed down, and replaces the radio queue
	/// with the idle messages.
	/// </summary>
	void FreeflightObjectiveCompleted(FreeFlightObjective objective)
	{			
		
		_hudScreen.ShowMissionCompleted(objective.GetReward());
		App.User.SoftCurrency += objective.GetReward();
		App.SaveGame();
		Analytics.CurrencyVariation("FreeflightMissionReward", null, objective.GetReward());
		CheckEnoughtCoins();		
		
		foreach(VisibleOnRadar vr in _visibleOnRadar)
		{
			vr.enabled = true;
		}
		_hudScreen.ClearRadarObjectives();
		if (objective.IsProgressMission)
		{
			_hudScreen.SetPassengerCounterState(false);
		}
		
		_radio.Clear();
		RadioMsg msg = ScriptableObject.CreateInstance<RadioMsg>();
		msg.Init("Good Job!", 10, false, false, false);
		_radio.EnqueueMsg(msg);
		
		msg = ScriptableObject.CreateInstance<RadioMsg>();
		msg.Init("Land on airports for missions", 30, false, true, false);
		_radio.EnqueueMsg(msg);
		
		Analytics.CompleteMissionFreeFlight(objective, 0f);
	}
	
	void FreeflightObjectiveStarted(FreeFlightObjective objective)
	{
		// While an objective runs, only the radar marker on the objective's mission spot stays
		// enabled.
		foreach(VisibleOnRadar vr in _visibleOnRadar)
		{
			vr.enabled = vr.gameObject == objective.MissionSpot.gameObject;
		}
		
		_hudScreen.AddFreeFlightObjective(objective);
		
		_radio.Clear();
		foreach(RadioMsg msg in objective.RadioMessages())
		{
			_radio.EnqueueMsg(msg);
		}
	}
	
	void FreeflightObjectiveTimeOut(FreeFlightObjective objective)
	{
		foreach(VisibleOnRadar vr in _visibleOnRadar)
		{
			vr.enabled = true;
		}
		_hudScreen.ClearRadarObjectives();
		if (objective.IsProgressMission)
		{
			_hudScreen.SetPassengerCounterState(false);
		}
	}
	
	/// <summary>
	/// While the count is incomplete, the HUD shows a flux equal to the airplane's passenger
	/// capacity.
	/// </summary>
	void FreeflightObjectiveProgress(int partial, int total)
	{
		_hudScreen.UpdatePassengerCounter(partial, total);
		
		int fluxAmount = App.User.SelectedAirplane.PassengersCapacity;
		if (partial != total)
		{
			_hudScreen.ShowPassengerFlux(fluxAmount, false);
		}
	}
	
	void FreeflightObjectiveProgressPrepare(int partial)
	{
		_hudScreen.ShowPassengerFlux(partial, true);
	}
	
	/// <summary>
	/// Landing on a spot with no objective running pays the flight-time reward on coin spots and
	/// then clears that spot's mission. If the spot offers objectives, the selection window opens.
	/// Gliders get the fly-again button on any landing.
	/// </summary>
	void OnLandedSpot(MissionSpot spot)
	{
		if (App.User.SelectedAirplane.IsGlider)
		{
			_hudScreen.GliderFlyAgainState(true);
		}
		
		if (!_freeFlightController.IsObjectiveActive())
		{
			if (spot.CurrentType == MissionSpot.MissionType.Coin)
			{
				int reward = _freeFlightController.GetRewardFlightTime();
				
				App.User.SoftCurrency += reward;
				_hudScreen.GainedCash(reward);
				CheckEnoughtCoins();
				spot.ClearMission();
				
				Analytics.CurrencyVariation("FreeflightMissionReward", null, reward);
			}
			List<FreeFlightObjective> missions = spot.GetObjectives();
			if (missions.Count > 0)
			{					
				_freeFlightMissionScreen.ShowWindow(true);
				_freeFlightMissionScreen.SetUpList(missions);
			}
		}
		
		Analytics.AirportLandFreeFlight(spot);
	}
	
	/// <summary>
	/// Progress objectives also show the passenger counter, starting from their current partial and
	/// total.
	/// </summary>
	void StartFreeFlightMission(FreeFlightObjective objective)
	{
		_freeFlightMissionScreen.HideWindow();		
		_freeFlightController.StartObjective(objective);
		if (objective.IsProgressMission)
		{
			_hudScreen.SetPassengerCounterState(true);
			_hudScreen.UpdatePassengerCounter(objective.ProgressPartial, objective.ProgressTotal);
		}
		
		Analytics.StarMissionFreeFlight(objective);		
	}
	
	void OnLeaveSpot(MissionSpot spot)
	{
		_freeFlightMissionScreen.HideWindow();
	}

	void StarCollected(CollectableStar star)
	{
		_collectedStars++;
		audio.PlayOneShot(_collectStarAudio);		
		_hudScreen.ShowCollectStar();
	}
	
	/// <summary>
	/// Shared by every fail path: gameplay freezes without setting _paused, so no pause menu opens.
	/// </summary>
	void FailLogic()
	{
		PauseLogic();
		_hudScreen.Hide();
	}
	
	void ShowMissionFailCrash()
	{
		FailLogic();
		ShowMissionFail("You Crashed");		
	}
	
	void ShowMissionFailOutOfTime()
	{
		FailLogic();
		ShowMissionFail("Out of time\nTry a faster airplane");		
	}
	
	void ShowMissionFailDistance()
	{
		FailLogic();
		ShowMissionFail("Check your distance");			
	}	
	
	void ShowMissionFailOutOfBounds()
	{		
		FailLogic();
		ShowMissionFail("Out of mission area", false);		
	}
	
	/// <summary>
	/// The position gets an English ordinal suffix from the three cases below; for example, 4 gives
	/// "You finished in 4th place".
	/// </summary>
	void MissionFail(int position)
	{		
		FailLogic();
		string str = "You finished in ";
		
		if(position == 1)
		{
			str += position.ToString() +"st";
		}
		else if (position == 2)
		{
			str += position.ToString() +"nd";
		}		
		else if (position == 3)
		{
			str += position.ToString() +"rd";
		}
		else
		{
			str += position.ToString() +"th";
		}
		
		str +=" place\nFinish in 1st place to complete this mission.";
		
		ShowMissionFail(str);			
	}
	
	void MissionFailWing()
	{		
		FailLogic();
		string str = "The wing walker fell!\nKeep the plane straight!";
		
		ShowMissionFail(str);			
	}
	
	/// <summary>
	/// Retry is offered only when a checkpoint exists and the cause allows it; out of bounds passes
	/// false. BackToBounds stops the countdown so Update cannot fail a second time.
	/// </summary>
	void ShowMissionFail(string cause, bool canRetry = true)
	{
		
		_missionFailScreen.Show(_retryMissionPrice, _checkpointController.HasCheckpoint() && canRetry, cause);
		BackToBounds();
		
		Analytics.FailLevel(App.LastPlayedLevel.Data);
		
		if (_freeFlightController != null)
		{
			Analytics.CrashedFreeFlight();
		}
	}
	
	void ChangedRacePosition(int position)
	{
		_hudScreen.ChangePosition(position);
	}
	
	void ShowHud()
	{
		_homeScreen.Hide();
		_hudScreen.Show();
	}
	
	void ShowHome()
	{
		_homeScreen.Show();
		_hudScreen.Hide();
	}	
	
	void ExitMission()
	{
		if (_freeFlightController != null)
		{
			Analytics.ExitFreeFlight();
		}
		App.SaveGame();
		App.GotoModeSelect(App.User.Regions.Selected);
	}
	
	/// <summary>
	/// A freshly unlocked region sends the player to the top region's mode select instead of the
	/// current one.
	/// </summary>
	void MissionContinue()
	{
		if (_regionJustUnlocked)
		{			
			App.GotoModeSelect(App.User.Regions.Top);
		}
		else
		{	
			App.GotoModeSelect(App.User.Regions.Selected);
		}
	}
	
	/// <summary>
	/// Reloads the whole level, unlike RetryMission, which restores a checkpoint in place.
	/// </summary>
	void RestartMission()
	{
		App.PlayLevel(App.LastPlayedLevel.Data);	
	}	
	
	/// <summary>
	/// Counts the retry, which rules out star 3, and resumes gameplay much like ResumeLogic. It
	/// then restores the position: mission mode uses the last checkpoint and free flight uses
	/// AutoRestore. The timer saved at that checkpoint is written back, preferring the mission
	/// timer just as OnEnterCheckpoint does.
	/// </summary>
	void RetryMission()
	{
		_usedRetrys++;
				
		_landing = false;
		GameTime.Resume();
		_airPlaneController.Calibrate();
		_airPlaneController.Resume();
		
		foreach(FollowTrackAI m in _movingObjects)
		{
			m.Resume();
		}
		_missionFailScreen.Hide();
		_hudScreen.Show();
		CheckpointTrigger checkpoint = null;
		if (_freeFlightController == null)
		{
			checkpoint = _checkpointController.RestoreLastCheckPoint(0);			
		}
		else{
			checkpoint = _checkpointController.AutoRestore();
		}
		_hudScreen.SetThrottle(1f);
		if (_missionController != null && _missionController.IsTimedMission)
		{		
			_missionController.RemaningTime = _currentMissionSavedRemaningTime;		
		}
		else if (_currentObjective != null && _currentObjective.IsTimedObjective)
		{
			_currentObjective.RemaningTime = _currentMissionSavedRemaningTime;
		}
		if (checkpoint != null)
		{			
			Analytics.RetryLevel(App.LastPlayedLevel.Data, checkpoint);
		}

		if (_freeFlightController != null)
		{
			Analytics.RespawnAirplaneFreeFlight(_freeFlightController.GetObjective());
		}
		
	}
	
	void RetryMissionFaded()
	{
		StartCoroutine(RetryMissionFade());
	}
	
	/// <summary>
	/// The checkpoint restore runs while the screen is black, and the try-again notice appears
	/// after the fade-in.
	/// </summary>
	IEnumerator RetryMissionFade()
	{	
		yield return App.ScreenOverlay.FadeToBlack();
		RetryMission();
		yield return App.ScreenOverlay.FadeFromBlack();
		_hudScreen.ShowTryAgain();		
	}
	
	/// <summary>
	/// Saves the running timer for RetryMission. A timed mission takes precedence over a timed
	/// objective, the same order RetryMission uses, so both read and write the same timer.
	/// </summary>
	void OnEnterCheckpoint()
	{
		_hudScreen.ShowCheckPoint();
		if (_missionController != null && _missionController.IsTimedMission)
		{
			_currentMissionSavedRemaningTime = _missionController.RemaningTime;
		}
		else if (_currentObjective != null && _currentObjective.IsTimedObjective)
		{
			_currentMissionSavedRemaningTime = _currentObjective.RemaningTime;
		}
		audio.PlayOneShot(_checkpointAudio);
	}
	
	void ToglePauseGame()
	{
		if (_paused)
		{
			Resume();
		}
		else
		{
			Pause();
		}
	}

	/// <summary>
	/// With an objective active, the objective is treated as a drop objective and supplies the
	/// count and interval. Otherwise one object drops with interval 0.1.
	/// </summary>
	void DropPressed()
	{
		if (_airplane != null)
		{
			if (_currentObjective != null)
			{
				DropMissionObjective obj = (DropMissionObjective) _currentObjective;
				_airplane.DropObject(obj.NumberOfObjects, obj.DropsInterval);
			}
			else
			{
				_airplane.DropObject(1, 0.1f);
			}
		}
	}
		
	/// <summary>
	/// Freezes game time, the controller, the airplane and track-following objects. The controller
	/// and airplane are checked because they are unset until SpawnAirplane runs.
	/// </summary>
	public void PauseLogic()
	{
		GameTime.Pause();
		if(_airPlaneController){_airPlaneController.Pause();}
		if(_airplane){_airplane.Pause();}
		
		foreach(FollowTrackAI m in _movingObjects)
		{
			m.Pause();
		}
	}
	
	/// <summary>
	/// Sets _paused so Update returns early. It shows the pause menu, with a flag for free flight,
	/// and mutes all audio.
	/// </summary>
	public void Pause()
	{		
		_paused = true;
		PauseLogic();
		_pauseScreen.Show(_freeFlightController != null);
		_hudScreen.Hide();
		AudioListener.volume = 0;
	}
	
	/// <summary>
	/// Recalibrates the controller before resuming it. This assumes the airplane and controller
	/// already exist.
	/// </summary>
	public void ResumeLogic()
	{
		GameTime.Resume();
		_airPlaneController.Calibrate();
		_airPlaneController.Resume();
		_airplane.Resume();
		foreach(FollowTrackAI m in _movingObjects)
		{
			m.Resume();
		}
	}
	
	public void Resume()
	{
		_paused = false;
		ResumeLogic();
		_pauseScreen.Hide();
		_hudScreen.Show();
		AudioListener.volume = 1;
	}
	
	/// <summary>
	/// The radar gets the airplane's ground-plane position as (x, z) and its heading in degrees.
	/// </summary>
	void UpdateRadar()
	{
		if (_hudScreen != null)
		{
			_hudScreen.UpdateRadar(new Vector2(_airplane.Position.x, _airplane.Position.z), _airplane.Aircraft.GetHeadingDegrees());
		}
	}
	
	/// <summary>
	/// The tracker returns a distance in meters, shown in feet through Conversions.MetersToFeet
	/// with too-close and too-far flags. On Fail the tracker is dropped before the fail screen
	/// opens, so the fail runs once.
	/// </summary>
	void UpdateDistanceTotarget()
	{
		if (_airplaneTracker != null)
		{
			float distance;
			FollowAirplaneTracker.State state = _airplaneTracker.Calculate(out distance);
			_hudScreen.SetTargetDistance(distance * Conversions.MetersToFeet, state == FollowAirplaneTracker.State.TooClose, state == FollowAirplaneTracker.State.TooFar);
			_hudScreen.UpdateTargetFocus(_airplaneTracker.GetTargetPosition());
			
			if (state == FollowAirplaneTracker.State.Fail)
			{
				_airplaneTracker = null;
				_hudScreen.SetTargetFocusState(false);
				ShowMissionFailDistance();
			}
		}
	}
	
	void UpdateMissionProgress()
	{
		if (_currentObjective == null)
		{
			return;
		}
		if (_currentObjective.IsProgressMission)
		{
			_hudScreen.SetMissionProgress(_currentObjective.GetProgress());
		}
	}
	
	void OnTutorial1Trigger()
	{
		TipSystemManager.Hide("Accelerate", 0);
	}
	
	/// <summary>
	/// Only the elevator is unlocked here, so the player can pull up first.
	/// </summary>
	void OnTutorial2Trigger()
	{
		_airplane.ElevatorEnabled = true;
		TipSystemManager.ShowTip("TiltToPull", 0);
	}
	
	/// <summary>
	/// Unlocks the remaining controls locked in SpawnAirplane and swaps the tilt tips.
	/// </summary>
	void OnTutorial3Trigger()
	{
		TipSystemManager.Hide("TiltToPull", 0);
		TipSystemManager.ShowTip("TiltSideways", 1);
		TipSystemManager.Hide("TiltSideways", 6f);
		_airplane.SteerEnabled = true;
		_airplane.AileronEnabled = true;
		_airplane.RudderEnabled = true;
	}
	
	void OnTutorial4Trigger()
	{
		TipSystemManager.ShowTip("Objectives", 0);
		TipSystemManager.Hide("Objectives", 7f);
	}
	
	void OnTutorial5Trigger()
	{
		TipSystemManager.ShowTip("SlowDown", 0);
	}
	
	void OnTutorial6Trigger()
	{
		TipSystemManager.ShowTip("WheelBrake", 0);
		TipSystemManager.Hide("WheelBrake", 8);
	}
	
	void OnTutorial7Trigger()
	{
		TipSystemManager.Hide("SlowDown", 0);
	}
	
	void OnTutorial8Trigger()
	{
		TipSystemManager.ShowTip("LandingGear", 0);
		TipSystemManager.Hide("LandingGear", 8);
	}
	
	void OnTutorial9Trigger()
	{
		TipSystemManager.ShowTip("Checkpoints", 0);
		TipSystemManager.Hide("Checkpoints", 8);
	}
	
	void OnTutorial10Trigger()
	{
		TipSystemManager.ShowTip("GameSpeed", 2);
		TipSystemManager.Hide("GameSpeed", 8);
	}

	/// <summary>
	/// Level 0 triggers: tutorial 2 at over 70 knots during Takeoff or GainAltitude; tutorial 3 at
	/// over 700 from the first objective or relative altitude above 40; tutorials 9 and 10 at
	/// distances over 1200 and 2700.
	/// </summary>
	void CheckTutorial1Conditions()
	{
		if (_currentLevelNumber == 0)
		{	
			float distanceToTarget = Vector3.Distance(_airplane.Position, _missionController.GetFirstObjective().transform.position);
			
			_tutorial2StartTrigger.CheckCondition((_airplane.GetCurrentState() == Airplane.State.Takeoff ||  _airplane.GetCurrentState() == Airplane.State.GainAltitude) && _airplane.Aircraft.GetAirspeedKnots() > 70);
			_tutorial3StartTrigger.CheckCondition(distanceToTarget > 700 || _airplane.GetRelativeAltitude() > 40);
			_tutorial9StartTrigger.CheckCondition(distanceToTarget > 1200);
			_tutorial10StartTrigger.CheckCondition(distanceToTarget > 2700);
		}
	}
	
	/// <summary>
	/// Level 11 measures from the last objective. Tutorial 6 can only fire after tutorial 5 has
	/// activated, while landing, taxiing or taking off.
	/// </summary>
	void CheckTutorial2Conditions()
	{
		if (_currentLevelNumber == 11)
		{
			float distanceToTarget = Vector3.Distance(_airplane.Position, _missionController.GetLastObjective().transform.position);
			
			_tutorial5StartTrigger.CheckCondition(distanceToTarget < 2000);
			_tutorial6StartTrigger.CheckCondition(_tutorial5StartTrigger.Activated && (_airplane.GetCurrentState() == Airplane.State.Landing || _airplane.GetCurrentState() == Airplane.State.Taxing || _airplane.GetCurrentState() == Airplane.State.Takeoff));			
		}
	}
	
	void CheckTutorial3Conditions()
	{
		if (_currentLevelNumber == 3)
		{			
			float distanceToTarget = Vector3.Distance(_airplane.Position, _missionController.GetFirstObjective().transform.position);			
			_tutorial8StartTrigger.CheckCondition(distanceToTarget > 700 && _airplane.GetCurrentState() == Airplane.State.Flying);
		}
	}
	
	void CheckTutorial4Conditions()
	{
		if (_currentLevelNumber == 1)
		{			
			float distanceToTarget = Vector3.Distance(_airplane.Position, _missionController.GetFirstObjective().transform.position);			
			_tutorial4StartTrigger.CheckCondition(distanceToTarget > 900);
		}
	}
	
	/// <summary>
	/// Does nothing while paused, including the out-of-bounds countdown and timers. Steps needing
	/// the airplane wait until it has spawned.
	/// </summary>
	void Update()
	{
		if (_paused)
		{
			return;
		}
		
		if (_airplane != null)
		{
			_hudScreen.SetHudInfo(_airplane.Aircraft.GetAirspeedKnots(), _airplane.GetRelativeAltitude(), _airplane.Aircraft.GetRateOfClimbFPM());
			if (TipSystemManager.Enabled)
			{
				CheckTutorial1Conditions();
				CheckTutorial2Conditions();
				CheckTutorial3Conditions();
				CheckTutorial4Conditions();
			}
			UpdateRadar();
			
			// Streaming runs only with a navigator and terrain detail enabled. Unloads are
			// processed before loads each frame.
			if (_navigator != null && App.Quality.TerrainDetail)
			{
				_navigator.UpdateSurroundingRegions(_airplane.Position, _mapDetailViewRegions, ref _surroundingRegions);
				ProcessOut();
				ProcessIn();
			}
			
			// luz de landinggear
			if (_airplane.GetRelativeAltitude() > 10 && _airplane.GetRelativeAltitude() < 250
				&& _airplane.Aircraft.GetAirspeedKnots() < App.User.SelectedAirplane.CruiseSpeedEnd * 0.8f
				&& _airplane.Aircraft.GetRateOfClimbFPM() < 0)
			{
				// Reached at relative altitude between 10 and 250, airspeed below 80% of
				// CruiseSpeedEnd and a negative climb rate. For example, with CruiseSpeedEnd 100,
				// descending at 70 knots and altitude 150, the alert shows if the gear is up.
				if (!_airplane.LandingGearEnabled)
				{
					_hudScreen.SetLandingGearAlertState(true);
				}
				else
				{
					_hudScreen.SetLandingGearAlertState(false);
				}
			}
			else if(_airplane.GetRelativeAltitude() > 250
				&& _airplane.Aircraft.GetAirspeedKnots() < App.User.SelectedAirplane.CruiseSpeedEnd * 0.7f)
			{
				// Above 250 and below 70% of CruiseSpeedEnd, the alert shows when the gear is down
				// instead.
				if(_airplane.LandingGearEnabled)
				{
					_hudScreen.SetLandingGearAlertState(true);
				}
				else
				{
					_hudScreen.SetLandingGearAlertState(false);
				}
			}
			else
			{
				_hudScreen.SetLandingGearAlertState(false);
			}
			
			// The brake alert is cleared each frame outside a landing. It is raised once when
			// Landing begins with the brakes off, and the landing flag resets once the airplane is
			// Flying.
			if(!_landing)
			{
				_hudScreen.SetBreakAlertState(false);
			}
			if(_airplane.GetCurrentState() == Airplane.State.Landing && !_landing && !_airplane.BrakesEnabled)
			{
				_hudScreen.SetBreakAlertState(true);
				_landing = true;
			}
			if(_airplane.GetCurrentState() == Airplane.State.Flying)
			{
				_landing = false;
			}
		}
		if (_outOfBounds)
		{
			// Subtracts first, then compares. Starting from 20, the warning shows 20 down to 1 (a
			// remaining 0.3 shows 1), and the fail fires once the value drops below 0.
			if ((_remaning -= GameTime.DeltaTime) < 0)
			{
				_outOfBounds = false;
				ShowMissionFailOutOfBounds();
			}
			else
			{
				_warningOutOfBounds.SetCountDownValue(Mathf.CeilToInt(_remaning));
			}
		}
		
		// A timed objective takes precedence over the mission timer on the HUD.
		if (_currentObjective != null && _currentObjective.IsTimedObjective)
		{
			_hudScreen.SetTargetTime(_currentObjective.RemaningTime);
		}
		else if (_missionController != null && _missionController.IsTimedMission)
		{
			_hudScreen.SetTargetTime(_missionController.RemaningTime);
		}
		
		UpdateDistanceTotarget();
		UpdateMissionProgress();
		if (_missionController != null && _airplane != null && _missionController.IsWingWalking)
		{
			// The roll angle comes from eulerAngles.z, which Unity reports in the range 0 to 360.
			_hudScreen.UpdateWingAngle(_airplane.transform.eulerAngles.z);
		}
	}
	
	/// <summary>
	/// Cycles 1 → 2 → 1 and applies it to the global Time.timeScale.
	/// </summary>
	void ToggleTimeScale()
	{
		if (_timeScale < 2)
		{
			_timeScale++;
		}
		else
		{
			_timeScale = 1;
		}
		Time.timeScale = _timeScale;
	}
	
	/// <summary>
	/// Unity passes false when the app returns to the foreground. The game then opens the pause
	/// menu, unless a result screen is showing.
	/// </summary>
	void OnApplicationPause(bool paused)
	{
		if (!paused && !_missionFailScreen.IsActive() && !_missionCompleteScreen.IsActive())
		{
			Pause();
		}
	}
	
	/// <summary>
	/// The reward is at least 100 coins; for example, a region BalloonReward of 40 still pays 100.
	/// </summary>
	void BalloonCollected()
	{
			int reward = Mathf.Max(100, App.User.Regions.Selected.FreeFlight.BalloonReward);
			_hudScreen.GainedCash(reward);
			App.User.SoftCurrency += reward;
			Analytics.CurrencyVariation("FreeflightBalloon", null, reward);		
			audio.PlayOneShot(_collectBalloonAudio);
			CheckEnoughtCoins();
	}
	
	/// <summary>
	/// Looks for a soft-currency airplane (no IapId), not owned, that was unaffordable at the
	/// baseline and is affordable now. For example, baseline 900, cost 1000, balance 1050 triggers
	/// it. The baseline then becomes 1050, and gameplay is frozen without the pause menu while the
	/// popup is open.
	/// </summary>
	void CheckEnoughtCoins()
	{
		MissionData regionTopLevel = App.User.Regions.Top[3] as MissionData; // posicion fija dentro de la region top
		int currentCoins = App.User.SoftCurrency;
		bool popupForSpecialMission = false;
		
		foreach(AirplaneData data in regionTopLevel.MissionAirplanes)
		{
			if (data.StoreItem.IapId == null && !App.User.Inventory.Contains(data))
			{
				if (_startSoftCurrency < data.StoreItem.SoftCurrencyCost && currentCoins >= data.StoreItem.SoftCurrencyCost)
				{
					_startSoftCurrency = currentCoins;
					popupForSpecialMission = true;
					break;
				}
			}
		}
		
		if (popupForSpecialMission)
		{
			PauseLogic();
			InfoPopupScreen popup = FindObjectOfType<ScreenController>().GetScreen<InfoPopupScreen>();
			popup.Show();
			popup.Setup("Pilot!", "You have enough [ffff00]coins[-] to play the\n[e86d1e]" + App.User.Regions.Top.Title + " special mission[-]\n\nGo to special mission?", "No", "Yes");
			popup.EventButtonPressed += GotoSpecialMission;
			popup.EventCancelPressed += CancelPopup;	
		}
	}
	
	/// <summary>
	/// Unsubscribes from the shared popup before leaving, so handlers do not pile up on the next
	/// show.
	/// </summary>
	void GotoSpecialMission()
	{
		InfoPopupScreen popup = FindObjectOfType<ScreenController>().GetScreen<InfoPopupScreen>();
		popup.EventButtonPressed -= GotoSpecialMission;
		popup.EventCancelPressed -= CancelPopup;
		App.GotoModeSelect(null);
	}
	
	/// <summary>
	/// If the pause menu was open, toggling closes it through Resume. Otherwise only ResumeLogic
	/// undoes the freeze applied in CheckEnoughtCoins.
	/// </summary>
	void CancelPopup()
	{
		InfoPopupScreen popup = FindObjectOfType<ScreenController>().GetScreen<InfoPopupScreen>();
		popup.EventButtonPressed -= GotoSpecialMission;
		popup.EventCancelPressed -= CancelPopup;
		if (_paused)
		{
			ToglePauseGame();
		}
		else
		{
			ResumeLogic();
		}
	}
		
	void ResetGliderFreeFlight()
	{
		_freeFlightController.ResetGlider();
	}
}
