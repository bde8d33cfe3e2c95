/*
 * One dropdown row view. Its IsOn flag shows or hides the icon, and the icon is toggled only when
 * the value really changes.
 */
using Michsky.UI.ModernUIPack;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Asset2dDropdownItem : MonoBehaviour
{
    public Image Icon;
    public TextMeshProUGUI Text;
    private bool _IsOn = false;

    public bool IsOn
    {
        get
        {
            return _IsOn;
        }

        set
        {
            if (_IsOn != value)
            {
                _IsOn = value;
                Icon.gameObject.SetActive(value);
            }
        }
    }
}
