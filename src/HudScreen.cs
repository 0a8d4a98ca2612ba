using UnityEngine;
using System.Collections.Generic;

// Manages the UI and information displayed to the player on the HUD
public class HudScreen : UIScreen 
{
	[SerializeField] UILabel _speed;
	[SerializeField] UILabel _altitude;
	
	[SerializeField] UILabel _rateofClimb;
	[SerializeField] UILabel _currentObjective;
	[SerializeField] UITweener _radioSpeaker;
	[SerializeField] UILabel _objectiveTime;
	[SerializeField] UILabel _targetDistance;
	[SerializeField] UIProgressBar _throttleBar;
	[SerializeField] UIProgressBar _rudderBar;
	[SerializeField] float _rudderResetFactor = 0.1f;
	[SerializeField] UIButton _dropButton;
	[SerializeField] GameObject _landingGearGroup;
	[SerializeField] UILabel _timeScaleLabel;
	[SerializeField] HudInstrumentNeedle _airSpeedKnotsNeedle;
	[SerializeField] HudInstrumentNeedle _altitudeFeedsNeedle;
	
	[SerializeField] RadarUIController _radarUIController;
	[SerializeField] AltitudeUIController _altitudeUIController;
	[SerializeField] float _radarSize = 80f; // in NGUI Pixels
	[SerializeField] float _viewDistance = 4000f; // in feet
	[SerializeField] UITweener[] _fadeAfterAltitude;
	[SerializeField] float _altitudeToHideInstruments;
	
	[SerializeField] UITweener _checkpointFeedback;
	[SerializeField] UITweener _tryAgainFeedback;
	[SerializeField] UITweener _missionCompletedFeedback;
	[SerializeField] UILabel _missionCompletedPrizeLabel;
	[SerializeField] UITweener _passengerFluxFeedback;
	[SerializeField] UILabel _passengerFluxLabel;
	[SerializeField] UILabel _passengerFluxBoardLabel;
	[SerializeField] UISprite _targetFocus;
	[SerializeField] UIRoot _UIRoot;
	[SerializeField] GameObject _breakAlert;
	[SerializeField] GameObject _landingGearAlert;
	[SerializeField] UISprite _breaksButton;
	[SerializeField] GameObject _breaksGroup;
	[SerializeField] UISprite _landingGeardButton;
	[SerializeField] Texture _deactivatedButton;
	[SerializeField] Texture _activatedButton;
	[SerializeField] UILabel _passengerCounterLabel;

	// Having money feedback
	[SerializeField] GameObject _cashGained;
	[SerializeField] UILabel _cashGainedLabel;
	[SerializeField] TweenPosition _cashGainedTweenPos;
	[SerializeField] TweenAlpha _cashGainedTweenAlpha;

	// Races elements
	[SerializeField] GameObject _missionSpot;
	[SerializeField] UILabel _racePositionLabel;
	[SerializeField] UITweener _collectStarFeedback;

	// Progress elements
	[SerializeField] GameObject _missionProgress;
	[SerializeField] UIProgressBar _progressBar; 
	[SerializeField] UILabel _percentageLabel;

	// Wings Angle elements
	[SerializeField] UILabel _engineFailLabel;
	[SerializeField] GameObject _wingAngle;
	[SerializeField] UISprite _greenLabel;
	[SerializeField] UISprite _yellowLabel;
	[SerializeField] UISprite _redLabel;
	[SerializeField] UISprite _wingNeedle;

	// Glider elements
	[SerializeField] GameObject _gliderWind;
	[SerializeField] GameObject _gliderFlyAgain;	

	public System.Action<bool> EventToggleEngines;
	public System.Action<bool> EventToggleBrakes;
	public System.Action<bool> EventToggleLandingGear;
	public System.Action<float> EventThrottleChanged;
	public System.Action<float> EventRudderChanged;
	public System.Action EventTogglePause;
	public System.Action EventDropPressed;
	public System.Action EventToggleTimeScale;
	public System.Action EventGliderFlyAgainPressed;

	private int _currentRadarViewScale = 1;
	private bool _resetRudder;
	private bool _landing = true;
	private MissionRadar _missionRadar;

	private bool _InstrumentsFaded = false;
	private float _relativeAltitude = 0f;

	UIRoot _mRoot;
	float _ratio, _width, _height;
	bool _breaking;
	Transform _targetFocusTransform;
	bool _showProgress;
	
