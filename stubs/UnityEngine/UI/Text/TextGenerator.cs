// Stand-in for Unity: UnityEngine.TextGenerator, UICharInfo, UILineInfo. A simple fixed-advance layout: every
// character is fontSize*0.5 wide, a line is fontSize*lineSpacing high, lines break at '\n' only. Enough for
// scripts that place carets or popups from character positions.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct UICharInfo
    {
        public Vector2 cursorPos;
        public float charWidth;
    }

    public struct UILineInfo
    {
        public int startCharIdx;
        public int height;
        public float topY;
        public float leading;
    }

    public sealed class TextGenerator
    {
        private readonly List<UICharInfo> m_Characters = new List<UICharInfo>();
        private readonly List<UILineInfo> m_Lines = new List<UILineInfo>();
        private string m_LastText;
        private int m_LastFontSize = -1;
        private float m_LastSpacing = -1f;

        public TextGenerator() { }
        public TextGenerator(int initialCapacity) { }

        public IList<UICharInfo> characters => m_Characters;
        public IList<UILineInfo> lines => m_Lines;
        public Rect rectExtents { get; private set; }

        internal static float CharAdvance(int fontSize) => fontSize * 0.5f;
        internal static float LineHeight(int fontSize, float lineSpacing) => fontSize * (lineSpacing <= 0 ? 1f : lineSpacing);

        /// <summary>Lays out the text from the top left of a rect whose top edge is y = 0 (y grows downward negative).</summary>
        internal void Populate(string text, int fontSize, float lineSpacing)
        {
            text ??= "";
            if (text == m_LastText && fontSize == m_LastFontSize && lineSpacing == m_LastSpacing) return;
            m_LastText = text;
            m_LastFontSize = fontSize;
            m_LastSpacing = lineSpacing;
            m_Characters.Clear();
            m_Lines.Clear();

            float adv = CharAdvance(fontSize);
            float lh = LineHeight(fontSize, lineSpacing);
            float x = 0, y = 0, maxX = 0;
            m_Lines.Add(new UILineInfo { startCharIdx = 0, height = (int)lh, topY = 0, leading = 0 });
            for (int i = 0; i < text.Length; i++)
            {
                m_Characters.Add(new UICharInfo { cursorPos = new Vector2(x, y), charWidth = text[i] == '\n' ? 0 : adv });
                if (text[i] == '\n')
                {
                    y -= lh;
                    x = 0;
                    m_Lines.Add(new UILineInfo { startCharIdx = i + 1, height = (int)lh, topY = y, leading = 0 });
                }
                else
                {
                    x += adv;
                    if (x > maxX) maxX = x;
                }
            }
            // Unity adds one end-of-text character for the caret after the last one.
            m_Characters.Add(new UICharInfo { cursorPos = new Vector2(x, y), charWidth = 0 });
            rectExtents = new Rect(0, y - lh, maxX, -(y - lh));
        }

        private static readonly System.Text.RegularExpressions.Regex s_RichTag =
            new System.Text.RegularExpressions.Regex(@"</?(b|i|size|color|material|quad)(=[^>]*)?>");

        /// <summary>The text without Unity's rich-text tags (b, i, size, color, material, quad).</summary>
        internal static string StripRichText(string text) => string.IsNullOrEmpty(text) ? text : s_RichTag.Replace(text, "");

        /// <summary>Size of the text unwrapped (wrapWidth &lt;= 0) or wrapped by characters at wrapWidth.</summary>
        internal static Vector2 Measure(string text, int fontSize, float lineSpacing, float wrapWidth)
        {
            if (wrapWidth <= 0 || string.IsNullOrEmpty(text)) return Measure(text, fontSize, lineSpacing);
            float adv = CharAdvance(fontSize);
            int perLine = Mathf.Max(1, Mathf.FloorToInt(wrapWidth / adv + 0.0001f));
            int lines = 0, longest = 0;
            foreach (string line in text.Split('\n'))
            {
                lines += Mathf.Max(1, (line.Length + perLine - 1) / perLine);
                longest = Mathf.Max(longest, Mathf.Min(line.Length, perLine));
            }
            return new Vector2(longest * adv, lines * LineHeight(fontSize, lineSpacing));
        }

        internal static Vector2 Measure(string text, int fontSize, float lineSpacing)
        {
            if (string.IsNullOrEmpty(text)) return Vector2.zero;
            int lines = 1, longest = 0, cur = 0;
            foreach (char c in text)
            {
                if (c == '\n') { lines++; cur = 0; }
                else if (++cur > longest) longest = cur;
            }
            return new Vector2(longest * CharAdvance(fontSize), lines * LineHeight(fontSize, lineSpacing));
        }
    }
}
