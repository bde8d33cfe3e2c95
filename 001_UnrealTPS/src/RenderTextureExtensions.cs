using UnityEngine;

public static class RenderTextureExtensions
{
    public static Texture2D ToTexture2D(this RenderTexture text, Camera Cam)
    {
        // The camera renders into a fresh texture of the source size with a 24-bit depth buffer,
        // so the source texture is not drawn into.
        RenderTexture nuevatext = new RenderTexture(text.width, text.height, 24);

        // Crear una nueva textura de tipo Texture2D con el mismo tamaño de la textura original
        Texture2D texturaPNG = new Texture2D(text.width, text.height, TextureFormat.RGB24, false);

        // Asignar la textura de la cámara a la nueva textura

        Cam.targetTexture = nuevatext;
        Cam.Render();
        Cam.targetTexture = null;
        // ReadPixels copies from RenderTexture.active, so the fresh texture must be made active
        // before the copy.
        RenderTexture.active = nuevatext;
        // Copiar los píxeles de la textura renderizada a la nueva textura
        texturaPNG.ReadPixels(new Rect(0, 0, text.width, text.height), 0, 0);

        // Afterwards the camera targets the source texture again and the active target is cleared.
        Cam.targetTexture = text;
        RenderTexture.active = null;
        nuevatext.Release();
        UnityEngine.Object.Destroy(nuevatext);
        return texturaPNG;
    }

    internal static void ResizeTexture(this RenderTexture texture, Vector2 Size)
    {
        ResizeTexture(texture, (int)Size.x, (int)Size.y); }
    internal static void ResizeTexture(this RenderTexture texture, float ancho, float alto)
    {
        // A created render texture cannot change size, so it is released first. The casts
        // truncate, so 99.9 becomes 99.
        texture.DiscardContents();
        texture.Release();
        texture.width = (int)ancho;
        texture.height = (int)alto;
    }

    public static void Destruir(this RenderTexture tex, bool ExisteTexturaenEscena)
    {
        if (tex != null)
        {
            // Only released when the scene does not also use it. A null texture is ignored.
            if (!ExisteTexturaenEscena)
            {
                tex.Release();
            }
        }
    }
}
