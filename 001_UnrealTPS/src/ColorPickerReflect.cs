/*
 * A ColorPicker bound to one field. It re-raises each color change, paired with the field, as
 * OnValueChange, and it can be refreshed from the field through ToControl.
 */
using GPUInstancer;

using UnityEngine;
using UnityEngine.UI;

public class ColorPickerReflect : ColorPicker
{

    public Text Caption;
    public FieldBaseMIMENIX field;
    public delegate void ColorDelegado(FieldBaseMIMENIX field, Color valor);

    public event ColorDelegado OnValueChange;
    bool Cancel;

    public override void Awake()
    {
        base.Awake();

        OnColorChange.AddListener(ColorChage);
    }

    private void ColorChage()
    {
        // Cancel stays set while listeners run, so a ToControl call they trigger does not
        // overwrite the color being reported.
        Cancel = true;
        OnValueChange?.Invoke(field, Color);
        Cancel = false;
    }

    internal void ToControl()
    {
        if (!Cancel)
        {
            Color = field.GetValue<Color>();
        }
    }
}
