/*
 * Fills one region entry of the scrolling mission list. Setup writes the title, binds the level
 * buttons and shows the lock and free-flight panels. Button clicks come back to MissionSelected,
 * which stores the choice in App.User.Regions and then either launches the mission or opens the
 * briefing. FreeFlightSelected checks unlock and stars again before it raises
 * EventFreeFlightSelected for the owning list.
 */
using UnityEngine;
using System;

public class MissionButtonsListItem : MonoBehaviour
{
	[SerializeField]
	UILabel _title;
	[SerializeField]
	MissionButton[] _buttons;

	[SerializeField]
	GameObject _lockedGroup;

	[SerializeField]
	GameObject _unlockFeedback;

	[SerializeField]
	UILabel _starsNeededlabel;

	[SerializeField]
	UILabel _freeFlightStarsNeededLabel;

	[SerializeField]
	UILabel _freeFlightFlightTimeLabel;

	[SerializeField]
	GameObject _freeFlightLockedGroup;

	public Action<MissionData> EventFreeFlightSelected;

	RegionData _region;

	public void Setup(RegionData region)
	{
		_region = region;

		_title.text = region.Title;

		int index = 0;
		// index counts only the buttons that get filled. The free-flight mission is skipped
		// without using a slot, and levels past the array length are dropped, so 3 buttons and 5
		// regular levels leave the last two without a button.
		foreach (MissionData data in region.Levels)
		{
			if (data == region.FreeFlight.Mission)
				continue;
			if (index >= _buttons.Length)
				continue;

			_buttons[index].SetInfo(data);
			_buttons[index].EventMissionSelected += MissionSelected;
			++index;
		}

		if (_lockedGroup != null)
		{
			_lockedGroup.SetActive(!region.IsUnlocked);

			if (region.LevelRequiredToUnlock != null)
			{
				_starsNeededlabel.text = "Complete " + region.LevelRequiredToUnlock.Region.Title + "\n" + "[ff9900]Special Mission[-]";
			}
			else
			{
				_starsNeededlabel.text = "[ff9900]" + region.StarsNeeded + "[-] Stars needed";
			}
		}

		if (_freeFlightLockedGroup != null)
		{
			TimeSpan time = TimeSpan.FromSeconds(App.User.TotalFlightTime);
			// Hours come from TotalHours cast to int, so they can go past 23: 90061 seconds shows
			// as 25:01.
			_freeFlightFlightTimeLabel.text = string.Format("Total flight time : {0:d2}:{1:d2}", (int)time.TotalHours, time.Minutes);
			// This overlay appears only on an unlocked region whose free-flight star requirement
			// is not met.
			_freeFlightLockedGroup.SetActive(App.User.TotalStars() < _region.FreeFlight.StarsNeeded && region.IsUnlocked);
			_freeFlightStarsNeededLabel.text = _region.FreeFlight.StarsNeeded.ToString();
		}
	}

	public void MissionSelected(MissionData missionData)
	{
		if (!missionData.Region.IsUnlocked)
			return;

		App.User.Regions.Selected = missionData.Region;
		App.User.Regions.SelectedLevel = missionData;

		if (App.User.Regions.Top.Number == 1 && !TipSystemManager.IsTipDone("LandMission"))
		{
			// Encodes region and level as 10*region+level, so region 1 level 1 gives 11. Only that
			// mission launches directly, with its first airplane; other region 1 levels do nothing
			// until the tip is done.
			int level = 10 * App.User.Regions.Selected.Number + App.User.Regions.SelectedLevel.Number;

			if (level == 11)
			{
				TipSystemManager.Hide("LandMission", 0f);
				MusicContainer.StopMusic();
				App.User.SelectedAirplane = missionData.MissionAirplanes[0];
				App.PlayLevel(App.User.Regions.SelectedLevel);
			}
		}
		else
		{
			var briefing = GetComponentInParent<ScreenController>().GetScreen<MissionBriefingController>();

			briefing.Show();
			briefing.Setup(missionData);

			TipSystemManager.Hide("StartMission", 0f);
		}
	}

	public void FreeFlightSelected()
	{
		// Free flight is blocked in region 1 until the landing tip is done.
		if (App.User.Regions.Selected.Number == 1 && !TipSystemManager.IsTipDone("LandMission"))
			return;

		if (_region.IsUnlocked && App.User.TotalStars() >= _region.FreeFlight.StarsNeeded)
		{
			if (EventFreeFlightSelected != null)
				EventFreeFlightSelected(_region.FreeFlight.Mission);
		}
	}

	public void ShowUnlockFeedback()
	{
		_unlockFeedback.SetActive(true);
	}

	public void HideUnlockFeedback()
	{
		_unlockFeedback.SetActive(false);
	}
}
