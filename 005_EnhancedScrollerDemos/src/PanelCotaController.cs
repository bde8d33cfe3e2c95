/*
 * Drives a Unity panel that edits one or more selected dimension markers ("cotas") through form
 * fields, a color picker and the runtime editor's gizmos. Init adds a marker and shows the panel.
 * Show takes the editor's selection, gizmo and event hooks away from the mesh editor, and Hide and
 * OnDisable hand them back. ToForm loads the form from the last marker in CotasController, with
 * Cargando set so that change callbacks don't write back. ToData copies the form onto every listed
 * marker; form changes, color changes and gizmo events call it, and during a translation drag it
 * adds the gizmo's movement to each marker's offset. Copy and paste buttons go through a CotaData
 * used as a clipboard.
 */
using System;
using System.Collections.Generic;
using GPUInstancer;
using PorralCore;
using RTEditor_V12;
using UnityEngine;
using UnityEngine.UI;

public class PanelCotaController : MonoBehaviour
{
    private bool EventosRegistrados;
    public Toggle LocalGizmo;
    public Toggle LookAtCamera;
    public InputField ValordelaCota;
    public InputField ValorEnPantalla;
    public GameObject PanelTipoSelector;
    public InputField Decimales;
    public InputField Multiplicador;
    public InputField Sufijo;
    public CotasVerticesPTWController CotasVerticesPTWController;
    private Color32 ColorSeleccionado;
    public ColorPicker ColorPicker;
    public GameObject PanelSeleccionarColor;
    private Color Color0;
    public Slider ScalaOffset;
    public Slider AlphaFondo;
    private bool Cargando;
    private float valor0 = 0f;
    public List<CotaController> CotasController = new List<CotaController>();
    RuntimeEditorApplicationV12 RuntimeEditor;
    EditorObjectSelection_V12 EditorObjectSelection;
    EditorGizmoSystem_V12 EditorGizmoSystem;
    EditorCamera_V12 EditorCamera_V12;
    private List<GameObject> ElementosSeleccionados;
    /// <summary>
    /// Clipboard for the copy and paste buttons; it holds values, not a link to any marker.
    /// </summary>
    public CotaData CotaDataCopy = new CotaData();
    double ValorCota0;
    /// <summary>
    /// The marker most recently given to Init; Show and UpdateRotacionGizmo use it for the label
    /// object and the gizmo rotation.
    /// </summary>
    private CotaController CotaController;

    public void CopiarDesplazamiento_Click()
    {
        CotaDataCopy.OffsetCota = CotaController.CotaData.OffsetCota;
    }
    public void DeleteCota_Click()
    {
        HelperCache.MsgBox_Iniciar(this.gameObject, "Eliminar Cotas", "¿Quieres Eliminiar las Cotas selecconadas?", MsgboxIcon.Question, MsgboxButtons.Yes_No, "EliminarCotas");
    }
    public void EliminarCotas()
    {
        int count = CotasController.Count;
        for (int i = 0; i < count; i++)
        {
            CotasVerticesPTWController.DelCota(CotasController[i]);
        }
    }

    public void CopiarEscala_Click()
    {
        // Scale is uniform: the slider value fills x, y and z, and PegarEscala_Click reads back
        // only x.
        CotaDataCopy.ScalaOffset = new Vector3(ScalaOffset.value, ScalaOffset.value, ScalaOffset.value);
    }
    public void CopiarEnPantalla_Click()
    {
        CotaDataCopy.MultiplicadorEnPantalla = Multiplicador.text.ToFloat();
        CotaDataCopy.DecimalesEnPantalla = Decimales.text.ToFloat();
        CotaDataCopy.SufijoEnPantalla = Sufijo.text;
    }
    public void PegarEscala_Click()
    {
        ScalaOffset.value = CotaDataCopy.ScalaOffset.x;
    }
    public void CopiarTodo_Click()
    {
        CopiarEscala_Click();
        CopiarDesplazamiento_Click();
        CopiarEnPantalla_Click();
    }
    /// <summary>
    /// Pastes the clipboard into every listed marker, then reloads the form from the last one.
    /// </summary>
    public void PegarTodo_Click()
    {
        for (int i = 0; i < CotasController.Count; i++)
        {
            CotaDataCopy.CopyTo(CotasController[i].CotaData);
        }
        ToForm();
    }
    /// <summary>
    /// While ToForm is setting the slider, Cargando is true and the change isn't written back to
    /// the markers.
    /// </summary>
    public void Escala_Change()
    {
        if (!Cargando)
        {
            ToData();
        }
    }

