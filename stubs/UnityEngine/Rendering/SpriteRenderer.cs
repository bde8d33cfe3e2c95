// Stand-in for Unity: UnityEngine.SpriteRenderer (draws nothing; bounds from its sprite).
namespace UnityEngine
{
    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;

        internal override Bounds? LocalBounds() => sprite != null ? sprite.bounds : null;
    }
}
