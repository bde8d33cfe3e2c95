/*
 * One team in the teams panel, with an editable name, a color dropdown and pooled rows for its
 * players. ToForm binds the team and the parent panel, allows editing only for the player running
 * the minigame, rebuilds the player rows and resizes the item at the end of the frame. Button
 * clicks and edits are passed up to TeamsPanelController, which changes the data and raises
 * events.
 */
using PorralCore;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
public class TeamItemController : MonoBehaviour
{
    public InputField Nombre;
    public TeamColorDropController ColorDrop;
    public GameObject PanelJugadorItem;
    public List2_GameObjects_PollingPTW Jugadores;
    TeamsPanelController Padre;
    public EquipoBase Equipo;
    public RectTransform PanelJugadores;
    public RectTransform PanelInfoTeam;
    public GameObject RemoveButton;
    RectTransform MyRect;
    bool inicializado = false;
    void AwakeINT()
    {
        if (!inicializado)
        {
            Jugadores = new List2_GameObjects_PollingPTW(PanelJugadorItem, PanelJugadorItem.transform.parent);
            MyRect = GetComponent<RectTransform>();
            inicializado = true;
        }
    }

    /// <summary>
    /// Moves the local player into this team, taking them out of every other team, and announces
    /// the choice.
    /// </summary>
    public void AddPlayer_Click()
    {
        Padre.AddJugadoraEquipo(Equipo, MinijuegoBase.Yo, true);
    }

    /// <summary>
    /// A team can be removed only while it has no players.
    /// </summary>
    public void RemoveTeam_click()
    {
        if (Equipo.Jugadores.Count == 0)
        {
            Padre.RemoveEquipo(Equipo);
        }
    }
    /// <summary>
    /// Rebinds the same team and parent, so an earlier ToForm must have run.
    /// </summary>
    public void Refresh()
    {
        ToForm(Equipo, Padre);
    }

    internal void ToForm(EquipoBase equipoBase, TeamsPanelController Padre )
    {
        AwakeINT();
        this.Padre = Padre;
        this.Equipo = equipoBase;
        Nombre.text = equipoBase.Nombre;

        RemoveButton.SetActive(MinijuegoBase.Activo.HagoYoElMinijuego);
        Nombre.interactable = MinijuegoBase.Activo.HagoYoElMinijuego;
        ColorDrop.Init(equipoBase,this);
        Jugadores.ReleaseObjects(true);
        for (int i = Equipo.Jugadores.Count, n = 0; n < i; n++)
        {
            Jugadores.DameObjetoLibre(true).GetComponent<PanelJugadorItemController>().Init(Equipo.Jugadores[n]);
        }
        // A coroutine cannot start on an inactive object, so the resize is skipped while the item
        // is hidden.
        if (gameObject.activeInHierarchy)
        {
            StartCoroutine(Resize());
        }
    }

    /// <summary>
    /// Waiting for the end of the frame lets layout size the child panels first. The item's height
    /// becomes their sum; for example, 120 and 40 give 160.
    /// </summary>
    IEnumerator Resize()
    {
        yield return new WaitForEndOfFrame();
        MyRect.sizeDelta = new Vector2(MyRect.sizeDelta.x, PanelJugadores.rect.size.y + PanelInfoTeam.rect.size.y);
    }

    /// <summary>
    /// The name is always stored locally, but only the player running the minigame broadcasts it.
    /// </summary>
    public void Nombre_EndEdit()
    {
        Equipo.Nombre = Nombre.text;
        if (MinijuegoBase.Activo.HagoYoElMinijuego)
        {
            Padre.NombreCambiadoEquipoRaiseEvent(Equipo);
        }


    }
    public void ColorCambiado( Equipocolor EquipoColorNuevo)
    {
        Padre.ColorCambiado(Equipo, EquipoColorNuevo);
    }
}
