// Stand-in for Unity: UnityEngine.Font (a font asset by name; no glyphs are rasterised).
namespace UnityEngine
{
    public sealed class Font : Object
    {
        public Font() { }
        public Font(string name) { this.name = name; }

        public Material material { get; set; }
    }
}
