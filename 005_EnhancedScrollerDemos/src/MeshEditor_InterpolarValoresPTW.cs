/*
 * Drives float tweens that run outside Unity's own update callbacks, and edits them through a UI
 * panel. FloatInterpolerPTW wraps a PTWZoom tween and raises Interpolado with its value each time
 * its Update runs. Enabling it adds it to the static InterpoladoresAsincronos list, whose Update
 * ticks every registered entry and whose CloseEscena drops the entries flagged for removal.
 * PanelInterpolarFloatController copies one interpolator's settings into spinners and toggles with
 * ToForm, writes them back with ToData whenever the user edits a spinner or picks an ease type,
 * then reports the change through ModificadosValores.
 */
using System;
using System.Collections.Generic;
using System.Text;
using PorralCore;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
[Serializable] public static class InterpoladoresAsincronos
{
    public static List<FloatInterpolerPTW> FloatInterpolers = new List<FloatInterpolerPTW>();


    public static void FloatInterpolersAdd(FloatInterpolerPTW FloatInterpolerPTW)
    {
        // Duplicates are found by ID, not by reference, so a second instance carrying the same ID
        // is ignored. Reading ID here also assigns one to an instance that had none.
        if (FloatInterpolers.Find(e=>e.ID== FloatInterpolerPTW.ID)==null)
            FloatInterpolers.Add(FloatInterpolerPTW);
    }
    public static void FloatInterpolersRemove(FloatInterpolerPTW FloatInterpolerPTW)
    {
        FloatInterpolers.Remove(FloatInterpolerPTW);
    }
    public static void CloseEscena()
    {



        // Matches are collected first and removed afterwards, so the list is not shrunk while an
        // index loop walks it. Entries created with ElimiarAlCerrarEscena false survive a scene
        // close.
        var FullList = FloatInterpolers.FindAll(e => e.ElimiarAlCerrarEscena);
        for (int i = 0, l = FullList.Count; i < l; i++)
        {
            FloatInterpolers.Remove(FullList[i]);
        }
    }
    /// <summary>
    /// Nothing in this static class calls this, so outside per-frame code has to; entries tick in
    /// the order they were registered.
    /// </summary>
    public static void Update()
    {
        for (int i = 0; i < FloatInterpolers.Count; i++)
        {
            FloatInterpolers[i].Update();
        }
    }
}
public class PanelInterpolarFloatController : MonoBehaviour
{
    public SpinnerFloatPTW From;
    public SpinnerFloatPTW To;
    public SpinnerFloatPTW Time;
    public TMP_InputField TweenType;
    public Toggle PingPong;

    public delegate void AceptarDelegado();
    public delegate void ModifiadoDelegado(FloatInterpolerPTW FloatInterpolerPTW, string ValoraInterpolarName);
    public event ModifiadoDelegado ModificadosValores;
    public event AceptarDelegado Aceptar;

    string ValoraInterpolarName;

    TweenTypeSelector_Controller TweenTypeSelector;
    FloatInterpolerPTW FloatInterpolerPTW;

    /// <summary>
    /// The chosen ease is written to the text field as its enum name, and ToData parses it back
    /// with ToEaseType, so the text field is what holds the tween type for the data.
    /// </summary>
    void TweenTypeSelector_ValorCambiado(EaseType valor)
    {
        this.TweenType.text = valor.ToString();
        ToData();
    }

    /// <summary>
    /// All three spinners share one handler, so a change in any of them runs the same ToData pass.
    /// </summary>
    private void Awake()
    {
        From.ValorModificadoEvent += From_ValorModificadoEvent;
        To.ValorModificadoEvent += From_ValorModificadoEvent;
        Time.ValorModificadoEvent += From_ValorModificadoEvent;
    }

    /// <summary>
    /// Show subscribes to the shared ease selector each time it runs and Hide unsubscribes, so the
    /// two must be paired or the handler would fire more than once. The panel and its parent are
    /// activated before ToForm fills the widgets.
    /// </summary>
    public void Show(FloatInterpolerPTW FloatInterpolerPTW,  string ValoraInterpolarName)
    {
        this.ValoraInterpolarName = ValoraInterpolarName;
        this.TweenTypeSelector = helperPTW.CintaMain_MeshEditor.TweenTypeSelector;
        this.TweenTypeSelector.ValorCambiado += TweenTypeSelector_ValorCambiado;
        this.FloatInterpolerPTW = FloatInterpolerPTW;
        this.gameObject.SetActive(true);
        this.gameObject.transform.parent.gameObject.SetActive(true);
        ToForm();
    }

  
    /// <summary>
    /// Changes tagged as made by script are ignored, so only user edits reach ToData.
    /// </summary>
    private void From_ValorModificadoEvent(float Valor, float step, SpinnerModificadoType SpinnerModificadoType)
    {

        if (SpinnerModificadoType != SpinnerModificadoType.script)
        {
            ToData();
        }
    }

