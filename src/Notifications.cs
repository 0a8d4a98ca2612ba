/*
 * Schedules local reminders while the app is paused. Awake cancels pending ones, and every pause
 * or resume clears and cancels them. Pausing then reschedules come-back messages at fixed day
 * offsets plus a starter-pack reminder. Notification ids and badge counts run from 1 upward across
 * both schedules.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class Notifications : MonoBehaviour
{
	public const int Hour2seg = 60 * 60; 	
	public const int Days2seg = Hour2seg * 24;
	
	public static readonly string SpecialPackBoughtSaveKey = "SpecialPackBoughtSaveKey";
	public static readonly string FirstDisplayDateTimeSaveKey = "FirstDisplayDateTime";
	public static readonly int SpecialPackDurationHours = 48;
	
	[SerializeField] private List<string> _comeBackMessages;
	
	private int _currentId;

	private void Start()
	{
		GameNotificationServices.RegisterForNotifications();
	}
	
	private void Awake()
	{
		GameNotificationServices.CancelAllLocalNotifications();
	}
	
	private void OnApplicationPause(bool paused)
	{
		GameNotificationServices.ClearLocalNotifications();
		GameNotificationServices.CancelAllLocalNotifications();

		if (paused)
		{
			ScheduleComeBackNotifications();
			ScheduleStarterPackNotifications();
		}
	}
	
	private void ScheduleComeBackNotifications()
	{
		// Resetting the id here also seeds the starter-pack id, so this must run first. With
		// messages, the come-back ids are 1 to 6 and the starter pack gets 7; without messages it
		// gets 1.
		_currentId = 1;
		
		if (_comeBackMessages.Count == 0)
		{
			return;
		}
		
		ScheduleComeBackForDays(1, 3, 7, 12, 28, 56);
	}
	
	private void ScheduleStarterPackNotifications()
	{
		if (PlayerPrefs.HasKey(FirstDisplayDateTimeSaveKey))
		{
			var dateString = PlayerPrefs.GetString(FirstDisplayDateTimeSaveKey, string.Empty);
			var date = DateTime.Parse(dateString);
			// Fires two hours before the 48-hour window from the stored first display time ends,
			// i.e. 46 hours after it, and only if that moment is still ahead.
			var trigger = date.AddHours(SpecialPackDurationHours - 2);
			var now = DateTime.Now;
			if (trigger > now)
			{
				GameNotificationServices.ScheduleLocalNotification(new GameNotificationServices.GameNotification(_currentId++, 3)
				{
					fireUTCDate = trigger,
					badgeCount = _currentId - 1,
					alertBody = "Pilot, this is your last chance to get the starter pack"
				});
			}
		}
	}
	
	private void ScheduleComeBackForDays(params int[] days)
	{
		foreach (var day in days)
		{
			// The id argument is evaluated, incrementing _currentId, before the initializer runs,
			// so badgeCount equals the notification's own id.
			GameNotificationServices.ScheduleLocalNotification(new GameNotificationServices.GameNotification(_currentId++, 2)
			{
				fireUTCDate = DateTime.UtcNow.AddDays(day),
				badgeCount = _currentId - 1,
				alertBody = Localization.Get(_comeBackMessages[UnityEngine.Random.Range(0, _comeBackMessages.Count)])
			});
		}
	}
}
