/*
 * Turns editor selection changes and translation, rotation and scale gizmo events into edits on
 * the mesh controllers held in Objetos, and also holds UI actions for the asset store, extrusion,
 * primitives, mesh clones, the lobby and play mode. In vertex, edge and face modes, selected
 * vertex gizmos are registered with their owning controller and then gathered back into
 * VerticesSeleccionados by UpdateVerticesSeleccionados. In object mode, whole controllers are
 * flagged Seleccionado and SeleccionarObjetos is called. The gizmo update handlers refill
 * ObjetosModificados while a drag runs, and Gizmo_Translation_DragEnd reads that list to finish
 * the drag on each touched controller. When helperPTW.SeleccionadasKeysNaranjas is set,
 * translation and rotation go to the keys in helperPTW.KeysNaranjasSeleccionadas and to PathBar
 * instead of to meshes.
 */
using System.Collections.Generic;
using System.Linq;
using PorralCore;
using ProBuilder2.Common;
using RTEditor_V12;
using UIWidgets;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Networking;
using Random = UnityEngine.Random;


public partial class CintaMain_MeshEditor
{


    private void EditorObjectSelection_SelectionChanged(ObjectSelectionChangedEventArgs selectionChangedEventArgs)
    {
        // Selection changes are ignored entirely while CurvaActiva is set or while the water
        // editor mode is anything other than None.
        if (CurvaActiva != null || WaterSystemKriptoManager.WaterEditorMode != WaterEditorModeEnumPTW.None) return;

        // The change is also dropped while the selection asks to cancel changes until its next
        // update, and when the event has no deselect action type.
        if (EditorObjectSelection.CancelSelectionChangeUntilNextUpdate)  return;

        if (selectionChangedEventArgs.DeselectActionType == ObjectDeselectActionType.None) return;

        List<GameObject> DeSelected = selectionChangedEventArgs.DeselectedObjects;
        // An undo that records only the vertex, face and edge selection is added when
        // AddUndoSiguienteSelectionChange is set, or when the change only deselects (nothing
        // selected, something deselected). The flag is then cleared, so it applies to one change
        // only.
        if (AddUndoSiguienteSelectionChange || (selectionChangedEventArgs.SelectedObjects.Count == 0 && DeSelected.Count > 0))
        {
            // The undo needs an active polygon and is skipped when CancelNextUpdate is set.
            if (DrawPoligonPTW_Activo && !EditorObjectSelection.CancelNextUpdate)
                AddUndo(DrawPoligonPTW_Activo, false, TipoUndoMesh.SoloSeleccionVerticesCarasyEdges, true);

            AddUndoSiguienteSelectionChange = false;
        }

        // Each deselected object that carries a vertex gizmo loses its Seleccionado flag, and the
        // global list is rebuilt so it stops listing that gizmo.
        for (int i = 0; i < DeSelected.Count; i++)
        {
            VerticeGizmoPTW VerticeGizmo = DeSelected[i].GetComponent<VerticeGizmoPTW>();
            if (VerticeGizmo != null) VerticeGizmo.Seleccionado = false;
            UpdateVerticesSeleccionados();
        }
        List<GameObject> Selected = selectionChangedEventArgs.SelectedObjects;
        List<VerticeGizmoPTW>   _VerticesSeleccionados = new List<VerticeGizmoPTW>();
        List<GameObject>        GObjectSeleccionados = new List<GameObject>();

        // The out parameter of VisiblePorLaCamara overwrites this on every test, so it ends up
        // holding the result of the last vertex gizmo tested. It drives the Alt-key hint at the
        // end.
        bool                    TieneOcultado = false;
        int                     countSelected = Selected.Count;

        // Every controller's own selection list is emptied before it is refilled from Selected, so
        // the result reflects only this event's selected objects.
        for (int i = 0; i < Objetos.Count; i++)
        {
            Objetos[i].ClearVerticesSeleccionados(); 
        }


        if (DrawPoligonPTW_Activo != null) DrawPoligonPTW_Activo.ClearVerticesSeleccionados();

        // In vertex, edge or face modes, a selected gizmo is kept only if it is not a whole-object
        // gizmo and either face editing is active or the gizmo is visible to the camera when
        // tested against LayersOcludedVertexSelection.
        if (ModoSeleccionActiva != HelperCache.TipoModoSeleccion.Object)
        {
            for (int i = 0; i < countSelected; i++)
            {
                VerticeGizmoPTW VerticeGizmo = Selected[i].GetComponent<VerticeGizmoPTW>();
                if (VerticeGizmo != null && !VerticeGizmo.VerticeObjetoEntero)
                {
                    //Si es cara obvio que todos son visibles
                    if (TipoEdicionActiva == TipodeEdicion.CarasSeleccionadas || VerticeGizmo.VisiblePorLaCamara(Camara, LayersOcludedVertexSelection.value, out TieneOcultado))
                    {
                        // Only the last entry of Selected can become UltimoVerticeSeleccionado.
                        // For example, with three selected gizmos, index 2 is marked. If that
                        // gizmo fails the visibility test, no gizmo is marked in this pass.
                        if (i == (countSelected - 1))
                        {
                            VerticeGizmo.EselUltimoSeleccionado = true;
                            UltimoVerticeSeleccionado           = VerticeGizmo;
                        }
                        else
                            VerticeGizmo.EselUltimoSeleccionado = false;


                        // The gizmo is registered with the controller that owns it.
                        // UpdateVerticesSeleccionados later reads these per-controller lists, not
                        // _VerticesSeleccionados.
                        VerticeGizmo.Padre.VerticesSeleccionadosAdd(VerticeGizmo, true);

                        _VerticesSeleccionados.Add(VerticeGizmo);

                        GObjectSeleccionados.Add(VerticeGizmo.gameObject);
                    }
                }
            }

            // Rebuilds the global list, recolours the vertices, and derives edges or faces from
            // the per-controller lists that were just filled.
            UpdateVerticesSeleccionados();

            //Si la seleccion cambia directamente eliminamos la seleccion anterior
            if (ModoSeleccionActiva == HelperCache.TipoModoSeleccion.Object) EditorObjectSelection.CancelSelectionChangeUntilNextUpdate = true;
            
            // Writes the filtered gizmo list back into the editor selection, so gizmos rejected by
            // the visibility test drop out of the selection as well.
            EditorObjectSelection.SetSelectedObjects(GObjectSeleccionados, true, ModoSeleccionActiva == HelperCache.TipoModoSeleccion.Object);
        }
        else if (Selected.Count == 1)
        {
            VerticeGizmoObjetoEntero ObjetoEntero = Selected[0].GetComponent<VerticeGizmoObjetoEntero>();
            if (ObjetoEntero != null)
            {
                if (ObjetoEntero.enabled && ObjetoEntero.Padre.Visible)
                {
                    DesseleccionarTodos(false);
                    ObjetoEntero.Padre.Seleccionado = true;
                }
                else
                {
                    DesseleccionarTodos(false);
                    ObjetoEntero.Padre.Seleccionado = false;
                }
                SeleccionarObjetos(true, false);
                _VerticesSeleccionados.Add(ObjetoEntero);
            }
        }
        else if (Selected.Count > 0) //SELECION POR ARRASTRE
        {
            DesseleccionarTodos(false);
            int total = Selected.Count;
            for (int i = 0; i < total; i++)
            {
                VerticeGizmoObjetoEntero ObjetoEntero = Selected[i].GetComponent<VerticeGizmoObjetoEntero>();
                if (ObjetoEntero != null)
                {
                    if (ObjetoEntero.enabled && ObjetoEntero.Padre.Visible)
                    {
                        ObjetoEntero.Padre.Seleccionado = true;
                        _VerticesSeleccionados.Add(ObjetoEntero);
                    }
                    else
                    {
                        ObjetoEntero.Padre.Seleccionado = false;
                        _VerticesSeleccionados.Add(ObjetoEntero);
                    }
                }
            }
            if (_VerticesSeleccionados.Count >= 1)  SeleccionarObjetos(true, false);
        }


        // Realigns the rotation gizmo to the new selection before the empty-selection check below
        // can return.
        UpdateRotacionGizmo();



        // Outside border-vertex mode, an empty selection that occurs while no vertex selection and
        // no align or rotate by vertex is in progress deselects everything. In border-vertex mode,
        // a log line hints at the Alt key when the last visibility test reported hidden vertices.
        if (ModoSeleccionActiva != HelperCache.TipoModoSeleccion.VerticesBorder)
        {
            if (Selected.Count == 0 && !Seleccionandovertices && !AlineandooRotandobyVertex)
            {
                DesseleccionarTodos(false);// noCalculateButton stay activated
                return;
            }
        }
        else
        {
            if (TieneOcultado) helperPTW.CintaMain_MeshEditor.AddLog("Press Alt key for select hidden vertex.", TipodeLog.Normal);
        }

        return;
    }

