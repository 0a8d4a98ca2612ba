/*
 * Drives the region selection screen. Awake unlocks regions whose requirements are now met, builds
 * one list item per visible region from left to right, and schedules the rating and offer check
 * and the automatic scroll. When a centering scroll finishes, ScrollFinished shows tutorial tips
 * and the one-time unlock feedback for the top region. OnEnable and OnDisable hook the top bar
 * callbacks, and Update keeps the special-pack countdown on the top bar while the offer window is
 * open.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Controller for the missions and regions select screen
/// </summary>
public class MissionSelectController : UIScreen 
{
	[SerializeField]
	GameObject _listItem;

	[SerializeField]
	GameObject _ComingSoonlistItem;

	[SerializeField]
	UIScrollView _listAnchor;

	//TopBarControleller instance to control the title
	TopBarController _topbar;
	/// <summary>
	/// These PlayerPrefs keys hold 1 once the starter pack or the matching one-time offer has been
	/// displayed.
	/// </summary>
	public static readonly string StarterPackDisplayedSaveKey = "StarterPackDisplayed";
	public static readonly string OneTimeOffer1DisplayedSaveKey = "OneTimeOffer1Displayed";
	public static readonly string OneTimeOffer2DisplayedSaveKey = "OneTimeOffer2Displayed";
	public static readonly string OneTimeOffer3DisplayedSaveKey = "OneTimeOffer3Displayed";

	//Flag to know if the screen has started properly.
	protected bool _started;

	/// <summary>
	/// Maps each built region to its list item transform; it is used to scroll to a region and to
	/// find its item for unlock feedback.
	/// </summary>
	Dictionary<RegionData, Transform> _regions;

	bool _canDisplaySpecialPack;
	DateTime _specialPackInitialTime;
	/// <summary>
	/// Set by SetupSpecialPack; after this time Update hides the special-pack button.
	/// </summary>
	DateTime _specialPackEndTime;

	bool _scrollDisabled;

	void Awake()
	{
		_topbar = FindObjectOfType<TopBarController>();
		

		// Runs before BuildList, so the items are set up with the updated unlock state.
		CheckRegionUnlocked();
		
		TipSystemManager.Enabled = true;

		Invoke("ShowAppRate", 1f);

		BuildList();

		_listAnchor.GetComponent<UICenterOnChild>().onFinished += ScrollFinished;

		Invoke("AutoScroll", 0.5f);
	}

	void Start()
	{
		GetComponentInParent<ScreenController>().ShowScreen<MissionSelectController>();

		MusicContainer.PlayMusic();

		_listAnchor.enabled = true;
		_listAnchor.horizontalScrollBar.value = 0;
	}

	public void OnFreeflightSelected(MissionData freeflightMission)
	{
		if (freeflightMission.Region.IsUnlocked && App.User.TotalStars() >= freeflightMission.Region.FreeFlight.StarsNeeded)
		{
			App.User.Regions.Selected = freeflightMission.Region;
			App.User.Regions.SelectedLevel = freeflightMission;
			App.GotoAirplaneSelect();
		}
	}

	void BuildList()
	{
		_regions = new Dictionary<RegionData, Transform>();
		// The scroll view stays disabled while items are placed and is enabled again in Start.
		_listAnchor.enabled = false;

		float pos = 0;

		BuildHorizontalList(App.User.Regions, ref pos);

		// One scrollbar step per region item, plus one when the coming-soon item is added.
		_listAnchor.horizontalScrollBar.numberOfSteps = _regions.Count + (_ComingSoonlistItem != null ? 1 : 0);

	}

	bool ScrollToRegion(RegionData region, bool instant = false)
	{
		Transform item;
        if (_regions.TryGetValue(region, out item))
        {
			if (instant)
			{
				Vector3 itemPos = item.localPosition;
				// Shifts the content by minus the item's scaled x, with y and z zeroed so the
				// movement is only horizontal; an item at x=800 with scale 1 moves the content by
				// -800.
				itemPos.x = -itemPos.x * item.localScale.x;
				itemPos.y = 0;
				itemPos.z = 0;
				_listAnchor.MoveRelative(itemPos);
			}
			else
				_listAnchor.GetComponent<UICenterOnChild>().CenterOn(item);

            return true;
        }

        return false;
	}

	void ScrollFinished()
	{
		RegionData top = App.User.Regions.Top;

		// True while the unlock of the top region is not yet recorded. It gates the feedback below
		// and makes the landing tip wait 2.5 s instead of 0.2 s.
		bool unlockedRegion = PlayerPrefs.GetInt("regionUnlocked" + top.Number, 0) == 0;
		if (App.User.Regions.Top.Number == 0)
		{
			TipSystemManager.ShowTip("StartMission", 0.2f);
		}

		// Completing region 1 level 1 marks the landing tip done, which also lifts the checks on
		// it in the list items.
		if (App.User.Regions[1][1].IsCompleted)
			TipSystemManager.GetTip("LandMission").TipDone();
		if (App.User.Regions.Top.Number == 1 && !TipSystemManager.IsTipDone("LandMission"))
		{
			// While the landing tip is pending the list is locked, and Next and Previous are
			// ignored.
			ScrollActive(false);
			TipSystemManager.ShowTip("LandMission", unlockedRegion ? 2.5f : 0.2f);
		}


		if (top.Number > 0 && top.IsUnlocked && unlockedRegion)
		{
			// The unlock is recorded right away, so the feedback shows only once per region.
			PlayerPrefs.SetInt("regionUnlocked" + top.Number, 1);
			Transform item;
			if (_regions.TryGetValue(top, out item))
			{
				MissionButtonsListItem missionButtonListItem = item.GetComponent<MissionButtonsListItem>();
				missionButtonListItem.ShowUnlockFeedback();
			}
		}
	}

	public void Next()
	{
		ScrollRegion(true);
	}

	public void Previous()
	{
		ScrollRegion(false);
	}

	void ScrollRegion(bool next)
	{
		if (_scrollDisabled)
			return;

		var centerOnChild = _listAnchor.GetComponent<UICenterOnChild>();
		// The neighbour is taken in hierarchy order. At either end nothing moves, and if no item
		// is centered the loop ends without moving.
		var items = _listAnchor.GetComponentsInChildren<MissionButtonsListItem>();
		for (int i = 0; i < items.Length; i++)
		{
			if (items[i].gameObject == centerOnChild.centeredObject)
			{
				if (next)
				{
					if (i < items.Length - 1)
					{
						centerOnChild.CenterOn(items[i + 1].transform);
					}
				}
				else
				{
					if (i > 0)
					{
						centerOnChild.CenterOn(items[i - 1].transform);
					}
				}
				break;
			}
		}
	}

	void ScrollActive(bool active)
	{
		_scrollDisabled = !active;
		_listAnchor.enabled = active;
	}

	void CheckRegionUnlocked()
	{
		int totalStars = App.User.TotalStars();
		bool unlockedNew = false;
		// A region with a required level unlocks once that level is completed; other regions
		// unlock once total stars reach StarsNeeded. The game is saved only if some region
		// changed.
		foreach (var data in App.User.Regions)
		{
			if (data.LevelRequiredToUnlock != null)
			{
				if (!data.IsUnlocked && data.LevelRequiredToUnlock.IsCompleted)
				{
					data.Unlock();
					unlockedNew = true;
				}
			}
			else if (totalStars >= data.StarsNeeded && !data.IsUnlocked)
			{
				data.Unlock();
				unlockedNew = true;
			}
		}
		
		if (unlockedNew)
		{
			App.SaveGame();
		}
	}

	void OnDisable()
	{
		if (_topbar != null)
		{
			_topbar.UnregisterBack(TopBarBackPressed);

			_topbar.EventMoreCoinsPressed -= MoreCoinsPressed;
			_topbar.UnregisterSpecialPack(ShowStarterPackScreen);
		}
	}

	void AutoScroll()
	{
		// Falls back to the top region when InitialRegion has no list item.
		if (App.InitialRegion != null)
		{
			if (!ScrollToRegion(App.InitialRegion))
				ScrollToRegion(App.User.Regions.Top);
		}
		else
			ScrollToRegion(App.User.Regions.Top);
	}

	void TopBarBackPressed()
	{
		MissionBriefingController briefing = GetComponentInParent<ScreenController>().GetScreen<MissionBriefingController>();
		// Back is ignored while the briefing screen is open.
		if (briefing != null && briefing.IsActive())
			return;
		
		if (gameObject.activeInHierarchy) //Only if this screen is active.
		{
			App.GotoHome();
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

	void OnEnable()
	{
		//Register callback for back button on top bar
		_topbar.RegisterBack(TopBarBackPressed);
		_topbar.EventMoreCoinsPressed += MoreCoinsPressed;

		SetupSpecialPack();
	}

	void BuildHorizontalList(User.RegionList items, ref float pos)
	{
		GameObject region;
		foreach (var data in items)
		{
			if (!data.Hidden)
			{
				region = InstantiateListItem(ref pos, _listItem, _listAnchor.transform);

				region.GetComponent<MissionButtonsListItem>().Setup(data);
				MissionButtonsListItem list = region.GetComponent<MissionButtonsListItem>();
				list.EventFreeFlightSelected += OnFreeflightSelected;

				_regions.Add(data, region.transform);

				if (data.Number == 0)
				{
					// The tip objects for regions 0 and 1 are reparented under their region item,
					// so they scroll with it.
					GameObject tipObject = ((ObjectEnablerTip)TipSystemManager.GetTip("StartMission")).TipObject;
					tipObject.transform.parent = region.transform;
					tipObject.transform.localPosition = Vector3.zero;
				}
				else if (data.Number == 1)
				{
					GameObject tipObject = ((ObjectEnablerTip)TipSystemManager.GetTip("LandMission")).TipObject;
					tipObject.transform.parent = region.transform;
					tipObject.transform.localPosition = Vector3.zero;
				}
			}
		}
		if (_ComingSoonlistItem != null)
			InstantiateListItem(ref pos, _ComingSoonlistItem, _listAnchor.transform);
	}

	GameObject InstantiateListItem(ref float pos, GameObject item, Transform parent)
	{
		// Items go edge to edge: each is shifted by the running pos, and pos then grows by its
		// collider width times its scale of 1. Widths of 600 give offsets 0, 600 and 1200.
		GameObject go = Instantiate(item) as GameObject;

		go.SetActive(true);
		go.transform.parent = parent;
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;
		float width = go.collider2D.bounds.size.x * go.transform.localScale.x;
		go.transform.Translate(new Vector3(pos, 0, 0));
		pos += width;
		return go;
	}

	void ShowAppRate()
	{
		int level = 10 * App.User.Regions.Top.Number + App.User.Regions.Top.Levels.Top.Number;
		// Short-circuiting shows at most one of the rating prompt, the starter pack or a one-time
		// offer, in that order; only when none is shown is an interstitial requested.
		if (!AppRater.AskForRating(level, App.User.TotalStars()) && !AutoShowStarterPack() && !AutoShowOneTimeOffer())
		{
			App.Ads.ShowInterstitial("MissionSelect");
		}
	}

	bool AutoShowOneTimeOffer()
	{
		// The top region picks the offer tier: above 6 uses offer 3, above 4 offer 2, above 1
		// offer 1. An unshown tier returns true even when FindOffer fails, which suppresses the
		// interstitial and leaves the key unset.
		int regionIndex = App.User.Regions.Top.Number;
		if(regionIndex > 6)
		{
			bool already = PlayerPrefs.GetInt(OneTimeOffer3DisplayedSaveKey, 0) == 1;
			if (!already)
			{
				if (GetComponentInParent<ScreenController>().GetScreen<OneTimeOfferScreen>().FindOffer())
				{
					PlayerPrefs.SetInt(OneTimeOffer3DisplayedSaveKey, 1);
					Invoke("ShowOntTimeOfferScreen", 1.5f);
				}
				return true;
			}
		}
		else if(regionIndex > 4)
		{
			bool already = PlayerPrefs.GetInt(OneTimeOffer2DisplayedSaveKey, 0) == 1;
			if (!already)
			{
				if (GetComponentInParent<ScreenController>().GetScreen<OneTimeOfferScreen>().FindOffer())
				{
					PlayerPrefs.SetInt(OneTimeOffer2DisplayedSaveKey, 1);
					Invoke("ShowOntTimeOfferScreen", 1.5f);
				}
				return true;
			}
		}
		else if(regionIndex > 1)
		{
			bool already = PlayerPrefs.GetInt(OneTimeOffer1DisplayedSaveKey, 0) == 1;
			if (!already)
			{
				if (GetComponentInParent<ScreenController>().GetScreen<OneTimeOfferScreen>().FindOffer())
				{
					PlayerPrefs.SetInt(OneTimeOffer1DisplayedSaveKey, 1);
					Invoke("ShowOntTimeOfferScreen", 1.5f);
				}
				return true;
			}
		}
		return false;
	}

	bool AutoShowStarterPack()
	{
		bool already = PlayerPrefs.GetInt(StarterPackDisplayedSaveKey, 0) == 1;

		// Fires once, after region 0 has been passed; the key is set before the delayed show.
		if (App.User.Regions.Top.Number > 0 && !already)
		{
			PlayerPrefs.SetInt(StarterPackDisplayedSaveKey, 1);
			Invoke("ShowStarterPackScreen", 1.5f);
			return true;
		}

		return false;
	}

	void ShowOntTimeOfferScreen()
	{
		if (GetComponentInParent<ScreenController>().GetScreen<OneTimeOfferScreen>().FindOffer())
		{
			GetComponentInParent<ScreenController>().ShowScreen<OneTimeOfferScreen>();
		}
	}

	void ShowStarterPackScreen()
	{
		var starterPackScreen = GetComponentInParent<ScreenController>().GetScreen<StarterPackScreen>();
		starterPackScreen.Show();

		// Removing before adding keeps a single SpecialPackBought subscription across repeated
		// shows.
		starterPackScreen.EventBoughtPack -= SpecialPackBought;
		starterPackScreen.EventBoughtPack += SpecialPackBought;
	}

	void SetupSpecialPack()
	{
		// The offer is available once past region 0 and until it is bought. On first use the
		// current local date and time are stored as text, then parsed back to start a window
		// SpecialPackDurationHours long.
		_canDisplaySpecialPack = App.User.Regions.Top.Number > 0 &&  PlayerPrefs.GetInt(Notifications.SpecialPackBoughtSaveKey, 0) == 0;

		if (_canDisplaySpecialPack)
		{
			if (!PlayerPrefs.HasKey(Notifications.FirstDisplayDateTimeSaveKey))
			{
				PlayerPrefs.SetString(Notifications.FirstDisplayDateTimeSaveKey, (DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString()));
				PlayerPrefs.Save();
			}
			string specialPackDate = PlayerPrefs.GetString(Notifications.FirstDisplayDateTimeSaveKey, string.Empty);

			DateTime specialPackInitialTime = DateTime.Parse(specialPackDate);
			_specialPackEndTime = specialPackInitialTime.AddHours(Notifications.SpecialPackDurationHours);

			_topbar.RegisterSpecialPack(ShowStarterPackScreen);
		}
		
	}

	void SpecialPackBought()
	{
		_canDisplaySpecialPack = false;
		_topbar.ShowSpecialPack(false);

		PlayerPrefs.SetInt(Notifications.SpecialPackBoughtSaveKey, 1);
		PlayerPrefs.Save();
	}

	bool SpecialPackElapsedTime(out TimeSpan timeSpan)
	{
		timeSpan = TimeSpan.Zero;
		// Returns the remaining time while now is not past the end time; after that it returns
		// false and zero.
		if (DateTime.Now <= _specialPackEndTime)
		{
			timeSpan = _specialPackEndTime - DateTime.Now;
			return true;
		}
		return false;
	}

	void Update()
	{
		// Every frame the top bar's pack button is shown only while the window is open, together
		// with the remaining time.
		if (_canDisplaySpecialPack)
		{
			TimeSpan timespan;
			bool displayPromo = SpecialPackElapsedTime(out timespan);

			_topbar.ShowSpecialPack(displayPromo);

			if (displayPromo)
			{
				_topbar.SetSpecialPackRemaningTime(timespan);
			}
		}
	}
}
