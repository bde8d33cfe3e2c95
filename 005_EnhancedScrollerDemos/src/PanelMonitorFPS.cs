/*
 * Shows or hides its own GameObject. Leaving play mode always shows it; entering play mode hides
 * it only when the HideinPlayMode toggle is on.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelMonitorFPS : MonoBehaviour {

    public Toggle HideinPlayMode;

    public void Show()
    {
        this.gameObject.SetActive(true);
    }

    public void Hide()
    {
        this.gameObject.SetActive(false);
    }

    internal void ExitPlayMode()
    {
        Show();
    }

    internal void EnterPlayMode()
    {
        if (HideinPlayMode.isOn)
        {
            Hide();
        }
    }
}