    /// <summary>
    /// Esto se llama desde la UI
    /// </summary>
    public void AssetStore_Click()
    {
        // Hides the rotation gizmo, the inventory and the FPS monitor around showing the asset
        // store panel.
        GizmoRotacionController.Hide();
        Inventario.Hide();
        AssetStoreController.Show();
        PanelMonitorFPS.Hide();
    }

    public void AssetStore_IraDirectorio(TileAssetStore tile)
    {
        // FromIRaDirectorio is raised only while the store is opened and GotoDirectory runs, then
        // lowered again. This lets AssetStoreController tell this navigation apart from a plain
        // open.
        AssetStoreController.FromIRaDirectorio = true;
        AssetStore_Click();
        AssetStoreController.GotoDirectory(tile);
        AssetStoreController.FromIRaDirectorio = false;
    }


    /// <summary>
    /// Rebuilds VerticesSeleccionados from scratch by joining every controller's own selected list
    /// in Objetos order. Each vertex is marked Seleccionado again and each controller's vertex
    /// colours are refreshed. The mode then decides whether edges or faces are derived from the
    /// result.
    /// </summary>
    public void UpdateVerticesSeleccionados()
    {
        // With no list allocated, nothing is rebuilt and the edge or face step is skipped as well.
        if (VerticesSeleccionados == null) return;
        VerticesSeleccionados.Clear();
        int total = Objetos.Count;

        for (int o = 0; o < total; o++)
        {
            int totalVertices = Objetos[o].VerticesSeleccionados.Count;
            for (int v = 0; v < totalVertices; v++)
            {
                VerticesSeleccionados.Add(Objetos[o].VerticesSeleccionados[v]);
                Objetos[o].VerticesSeleccionados[v].Seleccionado = true;
                // If several vertices carry the last-selected flag, the one scanned last wins.
                if (Objetos[o].VerticesSeleccionados[v].EselUltimoSeleccionado)
                {
                    UltimoVerticeSeleccionado = Objetos[o].VerticesSeleccionados[v];
                }
            }
            Objetos[o].UpdateColorVerticesSeleccionados();
        }

        switch (ModoSeleccionActiva)
        {
            case HelperCache.TipoModoSeleccion.Verices:

                break;
            case HelperCache.TipoModoSeleccion.VerticesBorder:

                break;
            case HelperCache.TipoModoSeleccion.Edges:
                // Edges are derived from the vertex list only when rectangle or surface edge
                // selection is on. The list is passed by reference, so SelectEdgesFromVertex may
                // change it.
                if (SelectEdgesByRectagleVertex || SelectEdgeBySurface)
                {
                    SelectEdgesFromVertex(ref VerticesSeleccionados);
                }


                break;
            case HelperCache.TipoModoSeleccion.Faces:
                // Faces are derived inside a coroutine, so the face selection can finish after
                // this method has returned, possibly on a later frame.
                if (SelectFacesByRectagleVertex)
                    StartCoroutine(SelectFacesFromVertex(VerticesSeleccionados, false, SelectFacesBySurfaceVertex));


                break;
            case HelperCache.TipoModoSeleccion.Object:

                break;
        }
    }