    public void EscalaReset_Click()
    {
        ScalaOffset.value = 0.01f;
    }

    public void Close_Click()
    {
        CotasVerticesPTWController.DesseleccionarTodas();
    }
    internal void Init(CotaController cotaController)
    {
        // A marker is accepted when it has at least two vertices, or when it has one vertex and is
        // of type Superficie; for example, a one-vertex marker of any other type hides the panel.
        if (cotaController.CotaData.Vertices.Count >= 2 || (cotaController.CotaData.Vertices.Count == 1 && cotaController.CotaData.TipoCota == TipoCotaPTW.Superficie))
        {
            CotasController.AddIfnoExist(cotaController);
            this.CotaController = cotaController;
            Show();
            ToForm();
        }
        else
        {
            Hide();
        }
    }

    private void Show()
    {
        // Runs only when the panel is inactive, so repeated calls from ToForm do nothing.
        // InitRuntimeTransform must run before the selection and gizmo calls, because it loads the
        // editor references they use.
        if (!gameObject.activeInHierarchy)
        {
            gameObject.SetActive(true);
            InitRuntimeTransform();
            InputPTW.SetModuloActivo(this.name);
            // With CancelNextUpdate set, the selection handler doesn't treat this programmatic
            // selection as a user change that could hide the panel.
            EditorObjectSelection.CancelNextUpdate = true;
            EditorObjectSelection.SetSelectedObjects(CotaController.Label.gameObject);
            EditorGizmoSystem.ActiveGizmo.SetGizmoTranform(CotaController.Label.gameObject.transform);
            EditorGizmoSystem.ActiveGizmo.transformPTW.position = CotaController.Label.gameObject.transform.position;
            helperPTW.CintaMain_MeshEditor.ColocandoCota = true;
            UpdateRotacionGizmo();

            PanelTipoSelector.gameObject.SetActive(false);
        }
    }


    internal void ToForm()
    {
        if (CotasController.Count == 0)
        {
            Hide();
        }
        else
        {
            // The last marker in the list supplies every form value. Cargando stays true until all
            // fields are set, so the change callbacks they fire skip ToData.
            Cargando = true;
            Color0 = CotasController[CotasController.Count - 1].CotaData.color;
            ColorPicker.Color = CotasController[CotasController.Count - 1].CotaData.color;
            ScalaOffset.value = CotasController[CotasController.Count - 1].CotaData.ScalaOffset.x;
            // The value is rounded to 5 places, then shown with 1 to 4 decimals; for example,
            // 2.123456 becomes 2.12346 and is shown as "2.1235". ValorCota0 keeps the parsed text,
            // so ActualizarValor_Click can tell whether the user edited it.
            ValordelaCota.text = Math.Round((double)CotasController[CotasController.Count - 1].CotaData.Valor, 5).ToString("0.0###");
            ValorCota0 = ValordelaCota.text.ToFloat();
            Multiplicador.text = CotasController[CotasController.Count - 1].CotaData.MultiplicadorEnPantalla.ToString();
            Decimales.text = CotasController[CotasController.Count - 1].CotaData.DecimalesEnPantalla.ToString();
            Sufijo.text = CotasController[CotasController.Count - 1].CotaData.SufijoEnPantalla;
            LookAtCamera.isOn = CotasController[CotasController.Count - 1].CotaData.LookAtCamera;
            AlphaFondo.value = CotasController[CotasController.Count - 1].CotaData.AlphaFondo;
            ValorEnPantalla.text = CotasController[CotasController.Count - 1].CotaData.ValorEnPantalla;
            Show();
            Cargando = false;
        }
    }

    private void Update()
    {
        // Keeps the value field in step with the last marker's Valor as it changes; valor0 caches
        // the value last shown, so the text is rewritten only when Valor differs from it.
        if (CotasController != null && CotasController.Count > 0 && CotasController[CotasController.Count - 1].CotaData.Valor != valor0)
        {
            valor0 = CotasController[CotasController.Count - 1].CotaData.Valor;
            ValordelaCota.text = Math.Round(valor0, 5).ToString("0.0###");
        }
        if (InputPTW.GetKeyDown(KeyCode.Escape, this.name))
        {
            Hide();
        }
        // Delete asks for confirmation instead of deleting straight away.
        if (InputPTW.GetKeyDown(KeyCode.Delete, this.name))
        {
            DeleteCota_Click();
        }
    }

