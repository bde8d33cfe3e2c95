/*
 * Declares one static method taking a Texture2D and a readability flag.
 */
using UnityEngine;

public static class Textura2DLeible
{
    public static void SetTextureImporterFormat(Texture2D texture, bool isReadable)
    {
       
    }
}
