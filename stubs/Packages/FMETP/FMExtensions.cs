// Stand-in for FMETP STREAM (namespace FMETP): the texture extension methods the decoder calls
// (JPG to raw pixels, match a texture's size, load a JPG); decoding is handed on to the engine
// stand-in's Texture2D.LoadImage. Written from the scripts' calls.
using UnityEngine;

namespace FMETP
{
    public static class FMExtensions
    {
        /// <summary>Decodes the JPG into raw pixels of the format (R8 or RGB24), bottom row first.</summary>
        public static void FMJPGToRawTextureData(this byte[] jpg, ref byte[] raw, ref int width, ref int height, TextureFormat format)
        {
            var tex = new Texture2D(2, 2);
            if (!tex.LoadImage(jpg)) return;
            width = tex.width;
            height = tex.height;
            Color32[] px = tex.GetPixels32();
            int bpp = format == TextureFormat.R8 ? 1 : 3;
            var data = new byte[px.Length * bpp];
            for (int i = 0; i < px.Length; i++)
            {
                if (bpp == 1) data[i] = (byte)((px[i].r * 77 + px[i].g * 150 + px[i].b * 29) >> 8);
                else { data[i * 3] = px[i].r; data[i * 3 + 1] = px[i].g; data[i * 3 + 2] = px[i].b; }
            }
            raw = data;
        }

        /// <summary>Replaces target with a texture of the size (same format) when its size differs.</summary>
        public static void FMMatchResolution(this Texture2D source, ref Texture2D target, int width, int height)
        {
            if (target != null && target.width == width && target.height == height) return;
            var format = target != null ? target.format : TextureFormat.RGB24;
            target = new Texture2D(width, height, format, false);
        }

        /// <summary>Loads the JPG into target (made when null).</summary>
        public static void FMLoadJPG(this Texture2D source, ref Texture2D target, byte[] jpg)
        {
            if (target == null) target = new Texture2D(2, 2);
            target.LoadImage(jpg);
        }
    }
}
