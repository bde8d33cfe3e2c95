// Stand-in for TextMesh Pro (TMPro): TextMeshPro, the 3D text component (text and layout from TMP_Text; nothing is drawn).
namespace TMPro
{
    public class TextMeshPro : TMP_Text
    {
    }
}