    private void Gizmo_Translation_UndoEvent(Transform Transform, List<GameObject> ObjetosControlados)
    {
        // Gizmo undo events are forwarded unchanged to UndoGizmo together with the transform and
        // the controlled objects.
        UndoGizmo(Transform, ObjetosControlados);
    }

    private void Gizmo_Translation_DragEnd(Gizmo gizmo)
    {
        // The pivot is read before the B sphere is deactivated. The sphere's position is last set
        // to the gizmo position in Gizmo_Translation_TraslacionModificada, and it is passed to
        // EndDragObjetoEntero below.
        var PivotPosition  = AlingObjectBSphera.transform.position;
        FinalDrag          = ActiveGizmo.transformPTW.position;
        AlingObjectASphera.SetActive(false);
        AlingObjectBSphera.SetActive(false);
        ArcReactor.gameObject.SetActive(false);
        RuntimeEditor.XZGrid.IsVisible = false;
        PortaAngulos.Hide();
        RuntimeEditor.MoviendoHandle = false;
        PanelTipoSelector.MoveObjectPivot.isOn = false;
        // The total drag delta is the gizmo position minus the position recorded at drag start.
        // For example, a start of (0,0,0) and a gizmo at (1,0,2) give (1,0,2), which is handed to
        // each modified controller.
        TranslationDragDelta = ActiveGizmoPosition - TranlationDragStartPosition;

        // In vertex, edge or face modes, ObjetosModificados holds the controllers touched by the
        // last translation update. Each one refreshes its mesh with the delta, then ends the drag,
        // the translation, and the whole-object drag with collision refresh, in that order.
        if (ModoSeleccionActiva != HelperCache.TipoModoSeleccion.Object)
        {
            for (int o = 0; o < ObjetosModificados.Count; o++)
            {
                ObjetosModificados[o].RefreshMayaFromData(TranslationDragDelta);
                ObjetosModificados[o].DragEnd();
                ObjetosModificados[o].DragTranslationEnd();
                ObjetosModificados[o].EndDragObjetoEntero(RefreshMask.Collisions, true, PivotPosition);
            }
        }
        else
        {
            // In object mode with no keys selected, every selected controller finishes its drag.
            // Camera controllers only end the translation and skip the whole-object end step.
            if (!helperPTW.SeleccionadasKeysNaranjas)
            {
                int totalObjetos = Objetos.Count;
                for (int o = 0; o < totalObjetos; o++)
                {
                    if (Objetos[o].Seleccionado)
                    {
                        if (!Objetos[o].EsCamara)
                        {
                            Objetos[o].DragEnd();
                            Objetos[o].EndDragObjetoEntero(RefreshMask.Collisions, true, PivotPosition);
                        }
                        else
                        {

                            Objetos[o].DragTranslationEnd();
                        }

                    }
                }
            }


            // Runs in object mode even when keys were dragged instead of objects.
            UpdateElementosAmontonados();
        }

        // Dims all three grid axis lines to AlphaRulerDeselect while keeping their colour
        // channels.
        RuntimeEditor.XZGrid.LineColorX = new Color(RuntimeEditor.XZGrid.LineColorX.r, RuntimeEditor.XZGrid.LineColorX.g, RuntimeEditor.XZGrid.LineColorX.b, AlphaRulerDeselect);
        RuntimeEditor.XZGrid.LineColorY = new Color(RuntimeEditor.XZGrid.LineColorY.r, RuntimeEditor.XZGrid.LineColorY.g, RuntimeEditor.XZGrid.LineColorY.b, AlphaRulerDeselect);
        RuntimeEditor.XZGrid.LineColorZ = new Color(RuntimeEditor.XZGrid.LineColorZ.r, RuntimeEditor.XZGrid.LineColorZ.g, RuntimeEditor.XZGrid.LineColorZ.b, AlphaRulerDeselect);

        UpdateRotacionGizmo();

        // The editor-wide DragEnd runs last, after every controller has finished.
        DragEnd();
    }

