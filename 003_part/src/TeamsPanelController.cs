/*
 * Manages the list of teams for the active minigame: adding and removing teams, moving players
 * between teams, and showing one pooled TeamItemController per team. Local edits change the
 * minigame's data, rebuild the list through ToForm and raise an event when this player runs the
 * minigame. The _FromMensaje methods apply changes, found by team id, without raising events.
 * Setting Minijuego creates the item pool if needed, resets every shared team color, and then lets
 * the new minigame assign colors to its teams.
 */
using PorralCore;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ColorEquipos
{
    public List<Equipocolor> Colores = new List<Equipocolor>();
    /// <summary>
    /// Calls Reset on every color in the list.
    /// </summary>
    internal void ResetColors()
    {
        for (int i = Colores.Count, n = 0; n < i; n++)
        {
            Colores[n].Reset();
        }
    }
}

public class TeamsPanelController : MonoBehaviour
{
    public Button AddEquipo;

    public TeamItemController TeamItem;
    public List2_GameObjects_PollingPTW EquiposItems;

    public List<TeamItemController> TeamsItems = new List<TeamItemController>();

    public List<Equipocolor> ColoresEquipos = new List<Equipocolor>();

    /// <summary>
    /// A separate instance; the colors in use are read from MinijuegoBase.ColorEquipos.
    /// </summary>
    public ColorEquipos ColorEquipos = new ColorEquipos();
    MinijuegoBase _Minijuego;

    public MinijuegoBase Minijuego
    {
        get
        {
            return _Minijuego;
        }

        set
        {
            // Colors are reset before the new minigame is stored, so AsociarColoresEquipos starts
            // from a cleared set. This also creates the pool that ToForm needs.
            Resetcolores();

            _Minijuego = value;
            if (_Minijuego != null)
            {
                _Minijuego.AsociarColoresEquipos();
            }
        }
    }

    /// <summary>
    /// Creates the pool once, cloning the TeamItem template under its parent. ColoresEquipos then
    /// refers to the shared color list, whose count limits how many teams can exist.
    /// </summary>
    void Resetcolores() {
        if (EquiposItems == null) {
            EquiposItems = new List2_GameObjects_PollingPTW(TeamItem.gameObject, TeamItem.transform.parent);
        }
        ColoresEquipos = MinijuegoBase.ColorEquipos.Colores;
        MinijuegoBase.ColorEquipos.ResetColors();
    }

    /// <summary>
    /// Removing the player from every team before adding them keeps each player in at most one
    /// team. Only calls with MandarMensaje true raise SeleccionadoEquipo; the message path passes
    /// false.
    /// </summary>
    internal void AddJugadoraEquipo(EquipoBase equipo, JugadorBase Jugador, bool MandarMensaje )
    {
        if (MandarMensaje) {
            SeleccionadoEquipo?.Invoke(equipo);
        }
        for (int i = Minijuego.Equipos.Count, n = 0; n < i; n++)
        {
            Minijuego.Equipos[n].RemoveJugador(Jugador);
        }
        equipo.AddJugador(Jugador);
        ToForm();

    }

    public void AddTeam_Click()
    {
        // The team count is capped by the number of colors, so each team can hold its own color.
        if (Minijuego.Equipos.Count < ColoresEquipos.Count)
        {
            // The new team's id is the lowest id not used by an existing team.
            byte nuevoID = 0;
            while (Minijuego.Equipos.Any(q => q.IDEquipo == nuevoID)) nuevoID++;
            // With existing ids 0, 1 and 3, the new team gets id 2. Its name starts empty and
            // DameColorLibre supplies its color.
            var equipo = new EquipoBase(nuevoID, "");
            equipo.ColorEquipo = MinijuegoBase.DameColorLibre;
            Minijuego.Equipos.Add(equipo);
            ToForm();

            if (Minijuego.HagoYoElMinijuego)
            {
                AñadidoEquipo?.Invoke(equipo);
            }

        }

    }

    /// <summary>
    /// AñadidoEquipo, EliminadoEquipo, ColorCambiadoEquipo and NombreCambiadoEquipo are raised only
    /// on the device running the minigame. SeleccionadoEquipo is raised for every local player
    /// choice.
    /// </summary>
    public event EquipoBaseDeletage AñadidoEquipo;
    public event EquipoBaseDeletage EliminadoEquipo;
    public event EquipoBaseDeletage ColorCambiadoEquipo;
    public event EquipoBaseDeletage NombreCambiadoEquipo;
    public event EquipoBaseDeletage SeleccionadoEquipo;

