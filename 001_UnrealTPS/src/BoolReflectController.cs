/*
 * A checkbox editor for one bool field. Assigning field immediately copies the field's current
 * value into the Toggle through ToControl. Toggle_Change forwards a new toggle state, paired with
 * that field, to OnValueChange listeners such as CanvasReflectPropertiesController.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class BoolReflectController : MonoBehaviour
{

    public Text Caption;
    [SerializeField] private Toggle Toggle;

    public UnityEvent<FieldBaseMIMENIX, bool> OnValueChange = new UnityEvent<FieldBaseMIMENIX, bool>();
    public FieldBaseMIMENIX _field;


    /// <summary>
    /// Assigning a field refreshes the checkbox at once, so the field must be readable as bool when
    /// it is set.
    /// </summary>
    public FieldBaseMIMENIX field
    {
        get => _field;
        set
        {
            _field = value;
            ToControl();
        }
    }

    public bool value
    {
        get
        {
            return Toggle.isOn;
        }

        set
        {
            Toggle.isOn = value;
        }
    }

    public void Toggle_Change(bool value)
    {

        OnValueChange?.Invoke(field, value);
    }

    internal void Show()
    {
        this.gameObject.SetActive(true);

    }

    internal void ToControl()
    {
        this.value = field.GetValue<bool>();
    }

    void OnDestroy()
    {
    }
}
