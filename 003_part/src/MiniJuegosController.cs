/*
 * Top-level controller for the mini-game screen. Init registers the game list on MinijuegoBase,
 * records whether this instance runs the game (showing the close button only then) and sets up the
 * first game. Setting up a game calls the game's Init, hands the game to the options screen,
 * shares the end-of-game sound and fills the teams panel. InitJuego, called when play begins,
 * replaces the in-game canvas with a fresh copy matching the game's Tipo. The *_FromMensaje
 * methods pass team edits received as messages on to the teams panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UIWidgets;

public class MiniJuegosController : MonoBehaviour
{
    public WinnerScreenController Winner;
    public AudioSource PlayfinJuego;

    MinijuegoCanvasinGameBase MinijuegoCanvasinGameBaseACTIVO;
    public MiniGameOptionsController MiniJuegoOptions;
    /// <summary>
    /// PARA UN MINIJUEGO
    /// </summary>
    public MinijuegoBase Minijuego;


    public TeamsPanelController TeamsPanel;
    public CanvasPuntosMinijuegoPlayMode CanvasPuntosMinijuegoPlayMode;

    public bool HagoYoElMinijuego = false;
    public GameObject BotonCerrar;

    public Tabs Tabs;




    

    private void Awake()
    {

    }




    private void TeamsPanel_EliminadoEquipo(EquipoBase Equipo)
    {
        
    }

    private void TeamsPanel_AñadidoEquipo(EquipoBase Equipo)
    {
    }

    public void Init(List<MinijuegoBase> Minijuegos, bool HagoYoElMinijuego)
    {
        this.HagoYoElMinijuego = HagoYoElMinijuego;
        BotonCerrar.SetActive(HagoYoElMinijuego);
        MinijuegoBase.MiniJuegosAddRange(Minijuegos);

        // Minijuegos must contain at least one game; the first one is shown by default.
        Init(Minijuegos[0]);
    }

    
    public void SelectTab( int index)
    {
        Tabs.SelectTab(index);
    }

    public void TabSeleccionada_OnSelect(int index)
    {
        // Tab changes are broadcast only by the instance that runs the game.
        if (Minijuego.HagoYoElMinijuego)
            MinijuegoBase.TabSelecionada_RaiseEvent(index);
    }


    public void Init(MinijuegoBase Minijuego)
    {

        Minijuego.Init();
        // The flag is copied onto the game before MiniJuegoOptions.Init, so the options screen's
        // Close_click reads the right value.
        Minijuego.HagoYoElMinijuego = HagoYoElMinijuego;
        MiniJuegoOptions.Init(Minijuego);
        MinijuegoBase.PlayfinJuego = this.PlayfinJuego;
        this.Minijuego = Minijuego;
        Show();


        ToForm();
    }
    public void Show()
    {
        this.gameObject.SetActive(true);
    }
    /// <summary>
    /// Hides the options screen and the winner screen but leaves this object active.
    /// </summary>
    public void Hide()
    {
        this.MiniJuegoOptions.Hide();
        this.Winner.HideWinner();
    }

    /// <summary>
    /// Método que envía los datos de un objectData al formulario
    /// </summary>
    public void ToForm()
    {
        this.TeamsPanel.Init(Minijuego);


    }

    public void StartGame_Click()
    {
    }



    public void DestroyMinijuegoCanvasinGameBaseACTIVO() {

        if(MinijuegoCanvasinGameBaseACTIVO!=null) Destroy(MinijuegoCanvasinGameBaseACTIVO.gameObject);
    }
    internal void InitJuego()
    {
        
        try
        {
            // The previous canvas is destroyed first, so at most one in-game canvas exists.
            DestroyMinijuegoCanvasinGameBaseACTIVO();

            // The template is chosen by Tipo. When none matches, the game's own InitJuego is
            // skipped, but Activo is still set and the points canvas is still initialised.
            MinijuegoCanvasinGameBase Admin = MiniJuegoOptions.MinijuegosCanvas.Find(q => q.Tipo == this.Minijuego.Tipo);

            if (Admin != null)
            {
                MinijuegoCanvasinGameBaseACTIVO = GameObject.Instantiate(Admin.gameObject, CanvasPuntosMinijuegoPlayMode.transform).
                    GetComponentInChildren<MinijuegoCanvasinGameBase>(true);
                MinijuegoCanvasinGameBaseACTIVO.gameObject.SetActive(true);

                MinijuegoCanvasinGameBaseACTIVO.Init(this.Minijuego);
                // The canvas is attached to the game before the game's InitJuego runs.
                Minijuego.MinijuegoCanvasPlayMode = MinijuegoCanvasinGameBaseACTIVO;
                Minijuego.InitJuego();
            }
            MinijuegoBase.Activo = this.Minijuego;
            CanvasPuntosMinijuegoPlayMode.InitMinijuego();
        }
        catch (Exception e )
        {
            Debug.LogError("Error en SetCanvasPuntuaciones: " + e.Message); 
        
        }
    }

    public void ShowWinner()
    {
        Winner.Init(this.Minijuego);
    }

    public void AddEquipo_FromMensaje()
    {
        
        TeamsPanel.AddTeam_Click();
    }

    public void RemoveEquipo_FromMensaje(int EquipoID)
    {
        TeamsPanel.RemoveEquipo(EquipoID);
    }

    public void CambiarColorEquipo_FromMensaje(byte iDEquipo, int colorEquipoID)
    {
         TeamsPanel.CambiarColorEquipo_FromMensaje(iDEquipo, colorEquipoID);

    }

    public void CambiarNombreEquipo_FromMensaje(byte iDEquipo, string nombreEquipo)
    {
         TeamsPanel.CabiarNombreEquipoFromMensaje(iDEquipo, nombreEquipo);

    }

    public void SeleccionarEquipo_FromMensaje(byte iDEquipo, long iDJugador)
    {
         TeamsPanel.SeleccionarEquipo_FromMensaje(iDEquipo, iDJugador);

    }
}
