// Stand-in for Unity: UnityEngine.CanvasRenderer (the colour/alpha a Graphic's fades write; renders nothing).
namespace UnityEngine
{
    [DisallowMultipleComponent]
    public sealed class CanvasRenderer : Component
    {
        private Color m_Color = Color.white;

        public CanvasRenderer() { }

        public bool cull { get; set; }
        public bool cullTransparentMesh { get; set; }
        public bool hasMoved => false;
        public int absoluteDepth => -1;

        public void SetColor(Color color) => m_Color = color;
        public Color GetColor() => m_Color;
        public void SetAlpha(float alpha) => m_Color.a = alpha;
        public float GetAlpha() => m_Color.a;
        public float GetInheritedAlpha() => m_Color.a;
        public void Clear() { }
    }
}
