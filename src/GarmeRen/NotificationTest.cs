/*
 * Test harness for MPNotificationManager. It sets up two offsets of 30 and 60 days, schedules
 * notifications when the app loses focus or quits, and cancels them when focus returns.
 */
using UnityEngine;

namespace GarmeRen
{
    public class NotificationTest : MonoBehaviour
    {

        // Use this for initialization
        void Awake()
        {
            MPNotificationManager.InitNotification("YOUR_ONESIGNAL_APP_ID", "TEEEST", Color.white, new int[2] { 30, 60 });
        }

        public void OnApplicationFocus(bool focusStatus)
        {
            if (!focusStatus)
            {
                MPNotificationManager.StartNotification("Push11111","Push2222");
            }
            else
            {
                MPNotificationManager.CancelAll();
            }
        }

        void OnApplicationQuit()
        {
            MPNotificationManager.StartNotification("Push1111Quit","Push2222Quit");
        }
    }
}
