/*
 * Shows the alert widget when NewsScreen reports unread news, on enable and when the remote config
 * changes.
 */
using UnityEngine;

public class NewsAlert : MonoBehaviour {
	[SerializeField]
	UIWidget _alert;

	void OnEnable()
	{
		_alert.gameObject.SetActive(NewsScreen.HasUnreadNews);
	}
	void OnRemoteConfigChanged()
	{
		_alert.gameObject.SetActive(NewsScreen.HasUnreadNews);
	}
}