    public delegate void EquipoBaseDeletage(EquipoBase Equipo);


    internal void NombreCambiadoEquipoRaiseEvent(EquipoBase Equipo)
    {
        NombreCambiadoEquipo?.Invoke(Equipo);
    }

    /// <summary>
    /// The team already holds its new color when this runs, because TeamColorDropController sets it
    /// first.
    /// </summary>
    internal void ColorCambiado(EquipoBase equipo, Equipocolor equipoColorNuevo)
    {
        if (Minijuego.HagoYoElMinijuego)
        {
            ColorCambiadoEquipo?.Invoke(equipo);
        }
    }

    public void RemoveEquipo(int EquipoID)
    {
        var equipo = Minijuego.DameEquipo(EquipoID);
        RemoveEquipo(equipo);
    }
    /// <summary>
    /// The data is removed first, then the event is raised and the list is rebuilt.
    /// </summary>
    internal void RemoveEquipo(EquipoBase equipo)
    {
        Minijuego.RemoveEquipo(equipo);

        if (Minijuego.HagoYoElMinijuego)
        {
            EliminadoEquipo?.Invoke(equipo);
        }
        ToForm();
    }

    public void Init(MinijuegoBase Minijuego)
    {
        AddEquipo.interactable = Minijuego.HagoYoElMinijuego;
        this.Minijuego = Minijuego;
        ToForm();
    }

    /// <summary>
    /// Releases every pooled item and builds one per team, in the minigame's order. TeamsItems is
    /// rebuilt alongside so that the _FromMensaje lookups find the current items.
    /// </summary>
    public void ToForm()
    {
        TeamsItems.Clear();

        EquiposItems.ReleaseObjects(true);
        for (int i = Minijuego.Equipos.Count, n = 0; n < i; n++)
        {
            // Inactive children are searched too, since the controller may sit on an inactive
            // child of the pooled object.
            var teamItem = EquiposItems.DameObjetoLibre(true).GetComponentInChildren<TeamItemController>(true);
            TeamsItems.Add(teamItem);
            teamItem.ToForm(Minijuego.Equipos[n], this);
        }
    }

    /// <summary>
    /// Changes the color through the team's dropdown, which updates the data and icon without
    /// notifying anyone, so no event is raised. An unknown team id is logged.
    /// </summary>
    internal void CambiarColorEquipo_FromMensaje(byte iDEquipo, int colorEquipoID)
    {
        var teamietmController = TeamsItems.Find(q => q.Equipo.IDEquipo == iDEquipo);
        if (teamietmController != null)
        {
            teamietmController.ColorDrop.CambiarColorEquipo(colorEquipoID);
        }
        else
        {
            DebugPTW.logError("TeamItemController no encontrado:" + iDEquipo);
        }

    }

    /// <summary>
    /// Sets the team data and the input field directly, without going through Nombre_EndEdit, so
    /// nothing is broadcast.
    /// </summary>
    internal void CabiarNombreEquipoFromMensaje(byte iDEquipo, string nombreEquipo)
    {
        var teamietmController = TeamsItems.Find(q => q.Equipo.IDEquipo == iDEquipo);
        if (teamietmController != null)
        {
            teamietmController.Equipo.Nombre = nombreEquipo;
            teamietmController.Nombre.text = nombreEquipo;
        }
        else
        {

            DebugPTW.logError("TeamItemController no encontrado:" + iDEquipo);
        }

    }

    /// <summary>
    /// Passes MandarMensaje as false so the received choice is applied without raising
    /// SeleccionadoEquipo.
    /// </summary>
    internal void SeleccionarEquipo_FromMensaje(byte iDEquipo ,long iDJugador)
    {

        var teamietmController = TeamsItems.Find(q => q.Equipo.IDEquipo == iDEquipo);
        if (teamietmController != null)
        {
            AddJugadoraEquipo(teamietmController.Equipo, MinijuegoBase.DameJugador(iDJugador),false);
        }
        else
        {
            DebugPTW.logError("TeamItemController no encontrado:"+iDEquipo);
        }

    }
}
