/*
 * Handles the start of rotation, translation and scale drags in a runtime mesh editor, the
 * per-frame render hooks, and the creation of scene elements such as lights, sounds, video
 * players, dissolvers, laser dimensions and cut planes. Each drag-start handler follows the same
 * path: it dims the XYZ ruler lines, raises the grabbed axis, sets up snapping, calls DragStart,
 * starts the drag on each object in Objetos and records undo entries through AddUndo and
 * AñadirUndoDragStart. The render hooks share state across frames: OnRenderObject runs the light
 * shadow budget, draws the active wireframe and the alignment angle, and launches a screenshot
 * coroutine once CapturarPantalla has set grab. Creation methods build a DrawPoligonPTW_Controller
 * with an AssetMesh, call Init before any type-specific setup, and then place the new object in
 * front of the camera. Laser dimensions need a fixed order: CrearCotaLaser, then any number of
 * UpdateCotaLaser calls, then FinCotaLaser.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using Aura2API;
using cakeslice;
using GPUInstancer;
using I2.Loc;
using PorralCore;
using ProBuilder2.Common;
using ProBuilder2.MeshOperations;
using cakeslice;
using RTEditor_V12;
using RayFire;
using TMPro;
using UIWidgets;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using UnityEngine.Rendering;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.SpatialTracking;
using VacuumShaders.TextureAdjustments;
using UnityEngine.Video;
using Random = UnityEngine.Random;

public partial class CintaMain_MeshEditor : MonoBehaviour
{
    // This method is called when the first gizmo started its drag operation.
    void Gizmo_Rotation_GizmoDragStart(Gizmo gizmo)
    {
        // Near-vertex selection is turned off and the editor is flagged as moving a handle before
        // any per-object work is done.
        SelectNearVertexEnabled(false);
        RuntimeEditor.MoviendoHandle = true;
        // Store the gizmo's local axes.
        RuntimeEditor.gizmoLocalAxes = GetGizmoLocalAxes(gizmo.transformPTW);

        // All three ruler lines first drop to AlphaRulerDeselect while keeping their RGB. The
        // switch below then raises only the grabbed axis to AlphaRulerSelect, so at most one line
        // stands out.
        RuntimeEditor.XZGrid.LineColorX = new Color(RuntimeEditor.XZGrid.LineColorX.r, RuntimeEditor.XZGrid.LineColorX.g, RuntimeEditor.XZGrid.LineColorX.b, AlphaRulerDeselect);
        RuntimeEditor.XZGrid.LineColorY = new Color(RuntimeEditor.XZGrid.LineColorY.r, RuntimeEditor.XZGrid.LineColorY.g, RuntimeEditor.XZGrid.LineColorY.b, AlphaRulerDeselect);
        RuntimeEditor.XZGrid.LineColorZ = new Color(RuntimeEditor.XZGrid.LineColorZ.r, RuntimeEditor.XZGrid.LineColorZ.g, RuntimeEditor.XZGrid.LineColorZ.b, AlphaRulerDeselect);
        // The cast expects a RotationGizmo_V12, and any other gizmo type throws
        // InvalidCastException. Rotation snaps in fixed 45-degree steps, and snapping is on only
        // while the SnapMode toggle is on.
        RotationGizmo_V12 rotationGizmo = (RotationGizmo_V12)gizmo;
        rotationGizmo.SnapSettings.StepValueInDegrees = 45;
        rotationGizmo.SnappingEnabled = SnapMode.isOn;
        RotandoObjetos = true;
        EnabledCotasGizmo_Click();

        switch (rotationGizmo._selectedAxis)
        {
            case GizmoAxis.X:
                RuntimeEditor.XZGrid.LineColorX = new Color(RuntimeEditor.XZGrid.LineColorX.r, RuntimeEditor.XZGrid.LineColorX.g, RuntimeEditor.XZGrid.LineColorX.b, AlphaRulerSelect);
                break;
            case GizmoAxis.Y:
                RuntimeEditor.XZGrid.LineColorY = new Color(RuntimeEditor.XZGrid.LineColorY.r, RuntimeEditor.XZGrid.LineColorY.g, RuntimeEditor.XZGrid.LineColorY.b, AlphaRulerSelect);
                break;
            case GizmoAxis.Z:
                RuntimeEditor.XZGrid.LineColorZ = new Color(RuntimeEditor.XZGrid.LineColorZ.r, RuntimeEditor.XZGrid.LineColorZ.g, RuntimeEditor.XZGrid.LineColorZ.b, AlphaRulerSelect);
                break;
        }

        // Drageando is set by DragStart before any object starts rotating. A selected object that
        // cannot rotate is masked on the gizmo, checked first so it is not masked twice, and a
        // warning is logged for each such object on every drag start.
        int Count = Objetos.Count;
        DragStart();
        for (int i = 0; i < Count; i++)
        {
            if (Objetos[i].Seleccionado)
            {
                if (Objetos[i].SepuedeRotar)
                {
                    Objetos[i].DragRotationStart();
                }
                else
                {
                    if (!gizmo.IsGameObjectMasked(Objetos[i].Objeto))
                        gizmo.MaskObject(Objetos[i].Objeto);
                    AddLog("No se puede rotar este objeto", TipodeLog.Warning);
                }
            }
        }

        // In object mode, or while drawing a primitive, each selected object gets a full-mesh undo
        // entry before its vertices are placed relative to the gizmo position. This makes undo
        // restore the mesh as it was before the drag.
        if (ModoSeleccionActiva == HelperCache.TipoModoSeleccion.Object || TipoEdicionActiva == TipodeEdicion.DrawPrimitiva)
        {
            Count = Objetos.Count;
            for (int i = 0; i < Count; i++)
            {
                if (Objetos[i].Seleccionado)
                {
                    AddUndo(Objetos[i], false, TipoUndoMesh.Completo);
                    (Objetos[i]).ColocarVerticesEnVerticesPivot(gizmo.PositionGizmo);
                }
            }
        }

        // Count here is Objetos.Count from the last loop that ran. It caps the loops over Objetos
        // inside AñadirUndoDragStart.
        AñadirUndoDragStart(Count, gizmo);
        int CountND;
        {
            // Entries of helperPTW.KeysNaranjasSeleccionadas start their rotation only after undo
            // has been recorded for the objects.
            CountND = helperPTW.KeysNaranjasSeleccionadas.Count;
            for (int i = 0; i < CountND; i++)
            {
                helperPTW.KeysNaranjasSeleccionadas[i].DragRotationStart();
            }
        }
    }

    /// <summary>
    /// All three drag-start handlers share this method. Drageando stays true until DragEnd clears
    /// it and refreshes helperPTW. The handlers also call EnabledCotasGizmo_Click just before this,
    /// so it runs twice per drag start.
    /// </summary>
    void DragStart()
    {
        EnabledCotasGizmo_Click();
        Drageando = true;
    }

    void DragEnd()
    {
        Drageando = false;
        helperPTW.Refresh();

    }

    /// <summary>
    /// Returns the transform's world axes in X, Y, Z order. The array is new on each call and holds
    /// Vector3 values, so it is a snapshot that later gizmo rotation does not change.
    /// </summary>
    protected Vector3[] GetGizmoLocalAxes(Transform transform)
    {
        return new Vector3[]
        {
            transform.right,
            transform.up,
            transform.forward
        };
    }

    /// <summary>
    /// Only logs the chosen index. SnapFloat is not changed here.
    /// </summary>
    public void SnapFloatComboBox_Select(int Index)
    {
        DebugPTW.Log(Index);
    }

    private void Gizmo_Translation_DragStart(Gizmo gizmo)
    {
        // While the pointer is over the new UI the handler returns at once, so no handle flag,
        // ruler change, per-object drag start or undo happens.
        if (helperPTW.NewUIPointerOver)
        {
            return;
        }
       

        SelectNearVertexEnabled(false);

        // Sphere A and InicioDrag take the ActiveGizmo position, not that of the gizmo parameter.
        // OnRenderObject draws the angle disc only when spheres A, B and C are all active.
        ArcReactor.gameObject.SetActive(true);
        PortaAngulos.Show(false);
        AlingObjectASphera.transform.position = ActiveGizmo.transformPTW.position;
        InicioDrag = ActiveGizmo.transformPTW.position;
        AlingObjectASpheraSetActive(true);

        // The translation path sets the same handle flag as rotation and scale, and then makes the
        // XZ grid visible.
        RuntimeEditor.MoviendoHandle = true;

        // Store the gizmo's local axes.
        RuntimeEditor.gizmoLocalAxes = GetGizmoLocalAxes(gizmo.transformPTW);

        //Para alinear bien el cuadrado de colores debemos entrar en este modo
        RuntimeEditor.XZGrid.IsVisible = true;


        //Opacidad de las lineas de regla XYZ
        RuntimeEditor.XZGrid.LineColorX = new Color(RuntimeEditor.XZGrid.LineColorX.r, RuntimeEditor.XZGrid.LineColorX.g, RuntimeEditor.XZGrid.LineColorX.b, AlphaRulerDeselect);
        RuntimeEditor.XZGrid.LineColorY = new Color(RuntimeEditor.XZGrid.LineColorY.r, RuntimeEditor.XZGrid.LineColorY.g, RuntimeEditor.XZGrid.LineColorY.b, AlphaRulerDeselect);
        RuntimeEditor.XZGrid.LineColorZ = new Color(RuntimeEditor.XZGrid.LineColorZ.r, RuntimeEditor.XZGrid.LineColorZ.g, RuntimeEditor.XZGrid.LineColorZ.b, AlphaRulerDeselect);




        // The gizmo's position limits come from the editor's ValoresMaximosTransformGizmo and
        // ValoresMínimosTransformGizmo. The snap step is SnapFloat world units, and it applies
        // only while SnapMode is on.
        TranslationGizmo_V12 translationGizmo = (TranslationGizmo_V12)gizmo;
        translationGizmo.ValoresMaximos = ValoresMaximosTransformGizmo;
        translationGizmo.ValoresMinimos = ValoresMínimosTransformGizmo;
        translationGizmo.SnapSettings.StepValueInWorldUnits = SnapFloat;
        translationGizmo.SnappingEnabled = SnapMode.isOn;


        EnabledCotasGizmo_Click();

        //Actualiza la regla XZ con el valor del snap
        RuntimeEditor.XZGrid.SnapValue = translationGizmo.SnapSettings.StepValueInWorldUnits;

        //Opacidad de la regla XYZ seleccionada desde el Gizmo
        switch (translationGizmo._selectedAxis)
        {
            case GizmoAxis.X:
                RuntimeEditor.XZGrid.LineColorX = new Color(RuntimeEditor.XZGrid.LineColorX.r, RuntimeEditor.XZGrid.LineColorX.g, RuntimeEditor.XZGrid.LineColorX.b, AlphaRulerSelect);
                break;
            case GizmoAxis.Y:
                RuntimeEditor.XZGrid.LineColorY = new Color(RuntimeEditor.XZGrid.LineColorY.r, RuntimeEditor.XZGrid.LineColorY.g, RuntimeEditor.XZGrid.LineColorY.b, AlphaRulerSelect);
                break;
            case GizmoAxis.Z:
                RuntimeEditor.XZGrid.LineColorZ = new Color(RuntimeEditor.XZGrid.LineColorZ.r, RuntimeEditor.XZGrid.LineColorZ.g, RuntimeEditor.XZGrid.LineColorZ.b, AlphaRulerSelect);
                break;
        }

        // Unlike rotation and scale, DragStart runs after the ruler setup and before the
        // per-object loop.
        DragStart();

        int Count = Objetos.Count;
        for (int i = 0; i < Count; i++)
        {
            // In object mode only selected objects get DragStart. In every other mode, every
            // object in Objetos gets DragTranslationStart regardless of its Seleccionado flag.
            if (ModoSeleccionActiva == HelperCache.TipoModoSeleccion.Object)
            {
                if (Objetos[i].Seleccionado)
                    Objetos[i].DragStart();
            }
            else
            {
                {
                    Objetos[i].DragTranslationStart();
                }
            }
        }

        // The ruler is centred on the gizmo position at drag start. TranlationDragStartPosition is
        // stored last, after the undo entries are made.
        RuntimeEditor.XZGrid.CenterRegla = ActiveGizmo.transformPTW.position;
        //Undo
        AñadirUndoDragStart(Count, gizmo);
        TranlationDragStartPosition = ActiveGizmoPosition;
    }

   

    /// <summary>
    /// The count argument limits the loops over Objetos, so callers must pass no more than
    /// Objetos.Count. In the vertex, edge and face modes an object gets a full undo entry only when
    /// its selection list for that mode is not empty. The polygon mode records nothing.
    /// </summary>
    void AñadirUndoDragStart(int count, Gizmo gizmo)
    {
        switch (ModoSeleccionActiva)
        {
            case HelperCache.TipoModoSeleccion.poligonos:
                break;
            case HelperCache.TipoModoSeleccion.Verices:
                for (int i = 0; i < count; i++)
                    if (Objetos[i].VerticesSeleccionados.Count != 0)
                        AddUndo(Objetos[i], false, TipoUndoMesh.Completo);
                break;
            case HelperCache.TipoModoSeleccion.Edges:
                for (int i = 0; i < count; i++)
                    if (Objetos[i].EdgesSeleccionados.Count != 0)
                        AddUndo(Objetos[i], false, TipoUndoMesh.Completo);
                break;
            case HelperCache.TipoModoSeleccion.Faces:
                // In face mode, when RuntimeEditorMoviendoHandle is false, a coroutine reselects
                // faces from VerticesSeleccionados and no undo is recorded. This flag is a
                // separate member from RuntimeEditor.MoviendoHandle, which the handlers set to
                // true.
                if (!RuntimeEditorMoviendoHandle)
                {
                    StartCoroutine(SelectFacesFromVertex(VerticesSeleccionados, true, SelectFacesBySurfaceVertex));
                    break;
                }
                for (int i = 0; i < count; i++)
                    if (Objetos[i].CarasSeleccionadas.Count != 0)
                        AddUndo(Objetos[i], false, TipoUndoMesh.Completo);
                break;
            case HelperCache.TipoModoSeleccion.Object:
                // Object mode ignores count and rescans all of Objetos. When MoveObjectPivot is
                // off, each selected object whose AncestroSeleccionado is false gets an undo entry
                // and its vertices placed at the gizmo position. When MoveObjectPivot is on,
                // nothing is recorded.
                if (!PanelTipoSelector.MoveObjectPivot.isOn)
                {
                    count = Objetos.Count;
                    for (int i = 0; i < count; i++)
                    {
                        if (Objetos[i].Seleccionado && Objetos[i].AncestroSeleccionado == false)
                        {
                            AddUndo(Objetos[i], false, TipoUndoMesh.Completo);
                            (Objetos[i]).ColocarVerticesEnVerticesPivot(gizmo.PositionGizmo);
                        }
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Follows the same steps as the rotation handler, but with scale snapping and scale drag
    /// calls.
    /// </summary>
    private void Gizmo_Scale_GizmoDragStart(Gizmo gizmo)
    {
        SelectNearVertexEnabled(false);

        RuntimeEditor.MoviendoHandle = true;

        // Store the gizmo's local axes.
        RuntimeEditor.gizmoLocalAxes = GetGizmoLocalAxes(gizmo.transformPTW);

        //Opacidad de las lineas de regla XYZ
        RuntimeEditor.XZGrid.LineColorX = new Color(RuntimeEditor.XZGrid.LineColorX.r, RuntimeEditor.XZGrid.LineColorX.g, RuntimeEditor.XZGrid.LineColorX.b, AlphaRulerDeselect);
        RuntimeEditor.XZGrid.LineColorY = new Color(RuntimeEditor.XZGrid.LineColorY.r, RuntimeEditor.XZGrid.LineColorY.g, RuntimeEditor.XZGrid.LineColorY.b, AlphaRulerDeselect);
        RuntimeEditor.XZGrid.LineColorZ = new Color(RuntimeEditor.XZGrid.LineColorZ.r, RuntimeEditor.XZGrid.LineColorZ.g, RuntimeEditor.XZGrid.LineColorZ.b, AlphaRulerDeselect);

        //Cálculos snap de escalado
        ScaleGizmo_V12 sinningGizmo = (ScaleGizmo_V12)gizmo;
        // With snapping off the step becomes 0.001 world units instead of SnapFloat, and the XZ
        // grid also receives that value as its SnapValue.
        sinningGizmo.SnapSettings.StepValueInWorldUnits = SnapMode.isOn ? SnapFloat : 0.001f;
        sinningGizmo.SnappingEnabled = SnapMode.isOn;
        EnabledCotasGizmo_Click();

        //Actualiza la regla XZ con el valor del snap
        RuntimeEditor.XZGrid.SnapValue = sinningGizmo.SnapSettings.StepValueInWorldUnits;


        //Opacidad de la regla XYZ seleccionada desde el Gizmo
        switch (sinningGizmo._selectedAxis)
        {
            case GizmoAxis.X:
                RuntimeEditor.XZGrid.LineColorX = new Color(RuntimeEditor.XZGrid.LineColorX.r, RuntimeEditor.XZGrid.LineColorX.g, RuntimeEditor.XZGrid.LineColorX.b, AlphaRulerSelect);
                break;
            case GizmoAxis.Y:
                RuntimeEditor.XZGrid.LineColorY = new Color(RuntimeEditor.XZGrid.LineColorY.r, RuntimeEditor.XZGrid.LineColorY.g, RuntimeEditor.XZGrid.LineColorY.b, AlphaRulerSelect);
                break;
            case GizmoAxis.Z:
                RuntimeEditor.XZGrid.LineColorZ = new Color(RuntimeEditor.XZGrid.LineColorZ.r, RuntimeEditor.XZGrid.LineColorZ.g, RuntimeEditor.XZGrid.LineColorZ.b, AlphaRulerSelect);
                break;
        }

        DragStart();

        // Unlike rotation, an object that cannot scale still gets DragScale_Start before it is
        // masked and the warning is logged.
        int Count = Objetos.Count;
        for (int i = 0; i < Count; i++)
        {
            if (Objetos[i].Seleccionado)
            {
                if (Objetos[i].SepuedeEscalar)
                {
                    Objetos[i].DragScale_Start();
                }
                else
                {
                    Objetos[i].DragScale_Start();
                    if (!gizmo.IsGameObjectMasked(Objetos[i].Objeto))
                        gizmo.MaskObject(Objetos[i].Objeto);

                    AddLog("No se puede Escalar este objeto", TipodeLog.Warning);
                }
            }
        }

        if (ModoSeleccionActiva == HelperCache.TipoModoSeleccion.Object || TipoEdicionActiva == TipodeEdicion.DrawPrimitiva)
        {
            Count = Objetos.Count;
            for (int i = 0; i < Count; i++)
            {
                if (Objetos[i].Seleccionado)
                {
                    AddUndo(Objetos[i], false, TipoUndoMesh.Completo);
                    (Objetos[i]).ColocarVerticesEnVerticesPivot(gizmo.PositionGizmo);
                }
            }
        }

        //Undo
        AñadirUndoDragStart(Count, gizmo);
    }

    /// <summary>
    /// Scale and rotation undo events both end in UndoGizmo with the same arguments.
    /// </summary>
    private void Gizmo_Scale_GizmoUndoEvent(Transform Transform, List<GameObject> ObjetosControlados)
    {
        UndoGizmo(Transform, ObjetosControlados);
    }

    private void Gizmo_Rotation_GizmoUndoEvent(Transform Transform, List<GameObject> ObjetosControlados)
    {
        UndoGizmo(Transform, ObjetosControlados);
    }

    /// <summary>
    /// Each controlled GameObject's VerticeGizmoPTW pushes its transform back into the vertex data
    /// of DrawPoligonPTW_Activo. For an extruded polygon, the mesh is rebuilt once after all
    /// vertices are updated, not once per vertex. A null list does nothing.
    /// </summary>
    private void UndoGizmo(Transform Transform, List<GameObject> ObjetosControlados)
    {

        if (ObjetosControlados != null)
        {
            for ( int i = 0; i < ObjetosControlados.Count; i++)
            {
                VerticeGizmoPTW VG =  ObjetosControlados[i].GetComponent<VerticeGizmoPTW>();
                DrawPoligonPTW_Activo.UpdateVerticeFromTransformada(VG);

            }
            if (DrawPoligonPTW_Activo.AssetMesh.PoligonoExtrude)
            {
                 DrawPoligonPTW_Activo.RefreshMayaFromData();
            }
        }

    }

    //This method should be called after all cameras finishing rendering to the screen buffer or to a texture.
    public void OnPostRender()
    {
        // Nothing happens without Camaratransform. CambioCamara is true when the position or Euler
        // angles differ from the values saved last frame. The saved values are updated after the
        // comparison, even when there is no active polygon.
        if (Camaratransform != null)
        {
            if (DrawPoligonPTW_Activo)
            {
                // Exact Vector3 inequality is used, so any tiny camera movement counts as a
                // change.
                bool CambioCamara = PosicionCamara0 != Camaratransform.position || RotacionCamara0 != Camaratransform.eulerAngles;
                DrawPoligonPTW_Activo.OnRenderObjectPTW(CambioCamara);
            }

            PosicionCamara0 = Camaratransform.position;
            RotacionCamara0 = Camaratransform.eulerAngles;

            //Renderizar las cotas
            CotasVerticesPTWController.OnRenderObjectPTW();

            //renderiza el formulario
            FormularioPropiedadesController.OnPostRenderPTW();
        }
    }

    /// <summary>
    /// Walks Luces from the end and turns off shadows on the first light that has them, then stops,
    /// so it turns off at most one light per call. After UpdateLuces has sorted by sqrLen in
    /// ascending order, the end of the list holds the farthest lights.
    /// </summary>
    void ApagarLuzPorAtrasINT()
    {
        for (int i = Luces.Count - 1; i >= 0; i--)
        {
            if (Luces[i].Sombras)
            {
                Luces[i].Sombras = false;
                return;
            }
        }
    }

    /// <summary>
    /// Does nothing when the rendering camera has not moved since the last run. Pos0 is updated
    /// before the lights are processed, so lights skipped by the per-frame limit are visited again
    /// only after the camera moves again.
    /// </summary>
    public void UpdateLuces()
    {
        int Count = Luces.Count;

        int LucesProcesadas = 0;

        Vector3 NuevaPositionCamara = Camera.current.transform.position;
        if (Vector3Extensions.EsExatamenteIgual(NuevaPositionCamara, Pos0, true))
            return;

        Pos0 = NuevaPositionCamara;

        bool NecesitaActualizar = false;

        //Actualiza la distancia a la cámara para cada luz
        int LucesConSombras = 0;
        // Each light refreshes its squared distance to the camera, and the lights that currently
        // cast shadows are counted.
        for (int i = 0; i < Count; i++)
        {
            Luces[i].ProcesarDistanciaSQR(NuevaPositionCamara);
            LucesConSombras += Luces[i].Sombras ? 1 : 0;
        }

        // Ascending order lets the nearest lights claim the shadow budget first.
        Luces = Luces.OrderBy(o => o.sqrLen).ToList();

        float DistanciaMaximaSQR = DistanciaMaximaSombraLucesSQR;
        for (int i = 0; i < Count; i++)
        {
            NecesitaActualizar = false;
            // UpdateShadow receives the squared distance limit and whether the budget allows
            // another shadow, meaning fewer than LucesMaximasconSombras shadowed lights. When it
            // reports work, the shadow count follows the light's new Sombras state.
            if (Luces[i].UpdateShadow(DistanciaMaximaSQR, LucesConSombras < LucesMaximasconSombras, out NecesitaActualizar))
            {
                LucesProcesadas++;

                if (Luces[i].Sombras)
                {
                    LucesConSombras++;
                }
                else
                {
                    LucesConSombras--;
                }
            }

            // The loop breaks once the processed count exceeds the limit. With a limit of 2, it
            // stops after the third processed light.
            if (LucesProcesadas > LucesProcesadasMaximasPorFotograma)
                break;

            if (NecesitaActualizar)
            {
                // When a light reports that it needs an update, the farthest shadowed light loses
                // its shadows. That action counts as processed and lowers the shadow count.
                ApagarLuzPorAtrasINT();
                LucesProcesadas++;
                LucesConSombras--;
            }
        }
    }

    /// <summary>
    /// Closes the autosave capture in Guardando and PanelTipoSelector first. Only then does the
    /// application quit, if AplicationQuit was set.
    /// </summary>
    internal void FinCapturarPantallaAutoSave_MSG()
    {
        Guardando.FinCapturarPantallaAutoSave();
        PanelTipoSelector.FinAutoSave();

        if (AplicationQuit)
        {
            Application.Quit();
        }
    }

    /// <summary>
    /// Only arms a capture: grab is set and the targets are stored, and the next main-camera
    /// OnRenderObject starts the coroutine. The listed objects are deactivated now so they are
    /// missing from the screenshot.
    /// </summary>
    internal void CapturarPantalla(RawImage iconoPresentacion, GameObject AvisarACapturaPantallaOK, string MensajeCapturaPantallaOK, GameObject[] ObjetoActivarCapturaOK)
    {
        grab = true;
        this.AvisarACapturaPantallaOK = AvisarACapturaPantallaOK;
        this.MensajeCapturaPantallaOK = MensajeCapturaPantallaOK;
        this.ObjetoActivarCapturaOK = ObjetoActivarCapturaOK;
        iconoPresentacionCapturaPantalla = iconoPresentacion;

        if (ObjetoActivarCapturaOK != null)
        {
            int Count = ObjetoActivarCapturaOK.Length;
            for (int i = 0; i < Count; i++)
            {
                ObjetoActivarCapturaOK[i].SetActive(false);
            }
        }
    }

    IEnumerator CapturarPantalla()
    {
        if (grab)
        {
            // grab is cleared first so that later renders do not start a second capture for the
            // same request.
            grab = false;
            string tempFilePath = HelperCache.CrearPathFichero(helperPTW.CacheFolder, "screenshotBuffer.png");
            if (System.IO.File.Exists(tempFilePath))
            {
                // Deleting the old buffer keeps the wait loop from reading a stale image from an
                // earlier capture.
                System.IO.File.Delete(tempFilePath);
            }

            ScreenCapture.CaptureScreenshot(tempFilePath);

            // LoadImage replaces the 1x1 size with the PNG's own size.
            Texture2D Text = new Texture2D(1, 1);
            byte[] raw = null;

            // Espera a que el archivo temporal esté escrito y disponible para lectura.
            while (raw == null)
            {
                // Polls every 0.25 seconds with no limit on attempts until the file exists and can
                // be read.
                yield return new WaitForSeconds(0.25f);

                // Comprueba si el archivo temporal existe y está disponible para lectura.
                if (File.Exists(tempFilePath))
                {
                    raw = File.ReadAllBytes(tempFilePath);
                }
            }

            // Carga la imagen en el objeto Texture2D y la muestra.
            Text.LoadImage(raw);
            iconoPresentacionCapturaPantalla.texture = Text;
            // The listed objects are reactivated, and the message is sent, only when a receiver
            // was given. SendMessage calls the method named MensajeCapturaPantallaOK on that
            // GameObject's components.
            if ( AvisarACapturaPantallaOK != null)
            {
                if (ObjetoActivarCapturaOK != null)
                {
                    int Count = ObjetoActivarCapturaOK.Length;
                    for (int i = 0; i < Count; i++)
                    {
                        ObjetoActivarCapturaOK[i].SetActive(true);
                    }
                }

                AvisarACapturaPantallaOK.SendMessage(MensajeCapturaPantallaOK);
            }
        }
    }

    private void OnRenderObject()
    {
        // Only the main camera's render pass runs this hook, so the work is not repeated for other
        // cameras.
        if (Camera.current != UnityEngine.Camera.main)
            return;

        UpdateLuces();

        // UpdateLuces runs even during explosions. The wireframe, capture, angle, alignment line
        // and ArcReactor.Hide are skipped while ExplosionesSystemController is playing.
        if (ExplosionesSystemController.IsPlaying)
            return;


        DrawWireFrameAndVertex_Activos.RenderObjects();


        if (grab)
        {
            this.StartCoroutine(CapturarPantalla());
        }

        //Hay que calcular el angulo ángulo
        if (AlingObjectASphera.activeInHierarchy && AlingObjectBSphera.activeInHierarchy && AlingObjectCSphera.activeInHierarchy)
        {
            // B and C are flattened to A's height, so the angle is measured in the horizontal
            // plane. The disc radius is the longer of the two legs from A.
            Vector3 PV1 = AlingObjectASphera.transform.position;
            Vector3 PV2 = new Vector3(AlingObjectBSphera.transform.position.x, PV1.y, AlingObjectBSphera.transform.position.z);
            Vector3 PV3 = new Vector3(AlingObjectCSphera.transform.position.x, PV1.y, AlingObjectCSphera.transform.position.z);

            float Len = Vector3.Distance(PV1, PV2);
            float Len0 = Vector3.Distance(PV1, PV3);

            //Crear temporalmente el poligono a partir de vertices
            PTWGizmosAlingbyVertex.Draw3DFilledDisc(PV1, PV2, PV3, new Color(1, 0, 0, .5f), new Color(0, 0, 0, 1), Len > Len0 ? Len : Len0, false, out SentidoAngulos);

            float Len1 = Vector3.Distance(PV2, PV3);

            // Law of cosines for the angle at PV1: cos A = (Len1² − Len0² − Len²) / (−2·Len0·Len).
            // For Len = 3, Len0 = 4, Len1 = 5 this gives (25 − 16 − 9) / −24 = 0, so 90º. Equal
            // points give a zero length and a division by zero; the angle is then taken as 0.
            double cosA = ((Len1 * Len1) - (Len0 * Len0) - (Len * Len)) / (-2 * Len0 * Len);
            if (double.IsNaN(cosA)) cosA = 1.0;
            // Clamping to [-1, 1] keeps Acos defined when rounding pushes cosA slightly out of
            // range. Radians become degrees, and the label rounds to whole degrees, so 89.6 shows
            // as "90º".
            AnguloOut = ((float)(System.Math.Acos(System.Math.Max(-1.0, System.Math.Min(1.0, cosA))) * (180 / Mathf.PI)));

            PortaAngulos.GradosAngulo.text = AnguloOut.ToString("0") + "º";
        }

        // The alignment line from A to B is drawn only while either align toggle is on and sphere
        // B is active.
        if (PanelTipoSelector.AlingVertexByVertex.isOn || PanelTipoSelector.AlingObjectByVertex.isOn)
        {
            if (AlingObjectBSphera.activeInHierarchy)
            {
                PTWGizmosAlingbyVertex.lineMaterial = MaterialLineaAlingByVertex;
                PTWGizmosAlingbyVertex.color = new Color(1f, 0, .5f, 1f);

                var Pos = PanelTipoSelector.VerticeSeleccionadoPosicion;
                {
                    IMDraw.Line3D(AlingObjectASphera.transform.position, AlingObjectBSphera.transform.position, new Color(1f, 0, .5f, 1.5f), 0);
                    // The second line's colour cycles every 100 frames: red rises from 0 to 0.99
                    // while green falls. At frame 250, frameCount % 100 = 50, which gives (0.5,
                    // 0.5, 0).
                    PTWGizmosAlingbyVertex.DrawLine(AlingObjectASphera.transform.position, AlingObjectBSphera.transform.position, new Color((Time.frameCount % 100) * 0.01f, 1 - (Time.frameCount % 100) * 0.01f, 0, 2f), 1);
                }
            }
        }

        // Reached on every main-camera render unless an explosion returned early.
        ArcReactor.Hide();
    }

    public void CrearSoundElement_Click()
    {
        // The created controller is discarded here. The INT variant also sets CreandoLuz and
        // switches to object mode before creating it.
        CrearSoundElement_ClickINT();
    }

    public DrawPoligonPTW_Controller CrearSoundElement_ClickINT()
    {
        CreandoLuz = true;
        ModoSeleccionActiva = HelperCache.TipoModoSeleccion.Object;

        return CrearSonidoPisicionalElement();
    }

    internal GameObject CrearSoundElement1()
    {
        // A bare instance of the AudioElement prefab, activated. Unlike
        // CrearSonidoPisicionalElement, it is not added to Escena or Objetos.
        GameObject Nuevo = Instantiate(AudioElement);
        Nuevo.SetActive(true);

        return Nuevo;
    }

    public DrawPoligonPTW_Controller CrearSonidoPisicionalElement()
    {
        // The shared template is instantiated under RootObject, and the controller is searched for
        // among inactive children too. The AssetMesh gets an empty PoligonDataPTW before Init,
        // which must run before the type-specific setup and colliders.
        var GO = ObjectPTW.Instantiate((poligonoVerticesGameobjectITEM).gameObject, RootObject.transform);
        DrawPoligonPTW_Controller puntosPoligono = GO.GetComponentInChildren<DrawPoligonPTW_Controller>(true);
        AssetMesh AM = new AssetMesh(new ObjetoFicheroMeshPTW(TipoGameObject.SoundElement));
        AM.PoligonDataPTW = new PoligonDataPTW();
        puntosPoligono.Init(this, AM);
        AM.Nombre = "New Sound Element";
        puntosPoligono.CrearSonidoPosicionalElement();
        puntosPoligono.InitColliders();
        Escena.AddAsset(AM);

        // Layers are refreshed only when the controller was newly added to Objetos.
        if (Objetos.AddIfnoExist(puntosPoligono))
        {
            RefreshLayers();
        }

        // After placement the element turns to face the camera and becomes the active polygon.
        ColocarEnfrenteCamaraConRayCast(puntosPoligono, 20f);
        puntosPoligono.Objeto.transform.LookAt(Camara.transform.position);

        DrawPoligonPTW_Activo = puntosPoligono;

        return DrawPoligonPTW_Activo;
    }

    public void CrearTexto_Word_click()
    {

    }

    public void CrearYoutube_Click()
    {
        CreandoLuz = true;
        ModoSeleccionActiva = HelperCache.TipoModoSeleccion.Object;
        CrearYoutube(false);
    }

    public void CrearYoutube360_Click()
    {
        CreandoLuz = true;
        ModoSeleccionActiva = HelperCache.TipoModoSeleccion.Object;
        CrearYoutube(true);
    }

    public DrawPoligonPTW_Controller CrearYoutube(bool is360)
    {
        var GO = ObjectPTW.Instantiate((poligonoVerticesGameobjectITEM).gameObject, RootObject.transform);
        DrawPoligonPTW_Controller puntosPoligono = GO.GetComponentInChildren<DrawPoligonPTW_Controller>(true);

        // Uses the same pipeline as the sound element. is360 picks the object type and the player
        // variant.
        AssetMesh AM = new AssetMesh(new ObjetoFicheroMeshPTW(is360? TipoGameObject.VideoPlayer360: TipoGameObject.VideoPlayer));
        AM.PoligonDataPTW = new PoligonDataPTW();

        puntosPoligono.Init(this, AM);

        AM.Nombre = "New VideoPlayer";

        puntosPoligono.CrearVideoPlayer(is360);
        puntosPoligono.InitColliders();

        Escena.AddAsset(AM);

        if (Objetos.AddIfnoExist(puntosPoligono))
        {
            RefreshLayers();
        }

        ColocarEnfrenteCamaraConRayCast(puntosPoligono, 20f);
        // The 360 player is not turned toward the camera.
        if (!is360)
        {
                puntosPoligono.Objeto.transform.LookAt(Camara.transform.position);
        }

        DrawPoligonPTW_Activo = puntosPoligono;

        return DrawPoligonPTW_Activo;
    }

    public void CrearLuz_Click()
    {
        CreandoLuz = true;
        ModoSeleccionActiva = HelperCache.TipoModoSeleccion.Object;
        DrawPoligonPTW_Controller L = CrearLuz(null);

        RefreshLayers();

        L.OnMouseClick();
    }

    public DrawPoligonPTW_Controller CrearLuz(DrawPoligonPTW_Controller Objeto)
    {
        // The given Objeto is passed through to CrearobjetoVacio. The name numbers from
        // Luces.Count in three digits, so 7 lights give "Light 007".
        LuzActiva = DrawPoligonPTW_Controller.CrearobjetoVacio(ObjetoVacio.transform.position, TipodeMayaMeshMaker.Luz, TipoGameObject.Luz, Objeto, Vector3.one, false);
        LuzActiva.AssetMesh.Nombre = "Light " + Luces.Count.ToString("000");

        // A Light component is added only when no existing object was given.
        if (Objeto.IsNull())
        {
            LuzActiva.Objeto.AddComponent<Light>();
        }

        LuzActiva.AssetMesh.EsLUZ = true;
        LuzActiva.Init(this, LuzActiva.AssetMesh);
        LuzActiva.CollidersEnabled(true);

        //colocar delante de camara        
        ColocarEnfrenteCamaraConRayCast(LuzActiva, 10f);

        // Placement happens 10 units out, and then the pivot is moved to the bottom alignment.
        LuzActiva.SetPivotToCenterofMass(AlingType.button);

        return LuzActiva;
    }

    public void CrearDisolver_Click()
    {
        // Sets CrearndoCotaLaser and object mode, then selects the new dissolver through
        // OnMouseClick after the layers are refreshed.
        CrearndoCotaLaser = true;
        ModoSeleccionActiva = HelperCache.TipoModoSeleccion.Object;
        DrawPoligonPTW_Controller C = CrearDisolver();

        RefreshLayers();

        C.OnMouseClick();
    }

    

    public DrawPoligonPTW_Controller CrearDisolver()
    {
        DrawPoligonPTW_Controller PT = DrawPoligonPTW_Controller.CrearobjetoVacio(ObjetoVacio.transform.position, TipodeMayaMeshMaker.DisolverUnico, TipoGameObject.DisolverUnico, null, Vector3.one, false);
        // The name numbers from LaserCotas.Count, so with 3 laser dimensions the result is
        // "Disolver 003".
        PT.AssetMesh.Nombre = "Disolver " + LaserCotas.Count.ToString("000");
        PT.AssetMesh.EsDisolverUnico = true;

        // An existing DisolverUnicoController, even on an inactive child, is reused. Otherwise one
        // is added to the root. It is enabled only after Init, and then all single dissolvers are
        // updated.
        DisolverUnicoController disolvercontroller = PT.Objeto.GetComponentInChildren<DisolverUnicoController>(true);
        if (disolvercontroller == null)
        {
            disolvercontroller = PT.Objeto.AddComponent<DisolverUnicoController>();
        }

        PT.Init(this, PT.AssetMesh);
        disolvercontroller.enabled = true;
        MaterialesyShaders.DisolversController.UpdateDisolversUnicos();


        PT.SetPivotToCenterofMass(AlingType.button);


        {
            // When a face is known, the object turns toward ObjetoVacio plus the face normal.
            // Colliders are disabled before placement, and the pivot is set again afterwards.
            if(Face.Isnull == false)
                PT.Objeto.transform.LookAt(ObjetoVacio.transform.position + Face.Normal);

            PT.CollidersEnabled(false);
            ColocarEnfrenteCamaraConRayCast(PT, 10f);
        }

        PT.SetPivotToCenterofMass(AlingType.button);

        return PT;
    }

    public void CrearCotaLaser_Click()
    {
        CrearndoCotaLaser = true;
        // Switches to the CreandoCotaLaser selection mode. CrearCotaLaser clears CrearndoCotaLaser
        // again right away.
        ModoSeleccionActiva = HelperCache.TipoModoSeleccion.CreandoCotaLaser;
        CrearCotaLaser();

        RefreshLayers();
    }

    public DrawPoligonPTW_Controller CrearCotaLaser()
    {
        CrearndoCotaLaser = false;
        CotaLaserActiva = DrawPoligonPTW_Controller.CrearobjetoVacio(ObjetoVacio.transform.position, TipodeMayaMeshMaker.CotaLaser, TipoGameObject.CotaLaser, null, Vector3.one, false);
        CotaLaserActiva.AssetMesh.Nombre = "LaserDimensions " + LaserCotas.Count.ToString("000");
        CotaLaserActiva.AssetMesh.EsCotaLaser = true;

        // The laser controller is reused or added in the same way as the dissolver. Every call
        // adds it to LaserCotas, which raises the number used in the next name.
        LaserCotasController Laser = CotaLaserActiva.Objeto.GetComponentInChildren<LaserCotasController>(true);
        if (Laser == null)
        {
            Laser = CotaLaserActiva.Objeto.AddComponent<LaserCotasController>();
        }

        CotaLaserActiva.Init(this, CotaLaserActiva.AssetMesh);
        CotaLaserActiva.SetPivotToCenterofMass(AlingType.button);

            if (Face.Isnull == false)
                CotaLaserActiva.Objeto.transform.LookAt(ObjetoVacio.transform.position + Face.Normal);

            // Colliders stay off while the laser follows the cursor object, and FinCotaLaser
            // enables them again.
            CotaLaserActiva.CollidersEnabled(false);

        LaserCotas.Add(Laser);
        
        return CotaLaserActiva;
    }

    public void UpdateCotaLaser()
    {
        // Precondition: CotaLaserActiva must be set by CrearCotaLaser. After FinCotaLaser it is
        // null and this call would throw.
        CotaLaserActiva.Objeto.transform.position = ObjetoVacio.transform.position;
        if (Face.Isnull == false)
            CotaLaserActiva.Objeto.transform.LookAt(ObjetoVacio.transform.position + Face.Normal);
    }

    public void FinCotaLaser()
    {
        // Returns to object mode, then adds an enabled SphereCollider, recentres the pivot and
        // enables colliders. Afterwards it drops the active reference and hides ObjetoVacio.
        SetModo_Seleccion(HelperCache.TipoModoSeleccion.Object);

        CotaLaserActiva.Objeto.AddComponent<SphereCollider>().enabled = true;
        CotaLaserActiva.SetPivotToCenterofMass(AlingType.Center);            
        
        CotaLaserActiva.CollidersEnabled(true);
        CotaLaserActiva = null;

        ObjetoVacio.SetActive(false);
    }

    public void CrearPlanodeCorte_Click()
    {
        // A 5 x 0.01 x 5 primitive placed 5 units along the camera's forward direction. The name
        // numbers from PlanosdeCorte.Count.
        DrawPoligonPTW_Controller Puntos = DrawPoligonPTW_Controller.CrearPrimitivaVacia(new Vector3(5, 0.01f, 5), Camara.transform.position + (Camara.transform.forward * 5), true);
        Puntos.AssetMesh.Nombre = "CutPlane " + PlanosdeCorte.Count.ToString("000");
        Puntos.AssetMesh.EsplanodeCorte = true;

        PlanodeCorteController plano = Puntos.Objeto.AddComponent<PlanodeCorteController>();
        Puntos.SetPivotToCenterofMass(AlingType.button);
        // The plane registers itself in its Awake (AddPlanodeCorte); added once only.
        PlanosdeCorte.AddIfnoExist(plano);
    }
}