    private void Gizmo_Translation_DragUpdate(Gizmo gizmo)
    {
        // Runs on each drag update. Objects follow the gizmo only when no keys are selected.
        // Otherwise the keys are moved by the gizmo's DeltaTraslationDrag.
        if (!helperPTW.SeleccionadasKeysNaranjas)
        {
            if (ModoSeleccionActiva == HelperCache.TipoModoSeleccion.Object)
            {
                for (int o = 0, total = Objetos.Count; o < total; o++)
                {
                    if (Objetos[o].Seleccionado)
                    {
                        Objetos[o].DragTranslationUpdate();

                        // With gravity on and a drag on an axis other than X, gravity adjusts the
                        // object, and DragTranslationUpdate runs a second time so the adjusted
                        // pose is applied.
                        if (Gravity && ModoSeleccionActiva == HelperCache.TipoModoSeleccion.Object && gizmo._selectedAxis != GizmoAxis.X)
                        {
                            Objetos[o].UpdateGravity(AdaptativeRotation, kSoftnessRotation);
                            Objetos[o].DragTranslationUpdate();
                        }
                    }
                }
            }
            else if (TipoEdicionActiva == TipodeEdicion.DrawPrimitiva)
            {
                // While drawing a primitive, only the pivot vertex of each selected controller is
                // updated.
                for (int o = 0, total = Objetos.Count; o < total; o++)
                {
                    if (Objetos[o].Seleccionado)
                    {
                        Objetos[o].UpdateVerticePivot();
                    }
                }
            }
        }
        else
        {
            // Only the first selected key's SoloTraslacion is read, and it decides the path for
            // all keys, so the list must hold at least one key here. If it is false, PathBar moves
            // the keys after the moved-assets list is cleared. If it is true, each key is dragged
            // by the same delta.
            if (!helperPTW.KeysNaranjasSeleccionadas[0].SoloTraslacion)
            {
                //Vamos a hacer que se mueva todo si es otro tipo de vertex mode
                helperPTW.AssetsKeysNaranjasMovidas.Clear();
                PathBar.ActualizarKeysNaranjasDrag(gizmo.DeltaTraslationDrag);
            }
            else
            {
                var Movimiento = gizmo.DeltaTraslationDrag;
                for (int o = 0, total = helperPTW.KeysNaranjasSeleccionadas.Count; o < total; o++) helperPTW.KeysNaranjasSeleccionadas[o].KeyDrag(Movimiento);
            }
        }
    }




    private void VolumeScaleGizmo_SizeModificadaEvent(Vector3 LocalPosition_Old, Vector3 LocalPosition_new, Vector3 LocalScale_Old, Vector3 LocalScale_new, VolumeScaleGizmo_V12.DragStartData DragStartData)
    {

    }

    private void VolumeScaleGizmo_HandleSeleccionadoEvent(VolumeScaleGizmo_V12.DragStartData DragStartData)
    {

    }

