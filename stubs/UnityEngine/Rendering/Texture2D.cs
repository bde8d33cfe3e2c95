// Stand-in for Unity: UnityEngine.Texture2D with real pixels (row 0 is the bottom row, as in Unity).
// Get/SetPixel(s)(32), GetPixelBilinear, LoadRawTextureData, ReadPixels (from RenderTexture.active,
// or a flat colour for the screen). PNG/JPG coding is in ImageConversion (StbImageSharp / StbImageWriteSharp).
using System;

namespace UnityEngine
{
    public class Texture2D : Texture
    {
        internal Color[] m_Pixels;
        TextureFormat m_Format;
        bool m_MipChain;
        /// <summary>
        /// Nothing here checks m_Readable before reading or writing pixels, whereas Unity throws on
        /// pixel access to a texture that is not readable; only isReadable reports the flag.
        /// </summary>
        bool m_Readable = true;

        internal Texture2D() : this(2, 2) { }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true, false) { }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
            : this(width, height, textureFormat, mipChain, false) { }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain, bool linear)
        {
            if (width < 0 || height < 0) throw new ArgumentException("Texture2D: negative size");
            m_Format = textureFormat;
            m_MipChain = mipChain;
            Allocate(width, height);
        }

        void Allocate(int w, int h)
        {
            m_Width = w;
            m_Height = h;
            m_Pixels = new Color[w * h];
            // Unity fills a new texture with a grey-ish undefined colour; clear is a fair stand-in.
        }

        /// <summary>New size; the pixels are cleared (as Unity leaves them undefined).</summary>
        public bool Reinitialize(int width, int height) { Allocate(Math.Max(0, width), Math.Max(0, height)); return true; }

        public override int width { get { return m_Width; } set { throw new Exception("Texture2D.width can't be set; use Reinitialize"); } }
        public override int height { get { return m_Height; } set { throw new Exception("Texture2D.height can't be set; use Reinitialize"); } }

        public TextureFormat format => m_Format;
        public override int mipmapCount
        {
            get
            {
                if (!m_MipChain) return 1;
                int n = 1, s = Math.Max(m_Width, m_Height);
                while (s > 1) { s >>= 1; n++; }
                return n;
            }
        }
        public override bool isReadable => m_Readable;

        // ---- the shared textures ----
        static Texture2D s_White;
        public static Texture2D whiteTexture => s_White ??= Flat(Color.white, "UnityWhite");

        static Texture2D Flat(Color c, string name)
        {
            var t = new Texture2D(4, 4, TextureFormat.RGBA32, false);
            for (int i = 0; i < t.m_Pixels.Length; i++) t.m_Pixels[i] = c;
            t.name = name;
            return t;
        }

        // ---- format handling ----
        internal static bool IsFloatFormat(TextureFormat f)
        {
            switch (f)
            {
                case TextureFormat.RHalf: case TextureFormat.RGHalf: case TextureFormat.RGBAHalf:
                case TextureFormat.RFloat: case TextureFormat.RGFloat: case TextureFormat.RGBAFloat:
                case TextureFormat.BC6H:
                    return true;
            }
            return false;
        }

        /// <summary>What the format keeps of a colour (channels it lacks, 8-bit rounding).</summary>
        internal Color Store(Color c)
        {
            switch (m_Format)
            {
                case TextureFormat.RGB24: case TextureFormat.RGB565: case TextureFormat.DXT1: case TextureFormat.BC7:
                    c.a = 1f; break;
                case TextureFormat.R8: case TextureFormat.R16: case TextureFormat.RHalf: case TextureFormat.RFloat: case TextureFormat.BC4:
                    c.g = 0f; c.b = 0f; c.a = 1f; break;
                case TextureFormat.RG16: case TextureFormat.RGHalf: case TextureFormat.RGFloat: case TextureFormat.BC5:
                    c.b = 0f; c.a = 1f; break;
                case TextureFormat.Alpha8:
                    c.r = 1f; c.g = 1f; c.b = 1f; break;
            }
            if (!IsFloatFormat(m_Format))
            {
                c.r = Q(c.r); c.g = Q(c.g); c.b = Q(c.b); c.a = Q(c.a);
            }
            return c;
        }

        static float Q(float v)
        {
            if (v <= 0f) return 0f;
            if (v >= 1f) return 1f;
            return (float)Math.Round(v * 255f) / 255f;
        }

        int Wrap(int v, int size)
        {
            if (size <= 0) return 0;
            if (wrapMode == TextureWrapMode.Repeat)
            {
                v %= size;
                return v < 0 ? v + size : v;
            }
            return v < 0 ? 0 : (v >= size ? size - 1 : v);
        }

        // ---- pixels ----
        public Color GetPixel(int x, int y)
        {
            if (m_Width == 0 || m_Height == 0) return new Color(0f, 0f, 0f, 0f);
            return m_Pixels[Wrap(y, m_Height) * m_Width + Wrap(x, m_Width)];
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= m_Width || y >= m_Height) return;
            m_Pixels[y * m_Width + x] = Store(color);
        }

        public Color GetPixelBilinear(float u, float v)
        {
            if (m_Width == 0 || m_Height == 0) return new Color(0f, 0f, 0f, 0f);
            float fx = u * m_Width - 0.5f, fy = v * m_Height - 0.5f;
            int x0 = (int)Math.Floor(fx), y0 = (int)Math.Floor(fy);
            float tx = fx - x0, ty = fy - y0;
            Color c00 = GetPixel(x0, y0), c10 = GetPixel(x0 + 1, y0);
            Color c01 = GetPixel(x0, y0 + 1), c11 = GetPixel(x0 + 1, y0 + 1);
            return Color.Lerp(Color.Lerp(c00, c10, tx), Color.Lerp(c01, c11, tx), ty);
        }

        public Color[] GetPixels() => GetPixels(0);

        /// <summary>
        /// miplevel is ignored and the full-size pixels always come back, unlike Unity, which
        /// returns the smaller array of that mip level.
        /// </summary>
        public Color[] GetPixels(int miplevel)
        {
            return (Color[])m_Pixels.Clone();
        }

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            if (x < 0 || y < 0 || blockWidth < 0 || blockHeight < 0 || x + blockWidth > m_Width || y + blockHeight > m_Height)
                throw new ArgumentException("Texture2D.GetPixels: block out of bounds");
            var r = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++)
                Array.Copy(m_Pixels, (y + j) * m_Width + x, r, j * blockWidth, blockWidth);
            return r;
        }

        public Color32[] GetPixels32()
        {
            var r = new Color32[m_Pixels.Length];
            for (int i = 0; i < r.Length; i++) r[i] = m_Pixels[i];
            return r;
        }

        public void SetPixels(Color[] colors) => SetPixels(colors, 0);

        public void SetPixels(Color[] colors, int miplevel)
        {
            if (colors == null) throw new ArgumentNullException(nameof(colors));
            if (miplevel != 0) return; // only the top level is kept
            if (colors.Length < m_Pixels.Length) throw new ArgumentException("Texture2D.SetPixels: array size mismatch");
            for (int i = 0; i < m_Pixels.Length; i++) m_Pixels[i] = Store(colors[i]);
        }

        public void SetPixels32(Color32[] colors)
        {
            if (colors == null) throw new ArgumentNullException(nameof(colors));
            if (colors.Length < m_Pixels.Length) throw new ArgumentException("Texture2D.SetPixels32: array size mismatch");
            for (int i = 0; i < m_Pixels.Length; i++) m_Pixels[i] = Store(colors[i]);
        }

        public void SetPixels32(int x, int y, int blockWidth, int blockHeight, Color32[] colors)
        {
            if (colors == null) throw new ArgumentNullException(nameof(colors));
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++)
                {
                    int px = x + i, py = y + j;
                    if (px < 0 || py < 0 || px >= m_Width || py >= m_Height) continue;
                    m_Pixels[py * m_Width + px] = Store(colors[j * blockWidth + i]);
                }
        }

        public void Apply() => Apply(true, false);

        /// <summary>
        /// Pixel writes already land in m_Pixels, so this only clears the readable flag when asked;
        /// updateMipmaps is ignored and no mip levels are built, whereas Unity uploads the pixels
        /// to the GPU and regenerates the mips.
        /// </summary>
        internal void Apply(bool updateMipmaps, bool makeNoLongerReadable)
        {
            if (makeNoLongerReadable) m_Readable = false;
        }

        /// <summary>
        /// Empty in this stub, so the format and pixels stay as they are, whereas Unity converts
        /// the texture to a compressed format such as DXT1 or DXT5.
        /// </summary>
        public void Compress(bool highQuality) { }

        /// <summary>Replaces size, format and pixels (used by LoadImage).</summary>
        internal void SetContent(int w, int h, TextureFormat format, Color[] pixels)
        {
            m_Width = w;
            m_Height = h;
            m_Format = format;
            m_Pixels = pixels;
        }

        // ---- ReadPixels: from RenderTexture.active, or the screen (a flat colour) ----
        public void ReadPixels(Rect source, int destX, int destY)
        {
            RenderTexture rt = RenderTexture.active;
            int sx = (int)source.x, sy = (int)source.y, w = (int)source.width, h = (int)source.height;
            for (int j = 0; j < h; j++)
                for (int i = 0; i < w; i++)
                {
                    int dx = destX + i, dy = destY + j;
                    if (dx < 0 || dy < 0 || dx >= m_Width || dy >= m_Height) continue;
                    Color c = (object)rt != null ? rt.ReadPixel(sx + i, sy + j) : Graphics.ScreenColor;
                    m_Pixels[dy * m_Width + dx] = Store(c);
                }
        }

        // ---- raw data ----
        internal static int BytesPerPixel(TextureFormat f)
        {
            switch (f)
            {
                case TextureFormat.Alpha8: case TextureFormat.R8: return 1;
                case TextureFormat.ARGB4444: case TextureFormat.RGBA4444: case TextureFormat.RGB565: case TextureFormat.R16:
                case TextureFormat.RHalf: case TextureFormat.RG16: return 2;
                case TextureFormat.RGB24: return 3;
                case TextureFormat.RGHalf: case TextureFormat.RFloat: return 4;
                case TextureFormat.RGBAHalf: case TextureFormat.RGFloat: return 8;
                case TextureFormat.RGBAFloat: return 16;
                default: return 4;
            }
        }

        public void LoadRawTextureData(byte[] data)
        {
            if (data == null) throw new ArgumentNullException(nameof(data));
            int bpp = BytesPerPixel(m_Format);
            if (data.Length < m_Pixels.Length * bpp) throw new UnityException("LoadRawTextureData: not enough data provided (will result in overread).");
            for (int i = 0; i < m_Pixels.Length; i++)
            {
                int o = i * bpp;
                Color c;
                switch (m_Format)
                {
                    case TextureFormat.Alpha8: c = new Color(1f, 1f, 1f, F(data[o])); break;
                    case TextureFormat.R8: c = new Color(F(data[o]), 0f, 0f, 1f); break;
                    case TextureFormat.RG16: c = new Color(F(data[o]), F(data[o + 1]), 0f, 1f); break;
                    case TextureFormat.RGB24: c = new Color(F(data[o]), F(data[o + 1]), F(data[o + 2]), 1f); break;
                    case TextureFormat.ARGB32: c = new Color(F(data[o + 1]), F(data[o + 2]), F(data[o + 3]), F(data[o])); break;
                    case TextureFormat.BGRA32: c = new Color(F(data[o + 2]), F(data[o + 1]), F(data[o]), F(data[o + 3])); break;
                    case TextureFormat.RFloat: c = new Color(BitConverter.ToSingle(data, o), 0f, 0f, 1f); break;
                    case TextureFormat.RGFloat: c = new Color(BitConverter.ToSingle(data, o), BitConverter.ToSingle(data, o + 4), 0f, 1f); break;
                    case TextureFormat.RGBAFloat:
                        c = new Color(BitConverter.ToSingle(data, o), BitConverter.ToSingle(data, o + 4), BitConverter.ToSingle(data, o + 8), BitConverter.ToSingle(data, o + 12)); break;
                    case TextureFormat.RHalf: c = new Color(RH(data, o), 0f, 0f, 1f); break;
                    case TextureFormat.RGHalf: c = new Color(RH(data, o), RH(data, o + 2), 0f, 1f); break;
                    case TextureFormat.RGBAHalf: c = new Color(RH(data, o), RH(data, o + 2), RH(data, o + 4), RH(data, o + 6)); break;
                    // Compressed formats such as DXT1 or BC7 are read here as four plain bytes per
                    // pixel rather than decoded as blocks. ARGB4444, RGBA4444, RGB565 and R16 come
                    // out opaque black. Unity reads each of these formats in its own layout.
                    default:
                        c = bpp == 4 ? new Color(F(data[o]), F(data[o + 1]), F(data[o + 2]), F(data[o + 3])) : new Color(0f, 0f, 0f, 1f);
                        break;
                }
                m_Pixels[i] = c;
            }
        }

        static float F(byte b) => b / 255f;
        static float RH(byte[] d, int o) => (float)BitConverter.ToHalf(d, o);
    }
}
