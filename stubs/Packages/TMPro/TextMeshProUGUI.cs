// Stand-in for TextMesh Pro (TMPro): TextMeshProUGUI, the UI text component (text and layout from TMP_Text; nothing is drawn).
namespace TMPro
{
    public class TextMeshProUGUI : TMP_Text
    {
    }
}