    private void Gizmo_Scale_EscalaModificadaEvent(List<EscalaModificadaArgumentos> Modificados)
    {
        // Refreshes the transform panel before applying the scale.
        PanelTipoSelector.UpdateTransformada();
        if (ModoSeleccionActiva != HelperCache.TipoModoSeleccion.Object)
        {
            // In vertex modes, each scaled vertex gizmo copies its transform into its vertex.
            // AddIfnoExist keeps each owning controller once, so four scaled vertices of one
            // controller cause a single mesh refresh.
            List<DrawPoligonPTW_Controller> ObjetosModificados2 = new List<DrawPoligonPTW_Controller>();


            for (int o = 0; o < Modificados.Count; o++)
            {
                VerticeGizmoPTW VerticeGizmo = Modificados[o].Transformada.GetComponent<VerticeGizmoPTW>();
                if (VerticeGizmo != null)
                {
                    VerticeGizmo.UpdateVerticeFromTransformada();
                    ObjetosModificados2.AddIfnoExist(VerticeGizmo.Padre);
                }
            }


            for (int i = 0; i < ObjetosModificados2.Count; i++)
            {
                ObjetosModificados2[i].RefreshMayaFromData();
            }

        }
        else
        {
            // In object mode, the controller is looked up first on the transform's parent, and
            // otherwise through a whole-object gizmo on the transform itself. GizmoModificado is
            // called once per event entry that resolves to a controller.
            ObjetosModificados.Clear();
            int total = Modificados.Count;
            for (int o = 0; o < total; o++)
            {
                var modificado = Modificados[o].Transformada.parent == null ? null : Modificados[o].Transformada.parent.GetComponent<DrawPoligonPTW_Controller>();

                if (modificado != null)
                {
                    ObjetosModificados.AddIfnoExist(Modificados[o].Transformada.parent.GetComponent<DrawPoligonPTW_Controller>());
                }
                else
                {
                    modificado = Modificados[o].Transformada.GetComponent<VerticeGizmoObjetoEntero>().Padre;
                    if (modificado != null)
                    {
                        ObjetosModificados.AddIfnoExist(modificado);
                    }
                    else
                    {
                        DebugPTW.LogError("Error al Obtener DrawPoligonPTW_Controller");
                    }
                }
                if (modificado != null)
                {
                    modificado.GizmoModificado();
                }
            }
        }
    }



    private void Gizmo_Rotation_RotacionModificadaEvent(List<RotacionmodificadaArgumentos> Rotaciones)
    {
        // Rotation events are ignored while drawing a primitive.
        if (TipoEdicionActiva == TipodeEdicion.DrawPrimitiva) return;

        PanelTipoSelector.UpdateTransformada();

        if (!helperPTW.SeleccionadasKeysNaranjas)
        {
            if (ModoSeleccionActiva != HelperCache.TipoModoSeleccion.Object)
            {
                List<DrawPoligonPTW_Controller> ObjetosModificados2 = new List<DrawPoligonPTW_Controller>();


                // Works like the scale handler: each rotated vertex gizmo updates its vertex, and
                // each owning controller refreshes once.
                for (int o = 0; o < Rotaciones.Count; o++)
                {
                    var RotacionmodificadaArguments = Rotaciones[o];
                    var VerticeGizmo                = RotacionmodificadaArguments.Transformada.GetComponent<VerticeGizmoPTW>();
                    if (VerticeGizmo != null)
                    {
                        VerticeGizmo.UpdateVerticeFromTransformada();
                        ObjetosModificados2.AddIfnoExist(VerticeGizmo.Padre);
                    }
                }


                for (int i = 0; i < ObjetosModificados2.Count; i++)
                {
                    ObjetosModificados2[i].RefreshMayaFromData();
                }
            }
            else
            {
                // Same parent-then-whole-object lookup as for scale, except that here a transform
                // without a whole-object gizmo is passed over without a log.
                ObjetosModificados.Clear();
                int total = Rotaciones.Count;
                for (int o = 0; o < total; o++)
                {
                    var modificado = Rotaciones[o].Transformada.parent == null ? null : Rotaciones[o].Transformada.parent.GetComponent<DrawPoligonPTW_Controller>();


                    if (modificado != null)
                    {
                        ObjetosModificados.AddIfnoExist(Rotaciones[o].Transformada.parent.GetComponent<DrawPoligonPTW_Controller>());
                    }
                    else
                    {
                        var hijo = Rotaciones[o].Transformada.GetComponent<VerticeGizmoObjetoEntero>();
                        if (hijo != null)
                        {
                            modificado = hijo.Padre;
                            if (modificado != null)
                            {
                                ObjetosModificados.AddIfnoExist(modificado);
                            }
                            else
                            {
                                DebugPTW.LogError("Error al Obtener DrawPoligonPTW_Controller");
                            }

                        }
                    }

                    if (modificado != null)
                    {
                        modificado.GizmoModificado();
                    }
                }
            }
        }
        else
        {
            // Key rotation uses two passes. Every key first applies its own rotation, and only
            // then does PathBar receive each key's DeltaPosition, so all deltas are computed
            // before any path update.
            helperPTW.AssetsKeysNaranjasMovidas.Clear();
            int NK = helperPTW.KeysNaranjasSeleccionadas.Count;
            for (int i = 0; i < NK; i++)
            {
                helperPTW.KeysNaranjasSeleccionadas[i].DragRotationModificada();
            }
            for (int i = 0; i < NK; i++) PathBar.ActualizarKeysNaranjasDrag(helperPTW.KeysNaranjasSeleccionadas[i].DeltaPosition);
        }
    }

