using UnityEngine;

/// <summary>
/// Top Left panel showing the current mission title and summary
/// </summary>
public class MissionSummaryPanel : MonoBehaviour 
{
	[SerializeField]
	UILabel _title;
	[SerializeField]
	UILabel _summary;

	/// <summary>
	/// Sets the info.
	/// </summary>
	/// <param name="missionData">Mission data.</param>
	public void SetInfo(MissionData missionData)
	{
		// The mission data must not be null.
		_title.text = missionData.Name;
		_summary.text = missionData.Summary;
	}
}
