// Stand-in for Unity: UnityEngine.Texture (base of all textures: size, wrap and filter mode; holds no GPU data).
namespace UnityEngine
{
    public class Texture : Object
    {
        internal int m_Width;
        internal int m_Height;

        public Texture() { }

        public virtual int width { get { return m_Width; } set { m_Width = value; } }
        public virtual int height { get { return m_Height; } set { m_Height = value; } }

        public TextureWrapMode wrapMode { get; set; } = TextureWrapMode.Repeat;
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public virtual int mipmapCount => 1;
        public virtual bool isReadable => true;
    }
}
