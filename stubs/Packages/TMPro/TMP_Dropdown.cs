// Stand-in for TextMesh Pro (TMPro): TMP_Dropdown, a drop-down list (a Selectable). Holds its options and the
// selected value, shows the selected option's text in captionText, and raises onValueChanged when value changes.
// Show (also on a click) builds the list from the template as Unity does: one copy of the template's Toggle item per
// option, labelled with its TMP text; toggling an item selects it and hides the list. Hide destroys the list.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Dropdown : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class OptionData
        {
            [SerializeField] string m_Text;
            [SerializeField] Sprite m_Image;

            public string text { get { return m_Text; } set { m_Text = value; } }
            public Sprite image { get { return m_Image; } set { m_Image = value; } }

            public OptionData() { }
            public OptionData(string text) { this.text = text; }
        }

        [Serializable] public class DropdownEvent : UnityEvent<int> { }

        [SerializeField] RectTransform m_Template;
        [SerializeField] TMP_Text m_CaptionText;
        [SerializeField] Image m_CaptionImage;
        [SerializeField] List<OptionData> m_Options = new List<OptionData>();
        [SerializeField] int m_Value;
        [SerializeField] DropdownEvent m_OnValueChanged = new DropdownEvent();
        bool m_Expanded;
        GameObject m_Dropdown;

        public TMP_Text captionText { get { return m_CaptionText; } set { m_CaptionText = value; RefreshShownValue(); } }

        public List<OptionData> options
        {
            get { return m_Options; }
            set { m_Options = value ?? new List<OptionData>(); RefreshShownValue(); }
        }

        public DropdownEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

        public int value
        {
            get { return m_Value; }
            set { Set(value, true); }
        }

        void Set(int v, bool sendCallback)
        {
            if (v == m_Value || options.Count == 0) return;
            m_Value = Mathf.Clamp(v, 0, Mathf.Max(0, options.Count - 1));
            RefreshShownValue();
            if (sendCallback) m_OnValueChanged.Invoke(m_Value);
        }

        public bool IsExpanded => m_Expanded;

        protected override void Awake()
        {
            base.Awake();
            RefreshShownValue();
        }

        /// <summary>Puts the selected option's text (and image) in the caption.</summary>
        public void RefreshShownValue()
        {
            OptionData data = options.Count > 0 && m_Value >= 0 && m_Value < options.Count ? options[m_Value] : null;
            if (m_CaptionText != null) m_CaptionText.text = data != null && data.text != null ? data.text : "";
            if (m_CaptionImage != null)
            {
                m_CaptionImage.sprite = data != null ? data.image : null;
                m_CaptionImage.enabled = m_CaptionImage.sprite != null;
            }
        }

        public void AddOptions(List<OptionData> options)
        {
            m_Options.AddRange(options);
            RefreshShownValue();
        }

        public void ClearOptions()
        {
            m_Options.Clear();
            m_Value = 0;
            RefreshShownValue();
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            Show();
        }

        public void Show()
        {
            if (!IsActive() || !IsInteractable() || m_Expanded) return;
            m_Expanded = true;
            if (m_Template == null) return;
            m_Template.gameObject.SetActive(true);
            m_Dropdown = Instantiate(m_Template.gameObject);
            m_Template.gameObject.SetActive(false);
            m_Dropdown.name = "Dropdown List";
            m_Dropdown.SetActive(true);
            // No blocker object is created behind the list, so a click outside the list leaves it
            // open. TextMesh Pro adds a full-screen blocker that hides the list on such a click.
            m_Dropdown.transform.SetParent(m_Template.transform.parent, false);

            Toggle itemTemplate = m_Dropdown.GetComponentInChildren<Toggle>(true);
            if (itemTemplate == null) return;
            Transform itemParent = itemTemplate.transform.parent;
            itemTemplate.gameObject.SetActive(true);
            for (int i = 0; i < options.Count; i++)
            {
                Toggle item = Instantiate(itemTemplate);
                item.transform.SetParent(itemParent, false);
                item.gameObject.SetActive(true);
                item.gameObject.name = "Item " + i + (options[i].text != null ? ": " + options[i].text : "");
                TMP_Text label = item.GetComponentInChildren<TMP_Text>(true);
                if (label != null) label.text = options[i].text ?? "";
                item.SetIsOnWithoutNotify(i == m_Value);
                int index = i;
                item.onValueChanged.AddListener(on => { value = index; Hide(); });
            }
            itemTemplate.gameObject.SetActive(false);
        }

        public void Hide()
        {
            m_Expanded = false;
            // The list is destroyed at once. TextMesh Pro fades it out and destroys it after a
            // short delay.
            if (m_Dropdown != null) Destroy(m_Dropdown);
            m_Dropdown = null;
        }
    }
}
