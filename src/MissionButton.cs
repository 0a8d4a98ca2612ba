/*
 * One mission entry: SetInfo sets the star colors, image, title and remaining reward from a
 * MissionData, then highlights the button if it is the user's selected level. A click raises
 * EventMissionSelected with the stored data, and Selected can be called again to move the
 * highlight.
 */
using UnityEngine;

public class MissionButton : MonoBehaviour 
{
	[SerializeField] UIWidget _buttonBG;
	[SerializeField] UITexture _image;
	[SerializeField] UISprite _star1;
	[SerializeField] UISprite _star2;
	[SerializeField] UISprite _star3;
	[SerializeField] UILabel _title;
	[SerializeField] UILabel _reward;
	
	public System.Action<MissionData> EventMissionSelected;
	
	public MissionData MissionData { get; private set; }
	
	public void SetInfo(MissionData missionData)
	{
		MissionData = missionData;

		// Star counts outside 1 to 3, including 0 and negatives, leave all three stars black.
		switch (missionData.NumberOfStars)
		{
		case 1:
			_star1.color = Color.white;
			_star2.color = Color.black;
			_star3.color = Color.black;
			break;
			
		case 2:
			_star1.color = Color.white;
			_star2.color = Color.white;
			_star3.color = Color.black;
			break;
			
		case 3:
			_star1.color = Color.white;
			_star2.color = Color.white;
			_star3.color = Color.white;
			break;

		default:
			_star1.color = Color.black;
			_star2.color = Color.black;
			_star3.color = Color.black;
			break;
		}
		
		_image.mainTexture = missionData.Image;
		
		_title.text = missionData.Name;
		
		_reward.text = "+" + string.Format("{0:N0}", missionData.RemaningReward);

		Selected(App.User.Regions.SelectedLevel.UniqueId == missionData.UniqueId);
	}
	
	public void Selected(bool selected)
	{
		// The selected tint is a light green; unselected resets to white.
		_buttonBG.color = selected ? new Color(155f / 255f, 1f, 86f / 255f) : Color.white;
	}

	protected virtual void OnClick()
	{
		if(EventMissionSelected != null)
			EventMissionSelected(MissionData);
	}
}
