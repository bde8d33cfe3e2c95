/*
 * List row for one animation clip: it shows the clip's editor name and length, and raises Play or
 * Seleccionar with the clip when the matching button is clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnimacionClipItemController : MonoBehaviour
{
    public delegate void AnimationClipPTWNewDelegate(AnimationClipPTWNew clip);
    public event AnimationClipPTWNewDelegate Play;
    public event AnimationClipPTWNewDelegate Seleccionar;

    public AnimationClipPTWNew ClipPTW;
    public Text Name;

    public void Init(AnimationClipPTWNew clip)
    {
        ClipPTW = clip;
        Name.text = ClipPTW.NombreClipEditor + " (" + ClipPTW.Clip.length.ToTimeString() + ")";
    }

    /// <summary>
    /// Shows the underlying clip's name, replacing the editor name and duration set by Init.
    /// </summary>
    public void ToForm()
    {
        Name.text = ClipPTW.Clip.name;
    }

    public void Play_Click()
    {
        Play?.Invoke(ClipPTW);
    }

    public void Seleccionar_Click()
{
        Seleccionar?.Invoke(ClipPTW);
    }

    /// <summary>
    /// True when at least one listener is subscribed to Play, which lets callers check before
    /// subscribing.
    /// </summary>
    public bool PlayAsociado
    {
        get
        {
            return Play != null;
        }
    }
}
