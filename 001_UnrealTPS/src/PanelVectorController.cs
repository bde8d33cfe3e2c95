/*
 * Groups three float spinners into one Vector3 editor and reports their changes as a single
 * ValorModificadoEvent. Each event carries the whole vector, a per-axis Delta and the kind of
 * change. Awake wires each spinner's change and reset events to per-axis handlers. These handlers
 * turn an axis step into a Delta along that axis and ask the Reset_X/Y/Z subscribers for reset
 * values. CancelEvent is shared state that is raised while the panel writes values itself, so the
 * Value setter does not raise its own event. Copy and paste go through ClipBoardSpinner, and a
 * BeforePaste subscriber may confirm or veto a paste.
 */
using UnityEngine;
using TMPro;
using UIWidgets;
using UnityEngine.UI;
using System.Runtime.ConstrainedExecution;

public class PanelVectorController : MonoBehaviour
{
    public SpinnerFloatPTW X;
    public SpinnerFloatPTW Y;
    public SpinnerFloatPTW Z;
    public TextMeshProUGUI CaptionText;

    /// <summary>
    /// Holds the last per-axis change; script writes, resets and pastes set it back to zero.
    /// </summary>
    public Vector3 Delta = Vector3.zero;

    public bool CancelEvent = false;
    /// <summary>
    /// Copied to each spinner in Awake, so later changes to this field do not reach the spinners.
    /// </summary>
    public float HoldChangeDelay = 0.01f;
    public delegate void ResetDelegado(out Vector3 VectoValor);
    public delegate void DameValorAltoBajoDelegado(SpinnerModificadoType AltoBajo, int ComponenteVector, out float valor);
    public delegate void ResetDelegadoComponente(out float Valor);
    public delegate void OperacionCancelable(out bool Cancel, GameObject AvisarA, string msg, string msgCancel);
    public delegate void ValorModificado(Vector3 Valor, Vector3 Delta, SpinnerModificadoType SpinnerModificadoType);

    public event ValorModificado ValorModificadoEvent;
    public event ResetDelegado Reset;
    public event DameValorAltoBajoDelegado DameValorAltoBajo;
    public event OperacionCancelable BeforePaste;

    public event ResetDelegadoComponente Reset_X;
    public event ResetDelegadoComponente Reset_Y;
    public event ResetDelegadoComponente Reset_Z;
 

    /// <summary>
    /// Applies the same flag to all three spinners; DisableCopyPaste and DisableHL work the same
    /// way.
    /// </summary>
    public void DisablePlusMinus(bool valor)
    {
        X.DisablePlusMinus = valor;
        Y.DisablePlusMinus = valor;
        Z.DisablePlusMinus = valor;
    }

    public void DisableCopyPaste(bool valor)
    {
        X.DisableCopyPaste = valor;
        Y.DisableCopyPaste = valor;
        Z.DisableCopyPaste = valor;
    }

    public void DisableHL(bool valor)
    {
        X.DisableHL = valor;
        Y.DisableHL = valor;
        Z.DisableHL = valor;
    }

    public Vector3 Value
    {
        get
        {
            // Reads the spinners on every call, so it reflects their current values.
            return new Vector3(X.Value, Y.Value, Z.Value);
        }
        set
        {
            // While CancelEvent is set, each spinner's CancelEvent is raised for the write; all
            // three are cleared at the end in every case.
            if (CancelEvent)
            {
                X.CancelEvent = true;
                Y.CancelEvent = true;
                Z.CancelEvent = true;
            }
            // A component equal to floatExtensions.nullvalue sets that spinner's EsNulo instead of
            // a value, so a vector can carry a blank axis.
            if (value.x!=floatExtensions.nullvalue) 
                X.Value = value.x;
            else
                X.Spinner.EsNulo = true;
            if (value.y != floatExtensions.nullvalue)
                Y.Value = value.y;
            else
                Y.Spinner.EsNulo = true;
            if (value.z != floatExtensions.nullvalue)
                Z.Value = value.z;
            else
                Z.Spinner.EsNulo = true;
            Delta = Vector3.zero;
            // The event is raised only for writes made while CancelEvent is false, tagged script
            // with a zero delta.
            if (!CancelEvent &&( ValorModificadoEvent != null))
            {
                ValorModificadoEvent(value, Vector3.zero, SpinnerModificadoType.script);
            }
            X.CancelEvent = false;
            Y.CancelEvent = false;
            Z.CancelEvent = false;
        }
    }

    public void Reset_Click()
    {
        Vector3 valorReset = Vector3.zero;
        // Subscribers may supply the reset vector; with none, the panel resets to zero.
        Reset?.Invoke(out valorReset);

        // Suppresses the setter's script event, so listeners get one Reset event instead.
        CancelEvent = true;
        Value = valorReset;
        Delta = Vector3.zero;
        if (ValorModificadoEvent != null)
        {
            ValorModificadoEvent(Value, Vector3.zero, SpinnerModificadoType.Reset);
        }
        CancelEvent = false;
    }

