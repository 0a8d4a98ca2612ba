using UnityEngine;

/// <summary>
/// Mode choice screen: missions or free flight.
/// </summary>
public class ModeSelectController : UIScreen
{
	[SerializeField]
	MissionData _freeflightMission;
	//The widget to show pilot info
	[SerializeField]
	UILabel _pilotLicence;

	//The total balloons the pilot has collected
	[SerializeField]
	UILabel _collectedBallons;

	[SerializeField]
	GameObject _lockedGroup;
	[SerializeField]
	UILabel _starsNeededlabel;

	//Top bar instance to control the title
	TopBarController _topbar;

	public static readonly string ModeFirstTime = "ModeFirstTime";

	void Awake()
	{
		_topbar = FindObjectOfType<TopBarController>();

		TipSystemManager.Enabled = true;
	}
	
	void OnEnable()
	{
		//Register callback for back button on top bar
		_topbar.RegisterBack(TopBarBackPressed);
		//Register callback for the more cash button on top bar
		_topbar.EventMoreCoinsPressed += MoreCoinsPressed;

		//Update pilot info
		_pilotLicence.text = "Pilot Licence: [dca500]" + App.User.Regions.Top.Title + "[-]";
		_collectedBallons.text = "Collected balloons: [dca500]" + App.User.TotalLoons + "[-]";
	}

	void OnDisable()
	{
		//Unregister back button callback
		_topbar.UnregisterBack(TopBarBackPressed);
		//Unregister more cash button callback
		_topbar.EventMoreCoinsPressed -= MoreCoinsPressed;
	}

	void Start()
	{
		GetComponentInParent<ScreenController>().ShowScreen<ModeSelectController>();

		TipSystemManager.ShowTip("StartRegion", 0.2f);
		//If the selected region is not null it means we are coming back from the world map or tutorial and we
		//redirect the player to the missions select, stating at the correct region on the list
		if (App.InitialRegion != null)
		{
			OnMissionsSelected();
		}

		// Free flight is shown locked until its region is unlocked.
		_lockedGroup.SetActive(!_freeflightMission.Region.IsUnlocked);
		_starsNeededlabel.text = _freeflightMission.Region.StarsNeeded.ToString();

		MusicContainer.PlayMusic();
	}

	public void OnMissionsSelected()
	{
		//We show the mission select view
		GetComponentInParent<ScreenController>().ShowScreen<MissionSelectController>();

		// Records that the mission list has been opened at least once.
		PlayerPrefs.SetInt(ModeFirstTime, 1);
		TipSystemManager.Hide("StartRegion", 0f);
	}

	public void OnFreeflightSelected()
	{
		if (_freeflightMission.Region.IsUnlocked)
		{
			App.User.Regions.Selected = _freeflightMission.Region;
			App.User.Regions.SelectedLevel = _freeflightMission;
			App.GotoAirplaneSelect();
		}
	}

	void TopBarBackPressed()
	{
		// When this screen is hidden behind another one, back returns to the previous screen
		// instead of going home.
		if (gameObject.activeInHierarchy) //Only if this screen is active.
		{
			App.GotoHome();
		}
		else
		{
			GetComponentInParent<ScreenController>().Back();
		}
	}

	void MoreCoinsPressed()
	{
		StoreBoxScreen storeBoxScreen = GetComponentInParent<ScreenController>().GetScreen<StoreBoxScreen>();
		if (!storeBoxScreen.IsActive())
		{
			GetComponentInParent<ScreenController>().ShowScreen<StoreBoxScreen>();
			storeBoxScreen.ShowCoins();
		}
	}
}