    public void ActualizarValor_Click()
    {
        float valorNuevo = ValordelaCota.text.ToFloat();
        // Nothing happens unless the typed value differs from the one loaded by ToForm. Each
        // marker whose value is more than 0.0001 away is then updated with the controller's
        // iteration limit and refreshed.
        if (ValorCota0 != valorNuevo)
        {
            for (int i = 0; i < CotasController.Count; i++)
            {
                if (Math.Abs(valorNuevo - CotasController[i].CotaData.Valor) > 0.0001f)
                {
                    this.CotasController[i].CotaData.UpdateValor(valorNuevo, CotasVerticesPTWController.IteracionesMaximas);
                    CotasVerticesPTWController.Refresh();
                }
            }
        }
    }

    internal void ValordelaCotaSelect()
    {
    }

    public void CambiarDireccion_Click()
    {
        for (int i = 0; i < CotasController.Count; i++)
        {
            CotasController[i].CotaData.CambiarDireccion();
        }
    }
    public void ToData_fromForm()
    {
        ToData();
    }
    internal void ToData()
    {
        if (!Cargando)
        {
            // Every listed marker gets the same form values, not only the last one shown.
            for (int i = 0; i < CotasController.Count; i++)
            {
                CotasController[i].CotaData.color = ColorPicker.Color;
                if (DragCota)
                {
                    // While dragging, the gizmo's movement since InicioDrag is added to each
                    // marker's offset.
                    CotasController[i].CotaData.OffsetCota += (EditorGizmoSystem.ActiveGizmo.transformPTW.position - InicioDrag);
                }
                CotasController[i].CotaData.ScalaOffset = new Vector3(ScalaOffset.value, ScalaOffset.value, ScalaOffset.value);
                CotasController[i].CotaData.MultiplicadorEnPantalla = Multiplicador.text.ToFloat();
                CotasController[i].CotaData.DecimalesEnPantalla = Decimales.text.ToFloat();
                // Display decimals are capped at 4.
                CotasController[i].CotaData.DecimalesEnPantalla = CotasController[i].CotaData.DecimalesEnPantalla > 4 ? 4 : CotasController[i].CotaData.DecimalesEnPantalla;
                CotasController[i].CotaData.SufijoEnPantalla = Sufijo.text;
                CotasController[i].CotaData.LookAtCamera = LookAtCamera.isOn;
                CotasController[i].CotaData.AlphaFondo = AlphaFondo.value;
                CotasController[i].CotaData.ValorEnPantalla = ValorEnPantalla.text;
            }
            // InicioDrag is reset only after the loop, so every marker gets the same movement and
            // the next call adds only the newer part; for example, a move from (0,0,0) to
            // (0.1,0,0) adds (0.1,0,0) to each offset, and the next drag event is measured from
            // (0.1,0,0).
            if (DragCota)
            {
                InicioDrag = EditorGizmoSystem.ActiveGizmo.transformPTW.position;
            }
        }
    }

    public void Hide()
    {
        // Runs only while the panel is active. It hands editing back to object selection, detaches
        // the gizmo and frees the input module.
        if (gameObject.activeInHierarchy)
        {
            gameObject.SetActive(false);
            helperPTW.CintaMain_MeshEditor.TipoEdicionActiva = TipodeEdicion.SeleccionandoObjetos;
            if (EditorGizmoSystem != null && EditorGizmoSystem.ActiveGizmo != null)
            {
                EditorGizmoSystem.ActiveGizmo.SetGizmoTranform(null);
            }
            PanelTipoSelector.gameObject.SetActive(true);
            InputPTW.ReleaseModuloActivo(this.name);
            // OnDisable is called here even though SetActive(false) also triggers it; the
            // EventosRegistrados flag keeps the second unhooking from doing anything.
            OnDisable();
            for (int i = 0; i < CotasController.Count; i++)
            {
                CotasController[i].Seleccionada = false;
            }
            if (EditorObjectSelection != null)
            {
                EditorObjectSelection.ClearSelection(true);
            }
        }
    }
    public void Offset_Change()
    {
        if (!Cargando)
        {
            ToData();
        }
    }
    private void Awake()
    {
        // Subscribed once for the component's lifetime, so live color changes reach ToData whether
        // or not the panel is shown.
        ColorPicker.CambiandoColor += ColorPicker_CambiandoColor;
    }

