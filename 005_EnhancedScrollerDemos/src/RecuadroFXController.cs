/*
 * Shows or hides a track's transition frame, its in and out add buttons and its FX button, all
 * gated by the Enable toggle.
 */
using UnityEngine;
using UnityEngine.UI;

public class RecuadroFXController : MonoBehaviour
{
    public Image RecuadroFX;
    public Toggle Enable;
    public GameObject AddRecuadroFX_In;
    public GameObject AddRecuadroFX_Out;
    public GameObject FXButton;

    // Start is called before the first frame update
    void Start()
    {

    }


    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Sets the toggle first so that ShowFX takes the enabled branch, then forces the toggle
    /// visible whatever enabled was.
    /// </summary>
    internal void Activo(bool enabled)
    {
        Enable.isOn = enabled;
        ShowFX(enabled);
        Enable.gameObject.SetActive(true);
    }

    /// <summary>
    /// With the toggle on, every part, the toggle included, follows enabled. With it off, the parts
    /// stay hidden and only the toggle reappears when enabled is true, so it can be switched back
    /// on.
    /// </summary>
    internal void ShowFX(bool enabled)
    {
        if (Enable.isOn)
        {
            RecuadroFX.enabled = enabled;
            AddRecuadroFX_In.SetActive(enabled);
            AddRecuadroFX_Out.SetActive(enabled);
            FXButton.SetActive(enabled);
            Enable.gameObject.SetActive(enabled);
        }
        else
        {
            RecuadroFX.enabled = Enable.isOn;  
            AddRecuadroFX_In.SetActive(Enable.isOn);
            AddRecuadroFX_Out.SetActive(Enable.isOn);
            FXButton.SetActive(Enable.isOn);
            Enable.gameObject.SetActive(Enable.isOn);
            if (enabled)
            {
                Enable.gameObject.SetActive(enabled);
            }
        }
    }
}
