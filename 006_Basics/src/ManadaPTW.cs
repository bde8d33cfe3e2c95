/*
 * Keeps the ManadaItem units of one group. Each added item's events are wired to the caller's
 * handlers, and its object is parented under the shared controller. Each update moves a slot
 * window along the list and updates every item, passing whether its index falls in the window. It
 * then sends death orders: natural death to items whose lifetime has run out and a kill to items
 * with no health left, skipping any item already dying. Items leave the list through
 * MatarElemento.
 */
using System;
using System.Collections.Generic;
using PorralCore;
using UnityEngine;

[System.Serializable]
public class ManadaPTW
{
    public List<ManadaItem> Items = new List<ManadaItem>();

    /// <summary>
    /// The update increments this before use, so the first window uses index 2, or wraps to 0 when
    /// that is past the limit.
    /// </summary>
    public int SlotActivoIndex = 1;

    public int SlotActivoInicio;

    public int SlotActivoFinal;

    public int ItemsCount
    {
        get { return Items.Count; }
    }

    public void Reinit()
    {
        var Count = Items.Count;
        for (int i = 0; i < Count; i++)
        {
            Items[i].Reinit();
        }
    }

    public bool AddItem(ManadaItem ManadaItem, System.Action<ManadaItem> ManadaItem_Muerto, System.Action<ManadaItem> ManadaItem_Ataque, System.Action<ManadaItem> ManadaItem_Golpeado, System.Action<ManadaItem> ManadaItem_Asesinado)
    {
        // Items are compared by their patrol, so a second item for the same patrol is rejected and
        // false is returned.
        if (Items.Exists(q => q.Patrol == ManadaItem.Patrol) == false)
        {
            Items.Add(ManadaItem);
            ManadaItem.MuerteNatural += ManadaItem_Muerto;
            ManadaItem.Asesinado += ManadaItem_Asesinado;
            ManadaItem.Ataque += ManadaItem_Ataque;
            ManadaItem.Golpeado += ManadaItem_Golpeado;
            // Reading ManadaPatrol.Controller creates a controller object if none exists yet.
            ManadaItem.AgenteNavMesh.gameObject.transform.SetParent(ManadaPatrol.Controller.transform);
            return true;
        }
        return false;
    }

    internal void Dispose()
    {
        var Count = Items.Count;
        for (int i = 0; i < Count; i++)
        {
            Items[i].Dispose();
        }
        Items.Clear();
    }

    internal void UpdatePTW(float PorcentajeSlot)
    {
        UptateGeneral(PorcentajeSlot);
    }

    internal void UptateGeneral(float PorcentajeSlot)
    {
        int Count = Items.Count;

        SlotActivoIndex++;
        // The index wraps after 1/PorcentajeSlot windows. For example, with PorcentajeSlot 0.25
        // the limit is 3, so the index cycles 0 to 3; with 20 items each window holds 5, and index
        // 2 gives a start of 10 and an end of 15. With PorcentajeSlot 1 the index stays 0 and the
        // window spans the whole list.
        SlotActivoIndex = SlotActivoIndex > (100f / (PorcentajeSlot * 100f)) - 1 ? 0 : SlotActivoIndex;
        SlotActivoInicio = (int)(Count * PorcentajeSlot) * SlotActivoIndex;
        SlotActivoFinal = SlotActivoInicio + (int)(Count * PorcentajeSlot);

        for (int i = 0; i < Count; i++)
        {
            Items[i].UpdatePTW(i.Between(SlotActivoInicio, SlotActivoFinal));
        }

        // An item that is out of both lifetime and health gets the natural death first, because
        // that order sets Muriendo and so removes the item from the second search.
        List<ManadaItem> ElementosParaQuitar = Items.FindAll(q => q.Patrol.TiempoVida <= 0 && q.Patrol.Muriendo == false);
        Count = ElementosParaQuitar.Count;
        for (int i = 0; i < Count; i++)
        {
            MandarMatarElemento(ElementosParaQuitar[i]);
        }

        ElementosParaQuitar = Items.FindAll(q => q.Patrol.PuntosdeVidaActual <= 0 && q.Patrol.Muriendo == false);
        Count = ElementosParaQuitar.Count;
        for (int i = 0; i < Count; i++)
        {
            MandarAsesinarElemento(ElementosParaQuitar[i]);
        }
    }

    internal void UpdateSpeed(Vector2 speed, Vector2 speedTraslation, Vector2 SpeedGeneral)
    {
        var Count = Items.Count;
        for (int i = 0; i < Count; i++)
        {
            Items[i].UpdateSpeed(speed, speedTraslation, SpeedGeneral);
        }
    }

    internal void UpdateOffsetCheckPoint(Vector2 offset)
    {
        var Count = Items.Count;
        for (int i = 0; i < Count; i++)
        {
            Items[i].UpdateOffsetCheckPoint(offset);
        }
    }

    internal void UpdateTiempoEspera(Vector2 tiempoEspera)
    {
        var Count = Items.Count;
        for (int i = 0; i < Count; i++)
        {
            Items[i].UpdateTiempoEspera(tiempoEspera);
        }
    }

    internal void MandarMatarElemento(ManadaItem item)
    {
        item.MandarMorirNaturalmenteElemento();
    }

    internal void MandarAsesinarElemento(ManadaItem item)
    {
        item.MandarAsesinarElemento();
    }
    internal void MatarElemento(ManadaItem item)
    {
        if (item != null)
        {
            // The item is taken out of the list before it is reset.
            Items.Remove(item);
            item.Reset();
        }
    }

    internal void RemoveItemsMuertos()
    {
        if (Items != null)
        {
            Items.Remove(Items.FindAll(q => q.Activo == false));
        }
    }
}