	void Start()
	{
		// Let's initialize the bar using a value somewhere
		// in the middle of its range in case we start flying
		// straight away.
		_rudderBar.value = 0.5f;
		SetDropButtonActive (false);
		
		_mRoot = NGUITools.FindInParents<UIRoot> (gameObject);

		// Converts real screen pixels to NGUI virtual pixels; e.g. activeHeight 720 on a
		// 1440-pixel-high screen gives 0.5, so a 2560-wide screen is 1280 units wide.
		_ratio = _mRoot.activeHeight / (float)Screen.height;
		_width = Mathf.Ceil (Screen.width * _ratio);
		_height = Mathf.Ceil (Screen.height * _ratio);

		_targetFocusTransform = _targetFocus.transform;

		// For some reason Enable/Disable was giving problems with the animation, so this is
		// a way to overcome this.
		_collectStarFeedback.gameObject.SetActive (false);
	}
	
	/// <summary>
	/// Must run before UpdateRadar, AddFreeFlightObjective or ClearRadarObjectives, since those use
	/// the radar built here.
	/// </summary>
	public void Setup(List<MissionObjective> objectives, List<VisibleOnRadar> visibleOnRadar, int initialRadaScale)
	{	
		_missionRadar = new MissionRadar(objectives, visibleOnRadar);
		_currentRadarViewScale = initialRadaScale;
		_radarUIController.UpdateScaleLabel(_currentRadarViewScale);
		
		if(_airSpeedKnotsNeedle != null)
			_airSpeedKnotsNeedle.Init();
		
		if(_altitudeFeedsNeedle != null)
			_altitudeFeedsNeedle.Init();
	}

	public void AddFreeFlightObjective(FreeFlightObjective objective){
		_missionRadar.AddFreeFlightObjective(objective);
	}
	
	public void ClearRadarObjectives()
	{
		_missionRadar.ClearObjectives();
	}
	
	void OnEnable()
	{
		// We use the drag finished to trigger an action
		_rudderBar.onDragFinished += RudderDragFinished;
	}
	
	void OnDisable()
	{
		_rudderBar.onDragFinished -= RudderDragFinished;
	}
	
	// Updates the UI elements corresponding to the speed, altitude and climb rate.
	public void SetHudInfo(float speed, float altitude, float rateofClimb)
	{
		if(_airSpeedKnotsNeedle != null)
			_airSpeedKnotsNeedle.SetNeedleValue(speed, altitude);
		
		if(_altitudeFeedsNeedle != null)
			_altitudeFeedsNeedle.SetNeedleValue(altitude / 1000f, altitude);	
		
		_relativeAltitude = altitude;
		
		// Floored and zero-padded to four digits: 87.9 shows as "0087"; values of 10000 or more
		// show all their digits.
		_speed.text = string.Format("{0:0000}", Mathf.FloorToInt(speed));
		_altitudeUIController.SetInfo(altitude);
		
		if(_rateofClimb != null)
			_rateofClimb.text = string.Format("{0:0000}", Mathf.FloorToInt(rateofClimb));
	}
	
	// Shows a checkpoint box in the middle of the screen for a few seconds
	public void ShowCheckPoint()
	{
		_checkpointFeedback.ResetToBeginning();
		_checkpointFeedback.PlayForward();
	}
	
	// Shows a mission completed box with the prize in the middle of the screen
	public void ShowMissionCompleted(int prize)
	{
		_missionCompletedFeedback.ResetToBeginning();
		_missionCompletedFeedback.PlayForward();
		_missionCompletedPrizeLabel.text = string.Format("{0:N0}", prize);
	}
	
	// Shows the player's current passenger count
	public void ShowPassengerFlux(int passenger, bool boarding)
	{
		if(boarding)
			_passengerFluxBoardLabel.text = "Passengers on Board";
		else
			_passengerFluxBoardLabel.text = "Passengers Delivered";
		
		_passengerFluxFeedback.ResetToBeginning();
		_passengerFluxFeedback.PlayForward();
		_passengerFluxLabel.text = string.Format("{0:N0}", passenger);
	}

	public void ShowCollectStar()
	{
		_collectStarFeedback.gameObject.SetActive(true);
		// Removing before re-adding keeps one finish handler even when stars are collected in
		// quick succession.
		EventDelegate.Remove(_collectStarFeedback.onFinished, CollectStarTweenFinished); // avoids retrigger
		_collectStarFeedback.ResetToBeginning();
		_collectStarFeedback.PlayForward();
		EventDelegate.Add(_collectStarFeedback.onFinished, CollectStarTweenFinished); // add again
	}

	public void CollectStarTweenFinished()
	{
		_collectStarFeedback.gameObject.SetActive(false);
	}
	
