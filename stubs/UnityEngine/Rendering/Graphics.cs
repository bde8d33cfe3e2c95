// Stand-in for Unity: UnityEngine.Graphics. Nothing is drawn: Blit and CopyTexture copy colours between textures
// (the shader of a Blit's material is not run), DrawMesh* are plain. ScreenColor is what "the screen" holds.
namespace UnityEngine
{
    public static class Graphics
    {
        /// <summary>The flat colour the screen shows: the main camera's background colour (black without one).</summary>
        internal static Color ScreenColor
        {
            get
            {
                Camera c = Camera.main;
                return (object)c != null ? c.backgroundColor : Color.black;
            }
        }

        public static void Blit(Texture source, RenderTexture dest)
        {
            if ((object)dest == null) return; // to the screen: nothing to keep
            if ((object)source != null) dest.CopyFrom(source);
        }

        public static void Blit(Texture source, RenderTexture dest, Material mat) => Blit(source, dest);

        public static void Blit(Texture source, RenderTexture dest, Material mat, int pass) => Blit(source, dest);

        public static void CopyTexture(Texture src, Texture dst)
        {
            if ((object)src == null || (object)dst == null) return;
            if (dst is RenderTexture rt) { rt.CopyFrom(src); return; }
            if (dst is Texture2D t)
            {
                if (src is Texture2D s && s.width == t.width && s.height == t.height)
                {
                    for (int i = 0; i < t.m_Pixels.Length; i++) t.m_Pixels[i] = t.Store(s.m_Pixels[i]);
                }
                else if (src is RenderTexture r)
                {
                    for (int y = 0; y < t.height; y++)
                        for (int x = 0; x < t.width; x++)
                            t.m_Pixels[y * t.width + x] = t.Store(r.ReadPixel(x, y));
                }
            }
        }

        public static void DrawMeshNow(Mesh mesh, Matrix4x4 matrix) { }

        public static void DrawMeshInstanced(Mesh mesh, int submeshIndex, Material material, Matrix4x4[] matrices) { }
    }
}