    public void SeleccionarVerticesSuperiores_Click()
    {
        // Each selected controller selects its upper vertices, then SeleccionarVertices runs over
        // the combined result.
        for (int i = 0, total = Objetos.Count; i < total; i++)
        {
            if (Objetos[i].Seleccionado)
            {
                Objetos[i].SeleccionarVerticesSuperiores();
            }
        }
        SeleccionarVertices();
    }
    private void Gizmo_Translation_TraslacionModificada(List<TraslacionmodificadaArgumentos> Traslaciones)
    {
        try
        {
            // Runs on each translation update. Nothing happens while keys are selected.
            if (!helperPTW.SeleccionadasKeysNaranjas)
            {
                PanelTipoSelector.UpdateTransformada();
                if (ModoSeleccionActiva != HelperCache.TipoModoSeleccion.Object)
                {
                    ObjetosModificados.Clear();
                    int total = Traslaciones.Count;
                    for (int i = 0; i < total; i++)
                    {
                        VerticeGizmoPTW VerticeGizmo = Traslaciones[i].Transformada.GetComponent<VerticeGizmoPTW>();
                        // In vertex modes, whole-object gizmos are skipped. A vertex has three
                        // outcomes: it moves normally when it is not frozen and hits no cutting
                        // plane; it is frozen on its first hit, with its old position saved and
                        // then snapped to the plane point PI; and once frozen it is left alone for
                        // as long as the flag stays set.
                        if (VerticeGizmo != null && !VerticeGizmo.VerticeObjetoEntero)
                        {
                            var PI = Vector3.zero;
                            if (!VerticeGizmo.ParalizadoporPlanodeCorte && !ChocaConAlgunPlanodeCorte(VerticeGizmo.gameObject, Traslaciones[i], out PI))
                            {
                                VerticeGizmo.UpdateVerticeFromTransformada();
                                ObjetosModificados.AddIfnoExist(VerticeGizmo.Padre);
                            }
                            else if (!VerticeGizmo.ParalizadoporPlanodeCorte)
                            {
                                //Da igual que se mueva porque va a estar alineado con el plano
                                VerticeGizmo.ParalizadoporPlanodeCorte = true;
                                VerticeGizmo.PosicionAnterior = VerticeGizmo.transform.position;
                                VerticeGizmo.transform.position = PI;
                                VerticeGizmo.UpdateVerticeFromTransformada();
                                ObjetosModificados.AddIfnoExist(VerticeGizmo.Padre);
                            }
                        }
                    }

                    // Each touched controller refreshes its mesh once, after all of its vertices
                    // have moved.
                    for (int i = 0; i < ObjetosModificados.Count; i++)
                    {
                        ObjetosModificados[i].RefreshMayaFromData();
                    }
                }
                else
                {
                    // In object mode, controllers are resolved with the same
                    // parent-then-whole-object lookup, and each resolved entry is notified through
                    // GizmoModificado.
                    ObjetosModificados.Clear();
                    int total = Traslaciones.Count;
                    for (int i = 0; i < total; i++)
                    {
                        var modificado = Traslaciones[i].Transformada.parent == null ? null : Traslaciones[i].Transformada.parent.GetComponent<DrawPoligonPTW_Controller>();


                        if (modificado != null)
                        {
                            ObjetosModificados.AddIfnoExist(Traslaciones[i].Transformada.parent.GetComponent<DrawPoligonPTW_Controller>());
                        }
                        else
                        {
                            modificado = Traslaciones[i].Transformada.GetComponent<VerticeGizmoObjetoEntero>().Padre;
                            if (modificado != null)
                            {
                                ObjetosModificados.AddIfnoExist(modificado);
                            }
                            else
                            {
                                DebugPTW.LogError("Error al Obtener DrawPoligonPTW_Controller");
                            }
                        }
                        if (modificado != null)
                        {
                            modificado.GizmoModificado();
                        }
                    }
                }

                // The B sphere follows the gizmo. Drag end reads its position as the pivot, and
                // PortaAngulos measures from it to the camera.
                AlingObjectBSphera.SetActive(true);
                AlingObjectBSphera.transform.position = ActiveGizmo.transformPTW.position;
                PortaAngulos.DistanciaHata(AlingObjectBSphera.transform.position, Camaratransform.position);
            }
        }
        catch (System.Exception)
        {
        }
    }





    /// <summary>
    /// Comprobamos si este vertice queda en la misma cara de algun plano de corte
    /// </summary>
    private bool VerticesenlaMismaCara(Vector3 PositionActualVertice, TraslacionmodificadaArgumentos TraslacionmodificadaArgumentos, out Vector3 ProyeccionenelPlano)
    {
        // Returns true at the first cutting plane whose Mismacara accepts the vertex's current
        // position together with the event's target Position. ProyeccionenelPlano stays zero on
        // every path.
        int NPlanosdeCorte = PlanosdeCorte.Count;
        ProyeccionenelPlano = Vector3.zero;

        for (int i = 0; i < NPlanosdeCorte; i++)
        {
            if (PlanosdeCorte[i].Mismacara(PositionActualVertice, TraslacionmodificadaArgumentos.Position))
            {
                return true;
            }
        }

        return false;
    }


