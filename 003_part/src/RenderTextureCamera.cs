using PorralCore;
using UnityEngine;

/// <summary>
/// Added to the main camera to pass each rendered frame to subscribers.
/// </summary>
public class RenderTextureCamera : MonoBehaviour
{
    public delegate void TexturaGrabadaDelegate(RenderTexture RenderTexture);

    public event TexturaGrabadaDelegate TexturaGrabada;
    /// <summary>
    /// The source is blitted to destination after subscribers receive it.
    /// </summary>
    public void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        TexturaGrabada?.Invoke(source);
        Graphics.Blit(source, destination);

    }
}
