/*
 * Mirrors a child Toggle's state in its visuals. On shows the Accent image, sets the selected
 * background colour and raises ToogleActivo(true); off hides the accent and restores the normal
 * colour.
 */
using UnityEngine;
using UnityEngine.UI;
public class ToggleMetaverseController : MonoBehaviour
{
    public Toggle Toggle;
    public Image Accent;
    public Image BackGround;

    public Color ColorSelected;
    public Color ColorNormal;
    public delegate void BoolDelegado(bool value);
    public event BoolDelegado ToogleActivo = null;
    private void Awake()
    {
        // Replaces any inspector-assigned Toggle with the first child Toggle, inactive ones
        // included.
        Toggle = GetComponentInChildren<Toggle>(true);
    }
    public void Value_Change()
    {
        if (Toggle.isOn)
        {
            Accent.gameObject.SetActive(true);
            BackGround.color = ColorSelected;
            ToogleActivo?.Invoke(true);
        }
        else
        {
            Accent.gameObject.SetActive(false);
            BackGround.color = ColorNormal;
        }
    }
}
