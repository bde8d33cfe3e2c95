// Stand-in for Unity: UnityEngine.ImageConversion (LoadImage, EncodeToPNG, EncodeToJPG as extension methods of
// Texture2D), handed on to StbImageSharp (decode) and StbImageWriteSharp (encode). Rows are flipped: images store
// the top row first, Unity textures the bottom row first.
using System;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// LoadImage decodes with StbImageSharp into RGBA bytes, flips them into bottom-first Color
    /// rows and hands them to SetContent; both encoders flip m_Pixels back into top-first RGBA
    /// bytes through Color32, which rounds each channel to 8 bits.
    /// </summary>
    public static class ImageConversion
    {
        public static bool LoadImage(this Texture2D tex, byte[] data) => LoadImage(tex, data, false);

        public static bool LoadImage(this Texture2D tex, byte[] data, bool markNonReadable)
        {
            if (tex == null) throw new ArgumentNullException(nameof(tex));
            if (data == null || data.Length == 0) return false;
            StbImageSharp.ImageResult img;
            try
            {
                img = StbImageSharp.ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
            }
            catch (Exception)
            {
                img = null;
            }
            if (img == null || img.Data == null)
            {
                // Unity shows its "?" image (8x8 red-ish) and returns false; a blank 8x8 is used here.
                tex.SetContent(8, 8, TextureFormat.RGBA32, new Color[64]);
                return false;
            }
            int w = img.Width, h = img.Height;
            var px = new Color[w * h];
            byte[] d = img.Data;
            for (int y = 0; y < h; y++)
            {
                int srcRow = (h - 1 - y) * w * 4;
                for (int x = 0; x < w; x++)
                {
                    int o = srcRow + x * 4;
                    px[y * w + x] = new Color(d[o] / 255f, d[o + 1] / 255f, d[o + 2] / 255f, d[o + 3] / 255f);
                }
            }
            // Only sources that held alpha are stored as RGBA32. Grey and RGB images become RGB24,
            // though their pixels keep the alpha the decoder filled in.
            bool hasAlpha = img.SourceComp == StbImageSharp.ColorComponents.RedGreenBlueAlpha
                         || img.SourceComp == StbImageSharp.ColorComponents.GreyAlpha;
            tex.SetContent(w, h, hasAlpha ? TextureFormat.RGBA32 : TextureFormat.RGB24, px);
            if (markNonReadable) tex.Apply(false, true);
            return true;
        }

        static byte[] TopDownRGBA(Texture2D tex)
        {
            int w = tex.width, h = tex.height;
            var bytes = new byte[w * h * 4];
            Color[] px = tex.m_Pixels;
            for (int y = 0; y < h; y++)
            {
                int dstRow = (h - 1 - y) * w * 4;
                for (int x = 0; x < w; x++)
                {
                    Color32 c = px[y * w + x];
                    int o = dstRow + x * 4;
                    bytes[o] = c.r; bytes[o + 1] = c.g; bytes[o + 2] = c.b; bytes[o + 3] = c.a;
                }
            }
            return bytes;
        }

        public static byte[] EncodeToPNG(this Texture2D tex)
        {
            if (tex == null) throw new ArgumentNullException(nameof(tex));
            if (tex.width == 0 || tex.height == 0) return null;
            using var ms = new MemoryStream();
            new StbImageWriteSharp.ImageWriter().WritePng(TopDownRGBA(tex), tex.width, tex.height,
                StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, ms);
            return ms.ToArray();
        }

        public static byte[] EncodeToJPG(this Texture2D tex) => EncodeToJPG(tex, 75);

        public static byte[] EncodeToJPG(this Texture2D tex, int quality)
        {
            if (tex == null) throw new ArgumentNullException(nameof(tex));
            if (tex.width == 0 || tex.height == 0) return null;
            if (quality < 1) quality = 1;
            if (quality > 100) quality = 100;
            using var ms = new MemoryStream();
            new StbImageWriteSharp.ImageWriter().WriteJpg(TopDownRGBA(tex), tex.width, tex.height,
                StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, ms, quality);
            return ms.ToArray();
        }
    }
}
