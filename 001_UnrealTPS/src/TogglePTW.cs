using TMPro;
using UnityEngine;
using UnityEngine.UI;

#if false // second copy of TogglePTWValor; TogglePTWValor is built from 001_UnrealTPS/src/EnumGenerales.cs
/// <summary>
/// Three-state toggle value; Nulo means mixed or unknown and shows the null button.
/// </summary>
public enum TogglePTWValor
{
    Off = 0,
    On = 1,
    Nulo = 2,
    Error=3
}
#endif

public static class TogglePTWValorExtensions
{
    public static bool ToBool(this TogglePTWValor t)
    {
        if (t == TogglePTWValor.On) return true; else return false;

    }
}


public class TogglePTW : MonoBehaviour
{
    public Toggle Toggle;
    public Button NullBoton;

    public delegate void ValorCambiadoDelegado(TogglePTWValor valor, bool IsOn);

    public event ValorCambiadoDelegado ValorCambiado;
    TogglePTWValor _IsOn;

    public TogglePTWValor isOnPTW
    {
        get
        {
            return Value;
        }


    }

    public bool isOn
    {
        get
        {
          

            return DameValor(false);
        }
        set
        {
            ValueBool = value;
        }

    }

    public bool DameValor(bool ValorPorDefecto)
    {
        // Nulo and Error both yield the caller's default instead of a bool.
        if (_IsOn == TogglePTWValor.Error || _IsOn == TogglePTWValor.Nulo)
            return ValorPorDefecto;

        if (_IsOn == TogglePTWValor.On)
            return true;
        else
            return false;
    }

    public TogglePTWValor Value
    {
        get
        {
            return _IsOn;
        }
        set
        {
            _IsOn = value;
            NullBoton.gameObject.SetActive(value == TogglePTWValor.Nulo);
            // Nulo ticks the underlying Toggle so the null button can be drawn over a checked box.
            Toggle.isOn=(value == TogglePTWValor.Nulo || value == TogglePTWValor.On);

        }
    }

    public bool ValueBool
    {

        set => Value = value ? TogglePTWValor.On : TogglePTWValor.Off;
    }

    public bool Esnulo
    {
        get
        {

            return this._IsOn == TogglePTWValor.Nulo;
        }

    }

    public void Toogle_Click()
    {
        SetValue();
    }

    public void NullBoton_Click()
    {
        // Clicking the null overlay resolves the mixed state to On and raises ValorCambiado.
        Toggle.isOn = true;
        NullBoton.gameObject.SetActive(false);
        SetValue();
    }

    private void SetValue()
    {
        // Only user clicks raise ValorCambiado; setting Value from code does not.
        this._IsOn = Toggle.isOn ? TogglePTWValor.On : TogglePTWValor.Off;

        if (ValorCambiado != null)
            ValorCambiado( _IsOn, Toggle.isOn);

        
    }

    public void SetValor( bool x)
    {
        
       this.Value= x ? TogglePTWValor.On : TogglePTWValor.Off;
    }

}
