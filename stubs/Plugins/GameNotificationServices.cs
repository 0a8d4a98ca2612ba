// Stand-in for the game's local-notification plugin (GameNotificationServices): a plain stand-in. Nothing
// is shown; scheduled notifications are kept in a list that the host can print. Host.Reset clears it.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class GameNotificationServices
{
    public class GameNotification
    {
        public int id;
        public int type;
        public DateTime fireUTCDate;
        public int badgeCount;
        public string alertBody;

        public GameNotification(int id, int type)
        {
            this.id = id;
            this.type = type;
        }

        public override string ToString()
        {
            return "notification " + id + " (type " + type + ") at " + fireUTCDate.ToString("yyyy-MM-dd HH:mm") + ", badge " + badgeCount + ": " + alertBody;
        }
    }

    public static readonly List<GameNotification> Scheduled = new List<GameNotification>();

    static GameNotificationServices()
    {
        Host.Resetting += delegate
        {
            Scheduled.Clear();
        };
    }

    public static void RegisterForNotifications()
    {
        Debug.Log("GameNotificationServices register");
    }

    public static void CancelAllLocalNotifications()
    {
        Scheduled.Clear();
    }

    // Forgets the notifications already delivered.
    public static void ClearLocalNotifications()
    {
        DateTime now = DateTime.UtcNow;
        Scheduled.RemoveAll(n => n.fireUTCDate <= now);
    }

    public static void ScheduleLocalNotification(GameNotification notification)
    {
        Scheduled.Add(notification);
    }
}
