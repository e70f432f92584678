/*
 * Schedules and cancels local Android notifications by calling static methods on a Java plugin
 * class through AndroidJavaClass. InitNotification stores the title, small-icon colour and day
 * offsets, then clears pending notifications. StartNotification clears again and schedules one
 * notification per day offset. It does nothing before InitNotification or on non-Android
 * platforms.
 */
using UnityEngine;
using Assets.SimpleAndroidNotifications;
using System;

namespace GarmeRen
{
    public static class MPNotificationManager
    {
        public static string oneSignalAppID = null;

        public static string localpush_AppName;
        public static Color localpush_AndSmallIconColor;
        public static int[] localPush_Days;

        private static bool isInit;

        private const string FullClassName = "com.hippogames.simpleandroidnotifications.Controller";
        private const string MainActivityClassName = "com.unity3d.player.UnityPlayerNativeActivity";

        public static void InitNotification(string signalAppID, string pushTitle, Color andSmallIconColor, int[] pushDayInterval)
        {
            localpush_AppName = pushTitle;
            localpush_AndSmallIconColor = andSmallIconColor;
            localPush_Days = pushDayInterval;
            isInit = true;

            CancelAll();
        }

        public static void CancelAll()
        {
            if (Application.platform != RuntimePlatform.Android)
                return;

            // Each call creates a new AndroidJavaClass for the plugin controller. On every
            // non-Android platform this returns without doing anything.
            AndroidJavaClass notifierClass = new AndroidJavaClass(FullClassName);
            notifierClass.CallStatic("CancelAllNotifications");
        }

        private static void AndroidSetLocalPushs(string push1, string push2)
        {
            for (int iter = 0; iter < localPush_Days.Length; iter++)
            {
                // Offsets map to ids 1..n and alternate messages: odd ids get push1 and even ids
                // get push2. With offsets {30, 60}, id 1 shows push1 after 30 days and id 2 shows
                // push2 after 60 days, both counted from scheduling.
                string context = (iter + 1) % 2 == 0 ? push2 : push1;
                SendWithAppIcon_AND(iter + 1, TimeSpan.FromDays(localPush_Days[iter]), localpush_AppName, context, localpush_AndSmallIconColor, NotificationIcon.notify_icon_small);
            }
        }

        private static void IOSSetLocalPushs(string push1, string push2)
        {
            for (int iter = 0; iter < localPush_Days.Length; iter++)
            {
                string context = (iter + 1) % 2 == 0 ? push2 : push1;
                SendWithAppIcon_IOS(iter + 1, localpush_AppName, context, localPush_Days[iter] * 24 * 60 * 60);
            }
        }

        /// <summary>
        /// Every notification sent through here has sound, vibration and light on and uses the
        /// large icon named app_icon.
        /// </summary>
        private static int SendWithAppIcon_AND(int id, TimeSpan delay, string title, string message, Color smallIconColor, NotificationIcon smallIcon = NotificationIcon.Bell)
        {
            return SendCustom(new NotificationParams
            {
                Id = id,
                Delay = delay,
                Title = title,
                Message = message,
                Ticker = message, //tick 같으면 메세지를 덮어버림
                Sound = true,
                Vibrate = true,
                Light = true,
                SmallIcon = smallIcon,
                SmallIconColor = smallIconColor,
                LargeIcon = "app_icon"
            });
        }

        private static int SendCustom(NotificationParams notificationParams)
        {
            // The delay is passed to Java as milliseconds in a long. 30 days is 2,592,000,000 ms,
            // which is beyond the int range.
            var delay = (long)notificationParams.Delay.TotalMilliseconds;

            AndroidJavaClass notifierClass = new AndroidJavaClass(FullClassName);
            notifierClass.CallStatic(
                "SetNotification",
                notificationParams.Id,
                delay,
                notificationParams.Title,
                notificationParams.Message,
                notificationParams.Ticker,
                notificationParams.Sound ? 1 : 0,
                notificationParams.Vibrate ? 1 : 0,
                notificationParams.Light ? 1 : 0,
                notificationParams.LargeIcon,
                GetSmallIconName(notificationParams.SmallIcon),
                ColotToInt(notificationParams.SmallIconColor),
                MainActivityClassName
            );

            return notificationParams.Id;
        }

        private static void SendWithAppIcon_IOS(int id, string title, string body, int second)
        {
        }

        public static void StartNotification(string push1, string push2)
        {
            if (!isInit || Application.platform != RuntimePlatform.Android)
                return;

            // Cancelling first clears the notifications from an earlier call before the same ids
            // are scheduled again.
            CancelAll();
            AndroidSetLocalPushs(push1, push2);
        }


        private static int ColotToInt(Color color)
        {
            // Packs the 0–255 RGB channels into 0xRRGGBB and drops alpha. White gives 255*65536 +
            // 255*256 + 255 = 16777215.
            var c = (Color32)color;
            return (c.r * 65536) + (c.g * 256) + (c.b);
        }
        private static string GetSmallIconName(NotificationIcon icon)
        {
            // The plugin receives the enum name in lower case, so Bell becomes "bell".
            return icon.ToString().ToLower();
        }

        private static void ResetAppBadgeIcon()
        {
        }
    }
}
