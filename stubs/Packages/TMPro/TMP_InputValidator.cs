// Stand-in for TextMesh Pro (TMPro): TMP_InputValidator, a custom validator an input field asks for each typed character.
using UnityEngine;

namespace TMPro
{
    public abstract class TMP_InputValidator : ScriptableObject
    {
        public abstract char Validate(ref string text, ref int pos, char ch);
    }
}
