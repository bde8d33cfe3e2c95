/*
 * Keeps per-frame undo and redo stacks of mesh snapshots, dispatches per-frame input for the
 * active selection mode, and runs three two-click vertex-picking tools: moving an object's pivot
 * onto a vertex, aligning one object's vertex onto another's, and creating a distance dimension
 * between two vertices. AddUndo groups snapshots by frame, Undo_Click reverts a whole frame's
 * group at once, and Redo_Click reapplies one entry while recording a new undo. The picking tools
 * share the fields AlingObjectA and AlingObjectB, the flag SeleccionadoAlingObjectA and two marker
 * spheres. The first click locks object A, a later click commits, and when the ray misses, the
 * positions recorded on earlier frames are used. UpdateSeleccionandoElementos calls these tools
 * every frame, and each tool is told whether a plain left click happened on that frame.
 */
#pragma warning restore 649, 168, 414
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using MovementEffects;
using static HelperCache;

public partial class CintaMain_MeshEditor : MonoBehaviour
{
    /// <summary>
    /// Records an undo snapshot of one controller. Outside mesh-maker editing it hands the call to
    /// CursorGeneral.AddUndo and stores nothing here. Inside mesh-maker editing, at most one
    /// snapshot is kept per controller per consecutive run of calls within a frame. Redo_Click
    /// passes borrarRedo false so that reapplying a step does not wipe the rest of the redo stack.
    /// </summary>
    internal void AddUndo(DrawPoligonPTW_Controller drawPoligonPTW_Controller, bool actualizarVerticesTotales, TipoUndoMesh TipoUndoMesh = TipoUndoMesh.Completo, bool borrarRedo = true)
    {
        try
        {
            if (!helperPTW.EditandoMeshMaker)
            {
                CursorGeneral.AddUndo();
                return;
            }

            // When requested, the vertex totals are refreshed before the snapshot is built.
            // Passing false skips this, as AlinearVertexbyVertex does.
            if (actualizarVerticesTotales)
            {
                UpdateVerticesTotales();
            }
            // The call is deduplicated against the last recorded frame and controller only. For
            // example, calls for X, X and Y in frame 120 push two entries (X@120, Y@120), while
            // calls for X, Y and X push three, because the second X no longer matches the last
            // controller.
            if (ultimoUndo != Time.frameCount || UltimoUndo_drawPoligonPTW_Controller != drawPoligonPTW_Controller)
            {
                // A new edit makes the redo history stale, so the history is cleared unless the
                // caller is Redo_Click itself.
                if (borrarRedo)
                {
                    Redo.Clear();
                }
                UndoMesh undoMesh = new UndoMesh(drawPoligonPTW_Controller, this, TipoUndoMesh);
                // Undo_Click stops collecting a frame group when it meets an entry whose isValid
                // is false, so every entry pushed here is flagged valid.
                undoMesh.isValid = true;
                Undo.Push(undoMesh);
                ultimoUndo = Time.frameCount;
                UltimoUndo_drawPoligonPTW_Controller = drawPoligonPTW_Controller;
                // Flags the scene as having unsaved changes.
                helperPTW.escenaMM.Modificada = true;
            }
            // Runs even when the snapshot was skipped as a duplicate, so the button state always
            // follows the current stack sizes.
            UndoRedo_Update();
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Reverts the top undo entry and every entry below it that has the same Frame, so all
    /// controllers changed in one frame come back together. For example, with a stack of A@10,
    /// B@12, C@12 (C on top), C and B are undone and moved to Redo, and A is pushed back untouched.
    /// Afterwards, the objects that were touched become the selection.
    /// </summary>
    public void Undo_Click()
    {
        try
        {
            // If the pop or any later step throws, the catch block still refreshes the paths and
            // buttons.
            UndoMesh undoMesh = Undo.Pop();

            List<DrawPoligonPTW_Controller> ObjetosSeleccionarDespues = new List<DrawPoligonPTW_Controller>();

            if (undoMesh.isValid)
            {
                // The frame of the first entry is the key that decides which of the following
                // entries belong to the same group.
                int actualframe = undoMesh.Frame;
                // Each entry is handed to AddRedo before its own Undo() runs. The same order is
                // kept inside the loop.
                AddRedo(undoMesh);
                undoMesh.Undo();
                ObjetosSeleccionarDespues.Add(undoMesh.Objeto);

                // repetir means "stop looping". It starts true when the first entry was the only
                // one on the stack.
                bool repetir = Undo.Count == 0;
                if (!repetir)
                {
                    undoMesh = Undo.Pop();
                }
                while (!repetir)
                {
                    if (undoMesh.isValid)
                    {
                        if (undoMesh.Frame == actualframe)
                        {
                            AddRedo(undoMesh);

                            ObjetosSeleccionarDespues.Add(undoMesh.Objeto);
                            undoMesh.Undo();

                            if (Undo.Count == 0)
                            {
                                repetir = true;
                            }
                            else
                            {
                                undoMesh = Undo.Pop();
                            }
                        }
                        else
                        {
                            // An entry from another frame is not part of this group, so it goes
                            // back on top of the stack unchanged.
                            Undo.Push(undoMesh);
                            repetir = true;
                        }
                    }
                    else
                    {
                        // An invalid entry ends the group. It has already been popped at this
                        // point and is not pushed back.
                        repetir = true;
                    }
                }
                SeleccionarVertices();
                EditorGizmoSystem.EstablishActiveGizmoPosition();
            }
            // The selection is rebuilt from the restored objects. If the top entry was invalid,
            // the list is empty and every object simply ends up deselected.
            DesseleccionarTodoslosObjetos();
            for (int i = 0; i < ObjetosSeleccionarDespues.Count; i++)
            {
                // Entries whose controller has since been destroyed compare equal to null under
                // Unity rules and are not selected.
                if (ObjetosSeleccionarDespues[i] != null)
                {
                    ObjetosSeleccionarDespues[i].Seleccionado = true;
                }
                else
                {
                    ObjetosSeleccionarDespues.RemoveAt(i);
                }
            }
            // The selection call is made only when at least one object was restored.
            if (ObjetosSeleccionarDespues.Count > 0)
            {
                SeleccionarObjetos(false, false);
            }

            // The totals, buttons and paths are refreshed once after the whole group has been
            // reverted, not after each entry.
            UpdateVerticesTotales();
            UndoRedo_Update();
            RefreshPaths();
        }
        catch (Exception)
        {
            RefreshPaths();
            UndoRedo_Update();
        }
    }

    /// <summary>
    /// For each object in Objetos, places its asset in the hierarchy and then runs its
    /// end-of-scene-load step, in that order. The count is read once, before the loop starts.
    /// </summary>
    public void ColocarAssetsJerarquia()
    {
        int NumObjetos = Objetos.Count;
        for (int i = 0; i < NumObjetos; i++)
        {
            Objetos[i].ColocarAssetJerarquia();
            Objetos[i].FinCargaEscena();
        }
    }

    /// <summary>
    /// Each button is enabled exactly when its stack has at least one entry.
    /// </summary>
    public void UndoRedo_Update()
    {
        Undo_Button.interactable = Undo.Count != 0;
        Redo_Button.interactable = Redo.Count != 0;
    }

    /// <summary>
    /// Reapplies the top redo entry. Unlike Undo_Click, it does not group entries by frame, so one
    /// click handles one entry.
    /// </summary>
    public void Redo_Click()
    {
        try
        {
            UndoMesh undoMesh = Redo.Pop();
            if (undoMesh.isValid)
            {
                // The object's current state is snapshotted onto the undo stack before the stored
                // state overwrites it, so the redo can itself be undone. Passing borrarRedo false
                // keeps the remaining redo entries.
                AddUndo(undoMesh.Objeto, true, undoMesh.TipoUndoMesh, false);
                undoMesh.Undo();
                EditorGizmoSystem.EstablishActiveGizmoPosition();
            }
        }
        catch (Exception)
        {
            UndoRedo_Update();
        }
        // Runs on both the success and the exception paths, so on failure the buttons are
        // refreshed twice.
        UndoRedo_Update();
        RefreshPaths();
    }

    /// <summary>
    /// Per-frame input handler for the current selection mode. Nothing runs while the active
    /// object's asset is procedural terrain grass.
    /// </summary>
    void UpdateSeleccionandoElementos()
    {
        if (!DrawPoligonPTW_Activo.IsNull())
        {
            if (DrawPoligonPTW_Activo.Asset.TipoGameObject == TipoGameObject.TerrainGrassProcedural)
            {
                return;
            }
        }
        switch (ModoSeleccionActiva)
        {
            case HelperCache.TipoModoSeleccion.Verices:
                if (AlingVertexByVertex)
                {
                    // The argument is true only when the left button went down this frame while
                    // the right and middle buttons were neither pressed nor held. This keeps a
                    // left click made during a right or middle drag from committing. The same test
                    // is passed to each tool below.
                    UpdateAlingVertexByVertex(InputPTW.GetMouseButtonDown(MouseButtonPTW.Left) && (!InputPTW.GetMouseButtonDown(MouseButtonPTW.Right) && !InputPTW.GetMouseButtonDown(MouseButtonPTW.Middle) && !InputPTW.GetMouseButton(MouseButtonPTW.Right) && !InputPTW.GetMouseButton(MouseButtonPTW.Middle)));
                }
                break;

            case HelperCache.TipoModoSeleccion.Edges:
                // Edge highlighting is switched off on every object while the pointer is over the
                // GUI, and switched back on otherwise.
                if (Overgui)
                {
                    int NumObjetos = Objetos.Count;
                    for (int i = 0; i < NumObjetos; i++)
                    {
                        Objetos[i].ResaltarAristas = false;
                    }
                }
                else
                {
                    int NumObjetos = Objetos.Count;
                    for (int i = 0; i < NumObjetos; i++)
                    {
                        Objetos[i].ResaltarAristas = true;
                    }
                    KeysEdgesUpdate();
                    if (InputPTW.GetMouseButtonDown(MouseButtonPTW.Left) && !InputPTW.GetMouseButtonDown(MouseButtonPTW.Right) && !InputPTW.GetMouseButtonDown(MouseButtonPTW.Middle))
                    {
                        if (!Edge.Isnull)
                        {
                            // Holding Left Control toggles the hovered edge within the current
                            // edge selection. Without it, the selection is cleared first, so the
                            // click leaves only this edge. UltimoEdgeSeleccionado is updated only
                            // when AddorRemoveEdge returns true.
                            if (InputPTW.GetKey(KeyCode.LeftControl, this.name))
                            {
                                if (Edge.Padre.AddorRemoveEdge(Edge.Edge))
                                {
                                    UltimoEdgeSeleccionado = Edge;
                                }
                            }
                            else
                            {
                                Edge.Padre.ClearSelectedEdges(false);
                                if (Edge.Padre.AddorRemoveEdge(Edge.Edge))
                                {
                                    UltimoEdgeSeleccionado = Edge;
                                }
                            }
                            // After the edge set changes, the owner's vertex selection is synced
                            // to the vertices of its selected edges.
                            Edge.Padre.SelectVerticesEdgesSeleccionados();
                        }
                        // SeleccionarVertices runs on each left click in this mode unless
                        // SelectEdgesByRectagleVertex is set, including clicks that hit no edge.
                        if (!SelectEdgesByRectagleVertex)
                        {
                            SeleccionarVertices();
                        }
                    }
                }

                break;

            case HelperCache.TipoModoSeleccion.Faces:
                if (!Overgui)
                {
                    // Escape clears the face selection of the active object only.
                    if (InputPTW.GetKeyDown(KeyCode.Escape, this.name))
                    {
                        DrawPoligonPTW_Activo.ClearSelectedCaras();
                    }
                }
                break;

            case HelperCache.TipoModoSeleccion.Object:

                if (!Overgui)
                {
                    // The A key flips the align-by-vertex toggle and then calls the panel's click
                    // handler directly, so the mode change takes effect on the same frame.
                    if (InputPTW.GetKeyDown(KeyCode.A, this.name))
                    {
                        {
                            PanelTipoSelector.AlingObjectByVertex.isOn = !PanelTipoSelector.AlingObjectByVertex.isOn;
                            PanelTipoSelector.AlingObjectByVertex_Click();
                        }
                    }
                    if (AlingObjectByVertex.isOn)
                    {
                        UpdateAlingObjectByVertex(InputPTW.GetMouseButtonDown(MouseButtonPTW.Left) && (!InputPTW.GetMouseButtonDown(MouseButtonPTW.Right) && !InputPTW.GetMouseButtonDown(MouseButtonPTW.Middle) && !InputPTW.GetMouseButton(MouseButtonPTW.Right) && !InputPTW.GetMouseButton(MouseButtonPTW.Middle)));
                    }
                    // AlinearPivotbyVertex sets OnMouseClickNextCancel after it commits. This
                    // holds pivot picking off until the flag is cleared again.
                    if (PanelTipoSelector.MoveObjectPivot.isOn && !OnMouseClickNextCancel)
                    {
                        UpdateAlingPivot(InputPTW.GetMouseButtonDown(MouseButtonPTW.Left) && (!InputPTW.GetMouseButtonDown(MouseButtonPTW.Right) && !InputPTW.GetMouseButtonDown(MouseButtonPTW.Middle) && !InputPTW.GetMouseButton(MouseButtonPTW.Right) && !InputPTW.GetMouseButton(MouseButtonPTW.Middle)));
                    }
                    // Alt+D switches rotate-by-vertex on.
                    if (InputPTW.Alt && InputPTW.GetKeyDown(KeyCode.D, this.name))
                    {
                        RotateObjectByVertexEnabled(true);
                    }
                    if (RotateObjectByVertex)
                    {
                        UpdateRotateObjectByVertex(InputPTW.GetMouseButtonDown(MouseButtonPTW.Left) && (!InputPTW.GetMouseButtonDown(MouseButtonPTW.Right) && !InputPTW.GetMouseButtonDown(MouseButtonPTW.Middle) && !InputPTW.GetMouseButton(MouseButtonPTW.Right) && !InputPTW.GetMouseButton(MouseButtonPTW.Middle)));
                    }

                    // UpdateCrearCotasVertex returns the nearest vertex position, or
                    // Vector3.positiveInfinity when the mouse is off screen. CrearCotas is checked
                    // again afterwards because that call runs CrearCotasVertexEnabled(false) once
                    // a dimension is finished.
                    if (CrearCotas)
                    {
                        Vector3 PosicionVerticeCercano = UpdateCrearCotasVertex(InputPTW.GetMouseButtonDown(MouseButtonPTW.Left) && (!InputPTW.GetMouseButtonDown(MouseButtonPTW.Right) && !InputPTW.GetMouseButtonDown(MouseButtonPTW.Middle) && !InputPTW.GetMouseButton(MouseButtonPTW.Right) && !InputPTW.GetMouseButton(MouseButtonPTW.Middle)));

                        if (CrearCotas)
                        {
                            UpdateCrearCotasVertexNew(PosicionVerticeCercano);
                        }
                    }
                    if (CrearCotasAngulo)
                    {
                        Update_CrearCotasAngulo(InputPTW.GetMouseButtonDown(MouseButtonPTW.Left) && (!InputPTW.GetMouseButtonDown(MouseButtonPTW.Right) && !InputPTW.GetMouseButtonDown(MouseButtonPTW.Middle) && !InputPTW.GetMouseButton(MouseButtonPTW.Right) && !InputPTW.GetMouseButton(MouseButtonPTW.Middle)));
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Opens the music file picker. It passes this GameObject and the name of
    /// CancionSeleccionadaMSG, which receives the chosen song name.
    /// </summary>
    public void SeleccionarCancionMSG()
    {
        helperPTW.FilePicker_UI.Show(this.gameObject, "CancionSeleccionadaMSG", TipoFicheros.musica);
    }

    /// <summary>
    /// Looks up the chosen song in the scene's song bank and does nothing if no song has that name.
    /// Otherwise a track built with 0 and half of the active SIX duration is added. For example, a
    /// duration of 60 gives 30. The track is then added to the active montage and to the tracker's
    /// rows, and the tracks are reloaded in a coroutine from the new row.
    /// </summary>
    public void CancionSeleccionadaMSG(string NombreCancionenBancoCanciones)
    {
        CancionPTW aCancionPTW = helperPTW.escena.BancoCanciones.DameCancion(NombreCancionenBancoCanciones);
        if (aCancionPTW != null)
        {
            float DuracionTrack = helperPTW.SixActivo.Duracion * 0.5f;
            TrackPTW aTrack = new TrackPTW(0, DuracionTrack, aCancionPTW);
            helperPTW.SixActivo.SixMontajeActivo.Tracks.Add(aTrack);
            EditTracker.TiempoTimeLineSIX = helperPTW.SixActivo.Duracion;
            int RowIndex = EditTracker.AddTrack(aTrack, -1);
            Timing.RunCoroutine(EditTracker.CargarTracks(true, RowIndex, true));
        }
    }

    /// <summary>
    /// Moves ObjetoVacio to the point under the mouse and stores it in PosicionReal. With Control
    /// held, the hit point goes through TruncarVector(1). With Shift held, the nearest vertex is
    /// used, falling back to TruncarVector(0). Otherwise the raw hit point is used.
    /// UpdateSeleccionandoElementos calls this after UpdateCrearCotasVertex, so the PosicionReal
    /// stored in a dimension comes from the previous frame.
    /// </summary>
    public void UpdateCrearCotasVertexNew(Vector3 PosicionVerticeCercano)
    {
        Vector3 MousePoint = Input.mousePosition;
        Ray TheRay = Camara.ScreenPointToRay(MousePoint);
        // When the mouse is off screen (negative coordinates), the method returns without moving
        // anything.
        if (MousePoint.x < 0 || MousePoint.y < 0)
        {
            return;
        }
        RaycastHit hit;
        if (Physics.Raycast(TheRay, out hit))
        {
            Vector3 PosicionIntermedia = Vector3.zero;
            if (InputPTW.Control)
            {
                PosicionIntermedia = hit.point.TruncarVector(1);
            }
            else if (InputPTW.Shift)
            {
                // Vector3.positiveInfinity is the value UpdateCrearCotasVertex returns when it had
                // no mouse position to work with.
                PosicionIntermedia = PosicionVerticeCercano != Vector3.positiveInfinity ? PosicionVerticeCercano : hit.point.TruncarVector(0);
            }
            else
            {
                PosicionIntermedia = hit.point;
            }
            ObjetoVacio.SetActive(true);
            ObjetoVacio.transform.position = PosicionIntermedia;
            PosicionReal = PosicionIntermedia;
        }
        if (!OverGUI.NewUIPointerOver)
        {
            InputPTW.GetMouseButtonDown(MouseButtonPTW.Left);
        }
    }
    #region AlingPivot

    /// <summary>
    /// Two-step pivot placement. While hovering, a sphere marks the nearest vertex of the object
    /// under the mouse. A click then moves the active object's pivot, or the active folder's pivot,
    /// onto that vertex. The gizmo is hidden while this runs.
    /// </summary>
    public void UpdateAlingPivot(bool EjecutarAling)
    {
        EditorGizmoSystem.SetVisibleGizmo(false);
        // Every object is first redrawn in its default wireframe and vertex colors, and then the
        // objects picked for alignment are redrawn in the selected color. The order matters so the
        // highlight is not overwritten.
        int NumObjetos = Objetos.Count;
        for (int i = 0; i < NumObjetos; i++)
        {
            Objetos[i].DrawWireFrameAndVertexSetALLColors(WireFrimeColor(Objetos[i].esPBObject), VertexColor(Objetos[i].esPBObject));
        }
        NumObjetos = ObjetosSeleccionadosAling.Count;
        for (int i = 0; i < NumObjetos; i++)
        {
            DrawPoligonPTW_Controller this_DrawPoligonPTW_Controller = ObjetosSeleccionadosAling[i].transform.GetComponent<VerticeGizmoObjetoEntero>().Padre;
            if (this_DrawPoligonPTW_Controller != null)
            {
                ObjetosSeleccionadosAling[i].transform.GetComponent<VerticeGizmoObjetoEntero>().Padre.DrawWireFrameAndVertexSetALLColors(WireFrimeColorSelected, WireFrimeColorSelected);
            }
        }

        // Raised on every frame this tool runs, not just on clicks.
        EditorObjectSelection.CancelNextUpdate = true;
        Vector3 target = Input.mousePosition;
        Ray ray = Camara.ScreenPointToRay(target);
        if (target.x < 0 || target.y < 0)
        {
            return;
        }
        RaycastHitRenderer rayResult = new RaycastHitRenderer();

        if (SuperRaycast.Raycast(ray, ref rayResult, 1000f, EnviromentPTW.WaterLayerMask))
        {
            DrawPoligonoPTWObjeto_Controller ObjetoController = DameDrawPoligonoPTWObjetoFromCollider(rayResult);
            if (ObjetoController != null)
            {
                ObjetoVacio.transform.position = rayResult.point;
                Vector3 Resultado = ObjetoController.Padre.SelectNearVertex(rayResult.point, !EjecutarAling, !SeleccionadoAlingObjectA, ObjetoController);
                // The click commits through AlingObjectA before that field is reassigned to the
                // hovered object. The vertex used is the one recorded on A during the previous
                // frame's hover.
                if (!SeleccionadoAlingObjectA)
                {
                    if (EjecutarAling)
                    {
                        SeleccionadoAlingObjectA = true;
                        AlinearPivotbyVertex(AlingObjectA);
                    }

                    AlingObjectA = ObjetoController.Padre;
                    AlingObjectASphera.transform.position = Resultado;
                    AlingObjectASpheraSetActive(true);
                    // The hovered vertex is stored on A so that a click on the next frame can
                    // commit it.
                    AlingObjectA.VectorMasCercanoSeleccionado = AlingObjectASphera.transform.position;
                }
                // The sphere scale grows with camera distance so the marker keeps a steady size on
                // screen. For example, a multiplier of 0.02 at 50 units gives 1.
                PortaAngulos.AlingObjectASpheratransformlocalScale = MultiplicadorSizeAlingsSpheres * Vector3.Distance(Camaratransform.position, AlingObjectASphera.transform.position);
            }
            else
            {
                // If the ray hits something that has no polygon controller, a click still commits
                // the last hovered vertex, which is taken from the sphere's position.
                if (!SeleccionadoAlingObjectA)
                {
                    if (EjecutarAling && AlingObjectA != null)
                    {
                        SeleccionadoAlingObjectA = true;
                    }
                }
                if (EjecutarAling && AlingObjectA != null)
                {
                    AlingObjectA.VectorMasCercanoSeleccionado = AlingObjectASphera.transform.position;
                    AlinearPivotbyVertex(AlingObjectA);
                }
            }
        }
        else
        {
            // The same fallback applies when the ray hits nothing at all.
            if (EjecutarAling && AlingObjectA != null)
            {
                AlingObjectA.VectorMasCercanoSeleccionado = AlingObjectASphera.transform.position;
                AlinearPivotbyVertex(AlingObjectA);
            }
        }
        // The active object is outlined in yellow.
        if (DrawPoligonPTW_Activo)
        {
            DrawPoligonPTW_Activo.DrawOver(new Color(1, 1, 0), false);
        }
    }

    /// <summary>
    /// Writes the picked vertex position into the pivot of the active folder if one is set, and
    /// otherwise into the pivot of the active object. It then clears the tool state and rebuilds
    /// the selection around the object that owns the pivot.
    /// </summary>
    private void AlinearPivotbyVertex(DrawPoligonPTW_Controller alingObjectA)
    {
        bool esPivotCarpeta = false;

        // For a reference type, default is null, so this branch means a folder is active. The
        // folder then also becomes the active object.
        if (Carpeta_DrawPoligonPTW_Activo != default)
        {
            Carpeta_DrawPoligonPTW_Activo.VerticesPivotLocalPosition = alingObjectA.VectorMasCercanoSeleccionado;
            DrawPoligonPTW_Activo = Carpeta_DrawPoligonPTW_Activo;
            esPivotCarpeta = true;
        }
        else
        {
            DrawPoligonPTW_Activo.VerticesPivotposition = alingObjectA.VectorMasCercanoSeleccionado;
            esPivotCarpeta = false;
        }
        EscapeKey();
        // The sphere is hidden directly here. The helper call below only acts under its own mode
        // condition.
        AlingObjectASphera.SetActive(false);

        AlingObjectASpheraSetActive(false);
        // The active object is saved before DesseleccionarTodoslosObjetos and restored after it,
        // so the pivot's owner stays active.
        alingObjectA = DrawPoligonPTW_Activo;
        DesseleccionarTodoslosObjetos();
        OnMouseClickNextCancel = true;
        DrawPoligonPTW_Activo = alingObjectA;
        alingObjectA = null;

        if (esPivotCarpeta)
        {
            // In the folder case, each object listed in SeleccionadosdesdeLayer is selected again.
            // The gizmo is then placed using the first entry, so this path expects the list to
            // contain at least one entry.
            int NumSeleccionadosdesdeLayer = SeleccionadosdesdeLayer.Count;
            for (int i = 0; i < NumSeleccionadosdesdeLayer; i++)
            {
                SeleccionadosdesdeLayer[i].Controller.SeleccionarObjetoEntero(true);
            }
            SeleccionarObjetos(false, false);
            EstablecerPosicionGizmo(SeleccionadosdesdeLayer[0], SeleccionadosdesdeLayer);
        }
        else
        {
            SeleccionarObjetos(true, false);
        }
        OnMouseClickNextCancel = true;
        // Switching the pivot toggle off ends pivot mode, so the next frame no longer enters
        // UpdateAlingPivot.
        PanelTipoSelector.MoveObjectPivot.isOn = false;
    }
    #endregion
    /// <summary>
    /// Two-pick vertex-to-vertex alignment. The first click locks object A at its nearest vertex
    /// and makes every other mesh transparent. After that, hovering sets B and a sphere on B's
    /// nearest vertex, and a second click moves A so its vertex meets B's vertex. A is outlined in
    /// yellow and B in red.
    /// </summary>
    public void UpdateAlingVertexByVertex(bool EjecutarAling)
    {
        int NumObjetos = Objetos.Count;
        for (int i = 0; i < NumObjetos; i++)
        {
            Objetos[i].DrawWireFrameAndVertexSetALLColors(WireFrimeColor(Objetos[i].esPBObject), VertexColor(Objetos[i].esPBObject));
        }
        NumObjetos = ObjetosSeleccionadosAling.Count;
        for (int i = 0; i < NumObjetos; i++)
        {
            DrawPoligonPTW_Controller this_DrawPoligonPTW_Controller = ObjetosSeleccionadosAling[i].transform.GetComponent<VerticeGizmoObjetoEntero>().Padre;
            if (this_DrawPoligonPTW_Controller != null)
            {
                ObjetosSeleccionadosAling[i].transform.GetComponent<VerticeGizmoObjetoEntero>().Padre.DrawWireFrameAndVertexSetALLColors(WireFrimeColorSelected, WireFrimeColorSelected);
            }
        }



        EditorObjectSelection.CancelNextUpdate = true;
        Vector3 target = Input.mousePosition;
        Ray ray = Camara.ScreenPointToRay(target);
        if (target.x < 0 || target.y < 0)
        {
            return;
        }
        RaycastHitRenderer rayResult = new RaycastHitRenderer();

        if (SuperRaycast.Raycast(ray, ref rayResult, 1000f))
        {
            DrawPoligonoPTWObjeto_Controller ObjetoController = DameDrawPoligonoPTWObjetoFromCollider(rayResult);

            if (ObjetoController != null)
            {
                ObjetoVacio.transform.position = rayResult.point;
                Vector3 Resultado = ObjetoController.Padre.SelectNearVertex(rayResult.point, !EjecutarAling, !SeleccionadoAlingObjectA, ObjetoController);

                if (!SeleccionadoAlingObjectA)
                {
                    AlingObjectA = ObjetoController.Padre;
                    // Once A is committed, every object is made transparent except A, which stays
                    // opaque.
                    if (EjecutarAling)
                    {
                        int NumObjetos2 = Objetos.Count;
                        for (int i = 0; i < NumObjetos2; i++)
                        {
                            Objetos[i].MallaTransparente = true;
                        }
                        SeleccionadoAlingObjectA = true;
                        AlingObjectA.MallaTransparente = false;
                    }


                    AlingObjectASphera.transform.position = Resultado;
                    AlingObjectASpheraSetActive(true);
                }
                else
                {
                    // While A is locked, whatever controller is under the mouse becomes B on each
                    // frame, even before any click.
                    AlingObjectB = ObjetoController.Padre;
                    if (EjecutarAling)
                    {
                        AlingObjectBSphera.transform.position = Resultado;
                        AlingObjectBSphera.SetActive(true);
                        ArcReactor.Show();
                        AlingObjectA.VectorMasCercanoSeleccionado = AlingObjectASphera.transform.position;
                        AlingObjectB.VectorMasCercanoSeleccionadoB = AlingObjectBSphera.transform.position;
                        AlinearVertexbyVertex(AlingObjectA, AlingObjectB);
                    }
                    else
                    {
                        AlingObjectBSphera.transform.position = Resultado;
                        AlingObjectBSphera.SetActive(true);
                        ArcReactor.Show();
                    }
                }
                PortaAngulos.AlingObjectASpheratransformlocalScale = MultiplicadorSizeAlingsSpheres * Vector3.Distance(Camaratransform.position, AlingObjectASphera.transform.position);
                AlingObjectBSphera.transform.localScale = MultiplicadorSizeAlingsSpheres * Vector3.Distance(Camaratransform.position, AlingObjectBSphera.transform.position);
            }
            else
            {
                // If the ray hits no controller, a click can still lock A. Alignment on a miss
                // needs both A and B to be set, and it uses the current sphere positions.
                if (!SeleccionadoAlingObjectA)
                {
                    if (EjecutarAling && AlingObjectA != null)
                    {
                        SeleccionadoAlingObjectA = true;
                    }
                }
                if (EjecutarAling && AlingObjectA != null && AlingObjectB != null)
                {
                    AlingObjectA.VectorMasCercanoSeleccionado = AlingObjectASphera.transform.position;
                    AlingObjectB.VectorMasCercanoSeleccionadoB = AlingObjectBSphera.transform.position;
                    AlinearVertexbyVertex(AlingObjectA, AlingObjectB);
                }
            }
        }
        else
        {
            if (EjecutarAling && AlingObjectA != null && AlingObjectB != null)
            {
                AlingObjectA.VectorMasCercanoSeleccionado = AlingObjectASphera.transform.position;
                AlingObjectB.VectorMasCercanoSeleccionadoB = AlingObjectBSphera.transform.position;
                AlinearVertexbyVertex(AlingObjectA, AlingObjectB);
            }
        }
        if (AlingObjectA)
        {
            AlingObjectA.DrawOver(new Color(1, 1, 0), false);
        }
        if (AlingObjectB)
        {

            AlingObjectB.DrawOver(new Color(1, 0, 0), false);
        }
    }

    /// <summary>
    /// Shows or hides sphere A in every mode except vertex mode with vertex-to-vertex alignment
    /// off. For example, in vertex mode with AlingVertexByVertex false, the call does nothing.
    /// </summary>
    public void AlingObjectASpheraSetActive(bool valor)
    {
        if (ModoSeleccionActiva != TipoModoSeleccion.Verices || (ModoSeleccionActiva == TipoModoSeleccion.Verices && AlingVertexByVertex))
        {
            AlingObjectASphera.SetActive(valor);
        }
    }




    /// <summary>
    /// Records an undo for A without refreshing the vertex totals, then moves A so its chosen
    /// vertex lands on B's chosen vertex. Both callers pass the fields AlingObjectA and
    /// AlingObjectB, so each parameter and its field name the same object here.
    /// </summary>
    private void AlinearVertexbyVertex(DrawPoligonPTW_Controller alingObjectA, DrawPoligonPTW_Controller alingObjectB)
    {
        DebugPTW.Log("");
        AddUndo(alingObjectA, false);
        // A stays transparent unless it is the active object.
        AlingObjectA.MallaTransparente = DrawPoligonPTW_Activo != AlingObjectA;
        AlingObjectA.AlingVertex(AlingObjectA.VectorMasCercanoSeleccionado, alingObjectB.VectorMasCercanoSeleccionadoB);
        OnMouseClickNextCancel = true;
        // The tool is re-enabled through AlingVertexByVertexEnabled(true) after each alignment,
        // and OnMouseClickNextCancel is set just before.
        AlingVertexByVertexEnabled(true);
    }

    /// <summary>
    /// Finds the polygon object controller for a hit. It looks on the hit object first, then
    /// through GetComponentsInParent (which includes the object itself and its ancestors, inactive
    /// ones too), then through its children, and returns the first match or null. For example, a
    /// hit on a child mesh with no controller of its own resolves to its parent's controller.
    /// </summary>
    public DrawPoligonoPTWObjeto_Controller DameDrawPoligonoPTWObjetoFromCollider(RaycastHitRenderer hit)
    {
        DrawPoligonoPTWObjeto_Controller ObjetoController = hit.gameObject.GetComponent<DrawPoligonoPTWObjeto_Controller>();
        if (ObjetoController != null)
        {
            return ObjetoController;
        }
        else
        {
            DrawPoligonoPTWObjeto_Controller[] ObjectswithControllers = hit.gameObject.GetComponentsInParent<DrawPoligonoPTWObjeto_Controller>(true);
            if (ObjectswithControllers.Length > 0)
            {
                return ObjectswithControllers[0];
            }
            else
            {
                ObjectswithControllers = hit.gameObject.GetComponentsInChildren<DrawPoligonoPTWObjeto_Controller>(true);
                if (ObjectswithControllers.Length > 0)
                {
                    return ObjectswithControllers[0];
                }
                else
                {
                    return null;
                }
            }
        }
    }

    /// <summary>
    /// Same three-stage search as above, for a physics RaycastHit, starting from the hit
    /// transform's GameObject.
    /// </summary>
    public DrawPoligonoPTWObjeto_Controller DameDrawPoligonoPTWObjetoFromCollider(RaycastHit hit)
    {
        DrawPoligonoPTWObjeto_Controller ObjetoController = hit.transform.gameObject.GetComponent<DrawPoligonoPTWObjeto_Controller>();
        if (ObjetoController != null)
        {
            return ObjetoController;
        }
        else
        {
            DrawPoligonoPTWObjeto_Controller[] ObjectswithControllers = hit.transform.gameObject.GetComponentsInParent<DrawPoligonoPTWObjeto_Controller>(true);
            if (ObjectswithControllers.Length > 0)
            {
                return ObjectswithControllers[0];
            }
            else
            {
                ObjectswithControllers = hit.transform.gameObject.GetComponentsInChildren<DrawPoligonoPTWObjeto_Controller>(true);
                if (ObjectswithControllers.Length > 0)
                {
                    return ObjectswithControllers[0];
                }
                else
                {
                    return null;
                }
            }
        }
    }

    /// <summary>
    /// Two-pick distance dimension. The first click creates a CotaData, registers it and adds
    /// vertex one. The second click adds vertex two and then either shows the dimension panel and
    /// switches creation off, or, with Alt held, resets and keeps creation on for another
    /// dimension. Returns the nearest vertex position, or Vector3.positiveInfinity when the mouse
    /// is off screen.
    /// </summary>
    public Vector3 UpdateCrearCotasVertex(bool EjecutarAling)
    {
        int NumObjetos = Objetos.Count;
        for (int i = 0; i < NumObjetos; i++)
        {
            Objetos[i].DrawWireFrameAndVertexSetALLColors(WireFrimeColor(Objetos[i].esPBObject), VertexColor(Objetos[i].esPBObject));
        }
        NumObjetos = ObjetosSeleccionadosAling.Count;
        for (int i = 0; i < NumObjetos; i++)
        {
            DrawPoligonPTW_Controller this_DrawPoligonPTW_Controller = ObjetosSeleccionadosAling[i].transform.GetComponent<VerticeGizmoObjetoEntero>().Padre;
            if (this_DrawPoligonPTW_Controller != null)
            {
                ObjetosSeleccionadosAling[i].transform.GetComponent<VerticeGizmoObjetoEntero>().Padre.DrawWireFrameAndVertexSetALLColors(WireFrimeColorSelected, WireFrimeColorSelected);
            }
        }
        EditorObjectSelection.CancelNextUpdate = true;
        Vector3 target = Input.mousePosition;
        Ray ray = Camara.ScreenPointToRay(target);
        if (target.x < 0 || target.y < 0)
        {
            return Vector3.positiveInfinity;
        }
        RaycastHitRenderer rayResult = new RaycastHitRenderer();

        if (SuperRaycast.Raycast(ray, ref rayResult, 1000f))
        {
            DrawPoligonoPTWObjeto_Controller ObjetoController = DameDrawPoligonoPTWObjetoFromCollider(rayResult);

            if (ObjetoController != null)
            {
                // The last hovered controller is kept in ObjetoController0, and the miss branches
                // below fall back to it.
                ObjetoController0 = ObjetoController;
                ObjetoVacio.transform.position = rayResult.point;
                VerticeIndex = 0;
                // The mesh, vertex index and mesh index of the nearest vertex come back through
                // out fields. AddVerticeCotas later reads them, including on frames where the ray
                // misses.
                PosicionAlingObject = ObjetoController.Padre.SelectNearVertex(rayResult.point, false, !SeleccionadoAlingObjectA, ObjetoController, out MeshBuscada, out VerticeIndex, out indexmesh, false);
                if (!SeleccionadoAlingObjectA)
                {
                    if (EjecutarAling)
                    {
                        SeleccionadoAlingObjectA = true;
                        // Prompts the user to pick the second vertex.
                        AddLog("Step 2/2: Select Next vertex.");
                        CotaVerticesActiva = new CotaData();
                        this.CotasVerticesPTWController.AddCota(CotaVerticesActiva);
                        CotaVerticesActiva.AddVerticeCotas(MeshBuscada, VerticeIndex, ObjetoController.Padre.AssetMesh, indexmesh, ObjetoController.gameObject, TipoCotaPTW.Distancia, PosicionReal);
                    }

                    AlingObjectA = ObjetoController.Padre;
                    AlingObjectASphera.transform.position = PosicionAlingObject;
                    AlingObjectASpheraSetActive(true);
                }
                else
                {
                    AlingObjectB = ObjetoController.Padre;
                    if (EjecutarAling)
                    {
                        AlingObjectBSphera.transform.position = PosicionAlingObject;
                        AlingObjectBSphera.SetActive(true);
                        ArcReactor.Show();
                        AlingObjectA.VectorMasCercanoSeleccionado = AlingObjectASphera.transform.position;
                        AlingObjectB.VectorMasCercanoSeleccionadoB = AlingObjectBSphera.transform.position;
                        CotaVerticesActiva.AddVerticeCotas(MeshBuscada, VerticeIndex, ObjetoController.Padre.AssetMesh, indexmesh, ObjetoController.gameObject, TipoCotaPTW.Distancia, PosicionReal);
                        // With Alt held, EscapeKey resets the tool and creation is switched back
                        // on for a fresh dimension, instead of showing this one in the panel.
                        if (InputPTW.Alt)
                        {
                            EscapeKey();
                            CrearCotasVertexEnabled(true);
                        }
                        else
                        {
                            this.CotasVerticesPTWController.Show(CotaVerticesActiva);
                            this.CotasVerticesPTWController.PanelCotaController.ValordelaCotaSelect();
                            CrearCotasVertexEnabled(false);
                        }

                    }
                    else
                    {
                        AlingObjectBSphera.transform.position = PosicionAlingObject;
                        AlingObjectBSphera.SetActive(true);
                        ArcReactor.Show();
                    }
                }
                PortaAngulos.AlingObjectASpheratransformlocalScale = MultiplicadorSizeAlingsSpheres * Vector3.Distance(Camaratransform.position, AlingObjectASphera.transform.position);
                AlingObjectBSphera.transform.localScale = MultiplicadorSizeAlingsSpheres * Vector3.Distance(Camaratransform.position, AlingObjectBSphera.transform.position);
            }
            else
            {
                // On a hit with no controller, the previous frame's controller, vertex data and
                // PosicionAlingObject stand in. This lets a click just off the mesh still pick the
                // last hovered vertex.
                if (!SeleccionadoAlingObjectA)
                {
                    if (EjecutarAling && ObjetoController0 != null)
                    {
                        SeleccionadoAlingObjectA = true;
                        AddLog("Step 2/2: Select Next vertex.");

                        CotaVerticesActiva = new CotaData();
                        this.CotasVerticesPTWController.AddCota(CotaVerticesActiva);
                        CotaVerticesActiva.AddVerticeCotas(MeshBuscada, VerticeIndex, ObjetoController0.Padre.AssetMesh, indexmesh, ObjetoController0.gameObject, TipoCotaPTW.Distancia, PosicionReal);
                    }
                    if (ObjetoController0 != null)
                    {
                        AlingObjectA = ObjetoController0.Padre;
                    }
                    AlingObjectASphera.transform.position = PosicionAlingObject;
                    AlingObjectASpheraSetActive(true);
                }
                else
                {
                    AlingObjectB = ObjetoController0.Padre;
                    if (EjecutarAling)
                    {
                        AlingObjectBSphera.transform.position = PosicionAlingObject;
                        AlingObjectBSphera.SetActive(true);
                        ArcReactor.Show();
                        AlingObjectA.VectorMasCercanoSeleccionado = AlingObjectASphera.transform.position;
                        AlingObjectB.VectorMasCercanoSeleccionadoB = AlingObjectBSphera.transform.position;
                        CotaVerticesActiva.AddVerticeCotas(MeshBuscada, VerticeIndex, ObjetoController0.Padre.AssetMesh, indexmesh, ObjetoController0.gameObject, TipoCotaPTW.Distancia, PosicionReal);
                        if (InputPTW.Alt)
                        {
                            EscapeKey();
                            CrearCotasVertexEnabled(true);

                        }
                        else
                        {
                            this.CotasVerticesPTWController.Show(CotaVerticesActiva);
                            this.CotasVerticesPTWController.PanelCotaController.ValordelaCotaSelect();
                            CrearCotasVertexEnabled(false);
                        }
                    }
                    else
                    {
                        AlingObjectBSphera.transform.position = PosicionAlingObject;
                        AlingObjectBSphera.SetActive(true);
                        ArcReactor.Show();
                    }
                }
            }
        }
        else
        {
            // Same fallback when the ray hits nothing: the values from the last successful hover
            // are used.
            if (!SeleccionadoAlingObjectA)
            {
                if (EjecutarAling && ObjetoController0 != null)
                {
                    SeleccionadoAlingObjectA = true;
                    AddLog("Step 2/2: Select Next vertex. ");
                    CotaVerticesActiva = new CotaData();
                    this.CotasVerticesPTWController.AddCota(CotaVerticesActiva);
                    CotaVerticesActiva.AddVerticeCotas(MeshBuscada, VerticeIndex, ObjetoController0.Padre.AssetMesh, indexmesh, ObjetoController0.gameObject, TipoCotaPTW.Distancia, PosicionReal);

                }
                if (ObjetoController0 != null)
                {
                    AlingObjectA = ObjetoController0.Padre;
                }
                AlingObjectASphera.transform.position = PosicionAlingObject;
                AlingObjectASpheraSetActive(true);
            }
            else
            {
                AlingObjectB = ObjetoController0.Padre;
                if (EjecutarAling)
                {
                    AlingObjectBSphera.transform.position = PosicionAlingObject;
                    AlingObjectBSphera.SetActive(true);
                    ArcReactor.Show();
                    AlingObjectA.VectorMasCercanoSeleccionado = AlingObjectASphera.transform.position;
                    AlingObjectB.VectorMasCercanoSeleccionadoB = AlingObjectBSphera.transform.position;
                    CotaVerticesActiva.AddVerticeCotas(MeshBuscada, VerticeIndex, ObjetoController0.Padre.AssetMesh, indexmesh, ObjetoController0.gameObject, TipoCotaPTW.Distancia, PosicionReal);
                    if (InputPTW.Alt)
                    {
                        EscapeKey();
                        CrearCotasVertexEnabled(true);
                    }
                    else
                    {
                        this.CotasVerticesPTWController.Show(CotaVerticesActiva);
                        this.CotasVerticesPTWController.PanelCotaController.ValordelaCotaSelect();
                        CrearCotasVertexEnabled(false);
                    }

                }
                else
                {
                    AlingObjectBSphera.transform.position = PosicionAlingObject;
                    AlingObjectBSphera.SetActive(true);
                    ArcReactor.Show();
                }
            }
        }
        // A is outlined in green. The returned position may be left over from an earlier frame
        // when this frame's ray missed.
        if (AlingObjectA)
        {
            AlingObjectA.DrawOver(new Color(0, 1, 0), false);
        }
        return PosicionAlingObject;
    }

    /// <summary>
    /// Instantiates either the 360 player prefab or the regular 3D player prefab. It initialises
    /// the materials on the YoutubePlayerPTW found among the children (inactive ones included),
    /// then activates the instance and returns it.
    /// </summary>
    internal GameObject CrearVideoPlayer(bool is360)
    {
        var newItem = is360 ? Instantiate(SystemGameObjectsPTW.YoutubePlayer360_Prefab) : Instantiate(SystemGameObjectsPTW.YoutubePlayer3DItemPrefab);
        newItem.GetComponentInChildren<YoutubePlayerPTW>(true).InitMateriales();
        newItem.SetActive(true);
        return newItem;
    }
}
