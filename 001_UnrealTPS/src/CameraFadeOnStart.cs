/*
 * When enabled and fadeInWhenSceneStarts is set, starts a camera alpha fade using the configured
 * color and duration.
 */
using UnityEngine;

public class CameraFadeOnStart : MonoBehaviour
{
    public bool fadeInWhenSceneStarts = true;
    public Color fadeColor = Color.black;
    public float fadeTime = 5;
    void OnEnable()
    {
        if (fadeInWhenSceneStarts)
            Fade();
    }
    public void Fade()
    {
        CameraFade.StartAlphaFade(fadeColor, true, fadeTime);
    }
}
