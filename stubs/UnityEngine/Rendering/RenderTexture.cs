// Stand-in for Unity: UnityEngine.RenderTexture. Nothing is rendered; it keeps its size and format and a colour
// buffer that Graphics.Blit copies textures into and Camera.Render clears to the camera's background colour, so
// ReadPixels after a Blit gives back what was blitted. active, GetTemporary/ReleaseTemporary, Release.
using System.Collections.Generic;
using UnityEngine.Experimental.Rendering;

namespace UnityEngine
{
    public class RenderTexture : Texture
    {
        Color[] m_Buffer;

        public static RenderTexture active { get; set; }

        internal RenderTexture() : this(256, 256, 0) { }

        public RenderTexture(int width, int height, int depth)
            : this(width, height, depth, RenderTextureFormat.Default) { }

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
            : this(width, height, depth, format, RenderTextureReadWrite.Default) { }

        /// <summary>
        /// The readWrite argument is ignored here. In Unity it chooses between sRGB and linear
        /// reads and writes.
        /// </summary>
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format, RenderTextureReadWrite readWrite)
        {
            m_Width = width;
            m_Height = height;
            this.depth = depth;
            this.format = format;
        }

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format, int mipCount)
            : this(width, height, depth, format)
        {
            m_MipCount = mipCount;
        }

        /// <summary>
        /// The format is always ARGB64 here, whatever graphics format is passed. In Unity, format
        /// follows the given graphics format.
        /// </summary>
        public RenderTexture(int width, int height, int depth, GraphicsFormat format)
            : this(width, height, depth, RenderTextureFormat.ARGB64)
        {
            graphicsFormat = format;
        }

        public RenderTexture(RenderTexture textureToCopy)
            : this(textureToCopy.width, textureToCopy.height, textureToCopy.depth, textureToCopy.format)
        {
            graphicsFormat = textureToCopy.graphicsFormat;
            m_MipCount = textureToCopy.m_MipCount;
        }

        int m_MipCount = 1;

        public override int width
        {
            get { return m_Width; }
            set { if (value != m_Width) { m_Width = value; m_Buffer = null; } }
        }

        public override int height
        {
            get { return m_Height; }
            set { if (value != m_Height) { m_Height = value; m_Buffer = null; } }
        }

        public int depth { get; set; }
        public RenderTextureFormat format { get; set; }
        internal GraphicsFormat graphicsFormat = GraphicsFormat.R8G8B8A8_UNorm;
        public override int mipmapCount => m_MipCount;

        public void Release() { m_Buffer = null; }
        /// <summary>
        /// Empty here, so Blit results stay in the buffer. Unity's DiscardContents marks the
        /// contents as no longer needed.
        /// </summary>
        public void DiscardContents() { }

        // ---- the colour buffer ----
        internal Color ReadPixel(int x, int y)
        {
            if (m_Buffer == null || x < 0 || y < 0 || x >= m_Width || y >= m_Height) return new Color(0f, 0f, 0f, 0f);
            return m_Buffer[y * m_Width + x];
        }

        internal void Fill(Color c)
        {
            m_Buffer = new Color[m_Width * m_Height];
            for (int i = 0; i < m_Buffer.Length; i++) m_Buffer[i] = c;
        }

        /// <summary>Copies (nearest-sampled) a texture's colours into the buffer.</summary>
        internal void CopyFrom(Texture source)
        {
            int w = m_Width, h = m_Height;
            var buf = new Color[w * h];
            if (source is Texture2D t && t.width > 0 && t.height > 0)
            {
                for (int y = 0; y < h; y++)
                    for (int x = 0; x < w; x++)
                        buf[y * w + x] = t.GetPixel(x * t.width / w, y * t.height / h);
            }
            else if (source is RenderTexture r && r.m_Buffer != null && r.width > 0 && r.height > 0)
            {
                for (int y = 0; y < h; y++)
                    for (int x = 0; x < w; x++)
                        buf[y * w + x] = r.m_Buffer[(y * r.height / h) * r.width + x * r.width / w];
            }
            else return;
            m_Buffer = buf;
        }

        // ---- temporaries ----
        static readonly List<RenderTexture> s_Pool = new List<RenderTexture>();
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer) => GetTemporary(width, height, depthBuffer, RenderTextureFormat.Default);
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format)
            => GetTemporary(width, height, depthBuffer, format, RenderTextureReadWrite.Default);

        /// <summary>
        /// A pooled texture is reused when its width, height, depth and format match; readWrite is
        /// not compared and only reaches a newly made texture. Released temporaries stay in a pool
        /// of up to 16, oldest dropped first, rather than being freed after unused frames as in
        /// Unity.
        /// </summary>
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format, RenderTextureReadWrite readWrite)
        {
            for (int i = 0; i < s_Pool.Count; i++)
            {
                RenderTexture r = s_Pool[i];
                if ((object)r != null && r.m_Width == width && r.m_Height == height && r.depth == depthBuffer && r.format == format)
                {
                    s_Pool.RemoveAt(i);
                    return r;
                }
            }
            return new RenderTexture(width, height, depthBuffer, format, readWrite) { name = "TempBuffer" };
        }

        public static void ReleaseTemporary(RenderTexture temp)
        {
            if ((object)temp == null || s_Pool.Contains(temp)) return;
            if (s_Pool.Count >= 16) s_Pool.RemoveAt(0);
            s_Pool.Add(temp);
        }
    }
}
