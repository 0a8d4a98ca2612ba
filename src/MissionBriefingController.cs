/*
 * Fills the mission briefing from a MissionData: name, summary, the three star goals with their
 * check marks, the image, and the reward each star still offers. A star that is already earned
 * shows a reward of 0. The first reward line always includes the fixed reward. Accpet moves on to
 * airplane selection.
 */
using UnityEngine;

public class MissionBriefingController : UIScreen
{
	[SerializeField] UILabel _titleLabel;
	[SerializeField] UILabel _descriptionLabel;
	
	[SerializeField] UILabel _star1DescriptionLabel;
	[SerializeField] UILabel _star2DescriptionLabel;
	[SerializeField] UILabel _star3DescriptionLabel;
	
	[SerializeField] UILabel _reward1Label;
	[SerializeField] UILabel _reward2Label;
	[SerializeField] UILabel _reward3Label;
	
	[SerializeField] UISprite _star1Check;
	[SerializeField] UISprite _star2Check;
	[SerializeField] UISprite _star3Check;

	[SerializeField] UITexture _texture;
	
	public void Setup(MissionData mission)
	{
		_titleLabel.text = mission.Name;
		_descriptionLabel.text = mission.Summary;
		_star1DescriptionLabel.text = "Complete the mission";
		_star2DescriptionLabel.text = "Find the Star";
		_star3DescriptionLabel.text = "Do not use a Retry";

		// If the mission is completed already it's not offering any reward and it's all fixed.
		bool missionNotCompleted = !mission.Star1IsCompleted;

		// We need to know if the star is completed already to remove the reward from the multipliers
		bool star2NotCompleted = !mission.Star2IsCompleted;
		bool star3NotCompleted = !mission.Star3IsCompleted;

		// Example: Star1Reward 500 and FixedReward 200 give 700 before star 1 is earned and 200
		// after; N0 adds group separators for the current culture.
		string reward1Fixed = string.Format("{0:N0}", ( missionNotCompleted ? mission.Star1Reward : 0) + mission.FixedReward);
		string reward2Star = string.Format("{0:N0}", star2NotCompleted ? mission.Star2Reward : 0);
		string reward3Star = string.Format("{0:N0}", star3NotCompleted ? mission.Star3Reward : 0);

		_reward1Label.text = reward1Fixed;
		_reward2Label.text = reward2Star;
		_reward3Label.text = reward3Star;

		_star1Check.gameObject.SetActive(mission.Star1IsCompleted);
		_star2Check.gameObject.SetActive(mission.Star2IsCompleted);
		_star3Check.gameObject.SetActive(mission.Star3IsCompleted);

		_texture.mainTexture = mission.Image;
	}
	
	/// <summary>
	/// Leaves the briefing without using anything set by Setup.
	/// </summary>
	public void Accpet()
	{
		App.GotoAirplaneSelect();
	}
}
