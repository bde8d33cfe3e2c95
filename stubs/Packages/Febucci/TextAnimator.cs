// Stand-in for Text Animator (Febucci.UI): TextAnimator, in the author's version driven by UpdatePTW. It takes a
// text with effect tags (<wave>, {fade} ...), keeps TextMesh Pro's own rich-text tags, drops the effect tags and
// writes the result to the TMP text component beside it (effects are not animated).
using System.Text;
using TMPro;
using UnityEngine;

namespace Febucci.UI
{
    public class TextAnimator : MonoBehaviour
    {
        static readonly string[] TmpTags =
        {
            "b", "i", "u", "s", "color", "size", "sup", "sub", "align", "mark", "font", "material", "sprite", "link", "alpha",
            "cspace", "indent", "line-height", "line-indent", "margin", "mspace", "noparse", "pos", "rotate", "voffset",
            "width", "gradient", "smallcaps", "lowercase", "uppercase", "allcaps", "nobr", "page", "style", "br", "strikethrough"
        };

        TMP_Text tmproText;
        string lastText;

        /// <summary>The text last shown, without effect tags.</summary>
        public string text { get; private set; } = "";

        /// <summary>Shows texto (when it changed, or always when forzar) on the TMP text component; a null texto keeps the last one.</summary>
        public void UpdatePTW(bool forzar, string texto)
        {
            if (texto == null) texto = lastText ?? "";
            if (!forzar && texto == lastText) return;
            lastText = texto;
            text = QuitarEtiquetasDeEfectos(texto);
            if (tmproText == null) tmproText = GetComponent<TMP_Text>();
            if (tmproText != null) tmproText.text = text;
        }

        static string QuitarEtiquetasDeEfectos(string s)
        {
            var sb = new StringBuilder(s.Length);
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '{')
                {
                    int close = s.IndexOf('}', i + 1);
                    if (close > i) { i = close; continue; }
                }
                else if (c == '<')
                {
                    int close = s.IndexOf('>', i + 1);
                    if (close > i)
                    {
                        string name = s.Substring(i + 1, close - i - 1).TrimStart('/');
                        int cut = name.IndexOfAny(new[] { '=', ' ' });
                        if (cut >= 0) name = name.Substring(0, cut);
                        if (name.Length > 0 && name[0] != '#' && System.Array.IndexOf(TmpTags, name.ToLowerInvariant()) < 0)
                        {
                            i = close;
                            continue;
                        }
                    }
                }
                sb.Append(c);
            }
            return sb.ToString();
        }
    }
}
