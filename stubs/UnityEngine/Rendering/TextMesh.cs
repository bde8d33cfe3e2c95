// Stand-in for Unity: UnityEngine.TextMesh (legacy 3D text; draws nothing, keeps its text and character size).
namespace UnityEngine
{
    public sealed class TextMesh : Component
    {
        public string text { get; set; } = "Hello World";
        public float characterSize { get; set; } = 1f;
    }
}
