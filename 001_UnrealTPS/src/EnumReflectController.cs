/*
 * A dropdown editor for one enum field. Assigning field rebuilds the dropdown with one option per
 * name of the field's enum type. Drop_Change forwards the chosen option index, with the field, to
 * OnValueChange. ToControl reads the field's current value into value.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class EnumReflectController : MonoBehaviour
{

    public Text Caption;
    [SerializeField] private Dropdown Drop;

    public UnityEvent<FieldBaseMIMENIX,int> OnValueChange = new UnityEvent<FieldBaseMIMENIX, int>();

    public FieldBaseMIMENIX _field;

    internal Enum value;

    public FieldBaseMIMENIX field
    {
        get => _field;
        set
        {
            _field = value;
            CrearCombo();
        }
    }

    private void CrearCombo()
    {
        Drop.ClearOptions();
        List<Dropdown.OptionData> Options = new List<Dropdown.OptionData>();
        // Requires field.field to be an enum type, because GetEnumNames throws for any other type.
        string[] names = _field.field.FieldType.GetEnumNames();
        for (int i = 0, count = names.Length; i < count; i++)
        {
            Dropdown.OptionData data = new Dropdown.OptionData(names[i]);
            Options.Add(data);
        }
        Drop.AddOptions(Options);
    }

    /// <summary>
    /// The int sent is the chosen option's position in the names list.
    /// </summary>
    public void Drop_Change(int value)
    {
        OnValueChange?.Invoke(field, value);

    }

    internal void Show()
    {
        this.gameObject.SetActive(true);

    }

    internal void ToControl()
    {
        this.value = field.GetValue<Enum>();
    }
}
