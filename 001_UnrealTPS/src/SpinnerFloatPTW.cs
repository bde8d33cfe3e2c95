/*
 * Wraps a SpinnerFloat widget and reports its changes to listeners through ValorModificadoEvent,
 * tagged with a SpinnerModificadoType that names the cause: user edit, script, reset, paste, plus
 * or minus, lowest or highest. Two more events let the owner supply values: Reset gives the value
 * for the reset button, and DameValorAltoBajo gives the lowest or highest value to jump to.
 * Hovering shows an extra options panel, subject to the Disable flags. Its copy/paste part appears
 * only for a non-null value, and its lowest/highest part only for a null one. The Value setter
 * suppresses change events during the write and then raises one script event itself.
 */
using UnityEngine;
using UIWidgets;
using UnityEngine.UI;
using TMPro;
using UnityEngine.EventSystems;


public class SpinnerFloatPTW : MonoBehaviour, IPointerExitHandler, IPointerEnterHandler
{
    
    public Color AccentColor = Color.white;


    public delegate void ValorModificado(float Valor, float step, SpinnerModificadoType SpinnerModificadoType);
    public event ValorModificado ValorModificadoEvent;

    public delegate void DameValorDelgado(SpinnerModificadoType TipoValor, out float valor);
    public event DameValorDelgado DameValorAltoBajo;

    public delegate void ValorReset(out float valorReset);
    public event ValorReset Reset;

    public bool Esnulo
    {
        get { return Spinner.EsNulo; }
        set { Spinner.EsNulo = value; }
    }
   
    public float Value
    {
        get { return Spinner.Value; }

        set
        {
            // CancelToData makes ToData drop any call made while Spinner.Value is written, so only
            // the single script event below is raised.
            CancelToData = true;
            Spinner.Value = value;
            CancelToData = false;
            ToData(SpinnerModificadoType.script);
        }
    }

    public float Max
    {
        get { return Spinner.Max; }

        set { Spinner.Max = value; }
    }

    public float Min
    {
        get { return Spinner.Min; }

        set { Spinner.Min = value; }
    }

    public float HoldChangeDelay
    {



        set { Spinner.HoldChangeDelay = value; }
    }

    void Awake()
    {
  
            int i, count;
            
            for (i = 0, count = AccentImages.Length; i < count; i++)
            {
                AccentImages[i].color = AccentColor;
            }
    }




    public GameObject PanelCopyPaste;
    public GameObject PanelHL;



    public void Reset_click()
    {
        float valorReset = 0f;
        if (Reset != null)
        {
            Reset(out valorReset);
            // Reset listeners get two events: one tagged script from the Value setter, then one
            // tagged Reset.
            CancelEvent = true;
            this.Value = valorReset;
            CancelEvent = false;
            ToData(SpinnerModificadoType.Reset);
        }
    }

    public SpinnerFloat Spinner;
    public TextMeshProUGUI Label;

    public Image[] AccentImages;

    public bool CancelEvent;
    bool CancelToData= false;

    public void ToData()
    {
        ToData(SpinnerModificadoType.usuario);
    }

    public void ToData(SpinnerModificadoType SpinnerModificadoType, int signoStep = 1)
    {
        // Holding Control when a change is reported switches the display to four decimals;
        // otherwise it uses two.
        if (InputPTW.Control) Spinner.Format = "0.0000"; else Spinner.Format = "0.00";

        // The step passed is Spinner.Step * signoStep when Isnull() on the value is true, else 0;
        // the minus handlers pass -1 to make it negative.
        if (!CancelToData)
            if (ValorModificadoEvent != null)
                ValorModificadoEvent(Spinner.Value, (this.Spinner.Value.Isnull() ? Spinner.Step * signoStep : 0), SpinnerModificadoType);    
    }

    public void Minus_Down()
    {

    }

 

    public void Minus_Click()
    {
        ToData(SpinnerModificadoType.MinusClick, -1);
    }

    public void Minus_Up()
    {
    }

    public float DameValor(float valorsinulo)
    {
        if (!Spinner.EsNulo)
            return Spinner.Value;
        else
            return valorsinulo;
    }

    public void Minus_Hold()
    {
        ToData(SpinnerModificadoType.MinusHold, -1);
    }

    public void Plus_Hold()
    {
        ToData(SpinnerModificadoType.PlusHold, 1);
    }

    public void Plus_Down()
    {
    }

    public void Plus_Click()
    {
        ToData(SpinnerModificadoType.PlusClick, 1);
    }

    public void Plus_Up()
    {
    }

    public void CopyValue()
    {
        ClipBoardSpinner.Value = Spinner.Value;
    }

    public void PasteValue()
    {
        // Paste writes Spinner.Value directly, bypassing the Value setter, then raises a single
        // paste event.
        Spinner.Value = ClipBoardSpinner.Value;
        this.ToData(SpinnerModificadoType.paste);
    }

    public void LowestValue_Click()
    {
        if (DameValorAltoBajo != null)
        {
            float valor;
            // DameValorAltoBajo fills valor; with several subscribers, the last one's out value is
            // the one used.
            DameValorAltoBajo(SpinnerModificadoType.ValorMasBajo, out valor);
            Spinner.Value = valor;
            ToData(SpinnerModificadoType.ValorMasBajo);
        }
    }

    public void HigthestValue_Click()
    {
        if (DameValorAltoBajo != null)
        {
            float valor;
            DameValorAltoBajo(SpinnerModificadoType.ValorMasAlto, out valor);
            Spinner.Value = valor;
            ToData(SpinnerModificadoType.ValorMasAlto);
        }
    }

    public GameObject OpcionesAdicionales;

    internal bool DisablePlusMinus;
    internal bool DisableCopyPaste;
    internal bool DisableHL;

    private void OnEnable()
    {
        // The extra options start hidden each time the object is enabled, until the pointer
        // enters.
        OpcionesAdicionales.SetActive(false);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        OpcionesAdicionales.SetActive(true);

        bool nulo = Esnulo;

        PanelCopyPaste.SetActive(!nulo);

        if (DameValorAltoBajo != null)
            PanelHL.SetActive(nulo);
        else
            PanelHL.SetActive(false);

        if (DisablePlusMinus)
        {
            Spinner.PlusButton.gameObject.SetActive(false);
            Spinner.MinusButton.gameObject.SetActive(false);

        }

        else
        {
            Spinner.PlusButton.gameObject.SetActive(true);
            Spinner.MinusButton.gameObject.SetActive(true);

        }

        if (DisableCopyPaste)
            PanelCopyPaste.SetActive(false);

        if (DisableHL)
            PanelHL.SetActive(false);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        OpcionesAdicionales.SetActive(false);
        bool nulo = Esnulo;
        PanelCopyPaste.SetActive(!nulo);

        // On exit, the panels follow the null state alone, without the provider or Disable checks
        // used on enter.
        PanelHL.SetActive(nulo);
    }

    public void SetNull()
    {
   Spinner.SetNullValue();
    }
}