    /// <summary>
    /// Comprobamos si este vertice colisiona con algun plano de corte
    /// </summary>
    private bool ChocaConAlgunPlanodeCorte(GameObject GO, TraslacionmodificadaArgumentos TraslacionmodificadaArgumentos, out Vector3 ProyeccionenelPlano)
    {
        // Tests the object's current position, with radius 0.5, against each cutting plane in
        // turn. The first hit returns true along with that plane's projection point. With no
        // planes, the result is false and the projection is zero, so vertices move freely.
        int NPlanosdeCorte = PlanosdeCorte.Count;
        ProyeccionenelPlano = Vector3.zero;
        for (int i = 0; i < NPlanosdeCorte; i++)
        {
            if (PlanosdeCorte[i].Colisioinado(GO.transform.position, 0.5f, out ProyeccionenelPlano))
            {
                return true;
            }
        }

        return false;
    }

    internal void UpdateRotacionGizmoGravity()
    {
        // Resets all three gizmos to identity rotation, so they align with the world axes.
        EditorGizmoSystem.TranslationGizmo.transformPTW.rotation = Quaternion.identity;
        EditorGizmoSystem.RotationGizmo.transformPTW.rotation = Quaternion.identity;
        EditorGizmoSystem.ScaleGizmo.transformPTW.rotation = Quaternion.identity;
    }

    public void CambiarAutoRefresh()
    {
        AutoRefresh = !AutoRefresh;
    }
    public void RokuroToDraPoligonoController(int HorizontalResolution, float RevolutionAngle)
    {
        // Does nothing without an active polygon. Otherwise it stores the resolution and angle,
        // then rebuilds the extrusion as a non-final preview.
        if (DrawPoligonPTW_Activo)
        {
            DrawPoligonPTW_Activo.HorizontalResolution = HorizontalResolution;
            DrawPoligonPTW_Activo.RevolutionAngle = RevolutionAngle;
            CrearExtrude(false);
        }
    }


    public bool CrearExtrude(bool Definitivo, bool CalcularBuleanos, DrawPoligonPTW_Controller poligonoVerticesGameobject, ref BezierCurveController CurvaActiva)
    {
        // An existing extrusion is rebuilt in place and returns false. Its mesh is refreshed from
        // data only for a final build while not drawing a primitive.
        if (poligonoVerticesGameobject.AssetMesh.PoligonoExtrude)
        {
            poligonoVerticesGameobject.CreateShapeFromPolygon(Definitivo, Alto, false, MaterialObjeto, LayersPTW.LayerMaskIgnoreSelection, CalcularBuleanos, Font, MaterialdeCorte, LayersPTW.LayerMaskObjeto, FontMaterial, ref CurvaActiva);
            if (Definitivo) if (TipoEdicionActiva != TipodeEdicion.DrawPrimitiva) poligonoVerticesGameobject.RefreshMayaFromData();
            return false;
        }
        else
        {
            // For a new shape, a successful build makes it the active polygon, caches its mesh
            // normals, UVs and material, and adds it to Objetos once. A final build also refreshes
            // its mesh and selects it in the layer tree.
            if (poligonoVerticesGameobject.CreateShapeFromPolygon(Definitivo, Alto, false, MaterialObjeto, LayersPTW.LayerMaskIgnoreSelection, CalcularBuleanos, Font, MaterialdeCorte, LayersPTW.LayerMaskObjeto, FontMaterial, ref CurvaActiva))
            {
                DrawPoligonPTW_Activo = poligonoVerticesGameobject;
                Normales = poligonoVerticesGameobject.Objeto.GetComponent<MeshFilter>().sharedMesh.normals;
                UVs = poligonoVerticesGameobject.Objeto.GetComponent<MeshFilter>().sharedMesh.uv;
                MaterialdeCorte = poligonoVerticesGameobject.Objeto.GetComponent<MeshRenderer>().sharedMaterial;
                Objetos.AddIfnoExist(poligonoVerticesGameobject);

                if (Definitivo) if (TipoEdicionActiva != TipodeEdicion.DrawPrimitiva) poligonoVerticesGameobject.RefreshMayaFromData();
                RefreshLayers();
                if (Definitivo) LayersAssetMeshNew.SeleccionarenTreeview(DrawPoligonPTW_Activo.AssetMesh, false, true, true);
                return true;
            }
            else
            {
                // When the build fails, everything is deselected and an error entry is logged. The
                // method still returns true.
                DesseleccionarTodoslosObjetos();//Desselecionamos cara y vertice


                AddLog("Create Extrude Object", "Can´t create a extrude object from this shape!!!", TipodeLog.Error, 5);
                return true;
            }
        }
    }

