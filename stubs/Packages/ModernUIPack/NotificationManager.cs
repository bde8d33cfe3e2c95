// Stand-in for Modern UI Pack (Michsky.UI.ModernUIPack): NotificationManager, a pop-up notification shown by
// OpenNotification and hidden by CloseNotification (its object is activated/deactivated; no animation).
using UnityEngine;

namespace Michsky.UI.ModernUIPack
{
    public class NotificationManager : MonoBehaviour
    {
        public bool isOn;

        public void OpenNotification()
        {
            isOn = true;
            gameObject.SetActive(true);
        }

        public void CloseNotification()
        {
            isOn = false;
            gameObject.SetActive(false);
        }
    }
}
