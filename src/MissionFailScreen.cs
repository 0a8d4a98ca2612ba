/*
 * Shows the mission-failed screen with the cause, an optional restart price, a retry or no-retry
 * group, and an airplane offer. A purchase from the offer triggers RestartMission while the screen
 * is shown, and the buttons forward to their events.
 */
using UnityEngine;
using System;

/// <summary>
/// Will show the mission failed screen
/// </summary>
public class MissionFailScreen : UIScreen 
{
	[SerializeField]
	UILabel _retryPriceLabel;

	[SerializeField]
	UIButton _retryButton;

	[SerializeField]
	UILabel _causeLabel;

	[SerializeField]
	AirplaneOffer _offerScreen;

	[SerializeField]
	GameObject _retryGroup;
	[SerializeField]
	GameObject _noRetryGroup;

	public Action EventContinue;
	public Action EventRestartMission;
	public Action EventRetryMission;

	public void Show(int restartPrice, bool retry, string cause)
	{
		if (_retryPriceLabel != null)
		{
			_retryPriceLabel.text = restartPrice.ToString();
		}

		if (_retryButton != null)
		{
			_retryGroup.gameObject.SetActive(retry);
			_noRetryGroup.gameObject.SetActive(!retry);
		}

		_causeLabel.text = cause;

		Show();

		_offerScreen.ShowOffer();
		// This subscription is removed again in Hide, so each Show is matched by a Hide.
		_offerScreen.EventBought += RestartMission;
	}

	public override void Hide()
	{
		_offerScreen.EventBought -= RestartMission;
		base.Hide();
	}

	public void Continue()
	{
		if (EventContinue != null)
			EventContinue();
	}

	public void RestartMission()
	{
		if (EventRestartMission != null)
			EventRestartMission();
	}

	public void RetryMission()
	{
		if (EventRetryMission != null)
			EventRetryMission();
	}
}