    public void CrearPrimitiva(DrawPoligonPTW_Controller poligonoVerticesGameobject, bool RefresVertices)
    {
        // Does nothing unless RefresVertices is set. The gizmos are refreshed before the primitive
        // is built, and the mesh data is cached only when CrearPrimitiva succeeds. Registration,
        // the transform binding, the centre-of-mass pivot and the rotation check run either way.
        if (RefresVertices)
        {
            poligonoVerticesGameobject.Refresh_VerticesRealesGizmos();
            DrawPoligonPTW_Activo = poligonoVerticesGameobject;


            if (DrawPoligonPTW_Activo.CrearPrimitiva())
            {
                Normales = poligonoVerticesGameobject.Objeto.GetComponent<MeshFilter>().sharedMesh.normals;
                UVs = poligonoVerticesGameobject.Objeto.GetComponent<MeshFilter>().sharedMesh.uv;
                MaterialdeCorte = poligonoVerticesGameobject.Objeto.GetComponent<MeshRenderer>().sharedMaterial;
            }
            Objetos.AddIfnoExist(poligonoVerticesGameobject);
            poligonoVerticesGameobject.AsociarPosicionRotacionyEscala();
            poligonoVerticesGameobject.SetPivotToCenterofMass(AlingType.Center);
            poligonoVerticesGameobject.ComprobarRotacionObject(false);

            RefreshLayers();
            LayersAssetMeshNew.SeleccionarenTreeview(DrawPoligonPTW_Activo.AssetMesh, false, true, true);
        }
    }

    public void clonarResultado()
    {
        // Instantiates the active CSG result and attaches a ClonadoFromMesh initialised with the
        // source's MeshFilter and MeshRenderer. The clone is then listed in Clonados, so
        // UpdateClonados refreshes it from that source.
        if (DrawPoligonPTW_Activo.RuntimeCSG.Resultado != null)
        {
            GameObject Resultado1 = ObjectPTW.Instantiate(DrawPoligonPTW_Activo.RuntimeCSG.Resultado);
            var clonpipi = Resultado1.AddComponent<ClonadoFromMesh>();
            clonpipi.init(this, DrawPoligonPTW_Activo.RuntimeCSG.Resultado.GetComponent<MeshFilter>(), DrawPoligonPTW_Activo.RuntimeCSG.Resultado.GetComponent<MeshRenderer>());
            Clonados.Add(Resultado1.GetComponentInChildren<ClonadoFromMesh>());
        }
    }

    internal void AddClonadoMesh(ClonadoFromMesh clonadoFromMesh)
    {
        // Duplicates are detected by MiMeshfilter, and null entries are passed over in the search.
        // Adding a clone whose filter is already listed does nothing.
        if (Clonados.Find(e => e != null && e.MiMeshfilter == clonadoFromMesh.MiMeshfilter) == null)
        {
            Clonados.Add(clonadoFromMesh);
        }
    }

    /// <summary>
    /// Refrescamos el mesh clonado
    /// </summary>
    public void UpdateClonados()
    {
        for (int i = 0; i < Clonados.Count; i++)
        {
            // Entries that compare equal to null, as destroyed Unity objects do, are skipped
            // rather than removed.
            if (Clonados[i] != null) Clonados[i].UpdateMeshFromOrigen();
        }
    }

    public void ClosedLobby()
    {
        // The lobby-or-metaverse flag is forced to false only while CloseLobby runs, then
        // restored. The caller sees it unchanged afterwards.
        var conectadoaLobby_oMetaverso = HelperNetWork.ConectadoaLobby_o_Metaverso;
        HelperNetWork.ConectadoaLobby_o_Metaverso = false;

        HelperNetWork.ModoKioskoCanvasController.CloseLobby(helperPTW.ModoKiosko.Activo);


        HelperNetWork.ConectadoaLobby_o_Metaverso = conectadoaLobby_oMetaverso;

    }

    public void EnterPlayMode()
    {
        // Camera audio is turned off and the camera transform is stored in TransformadaCamara0
        // before helperPTW switches to play mode.
        helperPTW.AudiosourceCameraEnabled = false;
        CinemaChineCorePTW.EnterPlayMode();

        TransformadaCamara0.FromTransform(helperPTW.CamaraPrincipalTransformada);
        helperPTW.EnterPlayMode();
        // When a player gizmo exists, the player enters play mode, and the pivot of the player
        // transform picked by the dropdown value is shown only if the player asset's mesh is
        // visible.
        if (!GizmoPlayer.IsNull())
        {
            GizmoPlayer.GetComponentInChildren<PlayerController>(true).EnterPlayMode();
            bool Visibilidad = GizmoPlayer.GetComponentInChildren<DrawPoligonPTW_Controller>().Asset.AssetMesh.Visible;
            helperPTW.DamePlayerTransform((TipoControllerPlayer)TipoControllerPlayerDropDonw.value).GetComponentInChildren<PlayerTransformsUtiles>(true).PivotSetActive(Visibilidad);
            
        }
        EliminarRayFireMan();

        //Ocultamos paneles innecesarios
        PanelPrimitivaController.Hide();
        MonitorPreview.EnterPlayMode();
        PanelMonitorFPS.EnterPlayMode();
        HelperNetWork.ModoKioskoCanvasController.EnterPlayMode(helperPTW.ModoKiosko.Activo);

    }
}
