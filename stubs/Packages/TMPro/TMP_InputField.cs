// Stand-in for TextMesh Pro (TMPro): TMP_InputField, an editable text box (a Selectable). Holds the text, the caret
// and the selection, edits them for real on key events (typing, Backspace/Delete, arrows, Home/End, Ctrl+A/C/X/V,
// Return/Escape) and raises onValueChanged, onEndEdit, onSubmit, onSelect/onDeselect and the text-selection events.
// String positions index the raw text; caret positions index the laid-out characters of the text component.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_InputField : Selectable, IUpdateSelectedHandler
    {
        public enum ContentType { Standard, Autocorrected, IntegerNumber, DecimalNumber, Alphanumeric, Name, EmailAddress, Password, Pin, Custom }
        public enum LineType { SingleLine, MultiLineSubmit, MultiLineNewline }
        public enum EditState { Continue, Finish }

        [Serializable] public class OnChangeEvent : UnityEvent<string> { }
        [Serializable] public class SubmitEvent : UnityEvent<string> { }
        [Serializable] public class SelectionEvent : UnityEvent<string> { }
        [Serializable] public class TextSelectionEvent : UnityEvent<string, int, int> { }

        [SerializeField] protected TMP_Text m_TextComponent;
        [SerializeField] protected RectTransform m_TextViewport;
        [SerializeField] protected Scrollbar m_VerticalScrollbar;
        [SerializeField] protected string m_Text = "";
        protected RectTransform m_RectTransform;
        protected RectTransform m_TextComponentRectTransform;

        OnChangeEvent m_OnValueChanged = new OnChangeEvent();
        SubmitEvent m_OnEndEdit = new SubmitEvent();
        SubmitEvent m_OnSubmit = new SubmitEvent();
        SelectionEvent m_OnSelect = new SelectionEvent();
        SelectionEvent m_OnDeselect = new SelectionEvent();
        TextSelectionEvent m_OnTextSelection = new TextSelectionEvent();
        TextSelectionEvent m_OnEndTextSelection = new TextSelectionEvent();

        int m_StringPosition, m_StringSelectPosition;
        int m_CaretPosition, m_CaretSelectPosition;
        bool m_HasFocus;
        bool m_WasSelecting;

        ContentType m_ContentType = ContentType.Standard;
        public ContentType contentType { get { return m_ContentType; } set { m_ContentType = value; UpdateLabel(); } }
        public LineType lineType = LineType.SingleLine;
        public int characterLimit;
        public bool readOnly;
        public TMP_InputValidator inputValidator;

        public TMP_Text textComponent
        {
            get { return m_TextComponent; }
            set { m_TextComponent = value; m_TextComponentRectTransform = value != null ? value.rectTransform : null; UpdateLabel(); }
        }

        public RectTransform textViewport { get { return m_TextViewport; } set { m_TextViewport = value; } }
        public Scrollbar verticalScrollbar { get { return m_VerticalScrollbar; } set { m_VerticalScrollbar = value; } }

        public OnChangeEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }
        public SubmitEvent onSubmit { get { return m_OnSubmit; } set { m_OnSubmit = value; } }
        public SelectionEvent onSelect { get { return m_OnSelect; } set { m_OnSelect = value; } }
        public TextSelectionEvent onTextSelection { get { return m_OnTextSelection; } set { m_OnTextSelection = value; } }
        public TextSelectionEvent onEndTextSelection { get { return m_OnEndTextSelection; } set { m_OnEndTextSelection = value; } }

        public string text
        {
            get { return m_Text; }
            set { SetText(value, true); }
        }

        public void SetTextWithoutNotify(string input)
        {
            SetText(input, false);
        }

        void SetText(string value, bool sendCallback)
        {
            if (value == null) value = "";
            if (m_Text == value) return;
            if (characterLimit > 0 && value.Length > characterLimit) value = value.Substring(0, characterLimit);
            m_Text = value;
            if (m_StringPosition > m_Text.Length) m_StringPosition = m_StringSelectPosition = m_Text.Length;
            if (m_StringSelectPosition > m_Text.Length) m_StringSelectPosition = m_Text.Length;
            UpdateLabel();
            SyncCaretFromString();
            if (sendCallback) SendOnValueChanged();
        }

        public bool isFocused => m_HasFocus;

        // ---- positions -------------------------------------------------------------------------------------

        protected int stringPositionInternal
        {
            get { return m_StringPosition; }
            set { m_StringPosition = Mathf.Clamp(value, 0, m_Text.Length); }
        }

        protected int stringSelectPositionInternal
        {
            get { return m_StringSelectPosition; }
            set { m_StringSelectPosition = Mathf.Clamp(value, 0, m_Text.Length); }
        }

        protected int caretPositionInternal
        {
            get { return m_CaretPosition; }
            set { m_CaretPosition = Mathf.Clamp(value, 0, CaretCount); }
        }

        /// <summary>Caret position in laid-out characters; setting it collapses the selection there.</summary>
        public int caretPosition
        {
            get { return m_CaretSelectPosition; }
            set
            {
                m_CaretPosition = m_CaretSelectPosition = Mathf.Clamp(value, 0, CaretCount);
                m_StringPosition = m_StringSelectPosition = StringIndexOfCaret(m_CaretPosition);
            }
        }

        /// <summary>Caret position in the raw text; setting it collapses the selection there.</summary>
        public int stringPosition
        {
            get { return m_StringSelectPosition; }
            set
            {
                m_StringPosition = m_StringSelectPosition = Mathf.Clamp(value, 0, m_Text.Length);
                SyncCaretFromString();
            }
        }

        public int selectionAnchorPosition
        {
            get { return m_CaretPosition; }
            set { m_CaretPosition = Mathf.Clamp(value, 0, CaretCount); m_StringPosition = StringIndexOfCaret(m_CaretPosition); }
        }

        public int selectionFocusPosition
        {
            get { return m_CaretSelectPosition; }
            set { m_CaretSelectPosition = Mathf.Clamp(value, 0, CaretCount); m_StringSelectPosition = StringIndexOfCaret(m_CaretSelectPosition); }
        }

        public int selectionStringAnchorPosition
        {
            get { return m_StringPosition; }
            set { m_StringPosition = Mathf.Clamp(value, 0, m_Text.Length); m_CaretPosition = CaretIndexOfString(m_StringPosition); }
        }

        public int selectionStringFocusPosition
        {
            get { return m_StringSelectPosition; }
            set { m_StringSelectPosition = Mathf.Clamp(value, 0, m_Text.Length); m_CaretSelectPosition = CaretIndexOfString(m_StringSelectPosition); }
        }

        int CaretCount
        {
            get
            {
                if (m_TextComponent == null) return m_Text.Length;
                return m_TextComponent.textInfo.characterCount;
            }
        }

        int StringIndexOfCaret(int caret)
        {
            if (m_TextComponent == null) return Mathf.Clamp(caret, 0, m_Text.Length);
            TMP_TextInfo info = m_TextComponent.textInfo;
            if (caret >= info.characterCount) return m_Text.Length;
            return Mathf.Clamp(info.characterInfo[Mathf.Max(0, caret)].index, 0, m_Text.Length);
        }

        int CaretIndexOfString(int stringIndex)
        {
            if (m_TextComponent == null) return Mathf.Clamp(stringIndex, 0, m_Text.Length);
            TMP_TextInfo info = m_TextComponent.textInfo;
            for (int i = 0; i < info.characterCount; i++)
                if (info.characterInfo[i].index >= stringIndex) return i;
            return info.characterCount;
        }

        void SyncCaretFromString()
        {
            m_CaretPosition = CaretIndexOfString(m_StringPosition);
            m_CaretSelectPosition = CaretIndexOfString(m_StringSelectPosition);
        }

        protected void ClampCaretPos(ref int pos)
        {
            pos = Mathf.Clamp(pos, 0, CaretCount);
        }

        bool HasSelection => m_StringPosition != m_StringSelectPosition;

        string SelectedText()
        {
            if (!HasSelection) return "";
            int a = Math.Min(m_StringPosition, m_StringSelectPosition), b = Math.Max(m_StringPosition, m_StringSelectPosition);
            return m_Text.Substring(a, b - a);
        }

        // ---- life cycle and focus --------------------------------------------------------------------------

        protected override void Awake()
        {
            base.Awake();
            m_RectTransform = GetComponent<RectTransform>();
            if (m_TextComponent != null) m_TextComponentRectTransform = m_TextComponent.GetComponent<RectTransform>();
            UpdateLabel();
        }

        protected virtual void LateUpdate()
        {
            if (!m_HasFocus) return;
            bool selecting = HasSelection;
            if (selecting)
                m_OnTextSelection.Invoke(m_Text, m_StringPosition, m_StringSelectPosition);
            else if (m_WasSelecting)
                m_OnEndTextSelection.Invoke(m_Text, m_StringPosition, m_StringSelectPosition);
            m_WasSelecting = selecting;
        }

        public override void OnSelect(BaseEventData eventData)
        {
            base.OnSelect(eventData);
            m_OnSelect.Invoke(m_Text);
            ActivateInputField();
        }

        public override void OnDeselect(BaseEventData eventData)
        {
            DeactivateInputField();
            base.OnDeselect(eventData);
            m_OnDeselect.Invoke(m_Text);
        }

        public void ActivateInputField()
        {
            if (m_HasFocus || !IsActive() || !IsInteractable()) return;
            // Focus is taken at once and the text is left unselected. TextMesh Pro activates on
            // its next update and, by default, selects all the text on focus.
            m_HasFocus = true;
        }

        public void DeactivateInputField(bool clearSelection = false)
        {
            if (!m_HasFocus) return;
            m_HasFocus = false;
            if (clearSelection) m_StringSelectPosition = m_StringPosition;
            SyncCaretFromString();
            m_OnEndEdit.Invoke(m_Text);
        }

        public void SelectAll()
        {
            m_StringPosition = 0;
            m_StringSelectPosition = m_Text.Length;
            SyncCaretFromString();
        }

        protected void SendOnSubmit()
        {
            m_OnSubmit.Invoke(m_Text);
        }

        void SendOnValueChanged()
        {
            m_OnValueChanged.Invoke(m_Text);
        }

        /// <summary>Handles the key events queued for this frame (Event.PopEvent) while the field has focus.</summary>
        /// <summary>One key event handled as a typed key (TMP's public ProcessEvent: KeyPressed, then the label).</summary>
        public void ProcessEvent(Event e)
        {
            KeyPressed(e);
            UpdateLabel();
        }

        public virtual void OnUpdateSelected(BaseEventData eventData)
        {
            if (!m_HasFocus) return;
            bool consumed = false;
            Event e = new Event();
            while (Event.PopEvent(e))
            {
                if (e.rawType != EventType.KeyDown) continue;
                consumed = true;
                if (KeyPressed(e) == EditState.Finish)
                {
                    // Escape also reaches this branch, so onSubmit fires and the edited text
                    // stays. TextMesh Pro treats Escape as a cancel: it sends no onSubmit and, by
                    // default, restores the text the field had when editing began.
                    SendOnSubmit();
                    DeactivateInputField();
                    break;
                }
            }
            if (consumed) UpdateLabel();
            eventData.Use();
        }

        public virtual void Rebuild(CanvasUpdate update)
        {
            if (update == CanvasUpdate.LatePreRender) UpdateLabel();
        }

        // ---- editing ---------------------------------------------------------------------------------------

        protected EditState KeyPressed(Event evt)
        {
            EventModifiers mods = evt.modifiers;
            bool ctrl = (mods & (EventModifiers.Control | EventModifiers.Command)) != 0;
            bool shift = (mods & EventModifiers.Shift) != 0;
            bool alt = (mods & EventModifiers.Alt) != 0;
            bool ctrlOnly = ctrl && !alt && !shift;

            // There is no case for Up, Down, Page Up or Page Down, so those keys do nothing here.
            // TextMesh Pro uses them to move the caret between lines of a multi-line field.
            switch (evt.keyCode)
            {
                case KeyCode.Backspace: Backspace(); return EditState.Continue;
                case KeyCode.Delete: ForwardDelete(); return EditState.Continue;
                case KeyCode.Home: MoveTo(0, shift); return EditState.Continue;
                case KeyCode.End: MoveTo(m_Text.Length, shift); return EditState.Continue;
                // Ctrl or Cmd is ignored on the arrows, so the caret always moves one character.
                // TextMesh Pro moves it by a whole word when Ctrl or Cmd is held.
                case KeyCode.LeftArrow: MoveTo(HasSelection && !shift ? Math.Min(m_StringPosition, m_StringSelectPosition) : m_StringSelectPosition - 1, shift); return EditState.Continue;
                case KeyCode.RightArrow: MoveTo(HasSelection && !shift ? Math.Max(m_StringPosition, m_StringSelectPosition) : m_StringSelectPosition + 1, shift); return EditState.Continue;
                case KeyCode.A: if (ctrlOnly) { SelectAll(); return EditState.Continue; } break;
                case KeyCode.C: if (ctrlOnly) { if (contentType != ContentType.Password) GUIUtility.systemCopyBuffer = SelectedText(); return EditState.Continue; } break;
                case KeyCode.X:
                    if (ctrlOnly)
                    {
                        if (contentType != ContentType.Password) GUIUtility.systemCopyBuffer = SelectedText();
                        if (!readOnly && HasSelection) { DeleteSelection(); SendOnValueChangedAndUpdateLabel(); }
                        return EditState.Continue;
                    }
                    break;
                case KeyCode.V: if (ctrlOnly) { Append(GUIUtility.systemCopyBuffer); return EditState.Continue; } break;
                case KeyCode.Return:
                case KeyCode.KeypadEnter:
                    if (lineType != LineType.MultiLineNewline) return EditState.Finish;
                    break;
                case KeyCode.Escape: return EditState.Finish;
            }

            char c = evt.character;
            if (c == '\0') return EditState.Continue;
            if (c == '\r' || c == 3) c = '\n';
            if (c == '\n' && lineType == LineType.SingleLine) return EditState.Continue;
            if (c == '\t' && lineType == LineType.SingleLine) return EditState.Continue;
            if (IsValidChar(c)) Append(c);
            return EditState.Continue;
        }

        void MoveTo(int stringIndex, bool extendSelection)
        {
            stringIndex = Mathf.Clamp(stringIndex, 0, m_Text.Length);
            m_StringSelectPosition = stringIndex;
            if (!extendSelection) m_StringPosition = stringIndex;
            SyncCaretFromString();
        }

        protected virtual bool IsValidChar(char c)
        {
            if (c == 127) return false;
            if (c == '\t' || c == '\n') return true;
            return !char.IsControl(c);
        }

        protected virtual void Append(string input)
        {
            if (readOnly || input == null) return;
            for (int i = 0; i < input.Length; i++)
            {
                char c = input[i];
                if (c >= ' ' || c == '\t' || c == '\r' || c == '\n') Append(c);
            }
        }

        protected virtual void Append(char input)
        {
            if (readOnly) return;
            if (inputValidator != null)
            {
                string t = m_Text; int pos = m_StringSelectPosition;
                input = inputValidator.Validate(ref t, ref pos, input);
                if (input == '\0') return;
            }
            else if (!ValidForContentType(input)) return;
            Insert(input);
        }

        bool ValidForContentType(char c)
        {
            switch (contentType)
            {
                case ContentType.IntegerNumber: return char.IsDigit(c) || (c == '-' && Math.Min(m_StringPosition, m_StringSelectPosition) == 0 && !m_Text.Contains("-"));
                case ContentType.DecimalNumber: return char.IsDigit(c) || c == '.' || c == ',' || (c == '-' && Math.Min(m_StringPosition, m_StringSelectPosition) == 0);
                case ContentType.Alphanumeric: return char.IsLetterOrDigit(c);
                case ContentType.Pin: return char.IsDigit(c);
                // Name, EmailAddress and Autocorrected accept any character here. TextMesh Pro's
                // own validation capitalises names and limits email addresses to their allowed
                // characters.
                default: return true;
            }
        }

        void Insert(char c)
        {
            if (readOnly) return;
            DeleteSelection();
            if (characterLimit > 0 && m_Text.Length >= characterLimit) return;
            m_Text = m_Text.Insert(m_StringPosition, c.ToString());
            m_StringPosition = m_StringSelectPosition = m_StringPosition + 1;
            SendOnValueChangedAndUpdateLabel();
        }

        void DeleteSelection()
        {
            if (!HasSelection) return;
            int a = Math.Min(m_StringPosition, m_StringSelectPosition), b = Math.Max(m_StringPosition, m_StringSelectPosition);
            m_Text = m_Text.Remove(a, b - a);
            m_StringPosition = m_StringSelectPosition = a;
        }

        void Backspace()
        {
            if (readOnly) return;
            if (HasSelection) DeleteSelection();
            else if (m_StringPosition > 0)
            {
                m_Text = m_Text.Remove(m_StringPosition - 1, 1);
                m_StringPosition = m_StringSelectPosition = m_StringPosition - 1;
            }
            else return;
            SendOnValueChangedAndUpdateLabel();
        }

        void ForwardDelete()
        {
            if (readOnly) return;
            if (HasSelection) DeleteSelection();
            else if (m_StringPosition < m_Text.Length) m_Text = m_Text.Remove(m_StringPosition, 1);
            else return;
            SendOnValueChangedAndUpdateLabel();
        }

        void SendOnValueChangedAndUpdateLabel()
        {
            UpdateLabel();
            SyncCaretFromString();
            SendOnValueChanged();
        }

        /// <summary>Copies the text (masked for passwords) to the text component.</summary>
        protected void UpdateLabel()
        {
            if (m_TextComponent == null) return;
            string shown = contentType == ContentType.Password ? new string('*', m_Text.Length) : m_Text;
            m_TextComponent.text = shown;
        }
    }
}
