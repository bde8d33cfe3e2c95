// Stand-in for TextMesh Pro (TMPro): TMP_Text, the base of the TMP text components. Holds the text and its
// settings and lays it out for real with a plain metric (each glyph 0.5 em wide, lines 1.2 em high): rich-text
// tags are skipped, lines wrap at the rect's width, pages split at its height, so textInfo, preferred sizes and
// pages can be computed with.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Text : MaskableGraphic
    {
        [SerializeField] protected string m_text = "";
        protected bool m_havePropertiesChanged = true;
        TMP_TextInfo m_textInfo;
        string m_layoutText;
        float m_layoutWidth = -1f, m_layoutHeight = -1f, m_layoutFontSize = -1f;

        public virtual string text
        {
            get { return m_text; }
            set
            {
                if (value == null) value = "";
                if (m_text == value) return;
                m_text = value;
                m_havePropertiesChanged = true;
            }
        }

        public TMP_FontAsset font;
        public Material fontSharedMaterial;
        /// <summary>
        /// Getting fontMaterial here returns the shared material itself and setting it replaces the
        /// shared one, whereas TMP's getter makes an instance of the material for this text.
        /// </summary>
        public Material fontMaterial { get { return fontSharedMaterial; } set { fontSharedMaterial = value; } }

        float m_fontSize = 36f;
        public float fontSize { get { return m_fontSize; } set { if (m_fontSize != value) { m_fontSize = value; m_havePropertiesChanged = true; } } }
        /// <summary>
        /// Auto sizing and fontSizeMax are stored but never read by this stub's layout, so glyphs
        /// always use fontSize; in TMP they change the size the text is drawn at.
        /// </summary>
        public float fontSizeMax = 72f;
        public bool enableAutoSizing;
        /// <summary>
        /// Alignment is never read here: every line starts at the rect's left edge and the first
        /// line at its top, whereas TMP places lines by alignment.
        /// </summary>
        public TextAlignmentOptions alignment = TextAlignmentOptions.TopLeft;
        TextOverflowModes m_overflowMode = TextOverflowModes.Overflow;
        public TextOverflowModes overflowMode { get { return m_overflowMode; } set { if (m_overflowMode != value) { m_overflowMode = value; m_havePropertiesChanged = true; } } }
        public float lineSpacing;
        /// <summary>
        /// Word and paragraph spacing are stored but never used in layout here, unlike TMP, where
        /// they widen spaces and the gaps between paragraphs.
        /// </summary>
        public float wordSpacing;
        /// <summary>
        /// Changing characterSpacing or lineSpacing does not mark the text changed here. textInfo
        /// keeps its old positions until the text, rect or font size changes or ForceMeshUpdate
        /// runs, whereas TMP redoes the layout after such a change.
        /// </summary>
        public float characterSpacing;
        public float paragraphSpacing;
        // TMP's rich text and word wrapping are on for every text the scripts make.
        const bool richText = true;
        const bool enableWordWrapping = true;
        public TMP_Text linkedTextComponent;

        /// <summary>Page shown when overflowMode is Page (1-based as in TMP).</summary>
        public int pageToDisplay = 1;
        /// <summary>
        /// Layout never reads maxVisibleCharacters here, so every non-whitespace character stays
        /// visible, unlike TMP, which hides characters past this count.
        /// </summary>
        public int maxVisibleCharacters = 99999;

        /// <summary>Raised by a layout pass with the freshly computed text info.</summary>
        public event Action<TMP_TextInfo> OnPreRenderText;

        public TMP_TextInfo textInfo
        {
            // Reading textInfo runs the layout when it is stale, whereas TMP only fills its text
            // info during its own mesh update or ForceMeshUpdate.
            get { UpdateLayoutIfNeeded(); return m_textInfo; }
        }

        public float preferredWidth
        {
            get
            {
                float w = 0f, cur = 0f, glyph = GlyphWidth;
                string raw = m_text ?? "";
                for (int i = 0; i < raw.Length; i++)
                {
                    int skip = richText ? TagLength(raw, i) : 0;
                    if (skip > 0) { i += skip - 1; continue; }
                    if (raw[i] == '\n') { w = Mathf.Max(w, cur); cur = 0f; continue; }
                    cur += glyph;
                }
                return Mathf.Max(w, cur);
            }
        }

        public float preferredHeight
        {
            get
            {
                var info = textInfo;
                return Mathf.Max(1, info.lineCount) * LineHeight;
            }
        }

        /// <summary>True when the laid-out lines do not fit the rect's height.</summary>
        public bool isTextTruncated
        {
            get
            {
                Rect r = RectOrEmpty();
                return r.height > 0f && textInfo.lineCount * LineHeight > r.height + 0.001f;
            }
        }

        float GlyphWidth => fontSize * 0.5f + characterSpacing * fontSize * 0.01f;
        float LineHeight => fontSize * 1.2f + lineSpacing * fontSize * 0.01f;

        /// <summary>Length of a rich-text tag starting at i ("&lt;b&gt;", "&lt;/color&gt;", "&lt;size=20&gt;"...), 0 if none.</summary>
        internal static int TagLength(string s, int i)
        {
            if (s[i] != '<') return 0;
            int close = s.IndexOf('>', i + 1);
            if (close < 0) return 0;
            int j = i + 1;
            if (j < close && s[j] == '/') j++;
            if (j >= close) return 0;
            char c = s[j];
            if (!(char.IsLetter(c) || c == '#')) return 0;
            for (int k = j; k < close; k++) if (s[k] == '<') return 0;
            return close - i + 1;
        }

        /// <summary>Lays the text out now, so textInfo is current.</summary>
        public void ForceMeshUpdate() { m_havePropertiesChanged = true; UpdateLayoutIfNeeded(); }

        void UpdateLayoutIfNeeded()
        {
            Rect r = RectOrEmpty();
            if (m_textInfo != null && !m_havePropertiesChanged && m_layoutText == m_text && m_layoutWidth == r.width
                && m_layoutHeight == r.height && m_layoutFontSize == fontSize)
                return;
            m_havePropertiesChanged = false;
            m_layoutText = m_text; m_layoutWidth = r.width; m_layoutHeight = r.height; m_layoutFontSize = fontSize;
            m_textInfo = Layout(r);
            OnPreRenderText?.Invoke(m_textInfo);
        }

        Rect RectOrEmpty()
        {
            RectTransform rt = transform as RectTransform;
            return rt != null ? rt.rect : new Rect(0f, 0f, 0f, 0f);
        }

        TMP_TextInfo Layout(Rect rect)
        {
            string raw = m_text ?? "";
            float glyph = GlyphWidth, lh = LineHeight;
            bool wrap = enableWordWrapping && rect.width > 0f;

            var chars = new List<TMP_CharacterInfo>();
            var lineStarts = new List<int> { 0 };
            float x = 0f;
            int lastSpaceInLine = -1;
            for (int i = 0; i < raw.Length; i++)
            {
                int skip = richText ? TagLength(raw, i) : 0;
                if (skip > 0) { i += skip - 1; continue; }
                char c = raw[i];
                chars.Add(new TMP_CharacterInfo { character = c, index = i, isVisible = !char.IsWhiteSpace(c) });
                int ci = chars.Count - 1;
                if (c == '\n') { lineStarts.Add(ci + 1); x = 0f; lastSpaceInLine = -1; continue; }
                if (wrap && x + glyph > rect.width + 0.001f && ci > lineStarts[lineStarts.Count - 1])
                {
                    // Wrap at the last space of the line when there is one, else before this character.
                    int start = lastSpaceInLine >= 0 ? lastSpaceInLine + 1 : ci;
                    lineStarts.Add(start);
                    x = (ci - start) * glyph;
                    lastSpaceInLine = -1;
                }
                if (c == ' ') lastSpaceInLine = ci;
                x += glyph;
            }

            int lineCount = lineStarts.Count;
            int linesPerPage = (overflowMode == TextOverflowModes.Page && rect.height > 0f) ? Mathf.Max(1, Mathf.FloorToInt(rect.height / lh)) : int.MaxValue;
            var info = new TMP_TextInfo(this);
            info.characterCount = chars.Count;
            info.lineCount = lineCount;
            info.lineInfo = new TMP_LineInfo[lineCount];
            info.pageCount = linesPerPage == int.MaxValue ? 1 : (lineCount + linesPerPage - 1) / linesPerPage;
            info.pageInfo = new TMP_PageInfo[info.pageCount + 1];
            for (int p = 0; p < info.pageInfo.Length; p++) info.pageInfo[p] = new TMP_PageInfo { firstCharacterIndex = int.MaxValue, lastCharacterIndex = -1 };

            for (int l = 0; l < lineCount; l++)
            {
                int first = lineStarts[l];
                int end = l + 1 < lineCount ? lineStarts[l + 1] : chars.Count;
                int page = linesPerPage == int.MaxValue ? 0 : l / linesPerPage;
                int lineOnPage = linesPerPage == int.MaxValue ? l : l % linesPerPage;
                float top = rect.yMax - lineOnPage * lh, bottom = top - lh;
                for (int k = first; k < end; k++)
                {
                    var ch = chars[k];
                    float left = rect.xMin + (k - first) * glyph;
                    ch.lineNumber = l; ch.pageNumber = page;
                    ch.topLeft = new Vector3(left, top, 0f);
                    ch.topRight = new Vector3(left + glyph, top, 0f);
                    ch.bottomLeft = new Vector3(left, bottom, 0f);
                    ch.bottomRight = new Vector3(left + glyph, bottom, 0f);
                    chars[k] = ch;
                }
                info.lineInfo[l] = new TMP_LineInfo { firstCharacterIndex = first, lastCharacterIndex = end - 1, characterCount = end - first, lineHeight = lh };
                var pi = info.pageInfo[page];
                pi.firstCharacterIndex = Math.Min(pi.firstCharacterIndex, first);
                pi.lastCharacterIndex = Math.Max(pi.lastCharacterIndex, end - 1);
                info.pageInfo[page] = pi;
            }
            // Pages without characters (and the one past the last) start and end after the text.
            for (int p = 0; p < info.pageInfo.Length; p++)
                if (info.pageInfo[p].firstCharacterIndex == int.MaxValue)
                    info.pageInfo[p] = new TMP_PageInfo { firstCharacterIndex = chars.Count, lastCharacterIndex = chars.Count - 1 };

            var words = new List<TMP_WordInfo>();
            int ws = -1;
            for (int k = 0; k <= chars.Count; k++)
            {
                bool letter = k < chars.Count && (char.IsLetterOrDigit(chars[k].character) || chars[k].character == '\'' || chars[k].character == '-');
                if (letter && ws < 0) ws = k;
                else if (!letter && ws >= 0) { words.Add(new TMP_WordInfo { firstCharacterIndex = ws, lastCharacterIndex = k - 1, characterCount = k - ws }); ws = -1; }
            }
            info.wordCount = words.Count;
            info.wordInfo = words.ToArray();

            // One end entry past the last character (index = text length), so a caret at the end has a slot.
            chars.Add(new TMP_CharacterInfo { character = '\0', index = raw.Length, lineNumber = Mathf.Max(0, lineCount - 1) });
            info.characterInfo = chars.ToArray();
            return info;
        }
    }
}