	// Shows a try again box in the middle of the screen for a few seconds
	public void ShowTryAgain()
	{
		_tryAgainFeedback.ResetToBeginning();
		_tryAgainFeedback.PlayForward();
	}
	
	// Sets whether the drop button is visible to the player or not.
	public void SetDropButtonActive(bool active)
	{
		_dropButton.gameObject.SetActive(active);
	}
	
	// Sets whether the landing gear button is visible to the player or not.
	public void SetLandingGearButtonActive(bool active)
	{
		_landingGearGroup.SetActive(active);
	}
	
	// Sets the current objective description
	public void SetCurrentObjectiveDescription(string description, bool radarAlert)
	{
		_currentObjective.text = description;
		_radioSpeaker.ResetToBeginning ();
		_radioSpeaker.PlayForward ();
		
		if (radarAlert)
			_radarUIController.PlayRadarAlert();
	}
	
	// Should we show how far the player is from the target?
	public void SetTargetDistanceVisible(bool visible)
	{
		// Checking activeSelf first avoids redundant SetActive calls when this runs every frame.
		if(visible && !_targetDistance.gameObject.activeSelf)
			_targetDistance.gameObject.SetActive(true);
		
		if(!visible && _targetDistance.gameObject.activeSelf)
			_targetDistance.gameObject.SetActive(false);
	}
	
	// Sets how far the player is from the target (in feet).
	public void SetTargetDistance(float distance, bool tooClose, bool tooFar)
	{
	
		if(tooClose){
			_targetDistance.text = "Distance from target : " + Mathf.FloorToInt(distance) + "ft [ff0000]Too Close!![-]";
		}else if(tooFar){
			_targetDistance.text = "Distance from target : " + Mathf.FloorToInt(distance) + "ft [ff0000]Too Far!![-]";
		}else{
			_targetDistance.text = "Distance from target : " + Mathf.FloorToInt(distance) + "ft [00ff00]Good[-]";
		}
	}
	
	// Should we show the mission progress for this objective?
	public void SetMissionProgressVisible(bool visible)
	{
		if (visible && !_missionProgress.gameObject.activeSelf)
		{
			_missionProgress.gameObject.SetActive (true);
		}
		
		if (!visible && _missionProgress.gameObject.activeSelf)
		{
			_missionProgress.gameObject.SetActive (false);
		}
	}
	
	// Sets the mission progress
	public void SetMissionProgress(float progress)
	{
		_progressBar.value = progress;
		// Progress is expected in 0..1; 0.456 shows as "46%".
		_percentageLabel.text = Mathf.RoundToInt (progress * 100).ToString () + "%";
	}
	
	// Should we show the timer with the amount of time leaving to finish the current objective?
	public void SetTargetTimeVisible(bool visible)
	{
		_objectiveTime.gameObject.SetActive(visible);
	}
	
	// Sets the amount of time the player has to finish the current objective (in sec).
	public void SetTargetTime(float time)
	{	
		System.TimeSpan span = System.TimeSpan.FromSeconds(time);
		
		// Under 11 seconds the time turns red, so 10.x seconds onward is highlighted. Only minutes
		// and seconds are shown, so hours are dropped.
		if (time < 11)
		{
			_objectiveTime.text = string.Format("Remaning time : [aa0000]{0:d2}:{1:d2}[-]", span.Minutes, span.Seconds);	
		}
		else
		{
			_objectiveTime.text = string.Format("Remaning time : {0:d2}:{1:d2}", span.Minutes, span.Seconds);
		}
	}
	
	//Sets the Throttle Bar position
	public void SetThrottle(float value){
		_throttleBar.value = value;
	}
	
	// Sets whether the throttle bar is visible to the player or not.
	public void SetThrottleState(bool state){
		_throttleBar.gameObject.SetActive(state);
	}
	
	// Let's us turn the rudder progress bar visible or not
	public void ShowRudder(bool visible)
	{
		_rudderBar.gameObject.SetActive(visible);
	}
	
	public void ToggleEngines()
	{
		if(EventToggleEngines != null)
			EventToggleEngines(UIToggle.current.value);
	}
	
	public void ToggleBrakes()
	{
		if(EventToggleBrakes != null){
			// Listeners get the requested new state, which is the opposite of the current one; the
			// local flag and sprite then flip to match.
			EventToggleBrakes(!_breaking);
			
			if(!_breaking){
				_breaksButton.spriteName = _activatedButton.name;
				_breaking = true;
			}else{
				_breaksButton.spriteName = _deactivatedButton.name;
				_breaking = false;
			}
			
		}
	}
	
