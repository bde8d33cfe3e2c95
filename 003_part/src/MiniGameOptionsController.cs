/*
 * The options screen for choosing and configuring a mini-game. Init registers itself and the given
 * game as the static active game on MinijuegoBase, fills the game dropdown once, builds the
 * property form for the active game's Tipo and shows the panel. Choosing another entry makes that
 * game active by name, raises MiniJuegoSeleccionado and rebuilds the form. A single
 * FinishGameController instance is reused and moved into each new form. Starting requires the game
 * to report SepuedeIniciar and then begins the log panel's countdown.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UIWidgets;
using TMPro;
using PorralCore;
using Dropdown = TMPro.TMP_Dropdown;

public class MiniGameOptionsController : MonoBehaviour {

    public WinnerScreenController WinnerScreen;
    public PanelLogController PanelLog;

    public GameObject MinijuegoPanel;
    public Dropdown MiniGameDrop;

    public List<PropiedadesMiniJuegoBaseController> FormulariosPropiedades = new List<PropiedadesMiniJuegoBaseController>();


    public FinishGameController FinishGameControllerPrefab;

    [HideInInspector]
    public FinishGameController FinishGameController;


    public List<MinijuegoCanvasinGameBase> MinijuegosCanvas = new List<MinijuegoCanvasinGameBase>();



    [HideInInspector]
    public PropiedadesMiniJuegoBaseController FormularioActivo;
    public Transform Content;

    public delegate void MiniJuegoDelegate(MinijuegoBase minijuego);
    public event MiniJuegoDelegate MiniJuegoSeleccionado;

    private MinijuegoBase Minijuego;
    bool iniciadoComboMinijuegos = false;

    internal void Init(MinijuegoBase minijuego)
    {
      
        MinijuegoBase.MiniGameOptionsController = this;
        MinijuegoBase.Activo = minijuego;
        this.Minijuego = minijuego;
        CargarComboMinijuegos();
        CargarFormularioPropiedades();
        Show();
        this.MinijuegoPanel.SetActive(true);
    }

    public void Show()
    {
        this.gameObject.SetActive(true);
    }
    public void Close_click()
    {
        // Only the instance that runs the game broadcasts the close; every instance hides.
        if (Minijuego.HagoYoElMinijuego)
        {
            MinijuegoBase.CloseClick_RaiseEvent();
        }
        Hide();
    }

    public void Start_click()
    {

        // The local countdown starts before the start event is raised.
        if (Minijuego.SepuedeIniciar)  {
            StartGame();
            
            
                MinijuegoBase.StartGame_ClickRaiseEvent();
        }
        else
        {
            PanelLog.Showlog("You must define Groups & Player before Play Game ;-)", Color.red);
        }
    }
    public void StartGame()
    {

        PanelLog.StartCountDown();
    }

    public void Hide() {
        this.gameObject.SetActive(false);
    }

    public void ToData() {
        
    }
    public void MinijuegoDrop_Change() {

        // The form is rebuilt even when SetActivoMinijuego returns false, and it then uses
        // whichever game is still active.
        if (MinijuegoBase.SetActivoMinijuego(MiniGameDrop.options[MiniGameDrop.value].text))
        {
            MiniJuegoSeleccionado?.Invoke(MinijuegoBase.Activo);

        }

        CargarFormularioPropiedades();
        
        
    }

   public void  CargarFormularioPropiedades() {


        // A template with a matching Tipo must exist for the active game; otherwise Formu is null
        // and the Instantiate below fails.
        var Formu = FormulariosPropiedades.Find(q => q.Tipo == MinijuegoBase.Activo.Tipo);

        // The old form is destroyed before its replacement is created, so only one form sits under
        // Content.
        if (FormularioActivo != null) Destroy(FormularioActivo.gameObject);

        var F = Instantiate(Formu.gameObject);

        F.SetActive(true);

        FormularioActivo = F.GetComponent<PropiedadesMiniJuegoBaseController>();
        FormularioActivo.transform.SetParent(this.Content);
        FormularioActivo.transform.localScale = Vector3.one;
        FormularioActivo.transform.localPosition = Vector3.zero;

        // The editor is created once. Unity defers Destroy to the end of the frame, so the editor
        // inside the old form survives because SetFinishGameController moves it into the new form
        // during this same call.
        if(FinishGameController == null)
        FinishGameController = Instantiate(FinishGameControllerPrefab);


        // Init must run first, because SetFinishGameController initialises the editor with the
        // game that Init stored on the form.
        FormularioActivo.Init(MinijuegoBase.Activo);
        FormularioActivo.SetFinishGameController(FinishGameController);


    }


    public void ToForm()
    {
        // The dropdown index matches ActivoIndex because the options are built in MiniJuegos
        // order.
        MiniGameDrop.value = MinijuegoBase.ActivoIndex;
      
    }


    public void CargarComboMinijuegos() {

        // The options are built only on the first call; later calls leave the dropdown unchanged.
        if(!iniciadoComboMinijuegos) { 
        List<Dropdown.OptionData> Items = new List<Dropdown.OptionData>();
        for (int i = 0, n = MinijuegoBase.MiniJuegos.Count; i < n; i++)
        {
            Dropdown.OptionData item = new Dropdown.OptionData(MinijuegoBase.MiniJuegos[i].NombreMinijuego);
            Items.Add(item);


        }
        this.MiniGameDrop.options = Items;

            iniciadoComboMinijuegos = true;
        }
    }

}