    private void ColorPicker_CambiandoColor()
    {
        ToData();
    }

    public void Color_Ok()
    {
        PanelSeleccionarColor.SetActive(false);
        ToData();
    }
    public void Color_Cancel()
    {
        PanelSeleccionarColor.SetActive(false);
        // Only the last marker's color is restored to Color0, which ToForm saved; ToForm then
        // reloads the form from it.
        CotasController[CotasController.Count - 1].CotaData.color = Color0;
        ColorPicker.gameObject.SetActive(false);
        ToForm();
    }

    private void OnDisable()
    {
        // Reverses InitRuntimeTransform: this panel drops its editor hooks and the mesh editor
        // gets its own back.
        RegistrarEventos(false);
        helperPTW.CintaMain_MeshEditor.ColocandoCota = false;
        helperPTW.CintaMain_MeshEditor.RegistrarEventos(true);
    }

    public void InitRuntimeTransform()
    {
        RuntimeEditor = helperPTW.CintaMain_MeshEditor.RuntimeEditor;
        EditorObjectSelection = helperPTW.CintaMain_MeshEditor.EditorObjectSelection;
        EditorGizmoSystem = helperPTW.CintaMain_MeshEditor.EditorGizmoSystem;
        helperPTW.CintaMain_MeshEditor.TipoEdicionActiva = TipodeEdicion.ModificandoCota;
        RegistrarEventos(true);
        helperPTW.CintaMain_MeshEditor.RegistrarEventos(false);
    }

    public void RegistrarEventos(bool valor)
    {
        // Hooking sets EventosRegistrados, and unhooking happens only while it is set, so calling
        // this with false twice doesn't remove handlers a second time.
        if (valor)
        {
            EventosRegistrados = true;
            EditorObjectSelection.SelectionChanged += EditorObjectSelection_SelectionChanged;
            EditorObjectSelection.SelectionDeleted_Before += EditorObjectSelection_SelectionDeleted_Before;
            EditorObjectSelection.SelectionDeleted += EditorObjectSelection_SelectionDeleted;
            EditorObjectSelection.MultiSelectionStartPTWEvent += EditorObjectSelection_MultiSelectionStartPTWEvent;
            EditorObjectSelection.MultiSelectionEndPTW_Event += EditorObjectSelection_MultiSelectionEndPTW_Event;
            EditorGizmoSystem.ScaleGizmo.EscalaModificadaEvent += Gizmo_Scale_EscalaModificadaEvent;
            EditorGizmoSystem.TranslationGizmo.TraslacionModificada += Gizmo_Translation_TraslacionModificada;
            EditorGizmoSystem.RotationGizmo.RotacionModificadaEvent += Gizmo_Rotation_RotacionModificadaEvent;
            EditorGizmoSystem.TranslationGizmo.GizmoDragEnd += GizmoDragEnd;
            EditorGizmoSystem.TranslationGizmo.GizmoDragStart += TranslationGizmo_GizmoDragStart;
        }
        else
        {
            if (EventosRegistrados)
            {
                EditorObjectSelection.SelectionChanged -= EditorObjectSelection_SelectionChanged;
                EditorObjectSelection.SelectionDeleted_Before -= EditorObjectSelection_SelectionDeleted_Before;
                EditorObjectSelection.SelectionDeleted -= EditorObjectSelection_SelectionDeleted;
                EditorObjectSelection.MultiSelectionStartPTWEvent -= EditorObjectSelection_MultiSelectionStartPTWEvent;
                EditorObjectSelection.MultiSelectionEndPTW_Event -= EditorObjectSelection_MultiSelectionEndPTW_Event;
                EditorGizmoSystem.ScaleGizmo.EscalaModificadaEvent -= Gizmo_Scale_EscalaModificadaEvent;
                EditorGizmoSystem.TranslationGizmo.TraslacionModificada -= Gizmo_Translation_TraslacionModificada;
                EditorGizmoSystem.RotationGizmo.RotacionModificadaEvent -= Gizmo_Rotation_RotacionModificadaEvent;
                EditorGizmoSystem.TranslationGizmo.GizmoDragEnd -= GizmoDragEnd;
                EditorGizmoSystem.TranslationGizmo.GizmoDragStart -= TranslationGizmo_GizmoDragStart;
            }
            EventosRegistrados = false;
        }
    }

