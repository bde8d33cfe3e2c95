/*
 * Lists one image toggle button per placeable voxel object of a VoxelandController inside a scroll
 * view. Init creates or reuses buttons for objects that have an ItemPrincipal, and AddBoton and
 * DelBoton add or remove single buttons matched by ID. Clicking a button selects or deselects its
 * object in the controller. Unless Left Shift is held, every other toggled button is first
 * switched off and deselected, so Shift allows several at once.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Voxeland5;

public class ScrollViewPrefabs : MonoBehaviour
{
    public BotonImagen BotonItem;
    public GameObject Content;
    public Scrollbar ScrollbarVertical;
    private VoxelandController VoxelandController;
    private List<BotonImagen> Botones = new List<BotonImagen>();

    /// <summary>
    /// True while toggles are changed from code; TMP_ClickEvent returns at once while it is set.
    /// </summary>
    bool CancelEvent;

    public void AddBoton(TipoObjetoVoxelPTW TipoObjetoVoxelPTW)
    {
        if (HelperCache.CargandoFichero) return;
        GameObject go = Instantiate(BotonItem.gameObject, Content.transform);
        var TMP = go.GetComponentInChildren<BotonImagen>(true);
        go.gameObject.SetActive(true);

        TMP.Init(TipoObjetoVoxelPTW.foto,TipoObjetoVoxelPTW.AssetName, (int)TipoObjetoVoxelPTW.ID);
        AsociarEventos(TMP, true);

        Botones.Add(TMP);
    }

    /// <summary>
    /// DelBoton calls this with Asociar false before destroying a button, so that button's events
    /// no longer reach this list.
    /// </summary>
    public void AsociarEventos(BotonImagen TMP,bool Asociar)
    {
        if (Asociar)
        {
            TMP.ClickEvent += TMP_ClickEvent;
            TMP.ClickOpcionesEvent += TMP_ClickOpcionesEvent;
        }
        else
        {
            TMP.ClickEvent -= TMP_ClickEvent;
            TMP.ClickOpcionesEvent -= TMP_ClickOpcionesEvent;
        }
    }

    public void DelBoton(TipoObjetoVoxelPTW TipoObjetoVoxelPTW)
    {
        var TMP = Botones.Find(e => e.ID== TipoObjetoVoxelPTW.ID);
        if (TMP != null)
        {
            Botones.Remove(TMP);
            AsociarEventos(TMP,false);
            Destroy(TMP.gameObject);
        }
    }

    public void Init(VoxelandController VoxelandController)
    {
        // Button IDs are the object's position in this list, and the click handlers use that ID to
        // look up the matching button in Botones.
        var Max = VoxelandController.VoxelGrassPTW.Objetos.Count;
        for (int i = 0; i < Max; i++)
        {
            BotonImagen TMP;
            if (VoxelandController.VoxelGrassPTW.Objetos[i].ItemPrincipal != null)
            {
                // A button already in the list for this object is reused and re-initialized rather
                // than duplicated.
                TMP = Botones.Find(e=>e.ID== VoxelandController.VoxelGrassPTW.Objetos[i].ID);
                if (TMP == null)
                {
                    GameObject go = Instantiate(BotonItem.gameObject, Content.transform);
                    TMP = go.GetComponentInChildren<BotonImagen>(true);
                    TMP.ClickEvent += TMP_ClickEvent;
                    TMP.ClickOpcionesEvent += TMP_ClickOpcionesEvent;
                    Botones.Add(TMP);
                }

                TMP.gameObject.SetActive(true);
                TMP.Init(VoxelandController.VoxelLandThumbnailsController.ObjectBlocks[i], VoxelandController.VoxelGrassPTW.Objetos[i].AssetName, i);
            }
        }
        // CancelEvent covers turning on the first button, which happens before VoxelandController
        // is assigned, so the click handler does not run for it.
        CancelEvent = true;
        if (Botones != null && Botones.Count > 0)
        {
            Botones[0].Toggle.isOn = true;
        }
        this.VoxelandController = VoxelandController;
        CancelEvent = false;
    }

    /// <summary>
    /// Applies the same deselect-others rule as TMP_ClickEvent, then the controller opens the
    /// options for this ID. This handler does not check CancelEvent.
    /// </summary>
    private void TMP_ClickOpcionesEvent(string nombre, int ID, int probabilidad)
    {
        if (!Input.GetKey(KeyCode.LeftShift))
        {
            for (int i = 0, max = Botones.Count; i < max; i++)
            {
                if (Botones[i].ID != ID && Botones[i].Toggle.isOn)
                {
                    VoxelandController.DesSeleccionarPrefab(Botones[i].ID);
                    Botones[i].Toggle.isOn = false;
                }
            }
        }
        VoxelandController.OpcionesPrefabClick(ID, probabilidad);
    }
    /// <summary>
    /// Replays the click handler for every toggled-on button so the controller receives their
    /// selections again, each with the button's current probability.
    /// </summary>
    public void Reinit()
    {
        for (int i = 0, max = Botones.Count; i < max; i++)
        {
            if (Botones[i].Toggle.isOn)
            {
                TMP_ClickEvent(Botones[i].Nombre.text, Botones[i].ID, (int)Botones[i].Probabilidad.value);
            }
        }
    }

    private void TMP_ClickEvent(string nombre, int ID, int Probabilidad)
    {
        if (CancelEvent) return;

        CancelEvent = true;
        // Other toggled buttons are switched off with CancelEvent set, so their own events return
        // at once. The clicked button's toggle state then decides between selecting with its
        // probability and deselecting.
        if (!Input.GetKey(KeyCode.LeftShift))
        {
            for (int i = 0, max = Botones.Count; i < max; i++)
            {
                if (Botones[i].ID != ID && Botones[i].Toggle.isOn)
                {
                    VoxelandController.DesSeleccionarPrefab(Botones[i].ID);
                    Botones[i].Toggle.isOn = false;
                }
            }
        }
        // The button is looked up by its ID, so IDs need not match list positions.
        if (Botones.Find(e => e.ID == ID).Toggle.isOn)
            VoxelandController.SeleccionarPrefab(ID, Probabilidad);
        else
            VoxelandController.DesSeleccionarPrefab(ID);
        CancelEvent = false;
    }

    internal void Final()
    {
        ScrollbarVertical.value = 0;
    }
}
