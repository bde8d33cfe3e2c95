/*
 * Connects the mesh editor's toolbar toggles, buttons and keyboard shortcuts to the shared
 * CintaMain_MeshEditor and the static helperPTW state. It also switches which option sub-panels
 * are visible for each selection mode and drives an autosave countdown shown on a slider.
 * Selection-mode changes funnel through ModoSeleccion_click, whether they come from button events,
 * shortcuts in Update or ActivarModoSeleccion. Switching SIX edit mode runs as MEC coroutines; on
 * exit, helperPTW.Porcentaje is animated down to zero before EntrarSalirModoSix(false) is called.
 * Autosave ticks only while AutoGuardadoActivo is true, and AutoGuardado pauses the timer until
 * FinAutoSave resets and resumes it.
 */
using CielaSpike;
using MovementEffects;
using PorralCore;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PanelTipoSelectorController :MonoBehaviour
{
    /// <summary>
    /// Option group tied to Player objects: UpdateOpcionesObjetoSeleccionado resets it to visible
    /// and then applies ActivarOpciones when any selected object is a Player.
    /// </summary>
    public OpcionesObjetoSeleccionado OpcionesObjetoSeleccionado_Player = new OpcionesObjetoSeleccionado();

    public Slider VolumenGeneral;
    public Slider ProgresoAutoGuardado;
    public Toggle GPUInstancing;
    public Text LabelProgresoAutoGuardado;

    bool _AutoGuardadoActivo;
    /// <summary>
    /// Setting the flag also shows or hides the autosave slider. AutoGuardado clears the flag but
    /// re-shows the slider right after, so it stays visible while the save reports progress.
    /// </summary>
    bool AutoGuardadoActivo
    {
        get { return _AutoGuardadoActivo; }
        set { _AutoGuardadoActivo = value;
            ProgresoAutoGuardado.gameObject.SetActive(value);
            
        }
    }
    public PanelColorAmbienteController ColorAmbiente;
    public Text HoraString;

    public GameObject PanelPropiedadesObjeto;
    public PanelTransformadaController PaneTransformada;
    public UVSObjetoEnteroController UVsObjetoEntero;
    [HideInInspector]
    public CintaMain_MeshEditor CintaMain_MeshEditor;
    /// <summary>
    /// Inside this class the name OpcionesObjetoSeleccionado refers to this GameObject field; only
    /// in the `new` expression of the Player field does it name the class declared at the end of
    /// the file.
    /// </summary>
    public GameObject OpcionesObjetoSeleccionado, OpcionesCarasSeleccionadas, OpcionesVerticesSeleccionados;
    public GameObject OpcionesEdgeMode;

    public Toggle PutOn;
    public Button ColocarPlayerEnCamara;

    public Toggle EditSix;
    public Toggle FaceNormalAling, AlingObjectByVertex, AlingVertexByVertex, RotateObjectByVertex, CrearCotasAngulo, CrearCotas;
    public Button AlingX, AlingY, AlingZ;
    public Toggle SnapMode;
    /// <summary>
    /// Indexed by casting HelperCache.TipoModoSeleccion to int, so the list order must follow the
    /// enum order; the Faces case in ModoSeleccion_click reads index 2 directly.
    /// </summary>
    public List<Toggle> BotonesModoSeleccion = new List<Toggle>();

    public Image EscenaModificadaBoton;
    public Color ColorEscenaModificiada;

    public Toggle SelectFacesByRectagleVertex;
    public Toggle SelectFacesBySurfaceVertex;
    public Toggle SelectVertexBySurface;
    public Toggle SelectNearVertex;

    public Toggle SelectEdgeBySurface, SelectEdgeByRectangle;
    public Toggle AdaptativeRotation, Gravity;

    /// <summary>
    /// True while no vertex position is set; the VerticeSeleccionadoPosicion setter recomputes it.
    /// </summary>
    public bool AlingToWorld=true;
    [SerializeField] private Toggle MoveObjectPivotCenter;

    public Toggle MoveObjectPivot;

    /// <summary>
    /// Last mode applied by ModoSeleccion_click; it is not written when that method returns early
    /// or throws.
    /// </summary>
    private HelperCache.TipoModoSeleccion TipoModoSeleccion0;
    Vector3 _VerticeSeleccionadoPosicion;
    /// <summary>
    /// Vector3.zero means no vertex is selected. Setting (0,1,0) makes AlingToWorld false and
    /// disables the AlingX, AlingY and AlingZ buttons; setting zero enables them again. A vertex
    /// lying exactly at the origin is therefore treated as no vertex.
    /// </summary>
    internal Vector3 VerticeSeleccionadoPosicion
    {
        get { return _VerticeSeleccionadoPosicion; }
        set
        {
            _VerticeSeleccionadoPosicion = value;
            AlingToWorld = (value == Vector3.zero);
            MarcarAlingToVertex(true);
            AlingX.interactable = AlingToWorld;
            AlingY.interactable = AlingToWorld;
            AlingZ.interactable = AlingToWorld;

        }
    }

    public void MarcarAlingToVertex(bool valor)
    {
    }

    /// <summary>
    /// Runs through MEC Timing so that leaving SIX mode can wait a frame before updating
    /// EditandoMeshMaker.
    /// </summary>
    public void EditSix_Click()
    {
        Timing.RunCoroutine(EditSixClick());
    }
    /// <summary>
    /// Pauses the timer first so that Update cannot complete another cycle while the file is being
    /// saved. The slider and label are handed to the save so they can show its progress.
    /// FinAutoSave later resets the timer, lifts the pause and hides the slider.
    /// </summary>
    public void AutoGuardado()
    {
        Ologin.AutoSave.Pause=true;
        CintaMain_MeshEditor.Guardando_GuardarFichero(ProgresoAutoGuardado, LabelProgresoAutoGuardado, false, true);
        AutoGuardadoActivo = false;
        ProgresoAutoGuardado.gameObject.SetActive(true);
    }
    /// <summary>
    /// EntradoSaliendodeSIX stays true for the whole switch. On entering, EditandoMeshMaker is
    /// cleared, SIX mode is entered and escape state is cleared, then the polygon that was active
    /// before is reassigned. On leaving, the exit animation is started as its own coroutine. After
    /// one frame EditandoMeshMaker becomes true, even if that animation is still running.
    /// </summary>
    IEnumerator<float> EditSixClick()
    {
        helperPTW.EntradoSaliendodeSIX = true;
        DrawPoligonPTW_Controller ElementoSeleccionado = null;
        // Runs on both the enter and the leave path, before any mode change.
        CintaMain_MeshEditor.EliminarPathsCeros();
        if (EditSix.isOn)
        {
            try
            {
                float vPorcentaje = helperPTW.Porcentaje;
                helperPTW.EditandoMeshMaker = !EditSix.isOn;

                ElementoSeleccionado = helperPTW.CintaMain_MeshEditor.DrawPoligonPTW_Activo;
                if (helperPTW.EditandoMeshMaker)
                {
                    Timing.RunCoroutine(SaliendoModoSIX(ElementoSeleccionado, vPorcentaje));
                    yield break;
                }
                helperPTW.CintaMain_MeshEditor.EntrarSalirModoSix(true);
                helperPTW.CintaMain_MeshEditor.EscapeKey_Click();
                helperPTW.SaliendodeSix = false;
                helperPTW.EntradoSaliendodeSIX = false;
                if (ElementoSeleccionado != null)
                {
                    helperPTW.CintaMain_MeshEditor.DrawPoligonPTW_Activo = ElementoSeleccionado;
                }
            }
            catch (Exception e)
            {
                
            }
        }
        else
        {
            ElementoSeleccionado = helperPTW.CintaMain_MeshEditor.DrawPoligonPTW_Activo;
            Timing.RunCoroutine(SaliendoModoSIX(ElementoSeleccionado, helperPTW.Porcentaje));
            yield return 0f;
            helperPTW.EditandoMeshMaker = !EditSix.isOn;

            ElementoSeleccionado = helperPTW.CintaMain_MeshEditor.DrawPoligonPTW_Activo;
        }
    }
    /// <summary>
    /// Eases helperPTW.Porcentaje from its current value toward 0 through PTWZoom, one step per
    /// frame until TerminadoTotal, refreshing the view each step. Only then does it leave SIX mode
    /// and restore the previously active polygon. When Porcentaje is already 0, the animation and
    /// camera recalculation are skipped and the exit happens in the same frame.
    /// </summary>
    public IEnumerator<float> SaliendoModoSIX(DrawPoligonPTW_Controller ElementoSeleccionado, float Porcentaje)
    {
        float Velocidad = Porcentaje * 2.5f;
        Velocidad = Velocidad < 1 ? 1 : Velocidad;
        if (Porcentaje != 0)
        {
            PTWZoom ZOOM = new PTWZoom(Porcentaje, 0, Porcentaje * 1.5f, EaseType.easeOutCubic, false);
            ZOOM.Update();
            while (!ZOOM.TerminadoTotal)
            {
                // SaliendodeSix is true only during the write to Porcentaje, so anything reading
                // it during that write sees an exit in progress, while Refresh runs with it false.
                helperPTW.SaliendodeSix = true;
                helperPTW.Porcentaje = ZOOM.Valor;
                helperPTW.SaliendodeSix=false;
                helperPTW.Refresh(true);
                yield return 0f;
                ZOOM.Update();
                
            }
            // Writes exactly 0 after the loop, whatever the last animated value was, then
            // recomputes positions for all cameras.
            helperPTW.SaliendodeSix = true;
            helperPTW.Porcentaje = 0f;
            helperPTW.SaliendodeSix = false;
            helperPTW.Refresh(true);
            helperPTW.CineMachineCorePTW.CalcularCamaraPositionAllCameras();
        }
        
        helperPTW.CintaMain_MeshEditor.EntrarSalirModoSix(false);
        helperPTW.CintaMain_MeshEditor.EscapeKey_Click();
        helperPTW.SaliendodeSix = false;
        helperPTW.EntradoSaliendodeSIX = false;
        if (ElementoSeleccionado != null)
        {
            helperPTW.CintaMain_MeshEditor.DrawPoligonPTW_Activo = ElementoSeleccionado;
        }
    }

    /// <summary>
    /// The zero vertex position sets AlingToWorld and enables the axis buttons. Event subscription
    /// happens once here, so repeated Awake calls would not happen but re-subscribing elsewhere
    /// would duplicate handlers. The helper flags start from the toggles' initial Inspector states.
    /// </summary>
    void Awake()
    {
        VerticeSeleccionadoPosicion = Vector3.zero;
        OcultarOpciones();
        RegistrarEventos();
        helperPTW.EditandoMeshMaker = !EditSix.isOn;
        helperPTW.GPUInstanceElements = GPUInstancing.isOn;
        LabelProgresoAutoGuardado.text= helperPTW.Traducir("Autosave Time");
    }
    /// <summary>
    /// Opens the ambient lighting panel. It hides layers and primitives, makes the environment
    /// polygon the active one and switches to the environment options mode. ColorAmbiente_HideEvent
    /// reverses these steps when the panel closes.
    /// </summary>
    public void Luz_Click()
    {
        if (ColorAmbiente.RangeColors != EnviromentPTW.Cielo.AmbienteRangoColores)
        {
            ColorAmbiente.RangeColors = EnviromentPTW.Cielo.AmbienteRangoColores;
        }
        ColorAmbiente.Show();
        CintaMain_MeshEditor.VerLayeryPrimitivas(false);
        CintaMain_MeshEditor.DrawPoligonPTW_Activo = CintaMain_MeshEditor.DrawpoligonoEnviroment;
        CintaMain_MeshEditor.ModoSeleccionActiva = HelperCache.TipoModoSeleccion.OpcionesEnviroment;
    }
    void RegistrarEventos()
    {
        ColorAmbiente.ValoresModificados += ColorAmbiente_ValoresModificados;
        ColorAmbiente.CursorDrag += ColorAmbiente_CursorDrag;
        ColorAmbiente.HideEvent += ColorAmbiente_HideEvent;
    }

    /// <summary>
    /// Undoes Luz_Click: deselects everything, shows layers again and returns to Object mode. The
    /// modified-scene button refresh may start the autosave countdown.
    /// </summary>
    private void ColorAmbiente_HideEvent()
    {
        CintaMain_MeshEditor.DesseleccionarTodoslosObjetos();
        CintaMain_MeshEditor.VerLayeryPrimitivas(true);
        CintaMain_MeshEditor.SetModo_Seleccion(HelperCache.TipoModoSeleccion.Object);
        UpdateEscenaModificadaBoton();
    }

    private void ColorAmbiente_ValoresModificados(string Quesehamodificado)
    {
        ToEnviroment();
    }
    /// <summary>
    /// Handles the out parameter by always returning an empty tooltip, and marks the environment
    /// properties as modified on every drag step.
    /// </summary>
    private void ColorAmbiente_CursorDrag(float porcentaje, out string ToolTipText)
    {
        ToEnviroment();
        HoraString.text = EnviromentPTW.Cielo.SunMoon.HoraString;
        ToolTipText = "";
        EnviromentPTW.ModificadasPropiedadesEnviroment = true;
    }
    public void ToEnviroment()
    {
        SetHora(ColorAmbiente.Cursor.value);
    }
    /// <summary>
    /// Maps a 0..1 slider value to hours 0..23.99; for example, 0.5 gives 11.995. The hour is
    /// stored in the active path's CHora subkey and then applied to the environment. The explicit
    /// cast fails if that subkey is not a CHora.
    /// </summary>
    public static void SetHora(float porcentajeValue)
    {
        CHora cHora = (CHora)EnviromentPTWSIX.Asset.PathActivo.DameSubKeyActiva(TipoPropiedadObjeto.Hora);
        cHora.hora = porcentajeValue * 23.99f;
        EnviromentPTW.SetHora(cHora.hora);
    }
    /// <summary>
    /// Reads the value from the sky rather than from the CHora subkey written by SetHora.
    /// </summary>
    public static float GetHora()
    {
        return EnviromentPTW.Cielo.HoraenPorcentaje;
    }
    private void OcultarOpciones()
    {
        OpcionesVerticesSeleccionados.gameObject.SetActive(false);
        OpcionesCarasSeleccionadas.gameObject.SetActive(false);
    }
    /// <summary>
    /// Lets Inspector UnityEvents pass the mode as an int, which must equal the enum value.
    /// </summary>
    public void ModoSeleccion_click(int TipoModoSeleccion)
    {
        ModoSeleccion_click((HelperCache.TipoModoSeleccion)TipoModoSeleccion);
    }
    /// <summary>
    /// Hides every option panel first, then shows only the one the mode needs. Faces returns early
    /// when its button is not interactable, leaving TipoModoSeleccion0 and the editor's mode
    /// unchanged. Modes with no case, such as OpcionesEnviroment, keep all panels hidden and are
    /// still applied. Any exception is logged and the remaining steps are skipped.
    /// </summary>
    public void ModoSeleccion_click(HelperCache.TipoModoSeleccion TipoModoSeleccion)
    {
        try
        {
            OcultarOpciones();
            OpcionesVerticesSeleccionados.gameObject.SetActive(false);
            OpcionesObjetoSeleccionado.gameObject.SetActive(false);
            OpcionesEdgeMode.gameObject.SetActive(false);
            switch (TipoModoSeleccion)
            {
                case HelperCache.TipoModoSeleccion.nodefinida:
                    UVsObjetoEntero.gameObject.SetActive(false);
                    PanelPropiedadesObjeto.SetActive(false);
                    break;
                case HelperCache.TipoModoSeleccion.Verices:
                    UVsObjetoEntero.gameObject.SetActive(false);
                    OpcionesVerticesSeleccionados.gameObject.SetActive(true);
                    CintaMain_MeshEditor.ActiveGizmo.Hide();
                    PanelPropiedadesObjeto.SetActive(false);
                    break;
                case HelperCache.TipoModoSeleccion.Edges:
                    UVsObjetoEntero.gameObject.SetActive(false);
                    OpcionesEdgeMode.gameObject.SetActive(true);
                    PanelPropiedadesObjeto.SetActive(false);
                    break;
                case HelperCache.TipoModoSeleccion.Faces:
                    if (BotonesModoSeleccion[2].IsInteractable())
                    {
                        UVsObjetoEntero.gameObject.SetActive(false);
                        OpcionesCarasSeleccionadas.gameObject.SetActive(true);
                        PanelPropiedadesObjeto.SetActive(false);
                    }
                    else
                    {
                        return;
                    }
                    break;
                case HelperCache.TipoModoSeleccion.Object:
                    
                    // Object options are shown only while SIX edit mode is off.
                    OpcionesObjetoSeleccionado.gameObject.SetActive(!EditSix.isOn);
                    PanelPropiedadesObjeto.SetActive(true);
                    break;
            }

            TipoModoSeleccion0 = TipoModoSeleccion;
            CintaMain_MeshEditor.SetModo_Seleccion(TipoModoSeleccion);
        }
        catch (Exception e)
        {
            DebugPTW.LogError("Error en ModoSeleccion_click: "+ e.Message);
        }
    }
    /// <summary>
    /// Reset(true) first makes both lists visible, then each Player in the selection applies
    /// ActivarOpciones. Several Players simply repeat the same result. The camera-placement button
    /// is hidden on every call and is not re-shown here.
    /// </summary>
    public void UpdateOpcionesObjetoSeleccionado(List<DrawPoligonPTW_Controller> ObjetosSeleccionados)
    {
        try
        {
            OpcionesObjetoSeleccionado_Player.Reset(true);
            ColocarPlayerEnCamara.gameObject.SetActive(false);
            int conteo = ObjetosSeleccionados.Count;
            for (int i = 0; i < conteo; i++)
            {
                if (ObjetosSeleccionados[i].Asset.TipoGameObject == TipoGameObject.Player)
                {
                    OpcionesObjetoSeleccionado_Player.ActivarOpciones();

                }
            }
        }
        catch (Exception e)
        {

        }
    }
    public void Propiedades_Click()
    {
        CintaMain_MeshEditor.AssetsPropiedades_Click();
    }
    public void AlingObjectByVertex_Click()
    {
        // The toggle state is captured before EscapeKey and written back afterwards, so the toggle
        // keeps the user's choice whatever EscapeKey does to the tools. The same pattern is used
        // by the other tool handlers below.
        bool vEstado = AlingObjectByVertex.isOn;
        CintaMain_MeshEditor.EscapeKey();
        AlingObjectByVertex.isOn = vEstado;
        CintaMain_MeshEditor.AlingObjectByVertexEnabled(AlingObjectByVertex.isOn);
    }

    public void AdaptativeRotation_Click()
    {
        CintaMain_MeshEditor.AdaptativeRotation = AdaptativeRotation.isOn;
    }
    public void Gravity_Click()
    {
        CintaMain_MeshEditor.Gravity_Click(Gravity.isOn);
    }
    public void AlingVertexByVertex_Click()
    {
        bool vEstado = AlingVertexByVertex.isOn;
        AlingVertexByVertex.isOn = vEstado;
        CintaMain_MeshEditor.AlingVertexByVertexEnabled(AlingVertexByVertex.isOn);
    }
    public void RotateObjectByVertex_Click()
    {
        bool vEstado = RotateObjectByVertex.isOn;
        CintaMain_MeshEditor.EscapeKey();
        RotateObjectByVertex.isOn = vEstado;
        CintaMain_MeshEditor.RotateObjectByVertexEnabled(RotateObjectByVertex.isOn);
    }
    public void CrearCotas_Click()
    {
        bool vEstado = CrearCotas.isOn;
        CintaMain_MeshEditor.EscapeKey();
        CrearCotas.isOn = vEstado;
        CintaMain_MeshEditor.CrearCotasVertexEnabled(CrearCotas.isOn);
    }
    public void CrearCotasAngulos_Click()
    {
        bool vEstado = CrearCotasAngulo.isOn;
        CintaMain_MeshEditor.EscapeKey();
        CrearCotasAngulo.isOn = vEstado;
        CintaMain_MeshEditor.CrearCotasAngulosEnabled(CrearCotasAngulo.isOn);
    }

    /// <summary>
    /// Keeps SelectVertexBySurface matching SelectFacesBySurfaceVertex, so the vertex and face
    /// surface options stay in step.
    /// </summary>
    public void SelectFacesVertext_Click()
    {
        CintaMain_MeshEditor.SelectFacesByRectagleVertex = SelectFacesByRectagleVertex.isOn;
        CintaMain_MeshEditor.SelectFacesBySurfaceVertex = SelectFacesBySurfaceVertex.isOn;
        SelectVertexBySurface.isOn = SelectFacesBySurfaceVertex.isOn;
        CintaMain_MeshEditor.ShowSurfaceLaser();
    }
    public void PutOn_Click()
    {
        CintaMain_MeshEditor.ColocarObjetoconelRaton(100f);
    }
    public void ColocarPlayerEnCamara_click()
    {
        CintaMain_MeshEditor.ColocarGizmoEnPosicionCamara();
    }
    /// <summary>
    /// Reads the toggle through the editor's PanelTipoSelector reference, uses the same
    /// capture-and-restore around EscapeKey, and ends by setting the cursor back to Seleccion.
    /// </summary>
    public void SetObjectPivot_Click()
    {
        bool vEstado = CintaMain_MeshEditor.PanelTipoSelector.MoveObjectPivot.isOn;
        CintaMain_MeshEditor.EscapeKey();
        CintaMain_MeshEditor.PanelTipoSelector.MoveObjectPivot.isOn = vEstado;
        CintaMain_MeshEditor.SetObjectPivot();
        helperPTW.SetCursor(global::CursoresType.Seleccion);
    }

    public void VolumenGeneral_Change()
    {
        HelperCache.VolumenGeneral= VolumenGeneral.value;
    }
    /// <summary>
    /// Each pivot-center variant switches the MoveObjectPivotCenter toggle off before applying its
    /// alignment; the Down variant passes AlingType.button.
    /// </summary>
    public void SetObjectPivotCenter_click()
    {
        MoveObjectPivotCenter.isOn = false;
        CintaMain_MeshEditor.SetObjectPivotCenter(AlingType.Center);
    }
    public void SetObjectPivotCenter_Up_click()
    {
        MoveObjectPivotCenter.isOn = false;
        CintaMain_MeshEditor.SetObjectPivotCenter(AlingType.Up);
    }
    public void SetObjectPivotCenter_Down_click()
    {
        MoveObjectPivotCenter.isOn = false;
        CintaMain_MeshEditor.SetObjectPivotCenter(AlingType.button);
    }
    public void MoveObjectPivot_Click()
    {
    }
    private void OnEnable()
    {
        DebugPTW.Log("On enabled!!!!");
    }

    /// <summary>
    /// Mirrors the vertex surface toggle into the face and edge surface options, both on the
    /// toggles and in the editor.
    /// </summary>
    public void SelectVertexBySurface_Click()
    {
        SelectFacesBySurfaceVertex.isOn = SelectVertexBySurface.isOn;
        CintaMain_MeshEditor.SelectFacesBySurfaceVertex = SelectVertexBySurface.isOn;
        CintaMain_MeshEditor.SelectEdgeBySurface = SelectVertexBySurface.isOn;
        SelectEdgeBySurface.isOn = SelectVertexBySurface.isOn;
        CintaMain_MeshEditor.ShowSurfaceLaser();
        
    }
    /// <summary>
    /// After restoring the toggle, the surface and rectangle options are pushed from their toggles
    /// to the editor again, so the editor's flags match the UI.
    /// </summary>
    public void SelectNearVertex_Click()
    {
        bool vEstado = SelectNearVertex.isOn;
        CintaMain_MeshEditor.EscapeKey();
        SelectNearVertex.isOn = vEstado;
        CintaMain_MeshEditor.SelectNearVertexEnabled(SelectNearVertex.isOn);
        CintaMain_MeshEditor.SelectNearVertex = SelectNearVertex.isOn;

        CintaMain_MeshEditor.SelectFacesBySurfaceVertex = SelectFacesBySurfaceVertex.isOn;
        CintaMain_MeshEditor.SelectEdgeBySurface = SelectEdgeBySurface.isOn;
        CintaMain_MeshEditor.SelectEdgesByRectagleVertex = SelectEdgeByRectangle.isOn;
    }

    /// <summary>
    /// Both edge toggles are captured before EscapeKey. Edge-by-surface also drives face-by-surface
    /// selection.
    /// </summary>
    public void SelectEdgeBySurface_or_Rectangle_Click()
    {
        bool vEstadoConectadas = SelectEdgeByRectangle.isOn;
        bool vEstadoNoHaygeometria = SelectEdgeBySurface.isOn;
        CintaMain_MeshEditor.EscapeKey();
        SelectEdgeByRectangle.isOn = vEstadoConectadas;
        SelectEdgeBySurface.isOn = vEstadoNoHaygeometria;
        CintaMain_MeshEditor.SelectEdgesByRectagleVertex = SelectEdgeByRectangle.isOn;
        SelectFacesBySurfaceVertex.isOn = SelectEdgeBySurface.isOn;
        CintaMain_MeshEditor.SelectFacesBySurfaceVertex = SelectEdgeBySurface.isOn;
        CintaMain_MeshEditor.SelectEdgeBySurface = SelectEdgeBySurface.isOn;
        CintaMain_MeshEditor.ShowSurfaceLaser();
    }

    internal void ExitPlayMode()
    {
        Show();
    }

    public void AlingVetexIson_Click()
    {
        CintaMain_MeshEditor.UpdateRotacionGizmo();
    }

    /// <summary>
    /// With a vertex selected, the inverse of FaceNormalAling is passed on; with none, false is
    /// passed. The gizmo rotation is then recomputed in both cases.
    /// </summary>
    public void FaceNormal_Click()
    {
        if (VerticeSeleccionadoPosicion != Vector3.zero)
        {
            MarcarAlingToVertex(!FaceNormalAling.isOn);
        }
        else
        {
            MarcarAlingToVertex(false);
        }
        CintaMain_MeshEditor.UpdateRotacionGizmo();
    }

    internal void Hide()
    {
        gameObject.SetActive(false);
    }
    /// <summary>
    /// The parent is activated too, because a child stays hidden in the hierarchy while its parent
    /// is inactive.
    /// </summary>
    internal void Show()
    {
        gameObject.SetActive(true);
        transform.parent.gameObject.SetActive(true);
    }

    /// <summary>
    /// Turns the Object button on before applying the mode, so the toolbar shows the same mode; F4
    /// in Update uses this.
    /// </summary>
    public void ModoSeleccionObjetos()
    {
        BotonesModoSeleccion[(int)HelperCache.TipoModoSeleccion.Object].isOn = true;
        ModoSeleccion_click(HelperCache.TipoModoSeleccion.Object);
    }
    public void GPUInstancing_click()
    {
        helperPTW.GPUInstanceElements = GPUInstancing.isOn;
    }
    /// <summary>
    /// The label shows the remaining time; for example, with TiempoTotal 300 and tiempo 120 it
    /// shows 180, formatted as short numbers. Shortcuts are ignored while an input field is
    /// selected, so typing does not trigger them. V applies only when the vertex button is off,
    /// interactable and active. F applies only without Control. Undo and redo work only while
    /// EditandoMeshMaker is true.
    /// </summary>
    private void Update()
    {
        if (AutoGuardadoActivo)
        {
            Ologin.AutoSave.Update();
            ProgresoAutoGuardado.value = Ologin.AutoSave.Valor;
            LabelProgresoAutoGuardado.text = (Ologin.AutoSave.TiempoTotal- Ologin.AutoSave.tiempo).ToTimeString(floatExtensions.TipoTimeToString.ShortNumbers);
            
            if (Ologin.AutoSave.TerminadoCiclo)
            {
                AutoGuardado();
            }
        }
        if (!InputPTW.EsInputFieldCurrentSelectedObject) {

            if (!BotonesModoSeleccion[(int)HelperCache.TipoModoSeleccion.Verices].isOn && InputPTW.GetKeyDown(KeyCode.V) && BotonesModoSeleccion[(int)HelperCache.TipoModoSeleccion.Verices].interactable && BotonesModoSeleccion[(int)HelperCache.TipoModoSeleccion.Verices].IsActive())
            {
                BotonesModoSeleccion[(int)HelperCache.TipoModoSeleccion.Verices].isOn = true;
                ModoSeleccion_click(HelperCache.TipoModoSeleccion.Verices);
            }
            if (!InputPTW.Control && InputPTW.GetKeyDown(KeyCode.F) && BotonesModoSeleccion[(int)HelperCache.TipoModoSeleccion.Faces].interactable && BotonesModoSeleccion[(int)HelperCache.TipoModoSeleccion.Faces].IsActive())
            {
                BotonesModoSeleccion[(int)HelperCache.TipoModoSeleccion.Faces].isOn = true;
                ModoSeleccion_click(HelperCache.TipoModoSeleccion.Faces);
            }
            if(InputPTW.GetKeyDown(KeyCode.F4))
            {
                ModoSeleccionObjetos();
            }
            if (helperPTW.EditandoMeshMaker)
            {
                if (InputPTW.GetKeyDown(KeyCode.Z, name) && InputPTW.Control)
                {
                    CintaMain_MeshEditor.Undo_Click();
                }
                if (InputPTW.GetKeyDown(KeyCode.Y, name) && InputPTW.Control)
                {
                    CintaMain_MeshEditor.Redo_Click();
                }
            }
            if (InputPTW.GetKeyDown(KeyCode.F6))
            {
                SnapMode.isOn = !SnapMode.isOn;
            }
            if (InputPTW.GetKeyDown(KeyCode.F7))
            {
                CintaMain_MeshEditor.AlingModeToWord_Click();
            }
            if (InputPTW.Control && InputPTW.GetKeyDown(KeyCode.D))
            {
                CintaMain_MeshEditor.Duplicate_Click();
            }
        }
    }

    /// <summary>
    /// Used by ActivarModoSeleccion so that exactly one mode button ends up on.
    /// </summary>
    internal void DesmarcarBotonesSeleccion()
    {
        for (int i = 0; i < BotonesModoSeleccion.Count; i++)
        {
            BotonesModoSeleccion[i].isOn = false;
        }
    }
    internal void ActivarModoSeleccion(HelperCache.TipoModoSeleccion modoSeleccionActiva)
    {
        DesmarcarBotonesSeleccion();
        BotonesModoSeleccion[(int)modoSeleccionActiva].isOn = true;
        ModoSeleccion_click(modoSeleccionActiva);
    }

    /// <summary>
    /// The vertex, edge and face buttons are enabled and shown only when both the argument and
    /// EditandoMeshMaker are true. Player options are then refreshed for the active polygon alone.
    /// </summary>
    internal void HabilitarOpciones(bool EditableVerticesyCaras)
    {
        EditableVerticesyCaras = EditableVerticesyCaras && helperPTW.EditandoMeshMaker;
        BotonesModoSeleccion[(int)HelperCache.TipoModoSeleccion.Verices].interactable= EditableVerticesyCaras;
        BotonesModoSeleccion[(int)HelperCache.TipoModoSeleccion.Edges].interactable = EditableVerticesyCaras;
        BotonesModoSeleccion[(int)HelperCache.TipoModoSeleccion.Faces].interactable = EditableVerticesyCaras;

        BotonesModoSeleccion[(int)HelperCache.TipoModoSeleccion.Verices].gameObject.SetActive(EditableVerticesyCaras);
        BotonesModoSeleccion[(int)HelperCache.TipoModoSeleccion.Edges].gameObject.SetActive(EditableVerticesyCaras);
        BotonesModoSeleccion[(int)HelperCache.TipoModoSeleccion.Faces].gameObject.SetActive(EditableVerticesyCaras);
        List<DrawPoligonPTW_Controller> vso= new List<DrawPoligonPTW_Controller>();
        vso.Add(helperPTW.CintaMain_MeshEditor.DrawPoligonPTW_Activo);
        UpdateOpcionesObjetoSeleccionado(vso);
    }

    /// <summary>
    /// Forced off when nothing is selected or the environment is selected. When shown, the
    /// transform panel is initialised from the first selected object.
    /// </summary>
    internal void MoveObjectPivotCenterSetActive(bool v)
    {
        if (CintaMain_MeshEditor.ObjetosSeleccionados.Count == 0|| CintaMain_MeshEditor.SeleccionadoEnviroment)
        {
            v = false;
        }
        MoveObjectPivot.gameObject.SetActive(v);
        MoveObjectPivotCenter.gameObject.SetActive(v);
        if (v)
        {
            PaneTransformada.Init(CintaMain_MeshEditor.ObjetosSeleccionados[0], CintaMain_MeshEditor.TipoTransformada);
        }
    }
    /// <summary>
    /// Refreshes only while the transform panel is active in the hierarchy, always from the first
    /// selected object.
    /// </summary>
    public void UpdateTransformada()
    {
        if (PaneTransformada.gameObject.activeInHierarchy)
        {
            PaneTransformada.Init(CintaMain_MeshEditor.ObjetosSeleccionados[0], CintaMain_MeshEditor.TipoTransformada);
        }
    }

    internal void ColorAmbiente_Init()
    {
        ColorAmbiente.RangeColors = EnviromentPTW.Cielo.AmbienteRangoColores;
    }

    /// <summary>
    /// Restores the slider to a 0..1 range at 0, resets and unpauses the timer, resets the label
    /// text and hides the slider. It does not change AutoGuardadoActivo.
    /// </summary>
    internal void FinAutoSave()
    {
        ProgresoAutoGuardado.value = 0;
        ProgresoAutoGuardado.maxValue = 1;
        Ologin.AutoSave.Reset();
        Ologin.AutoSave.Pause = false;
        LabelProgresoAutoGuardado.text = helperPTW.Traducir("Autosave Time");
        ProgresoAutoGuardado.gameObject.SetActive(false);
    }

    internal void DesActivarAutoGuardado()
    {
        AutoGuardadoActivo = false;
    }
    /// <summary>
    /// Autosave runs only when the logged-in user is the owner of the recent scene item.
    /// </summary>
    internal void ActivarAutoGuardado()
    {
        AutoGuardadoActivo = Ologin.IDUsuario == helperPTW.escenaMM.RecienteItemData.IDusuario;
    }

    /// <summary>
    /// A modified scene gets the highlight colour and may start autosave. An unmodified scene stops
    /// and resets the countdown and shows white.
    /// </summary>
    internal void UpdateEscenaModificadaBoton()
    {
        if (helperPTW.escenaMM.Modificada)
        {
            EscenaModificadaBoton.color = ColorEscenaModificiada;
            ActivarAutoGuardado();
        }
        else
        {
            AutoGuardadoReset();
            EscenaModificadaBoton.color = Color.white;
        }
    }

    void AutoGuardadoReset()
    {
        Ologin.AutoSave.Reset();
        AutoGuardadoActivo = false;
        ProgresoAutoGuardado.value = 0;
    }

    /// <summary>
    /// UpdateEscenaModificadaBoton runs after ActivarAutoGuardado and deactivates it again if the
    /// scene is unmodified. As a result, autosave ends up running only for a modified scene owned
    /// by the current user.
    /// </summary>
    internal void FinCargaFichero()
    {
        ActivarAutoGuardado();
        UpdateEscenaModificadaBoton();
    }
}
/// <summary>
/// Visibility group for two lists of objects. Reset(visible) gives both lists the same state, while
/// ActivarOpciones shows Activar and hides Desactivar. Either list being null makes both methods
/// throw.
/// </summary>
[System.Serializable]
public class OpcionesObjetoSeleccionado
{
    public TipoGameObject Tipo;
    public List<GameObject> Activar;
    public List<GameObject> Desactivar;
    public void Reset(bool visible)
    {
        int conteoA = Activar.Count;
        for (int ia = 0; ia < conteoA; ia++)
        {
            Activar[ia].SetActive(visible);
        }
        conteoA = Desactivar.Count;
        for (int ia = 0; ia < conteoA; ia++)
        {
            Desactivar[ia].SetActive(visible);
        }
    }
    public void ActivarOpciones()
    {
        int conteoA = Activar.Count;
        for (int ia = 0; ia < conteoA; ia++)
        {
            Activar[ia].SetActive(true);
        }
        conteoA = Desactivar.Count;
        for (int ia = 0; ia < conteoA; ia++)
        {
            Desactivar[ia].SetActive(false);
        }
    }
}