    private void EditorObjectSelection_MultiSelectionEndPTW_Event(List<GameObject> Seleccionados)
    {
    }

    private Vector3 InicioDrag;
    bool DragCota;
    private void TranslationGizmo_GizmoDragStart(Gizmo gizmo)
    {
        TranslationGizmo_V12 translationGizmo = (TranslationGizmo_V12)gizmo;
        // Control gives a 0.1 snap step and Shift gives 1; when both are held, Control wins.
        // Snapping is on only while one of them is held.
        translationGizmo.SnapSettings.StepValueInWorldUnits = InputPTW.Control ? 0.1f : InputPTW.Shift ? 1f : 0;
        translationGizmo.SnappingEnabled = InputPTW.Control || InputPTW.Shift;
        // The start position is saved for ToData, which adds offsets only while DragCota is true.
        InicioDrag = translationGizmo.transformPTW.position;
        DragCota = true;
        helperPTW.CintaMain_MeshEditor.ColocandoCota = true;
    }

    private void GizmoDragEnd(Gizmo gizmo)
    {
        ((TranslationGizmo_V12)EditorGizmoSystem.ActiveGizmo).SnappingEnabled = false;
        UpdateRotacionGizmo();
        // Clearing DragCota stops later ToData calls, such as ones from form edits, from moving
        // the offsets.
        DragCota = false;
    }

    private void Gizmo_Rotation_RotacionModificadaEvent(List<RotacionmodificadaArgumentos> Rotaciones)
    {
        ToData();
    }

    private void Gizmo_Translation_TraslacionModificada(List<TraslacionmodificadaArgumentos> Traslaciones)
    {
        // ToData runs first, so it sees the drag state as it is now. The snap keys are then
        // checked again, so pressing or releasing Control or Shift mid-drag takes effect.
        ToData();
        TranslationGizmo_V12 translationGizmo = (TranslationGizmo_V12)EditorGizmoSystem.ActiveGizmo;
        translationGizmo.SnapSettings.StepValueInWorldUnits = InputPTW.Control ? 0.1f : InputPTW.Shift ? 1f : 0f;
        translationGizmo.SnappingEnabled = InputPTW.Control || InputPTW.Shift;
    }

    private void Gizmo_Scale_EscalaModificadaEvent(List<EscalaModificadaArgumentos> Modificados)
    {
        ToData();
    }

    private void EditorObjectSelection_MultiSelectionStartPTWEvent()
    {
    }

    private void EditorObjectSelection_SelectionDeleted(List<GameObject> deletedObjects, out bool Cancel)
    {
        Cancel = false;
    }

    private void EditorObjectSelection_SelectionDeleted_Before(ref List<GameObject> deletedObjects, out bool Cancel)
    {
        Cancel = false;
    }

    private void EditorObjectSelection_SelectionChanged(ObjectSelectionChangedEventArgs selectionChangedEventArgs)
    {
        // Changes marked with CancelNextUpdate, such as the one Show makes, are ignored; a real
        // change that leaves nothing selected hides the panel.
        if (!EditorObjectSelection.CancelNextUpdate)
        {
            ElementosSeleccionados = selectionChangedEventArgs.SelectedObjects;
            if (selectionChangedEventArgs.SelectedObjects.Count == 0)
            {
                Hide();
            }
        }
        UpdateRotacionGizmo();
    }


    public void UpdateRotacionGizmo()
    {
        if (EditorGizmoSystem != null && EditorGizmoSystem.ActiveGizmo != null)
        {
            // With LocalGizmo on, the gizmo follows the current marker's rotation; otherwise it is
            // aligned to world axes.
            if (LocalGizmo.isOn)
            {
                EditorGizmoSystem.ActiveGizmo.transformPTW.rotation = CotaController.CotaRotation;
            }
            else
            {
                EditorGizmoSystem.ActiveGizmo.transformPTW.rotation = Quaternion.identity;
            }
        }
    }
}
