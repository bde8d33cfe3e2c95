/*
 * Shows a top-ten leaderboard of players by total score, using pooled rows cloned from the
 * ListaPuntosItem template. Init runs the one-time pool setup, releases old rows, takes the shared
 * player list and registers itself on the minigame. UpdateListaTopTen then releases all rows and
 * rebuilds them in descending score order.
 */
using PorralCore;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ListaPuntuacionesMinijuegoBase : MonoBehaviour
{
    public MinijuegoBase minijuego;
    public ListaPuntosItemBase ListaPuntosItem;
    public List2_GameObjects_PollingPTW Items;
    internal bool Inicializado = false;
    public RectTransform Myrect;
    public virtual void AwakeInt()
    {
        if (!Inicializado)
        {
            // The pool clones the template row under the template's own parent.
            Items = new List2_GameObjects_PollingPTW(ListaPuntosItem.gameObject, ListaPuntosItem.gameObject.transform.parent);
            Inicializado = true;
            Myrect = GetComponent<RectTransform>();
        }
    }
    public List<JugadorBase> Jugadores = new List<JugadorBase>();
    public virtual void Init(MinijuegoBase minijuego)
    {
        AwakeInt();
        Dispose();
        // Starts as the shared static list; UpdateListaTopTen later replaces it with a sorted
        // copy.
        Jugadores = MinijuegoBase.Jugadores;
        minijuego.ListaPuntuacionesMinijuegoBase = this;
        this.minijuego = minijuego;
    }
    public virtual void UpdateListaTopTen()
    {
        Items.ReleaseObjects(true);
        // An ascending sort followed by Reverse gives descending order, so players with equal
        // scores appear in the reverse of their ascending order.
        Jugadores = Jugadores.OrderBy(w => w.Puntos.PuntuacionTotal).ToList();
        Jugadores.Reverse();
        int clampJugadores = Jugadores.Count;
        // At most ten rows; for example, 14 players give 10 rows and 3 players give 3.
        clampJugadores = (clampJugadores > 10) ? 10 : clampJugadores;
        for (int i = 0; i < clampJugadores; i++)
        {
            Items.DameObjetoLibre<ListaPuntosItemBase>(true).Init(Jugadores[i].Nombre, i, Jugadores[i].Puntos.PuntuacionTotal);
        }
    }
    public virtual void Dispose()
    {
        Items.ReleaseObjects(true);
    }

    internal void Hide()
    {
        gameObject.SetActive(false);
    }
    internal void Show()
    {
        gameObject.SetActive(true);
    }
}