	public void ToggleLandingGear()
	{
		if(EventToggleLandingGear != null){
			// Landing gear starts down (_landing is true), so the first press raises it.
			EventToggleLandingGear(!_landing);
			
			if(!_landing){
				_landingGeardButton.spriteName = _activatedButton.name;
				_landing = true;
			}else{
				_landingGeardButton.spriteName = _deactivatedButton.name;
				_landing = false;
			}
			
		}
	}
	
	public void ThrottleChanged()
	{
		if(EventThrottleChanged != null)
			EventThrottleChanged(_throttleBar.value);
	}
	
	public void RudderChanged()
	{
		if(EventRudderChanged != null)
			EventRudderChanged(_rudderBar.value * 2f - 1f);
	}
	
	public void RudderDragStarted()
	{
		_resetRudder = false;
	}
	
	public void RudderDragFinished()
	{
		_resetRudder = true;
	}
	
	public void TogglePause()
	{	
		if(EventTogglePause != null)
			EventTogglePause ();
	}
	
	public void ToggleTimeScale()
	{
		if(EventToggleTimeScale != null)
		{
			EventToggleTimeScale();
			// Read after the handler has run so the label shows the new time scale; fractional
			// scales are truncated, e.g. 0.5 shows "x0".
			_timeScaleLabel.text = "x" + (int)Time.timeScale;
		}
	}
	
	public void Drop()
	{
		if(EventDropPressed != null)
			EventDropPressed ();
	}

	// Together with the mission objectives passed in the Setup() method, controls the representation 
	// of the radar and its items.
	public void UpdateRadar(Vector2 radarCenter, float headingDegrees)
	{
		if(_missionRadar != null)
		{
			// View distance shrinks with the scale: at scale 2 the radar covers 2000 ft, and 80 px
			// / 2000 ft gives 0.04 px per foot.
			_radarUIController.UpdateRadar(_missionRadar.GetRadarItems(
				radarCenter, 
				_viewDistance / _currentRadarViewScale, 
				_radarSize / (_viewDistance / _currentRadarViewScale)), 
				headingDegrees);
		}
	}
	
	// Being currently located in a specific overview range of the radar, sets the next
	// and updates the UI ellements accordingly.
	public void ChangeRadarSize()
	{
		_currentRadarViewScale += 1;
		// Cycles the scale 1, 2, 3 and back to 1.
		if(_currentRadarViewScale > 3) _currentRadarViewScale = 1;
		_radarUIController.UpdateScaleLabel(_currentRadarViewScale);
	}
	
	void Update()
	{
		// This property is marked if the rudder bar is dragged, we operate it
		// back to the center right away.
		if(_resetRudder){
			// Eases back toward centre each frame; the snap window below ends the lerp, which
			// would otherwise only approach 0.5 asymptotically.
			_rudderBar.value = Mathf.Lerp(_rudderBar.value, 0.5f, Time.deltaTime * _rudderResetFactor);
			
			if(_rudderBar.value < 0.505f && _rudderBar.value > 0.495f)
			{
				_rudderBar.value = 0.5f;
				_resetRudder = false;
			}
		}
		
		// Fading the HUD instruments on top relative to the altitude of the player
		if(_relativeAltitude > _altitudeToHideInstruments)
		{
			if(!_InstrumentsFaded)
			{
				_InstrumentsFaded = true;
				foreach(UITweener t in _fadeAfterAltitude)
				{
					t.Play(true);
				}
			}
		}
		else if(_relativeAltitude < (_altitudeToHideInstruments - 10f) && _InstrumentsFaded)
		{
			_InstrumentsFaded = false;
			foreach(UITweener t in _fadeAfterAltitude)
			{
				t.Play(false);
			}
		}
	}
	
	// Updates the aim point that we show when the player has a missile launcher.
	public void UpdateTargetFocus(Vector3 targetPos)
	{		
		if(!_targetFocus.gameObject.activeSelf || !_targetFocusTransform)
			return;
		
		Vector3 screenPos = Camera.main.WorldToScreenPoint(targetPos);
		// Moves the origin from the bottom-left screen corner to the centre and converts to NGUI
		// units, matching the HUD's local space.
		screenPos.y = screenPos.y * _ratio - _height * 0.5f;
		screenPos.x = screenPos.x * _ratio - _width * 0.5f;
		
		// Negative z means the target is behind the camera; the projected point would be mirrored,
		// so the sprite is hidden.
		if(screenPos.z < 0){
			_targetFocus.enabled = false;
		}else{
			_targetFocus.enabled = true;		
		}
		
		screenPos.z = 1;
		// Partial lerp smooths jitter in the aim point.
		_targetFocusTransform.localPosition = Vector3.Lerp(_targetFocusTransform.localPosition, screenPos, 0.8f);
	}	
	
