/*
 * Keeps a scroll list of toggle buttons, one per grass type, and turns their clicks into grass
 * selection calls on a VoxelandController. Init creates or reuses a button for each grass type and
 * selects the first. AddBoton and DelBoton add or remove single buttons. Without Left Control
 * held, clicking a button clears every other selected button, so only one stays selected. With it
 * held, several can stay on. CancelEvent suppresses TMP_ClickEvent while toggles are changed in
 * code.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScrollViewGrass : MonoBehaviour {

    public BotonImagen BotonItem;
    public GameObject Content;
    public Scrollbar ScrollbarVertical;
    List<BotonImagen> Botones = new List<BotonImagen>();
    VoxelandController VoxelandController;
    private bool CancelEvent = false;
    public void AddBoton(TipoObjetoVoxelPTW TipoObjetoVoxelPTW)
    {
        // No button is added while HelperCache reports a file load in progress.
        if (HelperCache.CargandoFichero) return;

        BotonImagen BotonActivar = Instantiate(BotonItem.gameObject, Content.transform).GetComponentInChildren<BotonImagen>(true);
        BotonActivar.gameObject.SetActive(true);
        BotonActivar.Init(TipoObjetoVoxelPTW.foto, TipoObjetoVoxelPTW.AssetName, (int)TipoObjetoVoxelPTW.ID);
        AsociarEventos(BotonActivar, true);
        Botones.Add(BotonActivar);
    }

    public void AsociarEventos(BotonImagen TMP, bool Asociar)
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
        var boton = Botones.Find(e => e.ID == TipoObjetoVoxelPTW.ID);
        if (boton!=null)
        {
            Botones.Remove(boton);
            AsociarEventos(boton, false);
            // Handlers are detached before the button is destroyed, so the button no longer holds
            // references to this list's methods.
            Destroy(boton.gameObject);
        }
    }

    public void Init(VoxelandController VoxelandController)
    {
        var j = VoxelandController.VoxelGrassPTW.grassTypes.Count;
        for (var i = 0; i < j; i++) {
            // A button is reused when one with the grass type's ID exists, so calling Init again
            // adds only the missing ones.
            var BotonActivar = Botones.Find(e=> e.ID == VoxelandController.VoxelGrassPTW.grassTypes[i].ID);
            if (BotonActivar == null) {
                BotonActivar = Instantiate(BotonItem.gameObject, Content.transform).GetComponentInChildren<BotonImagen>(true);
                BotonActivar.ClickEvent += TMP_ClickEvent;
                BotonActivar.ClickOpcionesEvent += TMP_ClickOpcionesEvent;
                Botones.Add(BotonActivar);
            }
            BotonActivar.gameObject.SetActive(true);
            // The button ID is set to the grass index i.
            BotonActivar.Init(VoxelandController.VoxelLandThumbnailsController.GrassBlocks[i], VoxelandController.VoxelGrassPTW.grassTypes[i].AssetName, i);
        }
        // Selecting the first button in code may raise its click. CancelEvent makes TMP_ClickEvent
        // ignore it, which matters because VoxelandController is assigned only afterwards.
        CancelEvent = true;
        if (Botones!=null && Botones.Count>0)
            Botones[0].Toggle.isOn = true;
        this.VoxelandController = VoxelandController;
        CancelEvent = false;
    }

    private void TMP_ClickOpcionesEvent(string nombre, int ID, int probabilidad)
    {
        // Applies the same exclusive selection as TMP_ClickEvent, but without the CancelEvent
        // guard, before opening the options for the clicked grass.
        if (Input.GetKey(KeyCode.LeftControl) == false)
        {
            var j = Botones.Count;
            for (int i = 0; i < j; i++) {
                if (Botones[i].ID != ID && Botones[i].Toggle.isOn) {
                    VoxelandController.DesSeleccionarHierva(Botones[i].ID);
                    Botones[i].Toggle.isOn = false;
                }
            }
        }
        VoxelandController.OpcionesHiervaClick(ID, probabilidad);
    }

    public void Reinit() {
        var j = Botones.Count;
        for (int i = 0; i < j; i++) {
            if (Botones[i].Toggle.isOn) {
                // Replays a click for each selected button, passing its slider's probability
                // truncated to int; e.g. 37.8 becomes 37.
                TMP_ClickEvent(Botones[i].Nombre.text, Botones[i].ID, (int)(Botones[i].Probabilidad.value));
            }
        }
    }

    private void TMP_ClickEvent(string nombre, int ID, int Probabilidad)
    {
        if (CancelEvent) return;
        // Set during the loop, so turning other toggles off in code does not re-enter this
        // handler.
        CancelEvent = true;

        if (Input.GetKey(KeyCode.LeftControl) == false)
        {
            var j = Botones.Count;
            for (int i = 0; i < j; i++) {
                // Compares each button's ID with the clicked ID.
                if (Botones[i].ID != ID && Botones[i].Toggle.isOn) {
                    VoxelandController.DesSeleccionarHierva(Botones[i].ID);
                    Botones[i].Toggle.isOn = false;
                }
            }
        }

        var botonClick = Botones.Find(e => e.ID == ID);
        // The clicked toggle's current state decides whether the grass is selected with its
        // probability or deselected.
        if (botonClick.Toggle.isOn)
        {
            VoxelandController.SeleccionarHierva(ID, Probabilidad);
        }
        else
        {
            VoxelandController.DesSeleccionarHierva(ID);
        }
        CancelEvent = false;
    }

    internal void Final()
    {
        // Moves the vertical scrollbar to value 0, one end of its range.
        ScrollbarVertical.value = 0;
    }
}
