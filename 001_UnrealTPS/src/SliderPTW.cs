/*
 * Extends Unity's Slider with several additions: a linked text field that shows the value times
 * Multiplicador, plus and minus buttons that step by SpinAdd and repeat while held, a secondary
 * slider that shares its range, and a null state shown as "---" with the handle hidden. Every
 * value assignment goes through the overridden setter. That setter records the previous value and
 * the change, rewrites the text and re-shows the handle, so any write clears the null display.
 * Edits typed into the field are divided by Multiplicador and applied only if they fall inside the
 * slider's range.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class SliderPTW : Slider
{

    public Slider SliderAsincrono;
    public InputField Numero;
    public float HoldStartDelay = 0.25f;
    public float Multiplicador = 1;
    public float HoldChangeDelay = 0.01f;
    public float SpinAdd = 0.1f;
    bool AllowHold = true;
   
    private bool cambiandovalor;

    public bool Esnulo
    {
        get
        {
            return Numero.text == "---";
        }
    }

    internal void Hide()
    {
        gameObject.SetActive(false);
    }

    internal void Show()
    {
        gameObject.SetActive(true);
    }

    protected override void Awake()
    {
        base.Awake();
        // Awake replaces any assigned Numero with the first InputField found in its children,
        // inactive ones included.
        Numero = GetComponentInChildren<InputField>(true);

        if (wholeNumbers)
            Numero.contentType = InputField.ContentType.IntegerNumber;
        else
            Numero.contentType = InputField.ContentType.DecimalNumber;
        
             
        Numero.text = value.ToString();
        HoldChangeDelay = 0.01f;

        try
        {
            // GetComponentsInChildren lists this slider first, so index 1 is the first child
            // slider; if its name differs, index 2 is taken without a check. Too few sliders
            // throws, and the catch only logs a warning.
            SliderAsincrono = GetComponentsInChildren<Slider>(true)[1];
            if (SliderAsincrono.name != "SliderAsincrono")
            {
                SliderAsincrono = GetComponentsInChildren<Slider>(true)[2];
            }
        }
        catch (System.Exception)
        {

            DebugPTW.LogWarning("Error en SliderAsincrono en SliderPTW!!!");
        }

      

        if ( SliderAsincrono != null )
        {
            SliderAsincrono.minValue = minValue;
            SliderAsincrono.maxValue = maxValue;           
        }
    }


    public float valueDelta;
    public float value0;

    public override float value
    {

        get { return base.value; }
        set
        {

            // Example: going from 2 to 2.5 leaves value0 = 2 and valueDelta = 0.5, and
            // CancelChange uses value0 to restore the old value.
            valueDelta = value - base.value;
            value0 = base.value;

            base.value = value;
            // With Multiplicador 100 and value 0.25 the field shows 25; whole-number sliders cast
            // to int before multiplying.
            Numero.text = (wholeNumbers ? ((int) base.value * Multiplicador).ToString() : (base.value * Multiplicador).ToString());
            handleRect.gameObject.SetActive(true);
        }
    }


    public void SetAsMultiValue(bool valor, Color normalcolor, Color ColorAsMultivalor)
    {
        // Passing true shows the null state; false only re-shows the handle and does not rewrite
        // the text.
        if (valor)
        {
            SetNull();
            return;

        }

        handleRect.gameObject.SetActive(true);
    }

    public void SpinZoom_change(Vector2 delta)
    {
        value = value + delta.x;
    }

    public void SetNull()
    {
        Numero.text = "---";
        handleRect.gameObject.SetActive(false);
    }

    public float DameValor(float valorsinulo)
    {
        if (!Esnulo)
            return value;
        else
            return valorsinulo;
    }

    public bool EnabledSliderAsincrono
    {
        get
        {
            return SliderAsincrono.gameObject.activeInHierarchy;
        }
        set
        {
            if (SliderAsincrono != null)
            {

                SliderAsincrono.minValue = minValue;
                SliderAsincrono.maxValue = maxValue;
                SliderAsincrono.gameObject.SetActive(value);
            }
        }
    }

    public void Plus_Down()
    {

        StartCoroutine(HoldPlus());
    }

    public void Plus_Up()
    {
        // StopAllCoroutines ends both the plus and the minus hold loops.
        StopAllCoroutines();
    }

    protected virtual IEnumerator HoldPlus()
    {
        if (AllowHold)
        {
            yield return new WaitForSeconds(HoldStartDelay);
            while (AllowHold)
            {

                value = value + SpinAdd;


                yield return new WaitForSeconds(HoldChangeDelay);
            }
        }
    }

    public void Plus_Click()
    {
        value = value + SpinAdd;
    }

    public void Minus_Click()
    {
        value = value - SpinAdd;
    }



    public void Minus_Down()
    {
        StartCoroutine(HoldMinus());
    }

    public void Minus_Up()
    {
        StopAllCoroutines();
    }

    protected virtual IEnumerator HoldMinus()
    {
        if (AllowHold)
        {
            yield return new WaitForSeconds(HoldStartDelay);
            while (AllowHold)
            {

                value = value - SpinAdd;

                yield return new WaitForSeconds(HoldChangeDelay);
            }
        }
    }

    public void Number_EndEdit()
    {
        float x = StringExtensions.ToFloat(Numero.text);

        // Example: with Multiplicador 100, typing 25 gives 0.25, which must lie within minValue
        // and maxValue, or the field is reset to the current value.
        x = x / Multiplicador;

        if (!(x <= maxValue && x >= minValue))
        {
            Numero.text = (value * Multiplicador).ToString();

        }
        else
        {
            cambiandovalor = true;
            value = x;
            cambiandovalor = false;
        }
    }


    public void CancelChange()
    {
        value = value0;
    }
}
