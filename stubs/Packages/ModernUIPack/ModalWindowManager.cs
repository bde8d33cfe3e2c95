// Stand-in for Modern UI Pack (Michsky.UI.ModernUIPack): ModalWindowManager, a modal window shown by OpenWindow
// and hidden by CloseWindow (its object is activated/deactivated; no animation).
using UnityEngine;

namespace Michsky.UI.ModernUIPack
{
    public class ModalWindowManager : MonoBehaviour
    {
        public bool isOn;

        public void OpenWindow()
        {
            isOn = true;
            gameObject.SetActive(true);
        }

        public void CloseWindow()
        {
            isOn = false;
            gameObject.SetActive(false);
        }
    }
}
