// Stand-in for Simple Android Notifications' NotificationManager (Assets.SimpleAndroidNotifications), written for this project from its callers.
using System;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    public enum NotificationIcon
    {
        Bell,
        Heart,
        Message,
        Star
    }

    public enum NotificationExecuteMode
    {
        Inexact,
        Exact,
        ExactAndAllowWhileIdle
    }

    public class NotificationParams
    {
        public int Id;
        public TimeSpan Delay;
        public string Title;
        public string Message;
        public string Ticker;
        public bool Sound = true;
        public bool Vibrate = true;
        public int[] Vibration;
        public bool Light = true;
        public int LightOnMs = 3000;
        public int LightOffMs = 3000;
        public Color LightColor;
        public NotificationIcon SmallIcon;
        public Color SmallIconColor;
        public string LargeIcon = "";
        public NotificationExecuteMode ExecuteMode;
        public bool Repeat;
        public TimeSpan RepeatInterval;
    }

    public static class NotificationIdHandler
    {
        private static int lastId;

        public static int GetNotificationId()
        {
            return ++lastId;
        }
    }

    // Nothing reaches a device: scheduled notifications are printed.
    public static class NotificationManager
    {
        public static int SendCustom(NotificationParams notificationParams)
        {
            // Only logs, where the plugin schedules an Android notification; sound, vibration,
            // icons, repeat and execute mode are unused.
            Debug.Log("Notification in " + notificationParams.Delay.ToString(@"d\.hh\:mm\:ss") + ": " + notificationParams.Title + " - " + notificationParams.Message);
            return notificationParams.Id;
        }

        public static int SendWithAppIcon(TimeSpan delay, string title, string message, Color smallIconColor, NotificationIcon smallIcon = NotificationIcon.Bell, bool silent = false)
        {
            return SendCustom(new NotificationParams
            {
                Id = NotificationIdHandler.GetNotificationId(),
                Delay = delay,
                Title = title,
                Message = message,
                Ticker = message,
                Sound = !silent,
                Vibrate = !silent,
                SmallIcon = smallIcon,
                SmallIconColor = smallIconColor,
                LargeIcon = "app_icon"
            });
        }

        public static void CancelAll()
        {
            // Only logs; nothing scheduled is cancelled.
            Debug.Log("Notifications cancelled");
        }
    }
}