	public void SetTargetFocusState(bool active)
	{
		_targetFocus.gameObject.SetActive(active);
	}
	
	public void SetBreakAlertState(bool state)
	{
		if(_breakAlert.activeSelf != state){
			_breakAlert.SetActive(state);
		}
	}

	public void SetLandingGearAlertState(bool state)
	{
		if(_landingGearAlert.activeSelf != state){
			_landingGearAlert.SetActive(state);
		}
	}

	public void SetPassengerCounterState(bool state)
	{
		if(_passengerCounterLabel.gameObject.activeSelf != state){
			_passengerCounterLabel.gameObject.SetActive(state);
		}
	}
	
	public void UpdatePassengerCounter(int partial, int total)
	{
		_passengerCounterLabel.text = partial + "/" + total;
	}
	
	public void SetEngineFailLabelState(bool state)
	{
		_engineFailLabel.gameObject.SetActive(state);
	}

	public void SetWingAngleState(bool state, float maxAngle = 0f)
	{
		_wingAngle.gameObject.SetActive(state);

		// Fill amounts are fractions of a half circle: a maxAngle of 70 gives green 36/180 = 0.2
		// and yellow 54/180 = 0.3, with red filling 0.5.
		_greenLabel.fillAmount = (maxAngle - 34) / 180;
		_yellowLabel.fillAmount = (maxAngle - 16) / 180;
		_redLabel.fillAmount = 0.5f;
	}

	public void SetGliderWindState(bool state)
	{
		_gliderWind.SetActive(state);
	}

	public void UpdateWingAngle(float angle)
	{
		_wingNeedle.transform.eulerAngles = new Vector3(0f, 0f, angle);
	}

	public void GainedCash(float cashGained)
	{
		_cashGained.SetActive(true);
		_cashGainedLabel.text = "+" + cashGained;
		_cashGainedTweenAlpha.ResetToBeginning();
		_cashGainedTweenPos.ResetToBeginning();
		_cashGainedTweenAlpha.PlayForward();
		_cashGainedTweenPos.PlayForward();
	}

	public void FinishedGainedCash()
	{
		_cashGained.SetActive(false);
	}

	// Creates HUD icon that will later created a wold to screen icon depending on the target.
	public void CreateHudIcon(Transform target)
	{
		// The template spot is cloned, activated and parented under the HUD with reset local
		// position and scale.
		GameObject instance = Instantiate(_missionSpot) as GameObject;
		instance.SetActive (true);
		instance.transform.parent = transform;
		instance.transform.localPosition = Vector3.zero;
		instance.transform.localScale = Vector3.one;
		instance.GetComponent<WorldToScreenIcon>().SetTarget(target);
	}

	// Change the displayed position on the race, depending on the input position;
	public void ChangePosition(int position)
	{
		if(!_racePositionLabel.gameObject.activeSelf)
			_racePositionLabel.gameObject.SetActive(true);

		if(position==1){
			_racePositionLabel.text = position.ToString() + "st";
		}else if(position==2){
			_racePositionLabel.text = position.ToString() + "nd";
		}else if(position==3){
			_racePositionLabel.text = position.ToString() + "rd";
		}else{
			// Every other number gets "th", including 21, 22 and 23.
			_racePositionLabel.text = position.ToString() + "th";
		}
	}

	// Enables or disables the glider fly again label with a soft animation
	public void GliderFlyAgainState(bool state)
	{
		_gliderFlyAgain.SetActive(state);

		if(state){
			_gliderFlyAgain.GetComponent<TweenAlpha>().ResetToBeginning();
			_gliderFlyAgain.GetComponent<TweenScale>().ResetToBeginning();
			_gliderFlyAgain.GetComponent<TweenAlpha>().PlayForward();
			_gliderFlyAgain.GetComponent<TweenScale>().PlayForward();
		}
	}

	public void GliderFlyAgainPressed()
	{
		if(EventGliderFlyAgainPressed != null)
			EventGliderFlyAgainPressed();

		// Listeners are notified before the prompt is hidden.
		GliderFlyAgainState(false);
	}

	public void SetBreaksGroupState(bool state)
	{
		_breaksGroup.SetActive(state);
	}
}
