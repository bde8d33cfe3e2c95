// Stand-in for Unity: UnityEngine.CanvasRenderer (the colour/alpha a Graphic's fades write; renders nothing).
namespace UnityEngine
{
    [DisallowMultipleComponent]
    public sealed class CanvasRenderer : Component
    {
        private Color m_Color = Color.white;

        public CanvasRenderer() { }

        public bool cull { get; set; }

        public void SetColor(Color color) => m_Color = color;
        public Color GetColor() => m_Color;
    }
}
