// Stand-in for Unity: UnityEngine.UI.Dropdown. Holds its options; value is clamped to the options and raises
// onValueChanged when it changes; the caption shows the chosen option. Show() builds the list from the template
// as Unity does (one copy of the template's Toggle item per option; toggling an item selects it and hides the
// list); Hide() destroys the list at once (no fade).
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [AddComponentMenu("UI/Legacy/Dropdown", 102)]
    [RequireComponent(typeof(RectTransform))]
    public class Dropdown : Selectable, IPointerClickHandler, ISubmitHandler, ICancelHandler
    {
        [Serializable]
        public class OptionData
        {
            [SerializeField] private string m_Text;
            [SerializeField] private Sprite m_Image;

            public string text { get => m_Text; set => m_Text = value; }
            public Sprite image { get => m_Image; set => m_Image = value; }

            public OptionData() { }
            public OptionData(string text) { this.text = text; }
            public OptionData(Sprite image) { this.image = image; }
            public OptionData(string text, Sprite image) { this.text = text; this.image = image; }
        }

        [Serializable]
        public class OptionDataList
        {
            [SerializeField] private List<OptionData> m_Options;
            public List<OptionData> options { get => m_Options; set => m_Options = value; }
            public OptionDataList() { options = new List<OptionData>(); }
        }

        [Serializable]
        public class DropdownEvent : UnityEvent<int> { }

        [SerializeField] private RectTransform m_Template;
        [SerializeField] private Text m_CaptionText;
        [SerializeField] private Image m_CaptionImage;
        [SerializeField] private Text m_ItemText;
        [SerializeField] private Image m_ItemImage;
        [SerializeField] private int m_Value;
        [SerializeField] private OptionDataList m_Options = new OptionDataList();
        [SerializeField] private DropdownEvent m_OnValueChanged = new DropdownEvent();
        [SerializeField] private float m_AlphaFadeSpeed = 0.15f;

        private GameObject m_Dropdown;
        private readonly List<Toggle> m_Items = new List<Toggle>();

        protected Dropdown() { }
        public Text captionText { get => m_CaptionText; set { m_CaptionText = value; RefreshShownValue(); } }
        public Image captionImage { get => m_CaptionImage; set { m_CaptionImage = value; RefreshShownValue(); } }
        public Text itemText { get => m_ItemText; set { m_ItemText = value; RefreshShownValue(); } }

        private OptionDataList OptionList => m_Options ??= new OptionDataList();

        public List<OptionData> options
        {
            get => OptionList.options ??= new List<OptionData>();
            set { OptionList.options = value; RefreshShownValue(); }
        }

        public DropdownEvent onValueChanged { get => m_OnValueChanged ??= new DropdownEvent(); set => m_OnValueChanged = value; }

        public int value
        {
            get => m_Value;
            set => Set(value);
        }

        public void SetValueWithoutNotify(int input) => Set(input, false);

        /// <summary>Unchanged value or no options: nothing happens. Else clamped to the options, caption refreshed, event raised.</summary>
        private void Set(int value, bool sendCallback = true)
        {
            if (value == m_Value || options.Count == 0) return;
            m_Value = Mathf.Clamp(value, 0, options.Count - 1);
            RefreshShownValue();
            if (sendCallback) onValueChanged.Invoke(m_Value);
        }

        // scene-made: its own Image, a Label (captionText) and the inactive Template/Viewport/Content/Item (a Toggle) with its
        // Item Label (itemText), as Unity's menu makes it
        internal override void SceneDefaults()
        {
            if (m_Template == null)
            {
                SceneParts.OwnGraphic(this);
                if (m_CaptionText == null) m_CaptionText = SceneParts.Child<Text>(transform, "Label");
                RectTransform template = SceneParts.Child<RectTransform>(transform, "Template");
                template.gameObject.SetActive(false);
                RectTransform content = SceneParts.Child<RectTransform>(SceneParts.Child<RectTransform>(template, "Viewport"), "Content");
                Toggle item = SceneParts.Child<Toggle>(content, "Item");
                if (m_ItemText == null) m_ItemText = SceneParts.Child<Text>(item.transform, "Item Label");
                m_Template = template;
            }
            base.SceneDefaults();
        }

        protected override void Awake()
        {
            if (m_CaptionImage != null) m_CaptionImage.enabled = m_CaptionImage.sprite != null;
            if (m_Template != null) m_Template.gameObject.SetActive(false);
        }

        protected override void Start()
        {
            base.Start();
            RefreshShownValue();
        }

        protected override void OnDisable()
        {
            ImmediateDestroyDropdownList();
            base.OnDisable();
        }

        /// <summary>Shows the chosen option's text and image in the caption.</summary>
        public void RefreshShownValue()
        {
            OptionData data = s_NoOptionData;
            if (options.Count > 0) data = options[Mathf.Clamp(m_Value, 0, options.Count - 1)];
            if (m_CaptionText != null) m_CaptionText.text = data != null && data.text != null ? data.text : "";
            if (m_CaptionImage != null)
            {
                m_CaptionImage.sprite = data?.image;
                m_CaptionImage.enabled = m_CaptionImage.sprite != null;
            }
        }

        private static readonly OptionData s_NoOptionData = new OptionData();

        public void AddOptions(List<OptionData> options)
        {
            this.options.AddRange(options);
            RefreshShownValue();
        }

        public void AddOptions(List<string> options)
        {
            foreach (var o in options) this.options.Add(new OptionData(o));
            RefreshShownValue();
        }

        public void ClearOptions()
        {
            options.Clear();
            m_Value = 0;
            RefreshShownValue();
        }

        public virtual void OnPointerClick(PointerEventData eventData) => Show();
        public virtual void OnSubmit(BaseEventData eventData) => Show();
        public virtual void OnCancel(BaseEventData eventData) => Hide();

        /// <summary>Builds the list from the template: the template's first Toggle is the item, copied once per option.</summary>
        public void Show()
        {
            if (!IsActive() || !IsInteractable() || m_Dropdown != null) return;
            if (m_Template == null)
            {
                Debug.LogError("The dropdown template is not assigned. The template needs to be assigned and must have a child GameObject with a Toggle component serving as the item.", this);
                return;
            }
            // Unity's Show puts a blocker behind the list so that a click outside it closes the
            // list; this stub adds none. This stub also never sizes, positions or fades in the
            // list and its items.
            m_Template.gameObject.SetActive(true);
            m_Dropdown = CreateDropdownList(m_Template.gameObject);
            m_Template.gameObject.SetActive(false);
            if (m_Dropdown == null) return;
            m_Dropdown.name = "Dropdown List";
            m_Dropdown.SetActive(true);
            m_Dropdown.transform.SetParent(m_Template.transform.parent, false);

            m_Items.Clear();
            Toggle itemTemplate = m_Dropdown.GetComponentInChildren<Toggle>(true);
            // A template without a Toggle leaves an empty list open and logs nothing. Unity checks
            // the template first, logs that it is not valid and shows nothing.
            if (itemTemplate == null) return;
            Transform itemParent = itemTemplate.transform.parent;
            itemTemplate.gameObject.SetActive(true);
            for (int i = 0; i < options.Count; ++i)
            {
                var data = options[i];
                Toggle item = CreateItem(itemTemplate);
                if (item == null) continue;
                item.transform.SetParent(itemParent, false);
                item.gameObject.SetActive(true);
                item.gameObject.name = "Item " + i + (data.text != null ? ": " + data.text : "");
                // The label is the item's first Text child, and the option's image is never shown.
                // Unity fills the copies of itemText and itemImage with the option's text and
                // sprite.
                var label = item.GetComponentInChildren<Text>(true);
                if (label != null) label.text = data.text ?? "";
                item.SetIsOnWithoutNotify(i == value);
                int index = i;
                item.onValueChanged.AddListener(x => OnSelectItem(index));
                m_Items.Add(item);
            }
            itemTemplate.gameObject.SetActive(false);
        }

        private void OnSelectItem(int index)
        {
            value = index;
            Hide();
        }

        protected virtual GameObject CreateDropdownList(GameObject template) => Instantiate(template);

        protected virtual void DestroyDropdownList(GameObject dropdownList)
        {
            if (dropdownList != null) Destroy(dropdownList);
        }

        protected virtual Toggle CreateItem(Toggle itemTemplate) => Instantiate(itemTemplate);

        public void Hide()
        {
            if (m_Dropdown != null)
            {
                DestroyDropdownList(m_Dropdown);
                m_Dropdown = null;
            }
            m_Items.Clear();
            Select();
        }

        private void ImmediateDestroyDropdownList()
        {
            if (m_Dropdown != null) DestroyImmediate(m_Dropdown);
            m_Dropdown = null;
            m_Items.Clear();
        }
    }
}
