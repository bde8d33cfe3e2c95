/*
 * Timeline header for the active Six: it shows the scene montage panel and keeps a play/stop pair,
 * a zoom slider and the Six's name, order, timing and duration fields in sync. Below that it lists
 * the active paths of the selected objects and grows its own height to fit them. Path edits are
 * undoable: AddUndo stores an XML snapshot of the path open in PathBar. Undo_Click or Redo_Click
 * rebuild a path from a popped snapshot, swap it into the asset and push the path it displaced
 * onto the opposite stack. Ctrl+Z and Ctrl+Y are polled every frame in Update.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class CursorGeneralPanel : MonoBehaviour
{
    public PanelMontajeEscenaController PanelMontajeEscena;
    public PanelTipoSelectorController PanelTipoSelectorController;
    public PanelPathsActivos PanelPathActivos;
    public Button UndoBoton;
    public Button RedoBoton;
    public RectTransform PanelPathActivo;
    public GameObject Play;
    public GameObject Stop;
    public Slider Cursor;
    public InputField Minutes;
    public InputField Seconds;
    public InputField Name;
    public InputField Order;
    public Dropdown Timing;
    public Slider Zoom;
    public ScrollRect ScrollRect;
    public Scrollbar ScrollBar;
    /// <summary>
    /// True while ToForm writes the fields; ToSix and ToForm both do nothing meanwhile, so values
    /// being written into the form are not read back half done.
    /// </summary>
    private bool Cargando;
    public float _multiplicadorZoom;
    public MontajeEscena SixMontajeactivo => helperPTW.SixActivo.SixMontajeActivo;
    public float AltoInicial = 133.8478f;
    public float AltoInicialOffset = 15;
    public float MultiplicadorZoom
    {
        get
        {

            // The montage duration is scaled by 0.017 and truncated, with 1 as the floor: 300 s
            // gives 5.1, then 5, while 30 s gives 0.51, then 0, then 1. Reading the property also
            // sets the scroll sensitivity to ten times the result, e.g. 50.
            int evProximaSuperficieLibre = (int)(SixMontajeactivo.Duracion * 0.017F);
            evProximaSuperficieLibre = evProximaSuperficieLibre > 0 ? evProximaSuperficieLibre : 1;
                _multiplicadorZoom = evProximaSuperficieLibre;
            ScrollRect.scrollSensitivity = _multiplicadorZoom * 10;
            return evProximaSuperficieLibre;
        }
    }

    public float value
    {
        get
        {
            return Cursor.value;
        }
        set
        {
            // Setting moves the cursor slider and, outside ModoRealizador, passes the same value
            // to PanelMontajeEscena.
            Cursor.value = value;
            if (!helperPTW.ModoRealizador) PanelMontajeEscena.SetCursorValue(value, false);
        }
    }

    public void ZoomReset_Click()
    {
        // Zoom is set to 1/MultiplicadorZoom so the size factor passed on below is exactly 1; with
        // a multiplier of 5 the slider reads 0.2 and 0.2 * 5 = 1.
        Zoom.value = 1 / MultiplicadorZoom;
        PanelMontajeEscena.UpdateSizeZoom(Zoom.value * MultiplicadorZoom);
        UpdatePathActivoItem();
        ScrollBar.value = Cursor.value;
    }
    public void Zoom_ValueChange()
    {
        // The slider value is scaled by the same multiplier, so with multiplier 5 a slider at 0.4
        // gives a size factor of 2.
        PanelMontajeEscena.UpdateSizeZoom(Zoom.value * MultiplicadorZoom);
        UpdatePathActivoItem();
        ScrollBar.value = Cursor.value;
    }
    public void Play_Click()
    {
        Play.SetActive(false);
        Stop.SetActive(true);
        // A cursor left at the end (1) is rewound to 0 before playback starts.
        Cursor.value = Cursor.value == 1 ? 0 : Cursor.value;
        helperPTW.CintaMain_MeshEditor.PlaySix_Click();
    }

    public void Stop_Click()
    {
        Play.SetActive(true);
        Stop.SetActive(false);
        helperPTW.CintaMain_MeshEditor.StopSix_Click();
    }

    public void Show()
    {
        gameObject.SetActive(true);
        PanelMontajeEscena.Show();
        PanelMontajeEscena.Init(SixMontajeactivo, true);
        PanelMontajeEscena.UpdateKeyActiva();
        // Each Show starts at cursor 0 and zoom factor 1, refills the form from the Six, and ends
        // by dropping all undo and redo snapshots.
        Cursor.value = 0;
        ZoomReset_Click();
        ToForm();
        UpdatePathActivoItem();
        ResetUndos();
    }
    void ResetUndos()
    {
        Undo.Clear();
        Redo.Clear();
        UpdateBotonesUndoRedo();
    }
    private void Update()
    {
        UpdateUndo();
    }
    private void UpdateUndo()
    {
        if (!helperPTW.EditandoMeshMaker)
        {
            // Shortcuts are ignored while the mesh maker is being edited; InputPTW.GetKeyDown
            // takes this object's name as well as the key.
            if (InputPTW.GetKeyDown(KeyCode.Z, name) && InputPTW.Control)
            {
                Undo_Click();
            }
            if (InputPTW.GetKeyDown(KeyCode.Y, name) && InputPTW.Control)
            {
                Redo_Click();
            }
        }
    }
    public void Redo_Click()
    {

        if (Redo.Count > 0)
        {
            UndoSix evUndo = Redo.Pop();
            PathGameObject path = new PathGameObject(evUndo.Asset);
            path.FromXML(evUndo.PathXML.ToString(), evUndo.Asset);
            // Remplace puts the rebuilt path into the asset and returns the path it displaced.
            // That path goes back on the Undo stack through AddUndo, which also marks escenaMM as
            // modified.
            PathGameObject Repuesto = evUndo.Asset.Paths.Remplace(path);
            AddUndo(Repuesto);
            PathBarRefresh(path);
            // PathBarRefresh above only swaps PathBar's Path when the IDs match; if PathBar is
            // also active, it is rebuilt through Hide and Init with the new object.
            if (helperPTW.CintaMain_MeshEditor.PathBar.Activo && helperPTW.CintaMain_MeshEditor.PathBar.Path.PathID == path.PathID)
            {
                helperPTW.CintaMain_MeshEditor.PathBar.Hide();
                helperPTW.CintaMain_MeshEditor.PathBar.Init(path, false);
            }
            helperPTW.escena.UpdatePathActivos();
            evUndo.Asset.Refresh();

        }
        UpdateBotonesUndoRedo();
    }
    public void PathBarRefresh(PathGameObject Path)
    {
        // Matches by PathID because the rebuilt path is a new object, not the one PathBar holds.
        if (helperPTW.CintaMain_MeshEditor.PathBar.Path != null && helperPTW.CintaMain_MeshEditor.PathBar.Path.PathID == Path.PathID)
        {
            helperPTW.CintaMain_MeshEditor.PathBar.Path = Path;
            helperPTW.CintaMain_MeshEditor.PathBar.Refresh();
        }
    }

    public void Undo_Click()
    {
        if (Undo.Count > 0)
        {
            UndoSix evUndo = Undo.Pop();
            PathGameObject path = new PathGameObject(evUndo.Asset);
            path.FromXML(evUndo.PathXML.ToString(), evUndo.Asset);
            PathGameObject Repuesto = evUndo.Asset.Paths.Remplace(path);
            // Mirror of Redo_Click: the displaced path goes on the Redo stack through AddRedo,
            // which touches neither the buttons nor the modified flag. The UpdateBotonesUndoRedo
            // call at the end covers the buttons.
            AddRedo(Repuesto);
            PathBarRefresh(path);
            if (helperPTW.CintaMain_MeshEditor.PathBar.Activo && helperPTW.CintaMain_MeshEditor.PathBar.Path.PathID == path.PathID)
            {
                helperPTW.CintaMain_MeshEditor.PathBar.Hide();
                helperPTW.CintaMain_MeshEditor.PathBar.Init(path, true);
            }
            helperPTW.escena.UpdatePathActivos();
            evUndo.Asset.Refresh();
        }
        UpdateBotonesUndoRedo();

    }
    /// <summary>
    /// Both stacks hold snapshots, newest on top; UpdateBotonesUndoRedo enables each button only
    /// while its stack is non-empty.
    /// </summary>
    public Stack<UndoSix> Undo = new Stack<UndoSix>();
    public Stack<UndoSix> Redo = new Stack<UndoSix>();
    public void UpdateBotonesUndoRedo()
    {
        UndoBoton.interactable = Undo.Count > 0;
        RedoBoton.interactable = Redo.Count > 0;
    }

    public void AddRedo(PathGameObject Path)
    {
        UndoSix evUndo = new UndoSix(Path);
        Redo.Push(evUndo);
    }
    public void AddUndo(PathGameObject Path)
    {

        UndoSix evUndo = new UndoSix(Path);
        Undo.Push(evUndo);
        UpdateBotonesUndoRedo();
        helperPTW.escenaMM.Modificada = true;
    }
    public void AddUndo()
    {
        // Snapshots only the path open in PathBar and does nothing when PathBar is inactive.
        // Clearing Redo first means a new edit cannot be followed by redoing an older undone step.
        if (helperPTW.CintaMain_MeshEditor.PathBar.Activo)
        {
            Redo.Clear();
            AddUndo(helperPTW.CintaMain_MeshEditor.PathBar.Path);
        }
    }

    public void UpdatePathActivoItem()
    {
        if (!helperPTW.EditandoSix)
        {
            return;
        }
        List<DrawPoligonPTW_Controller> Seleccionadas = helperPTW.CintaMain_MeshEditor.ObjetosSeleccionados;
        int Cantidad = Seleccionadas.Count;
        // Each selected object with an asset contributes its active path, if it has one, and
        // PanelPathsActivos reuses a row per path. When nothing is selected, the list is hidden
        // instead.
        if (Cantidad > 0)
        {
            for (int i = 0; i < Cantidad; i++)
            {
                if (Seleccionadas[i].Asset != null)
                {
                    PathGameObject pathActivo = Seleccionadas[i].Asset.PathActivoSinCrearNuevo;
                    if (pathActivo != null) PanelPathActivos.Add(pathActivo);
                }
            }
        }
        else
        {
            PanelPathActivos.Hide();
        }

        // StartCoroutine needs an active object, so resizing is skipped while the panel is hidden.
        if (gameObject.activeInHierarchy)
        {
            StartCoroutine(UpdateSizeAsincrono());
        }
    }

    IEnumerator UpdateSizeAsincrono()
    {
        // Waits for the end of the frame so the height read from PanelPathActivo includes rows
        // added this frame.
        yield return new WaitForEndOfFrame();
        UpdateSize();
    }
    public void UpdateSize()
    {
        if (PanelPathActivos.visible)
        {
            // With a list 40 high the panel becomes 133.8478 + 40 + 15 = 188.8478; without the
            // list it returns to AltoInicial.
            GetComponent<RectTransform>().sizeDelta = new Vector2(GetComponent<RectTransform>().sizeDelta.x, AltoInicial + PanelPathActivo.rect.height + AltoInicialOffset);
        }
        else
            GetComponent<RectTransform>().sizeDelta = new Vector2(GetComponent<RectTransform>().sizeDelta.x, AltoInicial);
    }
    public void Exit_Click()
    {
        PanelTipoSelectorController.EditSix.isOn = false;
        PanelTipoSelectorController.EditSix_Click();
    }
    public void Time_Change()
    {
        // Order matters: the Six's new duration is written first, so the zoom reset, the resize
        // and the caption refresh all use it. The cursor is then passed through
        // CabiarBase_ObtenerPorcentajeSobrenuevaDuracion with that duration and set through value.
        ToSix();
        ZoomReset_Click();
        StartCoroutine(UpdateSizeAsincrono());
        PanelPathActivos.Refresh();
        value = Cursor.value.CabiarBase_ObtenerPorcentajeSobrenuevaDuracion(helperPTW.SixActivo.Duracion);

    }

    public void ToSix()
    {
        if (!Cargando)
        {
            helperPTW.SixActivo.Timing = (MeshMakerPTW.TimingSixType)Timing.value;
            // Duration comes from the fields only when Timing is not Inmediato, and ToForm makes
            // those fields read-only in that case. Example: "2" and "30" give 150.
            if (helperPTW.SixActivo.Timing != MeshMakerPTW.TimingSixType.Inmediato)
            {
                helperPTW.SixActivo.Duracion = Minutes.text.ToINT() * 60 + Seconds.text.ToINT();
            }
            helperPTW.SixActivo.Nombre = Name.text;
            helperPTW.SixActivo.Order = Order.text.ToINT();
            // The fields are rewritten from the Six afterwards, so seconds typed as "5" come back
            // as "05".
            ToForm();
        }
    }

    public void ToForm()
    {
        if (!Cargando)
        {
            Cargando = true;
            // Hours are shown as minutes, so a duration of an hour or more keeps them; milliseconds
            // are discarded.
            PathBarController.ToTime(helperPTW.SixActivo.Duracion, out int h, out int Minutos, out int Segundos, out int Milisegundo);
            // With h = 1 and Minutos = 2 the minutes field shows "62".
            Minutes.text = (h * 60 + Minutos).ToString("00");
            Seconds.text = Segundos.ToString("00");
            Minutes.interactable = (helperPTW.SixActivo.Timing != MeshMakerPTW.TimingSixType.Inmediato);
            Seconds.interactable = (helperPTW.SixActivo.Timing != MeshMakerPTW.TimingSixType.Inmediato);
            Timing.value = (int)helperPTW.SixActivo.Timing;
            Name.text = helperPTW.SixActivo.Nombre;
            Order.text = helperPTW.SixActivo.Order.ToString();
            Cargando = false;
        }
    }

    public void Hide()
    {
        PanelMontajeEscena.Hide();
        gameObject.SetActive(false);
    }

    internal void ShowCursor()
    {
        ScrollBar.value = Cursor.value;
    }

    internal void UpdateKeyActiva()
    {
        PanelMontajeEscena.UpdateKeyActiva();
    }
}
