// Stand-in for VacuumShaders Texture Adjustments (namespace VacuumShaders.TextureAdjustments):
// Adjust.CopyAndScale, a texture resized into a new one (point or bilinear sampling), for real.
// Written from the scripts' calls.
using UnityEngine;

namespace VacuumShaders.TextureAdjustments
{
    public static class Adjust
    {
        /// <summary>Makes destination a width x height copy of source.</summary>
        public static void CopyAndScale(ref Texture2D source, ref Texture2D destination, int width, int height, bool mipmaps, FilterMode filter, bool linear)
        {
            if (source == null || width <= 0 || height <= 0) return;
            var result = new Texture2D(width, height, TextureFormat.RGBA32, mipmaps, linear);
            var pixels = new Color[width * height];
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    float u = (x + 0.5f) / width, v = (y + 0.5f) / height;
                    pixels[y * width + x] = filter == FilterMode.Point
                        ? source.GetPixel(Mathf.Min(source.width - 1, (int)(u * source.width)), Mathf.Min(source.height - 1, (int)(v * source.height)))
                        : source.GetPixelBilinear(u, v);
                }
            }
            result.SetPixels(pixels);
            result.Apply();
            result.filterMode = filter;
            destination = result;
        }
    }
}
