// Stand-in for TextMesh Pro (TMPro): TMP_SelectionCaret, the graphic that draws an input field's caret (nothing is drawn).
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_SelectionCaret : MaskableGraphic
    {
    }
}
