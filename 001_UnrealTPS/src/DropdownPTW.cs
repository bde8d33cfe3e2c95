/*
 * A dropdown whose text input filters its options. Typing in InputField narrows the shown list to
 * entries from optionsOrigionales whose text contains the typed text, ignoring case. Choosing an
 * option writes its text back into InputField. The Cancel flag is raised around writes the code
 * makes to InputField, so Inputfield_Change skips them. Filtering rebuilds the list over several
 * frames in a coroutine, while Arrow_Down restores the full list and scrolls to the current text.
 * An optional rename field raises CambiadoNombre with the name that was entered.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;

[AddComponentMenu("UI/PTW/DropDownPTW")]
public class DropdownPTW : Dropdown
{
    /// <summary>
    /// Full unfiltered option list. Filtering reads from it and Arrow_Down restores base.options
    /// from it, so base.options may hold only a filtered subset.
    /// </summary>
    List<OptionDataPTW> optionsOrigionales;
    /// <summary>
    /// True while the code itself writes to InputField, which makes Inputfield_Change return
    /// without filtering.
    /// </summary>
    bool Cancel = false;
    public InputField InputField;
    public InputField ChangeName;
    public Button EditName;
    public bool CanEditName = false;
    /// <summary>
    /// List object created the last time the dropdown opened, kept so Inputfield_Change1 can
    /// destroy it before rebuilding.
    /// </summary>
    GameObject DropdownList;

    /// <summary>
    /// Selects the first option whose text equals ItemText exactly; with no match the selection
    /// stays as it is. Going through the value setter also copies the text into InputField.
    /// </summary>
    public void Selecccionado(string ItemText)
    {
        int Index = options.FindIndex(e => e.text == ItemText);
        if (Index != -1)
        {
            this.value = Index;
        }
    }

    /// <summary>
    /// Searches only the options that are OptionDataPTW, matching by ID; with no match the
    /// selection stays as it is.
    /// </summary>
    public void Selecccionado(long ID)
    {
        int Index = options.OfType<OptionDataPTW>().ToList().FindIndex(e => e.ID == ID);

        if (Index != -1)
        {
            this.value = Index;
        }
    }

    public new List<OptionData> options
    {
        get
        {
            return base.options;
        }
        set
        {
            base.options = value;
        }
    }

    /// <summary>
    /// Besides setting the base value, the setter pushes the selected option's text into InputField
    /// with Cancel raised, so the resulting input change is not treated as typing.
    /// </summary>
    public new int value
    {
        get
        {
            return base.value;
        }
        set
        {
            base.value = value;
            Cancel = true;
            ValorCambiado(value);
            Cancel = false;
        }
    }

    public delegate void CambiarNombreDelegado(string nuevonombre);
    /// <summary>
    /// Raised by ChangeName_EndEdit with the text of the ChangeName field.
    /// </summary>
    public event CambiarNombreDelegado CambiadoNombre;

    /// <summary>
    /// Text of the caption currently shown, which can differ from what is typed in InputField.
    /// </summary>
    public string valueText
    {
        get
        {
            return this.captionText.text;
        }
    }

    /// <summary>
    /// Replaces any InputField assigned in the inspector with the first one found among the
    /// children, inactive ones included. Unless AddOptions has already supplied a list, it
    /// snapshots the current options as the unfiltered list.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        InputField = GetComponentInChildren<InputField>(true);
        // A selection the user makes from the list also reaches ValorCambiado, so InputField
        // follows it.
        onValueChanged.AddListener(ValorCambiado);


        if (optionsOrigionales == null)
        {
            OptionsOriginalesFromControl();
        }
    }

    /// <summary>
    /// Copies only the text of each current option into a new OptionDataPTW, so images are not
    /// kept. Each copy gets a fresh ID from its field initializer.
    /// </summary>
    public void OptionsOriginalesFromControl()
    {
        optionsOrigionales = new List<OptionDataPTW>();
        for (int i = base.options.Count, j = 0; j < i; j++)
        {
            OptionDataPTW option = new OptionDataPTW(base.options[j].text);
            optionsOrigionales.Add(option);
        }
    }

    protected override void Start()
    {
        base.Start();
        // The rename button is shown only when CanEditName is set, and this is applied once at
        // Start.
        if (EditName != null)
            EditName.gameObject.SetActive(CanEditName);
    }

    /// <summary>
    /// Copies the selected option's text into InputField when the index is in range; for example,
    /// value 2 with 5 options copies options[2].text. With -1 or an index past the end, the field
    /// is left as it is.
    /// </summary>
    private void ValorCambiado(int arg0)
    {
        Cancel = true;
        if (value != -1 && value < options.Count)
        {
            InputField.text = options[value].text;
        }
        Cancel = false;
    }

    protected override GameObject CreateDropdownList(GameObject template)
    {
        DropdownList = base.CreateDropdownList(template);
        return DropdownList;
    }

    /// <summary>
    /// Restores the full unfiltered list, opens it, then schedules a scroll to the option matching
    /// InputField's text.
    /// </summary>
    public void Arrow_Down()
    {
        base.options.Clear();
        base.AddOptions(optionsOrigionales.OfType<OptionData>().ToList());

        Show();

        SelectItem(InputField.text);
    }

    /// <summary>
    /// The scroll fraction is Index / Count; for example, index 5 of 20 options gives 0.25.
    /// </summary>
    void SelectItem(string text)
    {
        int Index = base.options.FindIndex(e => e.text == text);
        if (Index != -1)
        {
            StartCoroutine(SetScrollRect(Index, (((float)Index) / (float)base.options.Count)));
        }
    }

    /// <summary>
    /// Selects the item without raising onValueChanged, then moves the list content down by content
    /// height × value. For example, a height of 800 and a value of 0.25 place it at 200. The steps
    /// are spread over end-of-frame waits after Show.
    /// </summary>
    System.Collections.IEnumerator SetScrollRect(int index, float value)
    {
        yield return new WaitForEndOfFrame();
        SetValueWithoutNotify(index);
        yield return new WaitForEndOfFrame();
        // Takes the first ScrollRect found under this object, which is expected to be the one
        // inside the opened list.
        ScrollRect sr = GetComponentInChildren<ScrollRect>();
        sr.content.anchoredPosition = new Vector2(0, sr.content.sizeDelta.y * value);
        yield return new WaitForEndOfFrame();
    }

    public void EditNameCancel_Click()
    {
        ChangeName.gameObject.SetActive(false);
    }

    /// <summary>
    /// Opens the rename field with the current input text already filled in.
    /// </summary>
    public void EditName_Click()
    {
        ChangeName.gameObject.SetActive(true);
        ChangeName.text = InputField.text;
    }

    /// <summary>
    /// Raises CambiadoNombre with the entered text, then hides the rename field.
    /// </summary>
    public void ChangeName_EndEdit()
    {
        CambiadoNombre?.Invoke(ChangeName.text);
        ChangeName.gameObject.SetActive(false);
    }

    /// <summary>
    /// Trims and lowercases the typed text and keeps the originals that contain it, so " Ab" keeps
    /// both "cab" and "ABC". Empty text restores the whole list, and whitespace-only text also
    /// keeps every option. InputField stays read-only until the rebuild coroutine finishes, and
    /// nothing is rebuilt while the field is inactive.
    /// </summary>
    public void Inputfield_Change()
    {
        if (!Cancel)
        {
            List<OptionDataPTW> options1;
            if (InputField.text != "")
            {
                string Text = InputField.text.ToLower().Trim();
                options1 = new List<OptionDataPTW>();
                for (int i = optionsOrigionales.Count, j = 0; j < i; j++)
                {
                    if (optionsOrigionales[j].text.ToLower().Contains(Text))
                    {
                        options1.Add(optionsOrigionales[j]);
                    }
                }

                UnityEngine.Debug.Log(options1.Count);
            }
            else
            {
                options1 = optionsOrigionales;
            }

            if (InputField.isActiveAndEnabled)
            {
                InputField.readOnly = true;
                StartCoroutine(Inputfield_Change1(options1));
            }
        }

    }

    /// <summary>
    /// Clears the options, destroys the open list and hides it, then waits a frame. It then adds
    /// the filtered options and reopens the list with no item selected (-1). After another frame
    /// the field becomes editable again, with the caret at the end of the text.
    /// </summary>
    private System.Collections.IEnumerator Inputfield_Change1(List<OptionDataPTW> options1)
    {
        SetValueWithoutNotify(10000);
        this.options.Clear();
        DestroyDropdownList(DropdownList);

        Object.DestroyImmediate(DropdownList);

        Hide();
        yield return new WaitForEndOfFrame();
        AddOptions(options1.OfType<OptionData>().ToList());
        
        UnityEngine.Debug.Log("Show");
        Show();
        SetValueWithoutNotify(-1);
        RefreshShownValue();
        InputField.Select();

        yield return new WaitForEndOfFrame();
        InputField.readOnly = false;
        InputField.MoveTextStart(false);
        InputField.MoveTextEnd(false);
    }

    public override void OnSelect(BaseEventData eventData)
    {
        base.OnSelect(eventData);
    }

    /// <summary>
    /// Appends the options to the displayed list and makes this same list the new unfiltered
    /// source. It then selects index 0, which copies the first option's text into InputField.
    /// </summary>
    public void AddOptions(List<OptionDataPTW> options)
    {
        AddOptions(options.OfType<OptionData>().ToList());
        optionsOrigionales = options;
        value = 0;
    }

    /// <summary>
    /// Only appends to the displayed list and leaves optionsOrigionales unchanged, so these entries
    /// vanish after the next filter or Arrow_Down.
    /// </summary>
    public new void AddOptions(List<OptionData> options)
    {
        base.AddOptions(options);
    }

    /// <summary>
    /// Pressing the down arrow while the input is focused opens the list and moves focus to the
    /// dropdown.
    /// </summary>
    private void Update()
    {
        if (InputField.isFocused && Input.GetKeyDown(KeyCode.DownArrow))
        {
            Show();
            Select();
        }
    }
}

/// <summary>
/// An option carrying an ID from PTW_XML.DameKeyNumerica_SuperFast_Int64, assigned at construction
/// and matched by Selecccionado(long). It also holds a value that defaults to -1.
/// </summary>
public class OptionDataPTW : Dropdown.OptionData
{
    public long ID = PTW_XML.DameKeyNumerica_SuperFast_Int64();
    public long value = -1;

    public OptionDataPTW(string text)
    {
        this.text = text;
    }

    public OptionDataPTW(string text, long value)
    {
        this.text = text;
        this.value = value;
    }
    public OptionDataPTW()
    {

    }
}
