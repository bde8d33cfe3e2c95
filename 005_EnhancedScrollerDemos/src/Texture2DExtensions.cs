// The author's own code, missing from the tree, written from its callers (RecientesController,
// RecienteItemController, Texture2dFiltersPTW, HelperCache, HttpwebrequestPTW, ItemInventario_Controller):
// small Texture2D helpers — is it an empty/failed image, a copy of it, the bytes of one row.
using UnityEngine;

public static class Texture2DExtensions
{
    /// <summary>
    /// True si no hay textura o si es la imagen de error que deja una carga fallida (8x8).
    /// </summary>
    public static bool Isnull(this Texture2D Textura)
    {
        if (Textura == null)
            return true;
        return Textura.width == 8 && Textura.height == 8;
    }

    /// <summary>Una copia de la textura (mismo tamaño, formato, píxeles y modos de filtro y repetición).</summary>
    public static Texture2D Clone(this Texture2D Textura)
    {
        if (Textura == null)
            return null;
        Texture2D Copia = new Texture2D(Textura.width, Textura.height, Textura.format, Textura.mipmapCount > 1);
        Copia.SetPixels32(Textura.GetPixels32());
        Copia.filterMode = Textura.filterMode;
        Copia.wrapMode = Textura.wrapMode;
        Copia.name = Textura.name;
        Copia.Apply();
        return Copia;
    }

    /// <summary>Los bytes de una fila de píxeles tal como los da GetPixels32 (4 por píxel).</summary>
    public static int Stride(this Texture2D Textura)
    {
        return Textura.width * 4;
    }
}
