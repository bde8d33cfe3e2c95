// Stand-in for Unity: UnityEngine.UI.Text (holds its text and font settings; preferred size and the cached
// TextGenerator come from a simple fixed-advance layout, see TextGenerator).
using UnityEngine;

namespace UnityEngine.UI
{
    [AddComponentMenu("UI/Legacy/Text", 100)]
    public class Text : MaskableGraphic, ILayoutElement
    {
        [SerializeField] private Font m_Font;
        [SerializeField] private int m_FontSize = 14;
        [SerializeField] private FontStyle m_FontStyle = FontStyle.Normal;
        [SerializeField] private bool m_BestFit;
        [SerializeField] private int m_MinSize = 10;
        [SerializeField] private int m_MaxSize = 40;
        [SerializeField] private TextAnchor m_Alignment = TextAnchor.UpperLeft;
        [SerializeField] private bool m_AlignByGeometry;
        [SerializeField] private bool m_RichText = true;
        [SerializeField] private HorizontalWrapMode m_HorizontalOverflow = HorizontalWrapMode.Wrap;
        [SerializeField] private VerticalWrapMode m_VerticalOverflow = VerticalWrapMode.Truncate;
        [SerializeField] private float m_LineSpacing = 1f;
        [TextArea(3, 10)] [SerializeField] protected string m_Text = string.Empty;

        [System.NonSerialized] private TextGenerator m_TextCache;
        [System.NonSerialized] private TextGenerator m_TextCacheForLayout;

        protected Text() { }

        public virtual string text
        {
            get => m_Text;
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    if (string.IsNullOrEmpty(m_Text)) return;
                    m_Text = "";
                    SetVerticesDirty();
                }
                else if (m_Text != value)
                {
                    m_Text = value;
                    SetVerticesDirty();
                    SetLayoutDirty();
                }
            }
        }

        /// <summary>
        /// Setting font or fontSize here only stores the value. Unity's Text also marks its
        /// vertices and layout dirty, and re-registers a changed font for font updates.
        /// </summary>
        public Font font { get => m_Font; set => m_Font = value; }
        public int fontSize { get => m_FontSize; set => m_FontSize = value; }

        public float pixelsPerUnit
        {
            get
            {
                // This stub always returns the canvas scale factor. For a non-dynamic font, Unity
                // returns the font's own size divided by fontSize.
                var c = canvas;
                return c == null ? 1f : c.scaleFactor;
            }
        }

        /// <summary>The layout of the current text (fixed advance per character).</summary>
        public TextGenerator cachedTextGenerator
        {
            get
            {
                m_TextCache ??= new TextGenerator();
                m_TextCache.Populate(m_Text, m_FontSize, m_LineSpacing);
                return m_TextCache;
            }
        }

        public override Material defaultMaterial => m_Font != null && m_Font.material != null ? m_Font.material : base.defaultMaterial;

        public virtual void CalculateLayoutInputHorizontal() { }
        public virtual void CalculateLayoutInputVertical() { }
        public virtual float minWidth => 0;
        public virtual float preferredWidth => TextGenerator.Measure(m_RichText ? TextGenerator.StripRichText(m_Text) : m_Text, m_FontSize, m_LineSpacing).x;
        public virtual float flexibleWidth => -1;
        public virtual float minHeight => 0;
        /// <summary>With Wrap, the height of the text wrapped at the rect's current width, as Unity measures it.</summary>
        public virtual float preferredHeight => TextGenerator.Measure(m_RichText ? TextGenerator.StripRichText(m_Text) : m_Text, m_FontSize, m_LineSpacing,
            m_HorizontalOverflow == HorizontalWrapMode.Wrap && rectTransform != null ? rectTransform.rect.width : 0).y;
        public virtual float flexibleHeight => -1;
        public virtual int layoutPriority => 0;
    }
}