    public void ToForm()
    {
        From.Value = FloatInterpolerPTW.From;
        To.Value = FloatInterpolerPTW.To;
        Time.Value = FloatInterpolerPTW.TimeSeconds;
        TweenType.text = FloatInterpolerPTW.TweenType.ToString();
        PingPong.isOn = FloatInterpolerPTW.PingPong;
    }

    /// <summary>
    /// From may not exceed To. When it does, the From spinner is put back to the stored value and
    /// ToForm rewrites every widget from the data, which drops all pending edits: with stored From
    /// 0 and To 10, typing -1 into To makes 0 &gt; -1, and To is reset to 10. ModificadosValores is
    /// raised in both cases.
    /// </summary>
    public void ToData()
    {
        if (From.Value > To.Value)
        {
            From.Value = FloatInterpolerPTW.From;
            ToForm();
        } else
        {
            FloatInterpolerPTW.From = From.Value;
        }
       
        FloatInterpolerPTW.To = To.Value;
        FloatInterpolerPTW.TimeSeconds = Time.Value;
        FloatInterpolerPTW.TweenType = TweenType.text.ToEaseType();
        FloatInterpolerPTW.PingPong = PingPong.isOn;
        ModificadosValores?.Invoke(FloatInterpolerPTW,ValoraInterpolarName);
    }
   

   
    /// <summary>
    /// The selector is only set by Show, so the null check lets Hide run on a panel that was never
    /// shown.
    /// </summary>
    public void Hide()
    {
      
        if (TweenTypeSelector != null)
        {
            TweenTypeSelector.ValorCambiado -= TweenTypeSelector_ValorCambiado;
        }
        this.gameObject.SetActive(false);
        this.gameObject.transform.parent.gameObject.SetActive(false);
    }

    /// <summary>
    /// The chosen value comes back through the ValorCambiado handler attached in Show.
    /// </summary>
    public void TweenTypeSelect_Click()
    {
        TweenTypeSelector.Init(FloatInterpolerPTW.TweenType);
    }

    