    public void SetCaption(string Captiontext)
    {
        this.CaptionText.text = Captiontext;
    }
    private void Awake()
    {
        // These handlers are wired in Awake, so X, Y and Z must be assigned before the object
        // wakes.
        X.ValorModificadoEvent += X_ValorModificadoEvent; 
        Y.ValorModificadoEvent += Y_ValorModificadoEvent; 
        Z.ValorModificadoEvent += Z_ValorModificadoEvent;
        X.Reset += X_Reset;
        Y.Reset += Y_Reset;
        Z.Reset += Z_Reset;
        X.HoldChangeDelay = HoldChangeDelay;
        Y.HoldChangeDelay = HoldChangeDelay;
        Z.HoldChangeDelay = HoldChangeDelay;

    }

    public void Enabled_HL()
    {
        // Spinner requests are wired only if a panel subscriber already exists. Each call adds the
        // handlers again.
        if ( DameValorAltoBajo != null)
        {
            X.DameValorAltoBajo += X_DameValorAltoBajo;
            Y.DameValorAltoBajo += Y_DameValorAltoBajo;
            Z.DameValorAltoBajo += Z_DameValorAltoBajo;
        }
    }

    private void X_DameValorAltoBajo(SpinnerModificadoType TipoValor, out float valor)
    {
        // Each axis handler defaults to floatExtensions.nullvalue and passes its component index
        // (0 for x, 1 for y, 2 for z) to the panel subscriber.
        valor = floatExtensions.nullvalue;
        
        DameValorAltoBajo?.Invoke(TipoValor, 0, out valor);
    }
    private void Y_DameValorAltoBajo(SpinnerModificadoType TipoValor, out float valor)
    {
        valor = floatExtensions.nullvalue;
        DameValorAltoBajo?.Invoke(TipoValor, 1, out valor);
    }
    private void Z_DameValorAltoBajo(SpinnerModificadoType TipoValor, out float valor)
    {
        valor = floatExtensions.nullvalue;
        DameValorAltoBajo?.Invoke(TipoValor, 2, out valor);
    }

    private void Z_Reset(out float Valor)
    {
        // The axis reset defaults to 0 when no Reset_Z subscriber is attached; the X and Y
        // versions work the same way.
        float valor = 0;
        Reset_Z?.Invoke(out valor);
        Valor = valor;

    }

    private void Y_Reset(out float Valor)
    {
        float valor = 0;
        Reset_Y?.Invoke(out valor);
        Valor = valor;
    }

    private void X_Reset(out float Valor)
    {
        float valor = 0;
        Reset_X?.Invoke(out valor);
        Valor = valor;
    }

    private void X_ValorModificadoEvent(float Valor, float step, SpinnerModificadoType SpinnerModificadoType)
    {
        // Turns a spinner step into a Delta along X: a step of 0.5 gives (0.5, 0, 0), sent with
        // the whole vector read from all three spinners.
        CancelEvent = true;
        Delta = new Vector3(1, 0, 0) * step;
        if (ValorModificadoEvent != null)
        {
            ValorModificadoEvent(Value, Delta, SpinnerModificadoType);
        }
        CancelEvent = false;
    }

    private void Y_ValorModificadoEvent(float Valor, float step, SpinnerModificadoType SpinnerModificadoType)
    {
        CancelEvent = true;
        Delta = new Vector3(0, 1, 0) * step;
        if (ValorModificadoEvent != null)
        {
            ValorModificadoEvent(Value, Delta, SpinnerModificadoType);
        }
        CancelEvent = false;
    }

    private void Z_ValorModificadoEvent(float Valor, float step, SpinnerModificadoType SpinnerModificadoType)
    {
        CancelEvent = true;
        Delta = new Vector3(0, 0, 1) * step;
        if (ValorModificadoEvent != null)
        {
            ValorModificadoEvent(Value, Delta, SpinnerModificadoType);
        }
        CancelEvent = false;
    }
    public void Copy_click()
    {
        ClipBoardSpinner.Vector3Value = Value;
    }

    public void Paste_Click()
    {
        // An Esnulo clipboard means nothing was copied, so the paste does nothing.
        if (!ClipBoardSpinner.Vector3Value.Esnulo())
        {
            CancelEvent = true;
            bool Cancel = false;
            // The subscriber gets this GameObject and the names of this panel's confirm and cancel
            // methods. CancelEvent stays true until OKPaste_MSG or CanelPaste_MSG runs.
            BeforePaste?.Invoke(out Cancel, this.gameObject, "OKPaste_MSG", "CanelPaste_MSG");
            if (!Cancel)
            {
                // With no veto, the paste is applied at once.
                OKPaste_MSG();
            }
        }
    }

    public void CanelPaste_MSG()
    {
        // Declining a paste also empties the clipboard.
        ClipBoardSpinner.Vector3Value = Vector3Extensions.nulo;
        CancelEvent = false;
    }

    public void OKPaste_MSG()
    {
        // When reached from Paste_Click, CancelEvent is still true here, so only the paste event
        // below is raised. Any nullvalue components leave their spinners blank.
        Value = ClipBoardSpinner.Vector3Value;
        Delta = Vector3.zero;
        if (ValorModificadoEvent != null)
        {
            ValorModificadoEvent(Value, Delta, SpinnerModificadoType.paste);
        }
        CancelEvent = false;
    }

    public void ToData( SpinnerModificadoType SpinnerModificadoType)
    {
        
    }
}
