// Stand-in for Unity: UnityEngine.UI.InputField. Holds the text: the text setter applies the line type, the
// content type's character validation (or onValidateInput) and characterLimit, raises onValueChanged when the
// text changes (never onEndEdit) and shows the text in textComponent (the placeholder while it is empty).
// Focus: ActivateInputField / OnSelect focus it; DeactivateInputField ends a focused edit and raises onEndEdit,
// as Unity does. Typing is not simulated.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [AddComponentMenu("UI/Legacy/Input Field", 103)]
    public class InputField : Selectable, IUpdateSelectedHandler, IBeginDragHandler, IDragHandler, IEndDragHandler,
        IPointerClickHandler, ISubmitHandler, ICanvasElement, ILayoutElement
    {
        public enum ContentType { Standard, Autocorrected, IntegerNumber, DecimalNumber, Alphanumeric, Name, EmailAddress, Password, Pin, Custom }
        public enum InputType { Standard, AutoCorrect, Password }
        public enum CharacterValidation { None, Integer, Decimal, Alphanumeric, Name, EmailAddress }
        public enum LineType { SingleLine, MultiLineSubmit, MultiLineNewline }

        public delegate char OnValidateInput(string text, int charIndex, char addedChar);

        [Serializable] public class SubmitEvent : UnityEvent<string> { }
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }

        [SerializeField] protected Text m_TextComponent;
        [SerializeField] protected Graphic m_Placeholder;
        [SerializeField] private ContentType m_ContentType = ContentType.Standard;
        [SerializeField] private InputType m_InputType = InputType.Standard;
        [SerializeField] private char m_AsteriskChar = '*';
        [SerializeField] private LineType m_LineType = LineType.SingleLine;
        [SerializeField] private bool m_HideMobileInput;
        [SerializeField] private CharacterValidation m_CharacterValidation = CharacterValidation.None;
        [SerializeField] private int m_CharacterLimit;
        [SerializeField] private SubmitEvent m_OnEndEdit = new SubmitEvent();
        [SerializeField] private OnChangeEvent m_OnValueChanged = new OnChangeEvent();
        private OnValidateInput m_OnValidateInput;
        [SerializeField] private Color m_CaretColor = new Color(50f / 255f, 50f / 255f, 50f / 255f, 1f);
        [SerializeField] private bool m_CustomCaretColor;
        [SerializeField] private Color m_SelectionColor = new Color(168f / 255f, 206f / 255f, 255f / 255f, 192f / 255f);
        [SerializeField] [TextArea(3, 10)] protected string m_Text = string.Empty;
        [SerializeField] [Range(0f, 4f)] private float m_CaretBlinkRate = 0.85f;
        [SerializeField] [Range(1, 5)] private int m_CaretWidth = 1;
        [SerializeField] private bool m_ReadOnly;
        [SerializeField] private bool m_ShouldActivateOnSelect = true;

        protected int m_CaretPosition;
        protected int m_CaretSelectPosition;
        private bool m_AllowInput;
        private bool m_WasCanceled;
        private string m_OriginalText = "";

        protected InputField() { }

        public virtual string text
        {
            get => m_Text;
            set => SetText(value);
        }

        private void SetText(string value, bool sendCallback = true)
        {
            if (text == value) return;
            if (value == null) value = "";
            value = value.Replace("\0", string.Empty);
            if (m_LineType == LineType.SingleLine) value = value.Replace("\n", "").Replace("\t", "");

            string newText;
            if (onValidateInput != null || characterValidation != CharacterValidation.None)
            {
                newText = "";
                OnValidateInput validatorMethod = onValidateInput ?? Validate;
                // The caret stands after the text while it is validated, so a '-' is only accepted first.
                m_CaretPosition = m_CaretSelectPosition = value.Length;
                int charactersToCheck = characterLimit > 0 ? Math.Min(characterLimit, value.Length) : value.Length;
                for (int i = 0; i < charactersToCheck; ++i)
                {
                    char c = validatorMethod(newText, newText.Length, value[i]);
                    if (c != 0) newText += c;
                }
            }
            else
            {
                newText = characterLimit > 0 && value.Length > characterLimit ? value.Substring(0, characterLimit) : value;
            }
            if (newText == m_Text)
            {
                UpdateLabel();
                return;
            }
            m_Text = newText;
            m_CaretPosition = m_CaretSelectPosition = Mathf.Min(m_CaretPosition, m_Text.Length);
            if (m_AllowInput) m_CaretPosition = m_CaretSelectPosition = m_Text.Length;
            if (sendCallback) SendOnValueChanged();
            UpdateLabel();
        }

        public bool isFocused => m_AllowInput;

        public Text textComponent
        {
            get => m_TextComponent;
            set
            {
                m_TextComponent = value;
                UpdateLabel();
            }
        }
        public bool customCaretColor { get => m_CustomCaretColor; set => m_CustomCaretColor = value; }

        public SubmitEvent onEndEdit { get => m_OnEndEdit ??= new SubmitEvent(); set => m_OnEndEdit = value; }

        public OnChangeEvent onValueChanged { get => m_OnValueChanged ??= new OnChangeEvent(); set => m_OnValueChanged = value; }

        [Obsolete("onValueChange has been renamed to onValueChanged")]
        public OnChangeEvent onValueChange { get => onValueChanged; set => onValueChanged = value; }

        public OnValidateInput onValidateInput { get => m_OnValidateInput; set => m_OnValidateInput = value; }

        public int characterLimit
        {
            get => m_CharacterLimit;
            set
            {
                m_CharacterLimit = Math.Max(0, value);
                if (m_CharacterLimit > 0 && m_Text.Length > m_CharacterLimit) text = m_Text.Substring(0, m_CharacterLimit);
            }
        }

        public ContentType contentType
        {
            get => m_ContentType;
            set
            {
                m_ContentType = value;
                EnforceContentType();
            }
        }

        public LineType lineType
        {
            get => m_LineType;
            set
            {
                // Unity also sets the text component's wrap mode from the new line type; this stub
                // leaves textComponent untouched.
                m_LineType = value;
                SetToCustomIfContentTypeIsNot(ContentType.Standard, ContentType.Autocorrected);
            }
        }
        public CharacterValidation characterValidation { get => m_CharacterValidation; set { m_CharacterValidation = value; SetToCustom(); } }
        public bool readOnly { get => m_ReadOnly; set => m_ReadOnly = value; }
        public bool shouldActivateOnSelect { get => m_ShouldActivateOnSelect; set => m_ShouldActivateOnSelect = value; }
        public char asteriskChar { get => m_AsteriskChar; set => m_AsteriskChar = value; }

        public int caretPosition
        {
            get => m_CaretSelectPosition;
            set { selectionAnchorPosition = value; selectionFocusPosition = value; }
        }

        public int selectionAnchorPosition
        {
            get => m_CaretPosition;
            set => m_CaretPosition = Mathf.Clamp(value, 0, text.Length);
        }

        public int selectionFocusPosition
        {
            get => m_CaretSelectPosition;
            set => m_CaretSelectPosition = Mathf.Clamp(value, 0, text.Length);
        }

        private void SetToCustomIfContentTypeIsNot(params ContentType[] allowedContentTypes)
        {
            if (m_ContentType == ContentType.Custom) return;
            foreach (var t in allowedContentTypes)
                if (m_ContentType == t) return;
            m_ContentType = ContentType.Custom;
        }

        private void SetToCustom()
        {
            if (m_ContentType == ContentType.Custom) return;
            m_ContentType = ContentType.Custom;
        }

        private void EnforceContentType()
        {
            switch (m_ContentType)
            {
                case ContentType.Standard:
                    m_InputType = InputType.Standard; m_CharacterValidation = CharacterValidation.None; break;
                case ContentType.Autocorrected:
                    m_InputType = InputType.AutoCorrect; m_CharacterValidation = CharacterValidation.None; break;
                case ContentType.IntegerNumber:
                    m_LineType = LineType.SingleLine; m_InputType = InputType.Standard; m_CharacterValidation = CharacterValidation.Integer; break;
                case ContentType.DecimalNumber:
                    m_LineType = LineType.SingleLine; m_InputType = InputType.Standard; m_CharacterValidation = CharacterValidation.Decimal; break;
                case ContentType.Alphanumeric:
                    m_LineType = LineType.SingleLine; m_InputType = InputType.Standard; m_CharacterValidation = CharacterValidation.Alphanumeric; break;
                case ContentType.Name:
                    m_LineType = LineType.SingleLine; m_InputType = InputType.Standard; m_CharacterValidation = CharacterValidation.Name; break;
                case ContentType.EmailAddress:
                    m_LineType = LineType.SingleLine; m_InputType = InputType.Standard; m_CharacterValidation = CharacterValidation.EmailAddress; break;
                case ContentType.Password:
                    m_LineType = LineType.SingleLine; m_InputType = InputType.Password; m_CharacterValidation = CharacterValidation.None; break;
                case ContentType.Pin:
                    m_LineType = LineType.SingleLine; m_InputType = InputType.Password; m_CharacterValidation = CharacterValidation.Integer; break;
            }
            UpdateLabel();
        }

        /// <summary>The content type's rule for one added character; 0 rejects it.</summary>
        protected char Validate(string text, int pos, char ch)
        {
            if (characterValidation == CharacterValidation.None || !enabled) return ch;
            if (characterValidation == CharacterValidation.Integer || characterValidation == CharacterValidation.Decimal)
            {
                bool cursorBeforeDash = pos == 0 && text.Length > 0 && text[0] == '-';
                bool dashInSelection = text.Length > 0 && text[0] == '-' && ((m_CaretPosition == 0 && m_CaretSelectPosition > 0) || (m_CaretSelectPosition == 0 && m_CaretPosition > 0));
                bool selectionAtStart = m_CaretPosition == 0 || m_CaretSelectPosition == 0;
                if (!cursorBeforeDash || dashInSelection)
                {
                    if (ch >= '0' && ch <= '9') return ch;
                    if (ch == '-' && (pos == 0 || selectionAtStart) && !text.Contains("-")) return ch;
                    if ((ch == '.' || ch == ',') && characterValidation == CharacterValidation.Decimal && text.IndexOfAny(new[] { '.', ',' }) == -1) return ch;
                }
            }
            else if (characterValidation == CharacterValidation.Alphanumeric)
            {
                if (ch >= 'A' && ch <= 'Z') return ch;
                if (ch >= 'a' && ch <= 'z') return ch;
                if (ch >= '0' && ch <= '9') return ch;
            }
            else if (characterValidation == CharacterValidation.Name)
            {
                if (char.IsLetter(ch))
                {
                    if (char.IsLower(ch) && (pos == 0 || text[pos - 1] == ' ')) return char.ToUpper(ch);
                    if (char.IsUpper(ch) && pos != 0 && text[pos - 1] != ' ' && text[pos - 1] != '\'') return char.ToLower(ch);
                    return ch;
                }
                if (ch == '\'' && !text.Contains("'") && !(pos > 0 && (text[pos - 1] == ' ' || text[pos - 1] == '\''))) return ch;
                if (ch == ' ' && pos != 0 && text[pos - 1] != ' ' && text[pos - 1] != '\'') return ch;
            }
            else if (characterValidation == CharacterValidation.EmailAddress)
            {
                if (ch >= 'A' && ch <= 'Z') return ch;
                if (ch >= 'a' && ch <= 'z') return ch;
                if (ch >= '0' && ch <= '9') return ch;
                if (ch == '@' && text.IndexOf('@') == -1) return ch;
                if ("!#$%&'*+-/=?^_`{|}~".IndexOf(ch) != -1) return ch;
                if (ch == '.')
                {
                    char lastChar = text.Length > 0 ? text[Mathf.Clamp(pos, 0, text.Length - 1)] : ' ';
                    char nextChar = text.Length > 0 ? text[Mathf.Clamp(pos + 1, 0, text.Length - 1)] : '\n';
                    if (lastChar != '.' && nextChar != '.') return ch;
                }
            }
            return (char)0;
        }

        protected void SendOnValueChanged()
        {
            onValueChanged.Invoke(text);
        }

        protected void SendOnEndEdit()
        {
            onEndEdit.Invoke(m_Text);
        }

        /// <summary>Shows the text (asterisks for passwords) in textComponent; the placeholder shows while empty.</summary>
        protected void UpdateLabel()
        {
            if (m_TextComponent != null)
            {
                // Unity writes only the slice of the text that fits the label's rect, plus any IME
                // composition string; this stub always writes the whole text, so long single-line
                // text is never scrolled.
                string shown = m_InputType == InputType.Password ? new string(asteriskChar, m_Text.Length) : m_Text;
                m_TextComponent.text = shown;
            }
            if (m_Placeholder != null) m_Placeholder.enabled = string.IsNullOrEmpty(m_Text);
        }

        public void MoveTextEnd(bool shift)
        {
            int position = text.Length;
            if (shift) m_CaretSelectPosition = position;
            else { m_CaretPosition = position; m_CaretSelectPosition = position; }
        }

        public void MoveTextStart(bool shift)
        {
            if (shift) m_CaretSelectPosition = 0;
            else { m_CaretPosition = 0; m_CaretSelectPosition = 0; }
        }

        /// <summary>Focuses the field (Unity does it on the next frame; here at once) and selects all the text.</summary>
        public void ActivateInputField()
        {
            // Unity also returns when textComponent has no font; here any textComponent lets the
            // field take focus.
            if (m_TextComponent == null || !IsActive() || !IsInteractable()) return;
            if (m_AllowInput) return;
            m_AllowInput = true;
            m_WasCanceled = false;
            m_OriginalText = text;
            m_CaretPosition = 0;
            m_CaretSelectPosition = text.Length;
            UpdateLabel();
        }

        /// <summary>Ends a focused edit: onEndEdit is raised with the text, as Unity does.</summary>
        public void DeactivateInputField()
        {
            if (!m_AllowInput) return;
            m_AllowInput = false;
            if (m_WasCanceled) text = m_OriginalText;
            m_CaretPosition = m_CaretSelectPosition = 0;
            // Unity reverts a cancelled edit and raises onEndEdit only when textComponent is set
            // and the field is interactable; this stub raises it on every focused deactivation,
            // including those from OnDisable and OnDeselect.
            SendOnEndEdit();
            UpdateLabel();
        }

        // scene-made: its own Image, a Placeholder and a Text child (textComponent)
        internal override void SceneDefaults()
        {
            if (m_TextComponent == null)
            {
                SceneParts.OwnGraphic(this);
                if (m_Placeholder == null) m_Placeholder = SceneParts.Child<Text>(transform, "Placeholder");
                m_TextComponent = SceneParts.Child<Text>(transform, "Text");
            }
            base.SceneDefaults();
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (m_Text == null) m_Text = string.Empty;
            UpdateLabel();
        }

        protected override void OnDisable()
        {
            DeactivateInputField();
            base.OnDisable();
        }

        public override void OnSelect(BaseEventData eventData)
        {
            base.OnSelect(eventData);
            if (shouldActivateOnSelect) ActivateInputField();
        }

        public override void OnDeselect(BaseEventData eventData)
        {
            DeactivateInputField();
            base.OnDeselect(eventData);
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            ActivateInputField();
        }

        public virtual void OnSubmit(BaseEventData eventData)
        {
            if (!IsActive() || !IsInteractable()) return;
            if (!isFocused) ActivateInputField();
        }

        public virtual void OnUpdateSelected(BaseEventData eventData) { }
        /// <summary>
        /// Unity moves the caret and selection while the pointer drags over the text; these
        /// handlers do nothing, so the selection changes only through caretPosition, the selection
        /// properties, MoveTextStart/MoveTextEnd or focusing.
        /// </summary>
        public virtual void OnBeginDrag(PointerEventData eventData) { }
        public virtual void OnDrag(PointerEventData eventData) { }
        public virtual void OnEndDrag(PointerEventData eventData) { }

        /// <summary>
        /// Unity redraws the caret and selection highlight here; this stub draws nothing.
        /// </summary>
        public virtual void Rebuild(CanvasUpdate update) { }
        public virtual void LayoutComplete() { }
        public virtual void GraphicUpdateComplete() { }

        public virtual void CalculateLayoutInputHorizontal() { }
        public virtual void CalculateLayoutInputVertical() { }
        public virtual float minWidth => 0;
        /// <summary>
        /// Unity measures the field's own text with the label's text generator; here both sizes are
        /// whatever textComponent reports for its current label.
        /// </summary>
        public virtual float preferredWidth => m_TextComponent == null ? 0 : m_TextComponent.preferredWidth;
        public virtual float flexibleWidth => -1;
        public virtual float minHeight => 0;
        public virtual float preferredHeight => m_TextComponent == null ? 0 : m_TextComponent.preferredHeight;
        public virtual float flexibleHeight => -1;
        public virtual int layoutPriority => 1;
    }
}
