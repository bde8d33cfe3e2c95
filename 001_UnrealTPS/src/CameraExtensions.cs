using UnityEngine;

/// <summary>
/// Camera extensions class.
/// </summary>
public static class CameraExtensions
{
	#region Methods

	/// <summary>
	/// Takes a screenshot and returns a Texture2D with its content, rendering everything that is visible in the camera.
	/// The texture is constrained only by the screen resolution, so UI and Rect Transform will not be captured.
	/// </summary>
	/// <returns>The Texture2D with the screenshot.</returns>
	public static Texture2D ToTexture2D(this Camera Cam)
    {
        RenderTexture RtOld = null;

        if (Cam.targetTexture != null)
        {
            RtOld = Cam.targetTexture;
        }

        // Renders at the screen resolution with a 24-bit depth buffer into a temporary texture.
        RenderTexture rt = new RenderTexture(Screen.width, Screen.height, 24);
        Texture2D colorImage = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);

        Cam.targetTexture = rt;
        Cam.Render();
        // The camera is detached right after rendering, and any previous target is put back below.
        Cam.targetTexture = null;

        // ReadPixels reads from the active render texture, so rt must be active first.
        RenderTexture.active = rt;

        colorImage.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);    
        colorImage.Apply();

        if (RtOld != null)
        {
            Cam.targetTexture = RtOld;
        }
        // Clears the active target before the temporary texture is destroyed.
        RenderTexture.active = null;
        Object.Destroy(rt);

        return colorImage;
    }
	#endregion
}
