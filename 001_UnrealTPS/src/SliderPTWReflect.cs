/*
 * A SliderPTW bound to one numeric field. User moves are forwarded with the field through
 * OnValueChange, and ToControl copies the field's value back into the slider.
 */
using UnityEngine.UI;

public class SliderPTWReflect : SliderPTW
{
    public Text Caption;
    public FieldBaseMIMENIX field;

    public delegate void ColorDelegado(FieldBaseMIMENIX field, float valor);

    public event ColorDelegado OnValueChange;

    protected override void Awake()
    {
        base.Awake();
        // Caption is taken from the first Text on this object or its children, replacing any value
        // assigned earlier.
        Caption = GetComponentInChildren<Text>();
        onValueChanged.AddListener(ValorCambiado);
    }

    protected override void OnDestroy()
    {
        onValueChanged.RemoveAllListeners();
    }

    private void ValorCambiado(float arg0)
    {
        OnValueChange?.Invoke(field, arg0);
    }

    internal void ToControl()
    {
        switch (field.Tipo)
        {
            // wholeNumbers is set before value, so integer fields get a slider that snaps to whole
            // numbers; other Tipo values leave the slider unchanged.
            case TypesMIMENIX.Interger:
                wholeNumbers = true;
                value = field.GetValue<int>();
                break;
            case TypesMIMENIX.Float:
                wholeNumbers = false;
                value = field.GetValue<float>();
                break;

        }
    }
}