    /// <summary>
    /// Listeners are told before the panel unsubscribes from the selector and hides.
    /// </summary>
    public void Aceptar_click()
    {
        Aceptar?.Invoke();
        Hide();
    }


}
/// <summary>
/// The tween settings live in the private PTWZoom instance; From, To, TweenType, TimeSeconds and
/// PingPong read and write its fields directly.
/// </summary>
[Serializable] public class FloatInterpolerPTW
{


    public delegate void InterpoladoEvento(float valor);
    public event InterpoladoEvento Interpolado;

    public bool InterpoladoAsignado {  get { return Interpolado !=null; } }
    public bool ElimiarAlCerrarEscena = true;

    bool _enabled;
    /// <summary>
    /// -1 means no ID yet. The getter asks helperPTW.DameKeyNumerica for one on first read and
    /// keeps it; setting -1 makes the next read generate a new one.
    /// </summary>
    Int64 _ID =-1;
    public Int64 ID { get {
            if (_ID == -1)
            {
                _ID = helperPTW.DameKeyNumerica();
            }
            return _ID;
        }  set => _ID = value; }
    /// <summary>
    /// The instance joins the shared update list only when it goes from disabled to enabled and
    /// already has an Interpolado handler. Subscribe first, then enable: enabling with no handler
    /// sets the flag but registers nothing, and a later enabled = true does not retry, because
    /// enabled is already true. Disabling always removes it.
    /// </summary>
    public bool enabled {
        get => _enabled;
        set
        {
            
            if (value)
            {

                if (!enabled && Interpolado != null)
                {
                    InterpoladoresAsincronos.FloatInterpolersAdd(this);
                }
            } else
            {
               
                InterpoladoresAsincronos.FloatInterpolersRemove(this);
            }
            _enabled = value;
        }
    }
    
    PorralCore.PTWZoom PTWZoom = new PTWZoom();


    public float From { get => PTWZoom.Desde ; set => PTWZoom.Desde = value; }
    public float To { get => PTWZoom.Hasta; set => PTWZoom.Hasta = value; }
    public EaseType TweenType { get => PTWZoom.Tween; set => PTWZoom.Tween = value; }
    public float TimeSeconds { get => PTWZoom.TiempoTotal; set => PTWZoom.TiempoTotal = value; }
    public FloatInterpolerPTW()
    {
        Init(true);
    }
    public FloatInterpolerPTW(bool ElimiarAlCerrarEscena)
    {
        Init(ElimiarAlCerrarEscena);
    }
    /// <summary>
    /// Both constructors come here, and the parameterless one passes true.
    /// </summary>
    public void Init(bool ElimiarAlCerrarEscena)
    {
        this.ElimiarAlCerrarEscena = ElimiarAlCerrarEscena;
        PTWZoom.Infinito = true;
    }

    public bool PingPong { get => PTWZoom.PingPong; set => PTWZoom.PingPong = value; }


    /// <summary>
    /// Writes the nodes e, f, to, t, ti and pp inside an FIptw node; FromXML reads the same names.
    /// </summary>
    public StringBuilder ToXML()
    {
        PTW_XML PTW_XML = new PTW_XML();
        PTW_XML.CrearNodo("e", enabled);
       
        PTW_XML.CrearNodo("f", From);
        PTW_XML.CrearNodo("to", To);
        PTW_XML.CrearNodo("t", TweenType);
        PTW_XML.CrearNodo("ti", TimeSeconds);
        PTW_XML.CrearNodo("pp", PingPong);
        return PTW_XML.CrearNodoFinal("FIptw", PTW_XML.XML);

    }
    /// <summary>
    /// The copy gets its own ID on first read and has no Interpolado handlers, so copying enabled =
    /// true sets the flag without registering the copy for updates.
    /// </summary>
    public FloatInterpolerPTW Clone()
    {
        FloatInterpolerPTW FloatInterpolerPTW = new FloatInterpolerPTW();
        FloatInterpolerPTW.CopyFrom(this);
        return FloatInterpolerPTW;
    }
    public void FromXML(StringBuilder nodo)
    {
        FromXML(nodo.ToString());
    }
    /// <summary>
    /// Missing nodes fall back to disabled, 0 for both ends, Linear easing, one second and no
    /// ping-pong. enabled is assigned first and through its setter, so it can register this
    /// instance before the other values are loaded.
    /// </summary>
    public void FromXML(string nodo)
    {
        PTW_XML PTW_XML = new PTW_XML(nodo);

        enabled = PTW_XML.Nodo("e", "", "0", true).toBool();
        From = PTW_XML.Nodo("f", "", "0", true).ToFloat();
        To = PTW_XML.Nodo("to", "", "0", true).ToFloat();
        TweenType = PTW_XML.Nodo("t", "", EaseType.Linear.ToString(), true).ToEaseType();
        TimeSeconds = PTW_XML.Nodo("ti", "", "1", true).ToFloat();
        PingPong = PTW_XML.Nodo("pp", "", "0", true).toBool();
    }

    /// <summary>
    /// Advances the tween one step and passes its current value to every subscriber.
    /// </summary>
    public void Update()
    {
        
        PTWZoom.Update();
        Interpolado?.Invoke(PTWZoom.Valor);
    }

    /// <summary>
    /// Collapses the range so both ends equal value.
    /// </summary>
    public void ResetValue(float value)
    {
        From = value;
        To = value;
    }

    /// <summary>
    /// Only the registry entry is removed; the enabled flag is left unchanged.
    /// </summary>
    internal void Dispose()
    {
        InterpoladoresAsincronos.FloatInterpolersRemove(this);
    }

    internal void CopyFrom(FloatInterpolerPTW source)
    {
        enabled = source.enabled;
        From = source.From;
        To = source.To;
        TweenType = source.TweenType;
        TimeSeconds = source.TimeSeconds;
        PingPong = source.PingPong;
       ElimiarAlCerrarEscena =source.ElimiarAlCerrarEscena;

    }

    internal void newID()
    {
        ID = helperPTW.DameKeyNumerica();
    }
}
