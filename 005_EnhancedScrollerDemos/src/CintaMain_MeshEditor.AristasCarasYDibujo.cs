/*
 * Runs a mesh editor's pointer-driven tools: vertex-based rotation and alignment, face, edge and
 * vertex picking under the mouse, polygon drawing, finishing of the drawing modes, on-screen
 * logging, menu hiding and loading a file from bytes. Rotation is split over three methods.
 * RotarObjetosByVertex prepares the objects and starts a LeanTween value tween on this component's
 * gameObject, UpdateAlingAnimation receives each tweened angle, and FinALingAnimation closes the
 * operation; the rotarObjetos field carries the list between them. The picking methods each build
 * a ray from the mouse position through Camara and return early when either coordinate is
 * negative. They leave their results in shared state such as Face, Edge, ObjetoVacio, AlingObjectA
 * and the vertex selection lists. The file load is a coroutine that runs its steps one after
 * another and keeps helperPTW.CargandoFichero set while they run.
 */
using PorralCore;

public partial class CintaMain_MeshEditor : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// The Angulo argument only appears in the debug log. The tween's end angle comes from
    /// AnguloOut times SentidoAngulos.y, so AnguloOut 90 with y = -1 tweens the sphere's yaw from 0
    /// to -90 over AlingTiempoAnimacion.
    /// </summary>
    private void RotarObjetosByVertex(System.Collections.Generic.List<DrawPoligonPTW_Controller> rotarObjetos, double Angulo)
    {
        DebugPTW.Log("Angulo:" + (-(float)Angulo).ToString() +
            " AnguloOut: " + AnguloOut.ToString() +
            " SentidoAngulo: " + SentidoAngulos.ToString());

        float AnguloInicio = 0;
        float AnguloFin = AnguloOut * SentidoAngulos.y;

        AlingObjectASpheraSetActive(true);

        for (int i = 0; i < rotarObjetos.Count; i++)
        {
            // Vertex gizmos are rebuilt only when the list is null or empty, before each object is
            // handed the sphere's transform through RotarByVertexBefore.
            if (rotarObjetos[i].VerticesGizmo == null
                || rotarObjetos[i].VerticesGizmo.Count == 0)
            {
                rotarObjetos[i].Refresh_VerticesRealesGizmos();
            }
            rotarObjetos[i].RotarByVertexBefore(AlingObjectASphera.transform);
        }
        // Kept in a field because the tween callbacks, UpdateAlingAnimation and FinALingAnimation,
        // take no list argument and read this one.
        this.rotarObjetos = rotarObjetos;
        // Cancels any tween still running on this gameObject, so that two alignment animations
        // never drive the sphere at the same time.
        LeanTween.cancel(gameObject);
        LeanTween.value(gameObject, UpdateAlingAnimation, AnguloInicio, AnguloFin, AlingTiempoAnimacion)
            .setEase(Aling_LeanTweenType)
            .setOnComplete(FinALingAnimation);
    }

    /// <summary>
    /// Called by the tween with each interpolated angle. Only the Y Euler angle of the sphere is
    /// set, so X and Z stay at 0, and each rotating object's mesh then has its dimension display
    /// refreshed.
    /// </summary>
    private void UpdateAlingAnimation(float Angulo)
    {
        AlingObjectASphera.transform.localEulerAngles = new UnityEngine.Vector3(0, Angulo, 0);
        for (int i = 0; i < rotarObjetos.Count; i++)
        {
            CotasVerticesPTWController.Refresh(rotarObjetos[i].AssetMesh);
        }
    }

    /// <summary>
    /// Completion callback of the tween. The sphere's local rotation is reset to identity, so the
    /// next rotation again starts from 0 degrees, and then the rotate-by-vertex mode is switched
    /// back on.
    /// </summary>
    public void FinALingAnimation()
    {
        for (int i = 0; i < rotarObjetos.Count; i++)
        {
            rotarObjetos[i].FinRotacionbyVertex();
        }
        AlingObjectASphera.SetActive(false);
        AlingObjectASphera.transform.localRotation = UnityEngine.Quaternion.identity;
        RotateObjectByVertexEnabled(true);
    }

    /// <summary>
    /// The offset is A's picked vertex minus B's picked vertex. For example, A at (2,0,0) and B at
    /// (1,0,0) give a TotalMove of (1,0,0), and that offset is passed to every object being moved.
    /// </summary>
    void AlinearObjetosbyVertex(DrawPoligonPTW_Controller alingObjectA, DrawPoligonPTW_Controller alingObjectB)
    {
        UnityEngine.Vector3 TotalMove = alingObjectA.VectorMasCercanoSeleccionado
            - alingObjectB.VectorMasCercanoSeleccionadoB;

        // With zero or one aligned selection, only object A moves. Holding Control first adds a
        // clone of A to Objetos. A non-clonable object only logs a message and is still moved.
        if (ObjetosSeleccionadosAling.Count <= 1)
        {
            if (InputPTW.Control)
            {
                if (alingObjectA.Clonable)
                {
                    var Clon = alingObjectA.Clone(true, alingObjectA.AssetMesh);

                    Objetos.AddIfnoExist(Clon);
                    UpdateElementosAmontonados();
                    RefreshLayers();
                }
                else
                {
                    AddLog("Objeto no Clonable!!!", TipodeLog.info);
                }

            }
            // The undo entry is recorded before AlingToAsync is called, so it holds the state from
            // before the move.
            AddUndo(alingObjectA, false, TipoUndoMesh.Completo, true);

            alingObjectA.AlingToAsync(TotalMove);
        }
        else
        {
            // With several objects selected, Alt duplicates the selection first, and the
            // duplicates get clear wireframe and vertex colors.
            if (InputPTW.Alt)
            {
                var Clones = Duplicate_Click(false);
                for (int i = 0; i < Clones.Count; i++)
                {
                    Clones[i].DrawWireFrameAndVertexSetALLColors(UnityEngine.Color.clear, UnityEngine.Color.clear, true);
                }
            }

            for (int i = 0; i < ObjetosSeleccionadosAling.Count; i++)
            {
                // Each selected gizmo leads to its owning object through the Padre of its
                // VerticeGizmoObjetoEntero component. Entries whose Padre is null are skipped.
                DrawPoligonPTW_Controller ObjetoaMover = ObjetosSeleccionadosAling[i].transform
                    .GetComponent<VerticeGizmoObjetoEntero>().Padre;

                if (ObjetoaMover != null)
                {
                    AddUndo(ObjetoaMover, false, TipoUndoMesh.Completo, true);

                    ObjetoaMover.AlingToAsync(TotalMove);

                    // Moved objects are tinted olive (0.5, 0.5, 0) in both wireframe and vertex
                    // color.
                    ObjetoaMover.DrawWireFrameAndVertexSetALLColors(
                        new UnityEngine.Color(0.5f, 0.5f, 0f), new UnityEngine.Color(0.5f, 0.5f, 0f));
                }
            }
        }
        // Marks the next mouse click to be cancelled and switches alignment mode back on, for both
        // the single and the multiple branch.
        OnMouseClickNextCancel = true;
        AlingObjectByVertexEnabled(true);
    }

    #region Select Edge,Face...

    private void KeysEdgesUpdate()
    {
    }

    /// <summary>
    /// At the start of a drag on the general cursor, the scene's active paths are updated.
    /// </summary>
    public void Cursor_BeguiDrag()
    {
        helperPTW.escenaMM.UpdatePathActivos();
    }

    /// <summary>
    /// While the general cursor is dragged, any active gizmo is told to cancel. The slider value is
    /// written to helperPTW.Porcentaje before UpdateCursoresValue and Refresh, so both of them see
    /// the new value.
    /// </summary>
    public void Cursor_Drag()
    {
        if (helperPTW.CintaMain_MeshEditor.ActiveGizmo != null)
        {
            RTEditor_V12.Gizmo.Cancel = true;
        }
        helperPTW.RefreshSoloSeleccionados = false;
        helperPTW.DragCursorGeneral = true;
        helperPTW.Porcentaje = CursorGeneral.value;
        helperPTW.UpdateCursoresValue();
        helperPTW.Refresh();
        UpdateMnotajeEscenaKeyActiva();
    }

    public void UpdateMnotajeEscenaKeyActiva()
    {
        CursorGeneral.UpdateKeyActiva();
    }

    /// <summary>
    /// Undoes the drag state set in Cursor_Drag and also turns off the camera fade.
    /// </summary>
    public void Cursor_EndDrag()
    {
        if (helperPTW.CintaMain_MeshEditor.ActiveGizmo != null)
        {
            RTEditor_V12.Gizmo.Cancel = false;
        }
        helperPTW.DragCursorGeneral = false;
        helperPTW.CameraFade.enabled = false;
    }

    /// <summary>
    /// Logs one notification for each object in Objetos, taken from that object's EdgeConnectSelect
    /// result.
    /// </summary>
    public void EdgeConnectSelect_Click()
    {
        for (int i = 0; i < Objetos.Count; i++)
        {
            AddLog(Objetos[i].EdgeConnectSelect().notification.ToString());
        }
    }

    /// <summary>
    /// Each object extends its own selection, and SeleccionarVertices runs once after the loop to
    /// pick up all of them. The loop and face variants below follow the same pattern.
    /// </summary>
    public void EdgeRingSelect_Click()
    {
        for (int i = 0; i < Objetos.Count; i++)
        {
            Objetos[i].EdgeRingSelect();
        }
        SeleccionarVertices();
    }

    public void EdgeLoopSelect_Click()
    {
        for (int i = 0; i < Objetos.Count; i++)
        {
            Objetos[i].EdgeLoopSelect();
        }
        SeleccionarVertices();
    }

    public void FaceRingSelect_Click()
    {
        for (int i = 0; i < Objetos.Count; i++)
        {
            Objetos[i].FaceRingSelect();
        }
        SeleccionarVertices();
    }

    public void FaceLoopSelect_Click()
    {
        for (int i = 0; i < Objetos.Count; i++)
        {
            Objetos[i].FaceLoopSelect();
        }
        SeleccionarVertices();
    }

    private void UpdateSelectObject()
    {
    }

    /// <summary>
    /// Every object's selection is cleared, and an empty list is passed to the editor selection.
    /// CancelNextUpdate is set just before that call, as in the other places that change the editor
    /// selection.
    /// </summary>
    public void DesseleccionarTodoslosVertices()
    {
        System.Collections.Generic.List<UnityEngine.GameObject> VerticestoSelect
            = new System.Collections.Generic.List<UnityEngine.GameObject>();
        for (int i = 0; i < Objetos.Count; i++)
        {
            Objetos[i].ClearVerticesSeleccionados(true);
        }

        ActiveGizmo.Hide();
        VerticesSeleccionados.Clear();
        EditorObjectSelection.CancelNextUpdate = true;
        EditorObjectSelection.SetSelectedObjects(VerticestoSelect, false, false);
        AlingObjectVerticesSeleccionados.SetActive(false);
    }

    /// <summary>
    /// VerticesSeleccionados is cleared and rebuilt from each object's current selection, so
    /// repeated calls never add the same vertices twice. The matching gizmo GameObjects become the
    /// editor selection.
    /// </summary>
    public void SeleccionarVerticesSeleccionados()
    {
        System.Collections.Generic.List<UnityEngine.GameObject> VerticestoSelect
            = new System.Collections.Generic.List<UnityEngine.GameObject>();
        VerticesSeleccionados.Clear();
        for (int i = 0; i < Objetos.Count; i++)
        {
            VerticestoSelect.AddRange(Objetos[i].VerticesSeleccionadosGameObjects);
            VerticesSeleccionados.AddRange(Objetos[i].VerticesSeleccionados);
        }
        EditorObjectSelection.CancelNextUpdate = true;
        EditorObjectSelection.SetSelectedObjects(VerticestoSelect, true, false);
        ActiveGizmo.Hide();
    }

    /// <summary>
    /// While dragging, the hover marker is hidden and nothing is picked. In rectangle selection
    /// mode Face is only marked null, and the surface laser runs when the surface sub-mode is also
    /// on.
    /// </summary>
    private void UpdateNearestFace(bool CreandoCotaLaser)
    {
        if (Drageando)
        {
            ObjetoVacio.SetActive(false);
            return;
        }
        if (SelectFacesByRectagleVertex)
        {
            if (SelectFacesBySurfaceVertex)
            {
                UpdateSelectSurfaceVertex();
                EditorObjectSelection.CancelNextUpdate = true;
            }
            Face.Isnull = true;
            return;
        }
        Edge.Isnull = true;
        EditorObjectSelection.CancelNextUpdate = true;
        UnityEngine.Vector3 posicionRaton = UnityEngine.Input.mousePosition;
        UnityEngine.Ray ray = Camara.ScreenPointToRay(posicionRaton);

        // A negative coordinate means the pointer is left of or below the view. Edge has already
        // been marked null at this point.
        if (posicionRaton.x < 0 || posicionRaton.y < 0)
        {
            return;
        }
        UnityEngine.RaycastHit hit;
        bool rayIsHit = UnityEngine.Physics.Raycast(ray, out hit);

        // Face is marked null before the hit test, so a miss or a rejected hit leaves no face
        // picked.
        Face.Isnull = true;
        if (rayIsHit)
        {
            var DrawPoligonPTW_ObjetoColliderFace = DameDrawPoligonoPTWObjetoFromCollider(hit);
            // A hit counts only if it maps to an editor object whose Padre is selected, or if a
            // laser dimension is being created. In laser mode the hover marker stays hidden.
            if (DrawPoligonPTW_ObjetoColliderFace != null
                && (CreandoCotaLaser || DrawPoligonPTW_ObjetoColliderFace.Padre.Seleccionado))
            {
                // Every object's nearest face is cleared first, so only the object that was hit
                // can keep a highlighted face.
                for (int i = 0; i < Objetos.Count; i++)
                {
                    Objetos[i].nearest_Face = null;
                }
                ObjetoVacio.gameObject.SetActive(!CreandoCotaLaser);
                ObjetoVacio.transform.position = hit.point;

                int Index;
                var current_Face = DrawPoligonPTW_ObjetoColliderFace.Padre.UpdateFaceOver(hit, out Index);

                // Face is replaced with a new record only when the hit object reports a face under
                // the hit. Its index comes from the out parameter.
                if (current_Face != null)
                {
                    Face = new FaceSeleccionada();
                    Face.Face = current_Face;
                    Face.FaceIndex = Index;
                    Face.Padre = DrawPoligonPTW_ObjetoColliderFace.Padre;
                }
            }
        }
        else
        {
            ObjetoVacio.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// With SelectNearVertex on, the ray is tested only against the active object's renderer and
    /// asks for UV data. Otherwise a general raycast up to 1000 units is used. The hit object's
    /// Padre returns the position of the nearest vertex as V3.
    /// </summary>
    public void UpdateNearVertex(bool EjecutarAling)
    {
        EditorObjectSelection.CancelNextUpdate = true;
        UnityEngine.Vector3 posicionRaton = UnityEngine.Input.mousePosition;
        UnityEngine.Ray ray = Camara.ScreenPointToRay(posicionRaton);

        if (posicionRaton.x < 0 || posicionRaton.y < 0)
        {
            return;
        }

        RaycastHitRenderer RaycastHitRenderer = new RaycastHitRenderer();

        bool rayIsHit =
      SelectNearVertex ? SuperRaycast.Raycast(ray,
            DrawPoligonPTW_Activo.m_Mesh.GetComponent<UnityEngine.Renderer>(),
      ref RaycastHitRenderer, SuperRaycast.DataToReturn.UV, null) : SuperRaycast.Raycast(ray, ref RaycastHitRenderer, 1000f);

        if (rayIsHit)
        {
            ObjetoVacio.SetActive(true);
            var DrawPoligonPTW_ObjetoColliderFace = DameDrawPoligonoPTWObjetoFromCollider(RaycastHitRenderer);

            if (DrawPoligonPTW_ObjetoColliderFace != null)
            {
                ObjetoVacio.transform.position = RaycastHitRenderer.point;

                UnityEngine.Vector3 V3 = DrawPoligonPTW_ObjetoColliderFace.Padre.SelectNearVertex(
                    RaycastHitRenderer.point, !EjecutarAling, !SeleccionadoAlingObjectA,
                    DrawPoligonPTW_ObjetoColliderFace, true);

                // These steps run only while object A has not yet been chosen. Because && binds
                // tighter than ||, the test reads (click and neither Control nor Shift) or
                // Control. So while Control is held, the vertex under the cursor is selected on
                // every call, clicked or not. Shift deselects it. Extra mouse buttons block both
                // actions.
                if (!SeleccionadoAlingObjectA)
                {
                    if (EjecutarAling && !InputPTW.Control && !InputPTW.Shift
                    || InputPTW.Control)
                    {
                        if (!InputPTW.PulsadosBotonesAuxiliaresRaton)
                        {
                            DrawPoligonPTW_ObjetoColliderFace.SeleccionarVertice(V3);
                            SeleccionarVerticesSeleccionados();
                        }
                    }

                    if (InputPTW.Shift)
                    {
                        if (!InputPTW.PulsadosBotonesAuxiliaresRaton)
                        {
                            DrawPoligonPTW_ObjetoColliderFace.DesSeleccionarVertice(V3);
                            SeleccionarVerticesSeleccionados();
                        }
                    }

                    // The object under the cursor becomes alignment candidate A, and the sphere is
                    // placed on the picked vertex.
                    AlingObjectA = DrawPoligonPTW_ObjetoColliderFace.Padre;
                    AlingObjectASphera.transform.position = V3;
                    AlingObjectASpheraSetActive(true);
                }

                // The sphere size value is the multiplier times the camera distance. For example,
                // 0.02 × 10 units gives 0.2, so a farther sphere gets a larger value.
                PortaAngulos.AlingObjectASpheratransformlocalScale = MultiplicadorSizeAlingsSpheres
                    * UnityEngine.Vector3.Distance(Camaratransform.position, AlingObjectASphera.transform.position);
            }
        }
        else
        {
            ObjetoVacio.SetActive(false);
        }
    }

    /// <summary>
    /// EjecutarAling is true only in the frame the left button goes down while the right and middle
    /// buttons are neither pressed nor held.
    /// </summary>
    private void UpdateNearVertex()
    {
        if (SelectNearVertex)
        {
            bool EjecutarAling = InputPTW.GetMouseButtonDown(0)
                && (!InputPTW.GetMouseButtonDown(1) && !InputPTW.GetMouseButtonDown(2)
                && !InputPTW.GetMouseButton(1) && !InputPTW.GetMouseButton(2));

            UpdateNearVertex(EjecutarAling);
        }
    }

    public void SetObjectVisibilityDirty()
    {
        EditorCamera_V12.SetObjectVisibilityDirty();
    }

    /// <summary>
    /// In rectangle or surface edge modes no edge is hovered. Only the surface mode runs the laser,
    /// and Face is marked null before returning.
    /// </summary>
    private void UpdateNearestEdge()
    {
        if (SelectEdgesByRectagleVertex || SelectEdgeBySurface)
        {
            if (SelectEdgeBySurface)
            {
                UpdateSelectSurfaceVertex();
                EditorObjectSelection.CancelNextUpdate = true;
            }
            Face.Isnull = true;
            return;
        }
        UnityEngine.Vector3 posicionRaton = UnityEngine.Input.mousePosition;
        UnityEngine.Ray ray = Camara.ScreenPointToRay(posicionRaton);

        if (posicionRaton.x < 0 || posicionRaton.y < 0)
        {
            return;
        }
        RaycastHitRenderer RaycastHitRenderer = new RaycastHitRenderer();

        bool rayIsHit = SuperRaycast.Raycast(ray, ref RaycastHitRenderer, float.MaxValue);

        // (-1, -1) is the starting value of the edge passed to UpdateEdgeOver.
        ProBuilder2.Common.pb_Edge current_Edge = new ProBuilder2.Common.pb_Edge(-1, -1);

        // Unlike the other picks, this raycast has no distance limit. On a miss Edge keeps its
        // previous value.
        if (rayIsHit)
        {
            var DrawPoligonPTW_ObjetoColliderFace = DameDrawPoligonoPTWObjetoFromCollider(RaycastHitRenderer);
            if (DrawPoligonPTW_ObjetoColliderFace != null)
            {
                ObjetoVacio.transform.position = RaycastHitRenderer.point;
                if (DrawPoligonPTW_ObjetoColliderFace.Padre != null)
                {
                    // Every object's nearest edge is cleared before the hit object looks for its
                    // own. Edge is then replaced with whatever UpdateEdgeOver returned.
                    for (int i = 0; i < Objetos.Count; i++)
                    {
                        Objetos[i].NearestedegeClear();
                    }
                    DrawPoligonPTW_ObjetoColliderFace.Padre.UpdateEdgeOver(RaycastHitRenderer.point, out current_Edge);

                    EdgeSeleccionado EdgeSeleccionado = new EdgeSeleccionado();
                    EdgeSeleccionado.Edge = current_Edge;
                    EdgeSeleccionado.Padre = DrawPoligonPTW_ObjetoColliderFace.Padre;
                    Edge = EdgeSeleccionado;
                }
            }
        }
    }
    #endregion Select Edge,Face...

    /// <summary>
    /// Shows or hides the primitives panel and the layers panel together.
    /// </summary>
    internal void VerLayeryPrimitivas(bool v)
    {
        if (v)
        {
            PanelPrimitivaController.Show();
            LayersAssetMeshNew.Show();
        }
        else
        {
            PanelPrimitivaController.Hide();
            LayersAssetMeshNew.Hide();
        }
    }

    /// <summary>
    /// Control plus the scroll wheel resizes the laser by 0.1 per scroll unit. The check uses only
    /// the x scale but resets all three axes when it clamps, so the range is 0.01 to 10. For
    /// example, 9.95 scrolled by +1 gives 10.05, which is clamped to 10.
    /// </summary>
    public void UpdateSelectSurfaceVertex()
    {
        UnityEngine.Vector3 posicionRaton = UnityEngine.Input.mousePosition;
        UnityEngine.Ray ray = Camara.ScreenPointToRay(posicionRaton);
        if (posicionRaton.x < 0 || posicionRaton.y < 0)
        {
            return;
        }
        RaycastHitRenderer RaycastHitRenderer = new RaycastHitRenderer();

        if (InputPTW.Control)
        {
            float ScrollWheel = InputPTW.GetAxis("Mouse ScrollWheel");
            if (ScrollWheel != 0f)
            {
                SurfaceLaser.transform.localScale += new UnityEngine.Vector3(ScrollWheel * 0.1f, ScrollWheel * 0.1f, ScrollWheel * 0.1f);
                if (SurfaceLaser.transform.localScale.x > 10)
                {
                    SurfaceLaser.transform.localScale = UnityEngine.Vector3.one * 10;
                }
                if (SurfaceLaser.transform.localScale.x < 0.01)
                {
                    SurfaceLaser.transform.localScale = UnityEngine.Vector3.one * 0.01f;
                }
            }
        }

        // The laser follows the hit point, and its x scale is the radius used to select nearby
        // vertices.
        bool rayIsHit = SuperRaycast.Raycast(ray, ref RaycastHitRenderer, 1000f);

        if (rayIsHit)
        {
            var DrawPoligonPTW_ObjetoColliderFace = DameDrawPoligonoPTWObjetoFromCollider(RaycastHitRenderer);

            SurfaceLaser.transform.position = RaycastHitRenderer.point;

            // If the hit maps to an editor object, only that object's Padre is searched. Otherwise
            // every object tests the hit point, and SeleccionarVertices runs once for each object
            // that found something.
            if (DrawPoligonPTW_ObjetoColliderFace != null)
            {
                bool Encontrado = false;
                DrawPoligonPTW_ObjetoColliderFace.Padre.UpdateSelectNearVertice(RaycastHitRenderer.point,
                    SurfaceLaser.transform.localScale.x, out Encontrado);
                if (Encontrado)
                {
                    SeleccionarVertices();
                }
            }
            else
            {
                for (int i = 0; i < Objetos.Count; i++)
                {
                    bool Encontrado = false;
                    Objetos[i].UpdateSelectNearVertice(RaycastHitRenderer.point,
                        SurfaceLaser.transform.localScale.x, out Encontrado);
                    if (Encontrado)
                    {
                        SeleccionarVertices();
                    }
                }
            }
        }
    }

    #region LOGS

    #region AddLOG

    /// <summary>
    /// TipodeLog.info, Error, Help and Warning get a matching caption. The call then goes to the
    /// overload with a lifetime of 5.
    /// </summary>
    internal void AddLog(string mensaje, TipodeLog info)
    {
        string CaptionName = "";
        switch (info)
        {
            case TipodeLog.info:
                CaptionName = "Info";
                break;

            case TipodeLog.Error:
                CaptionName = "Error";
                break;

            case TipodeLog.Help:
                CaptionName = "Help";

                break;

            case TipodeLog.Warning:
                CaptionName = "Warning";

                break;
        }
        AddLog(CaptionName, mensaje, info);
    }

    internal void AddLog(string mensaje)
    {
        AddLog(mensaje, TipodeLog.info);
    }

    internal void AddLog(string Caption, string mensaje, TipodeLog TipodeLog)
    {
        AddLog(Caption, mensaje, TipodeLog, 5f);
    }

    /// <summary>
    /// When HelperCache.VRPTWActiva is set, messages go to the VR log. Otherwise they go to the
    /// screen log. ClearLog below uses the same test.
    /// </summary>
    internal void AddLog(string Caption, string mensaje, TipodeLog TipodeLog, float TiempodeVidaMaximo)
    {
        if (!HelperCache.VRPTWActiva)
        {
            DebugLogScreenPTW.AddLog(Caption, mensaje, TipodeLog, TiempodeVidaMaximo);
        }
        else
        {
            DebugLogScreenPTW_VR.AddLog(Caption, mensaje, TipodeLog, TiempodeVidaMaximo);
        }
    }

    #endregion AddLOG

    internal void ClearLog()
    {
        if (!HelperCache.VRPTWActiva)
        {
            DebugLogScreenPTW.ClearLog();
        }
        else
        {
            DebugLogScreenPTW_VR.ClearLog();
        }
    }

    #endregion LOGS

    #region PTW OP

    /// <summary>
    /// Chooses a per-frame drawing routine from the current top-panel action. SelectLookAtVertex
    /// and any action not listed here draw nothing.
    /// </summary>
    public void UpdateDrawPrimitiva()
    {
        switch (PanelTopActionController.TipodeAction)
        {
            case global::TipodeAction.DrawPoligono:
                UpdateDrawPoligono();
                break;

            case global::TipodeAction.PrivimitaBox:
                UpdateDrawBox();
                break;

            case global::TipodeAction.SelectLookAtVertex:
                break;
        }
    }

    public void UpdateDrawBox()
    {
    }

    /// <summary>
    /// Skipped when the pointer is over the GUI. The gizmo line materials are reassigned on every
    /// call before the ray is cast.
    /// </summary>
    public void UpdateDrawPoligono()
    {
        if (Overgui)
        {
            return;
        }
        PTWGizmos.lineMaterial = MaterialLineasGizmo;
        PTWGizmosVerticesReales.lineMaterial = MaterialLineasGizmoVerticesReales;

        UnityEngine.Vector3 posicionRaton = UnityEngine.Input.mousePosition;
        UnityEngine.Ray ray = Camara.ScreenPointToRay(posicionRaton);

        if (posicionRaton.x < 0 || posicionRaton.y < 0)
        {
            return;
        }

        UnityEngine.RaycastHit hit;
        // Only the ground layer is hit. On a miss, no vertex is added.
        if (!UnityEngine.Physics.Raycast(ray, out hit, UnityEngine.Mathf.Infinity, LayersPTW.LayerMaskSuelo))
        {
            return;
        }
        // A vertex is added only on the frame Alt is held and the left button goes down without
        // the right or middle button.
        if (InputPTW.Alt && InputPTW.GetMouseButtonDown(0)
            && !InputPTW.GetMouseButtonDown(1) && !InputPTW.GetMouseButtonDown(2))
        {
            UnityEngine.Vector3 newhit = hit.point;
            // With Control, each coordinate snaps to one decimal: (1.234, 0, 2.68) becomes (1.2,
            // 0, 2.7). Math.Round rounds exact midpoints to even by default, so 0.25 becomes 0.2.
            if (InputPTW.Control)
            {
                newhit = new UnityEngine.Vector3(
                    (float)System.Math.Round(newhit.x, 1),
                    (float)System.Math.Round(newhit.y, 1),
                    (float)System.Math.Round(newhit.z, 1)
                    );
            }
            DrawPoligonPTW_Activo.AddVerticeToPoligonData(newhit);
        }
    }

    /// <summary>
    /// ModifyVertex is the only toggle handled here. It is switched off unless it is the toggle
    /// that made the call.
    /// </summary>
    public void TogglesOff(UnityEngine.UI.Toggle LlamadoPor)
    {
        if (LlamadoPor != ModifyVertex)
        {
            ModifyVertex.isOn = false;
        }
    }

    /// <summary>
    /// The edit mode follows the toggle's state: ModificandoVertices when on, Nada when off. The
    /// toggle stays interactable in both cases.
    /// </summary>
    public void ModificarVertices_Click()
    {
        TogglesOff(ModifyVertex);

        if (ModifyVertex.isOn)
        {
            TipoEdicionActiva = TipodeEdicion.ModificandoVertices;
            ModifyVertex.interactable = true;
        }
        else
        {
            TipoEdicionActiva = TipodeEdicion.Nada;
            ModifyVertex.interactable = true;
        }
    }

    public void AddVertex_Click()
    {
        for (int i = 0; i < Objetos.Count; i++)
        {
            Objetos[i].AddVetexSelectedEdges();
        }
    }

    /// <summary>
    /// The material goes only to selected objects, on SubmeshIndexSeleccionado. The UV panel is
    /// then shown for that same submesh index.
    /// </summary>
    public void AplicarMaterial_Click()
    {
        for (int i = 0; i < Objetos.Count; i++)
        {
            if (Objetos[i].Seleccionado) Objetos[i].AplicarMaterial(MaterialSeleccionado,
                SubmeshIndexSeleccionado);
        }
        PanelTipoSelector.UVsObjetoEntero.ToForm(SubmeshIndexSeleccionado);
    }

    public void SelectEdge_Click()
    {
    }

    public void CrearExtrude_Click()
    {
        CrearExtrude(true);
    }

    /// <summary>
    /// Needs both an active object and an active curve. The polygon data is rebuilt from the curve
    /// before extruding, and the vertex count is stored on the curve and shown with a translated
    /// prefix. Only a final extrude (Definitivo) applies the default material to submesh 0, updates
    /// the rotation gizmo, hides the extrude button and reapplies the selection mode.
    /// </summary>
    public void CrearExtrude(bool Definitivo)
    {
        if (DrawPoligonPTW_Activo != null
            && CurvaActiva != null)
        {
            DrawPoligonPTW_Activo.AssetMesh.PoligonDataPTW.FromBezierCurve(CurvaActiva);
            CrearExtrude(Definitivo, false, DrawPoligonPTW_Activo, ref CurvaActiva);
            CurvaActiva.NumeroVertices = DrawPoligonPTW_Activo.UpdateVerticesTotales();
            if (Definitivo)
            {
                var Material = MaterialesyShaders.MaterialDefault;
                DrawPoligonPTW_Activo.AplicarMaterial(Material.MaterialData, 0);
                UpdateRotacionGizmo();
                PanelObjeto.BotonVisible(TipoBotonPanelObjeto.extrudepoligon, false);
                SetModo_Seleccion(ModoSeleccionActiva);
            }
            PanelTopActionController.PanelBezier.NumeroVertices.text
                = helperPTW.Traducir("Nº Vertices: ") + CurvaActiva.NumeroVertices.ToString(); ;
        }
    }

    /// <summary>
    /// The extrude must run while CurvaActiva is still set, because CrearExtrude does nothing
    /// without a curve. The curve is deleted and set to null only afterwards.
    /// </summary>
    public void TerminarDibujarRokuro_Click()
    {
        EditandoRokuro = false;
        RegistrarEventos(true);
        RuntimeEditor.gameObject.SetActive(true);
        CrearExtrude_Click();
        VentanasVisibles(true);
        RuntimeEditor.gameObject.SetActive(true);

        // The saved mode values are restored only when one was stored, meaning
        // ModoSeleccionActiva0 is not nodefinida. SetModo_Seleccion(Object) is then called
        // whatever was restored.
        if (ModoSeleccionActiva0 != HelperCache.TipoModoSeleccion.nodefinida)
        {
            ModoSeleccionActiva = ModoSeleccionActiva0;
            TipoEdicionActiva = TipoEdicionActiva0;
        }
        DrawPoligonPTW_Activo.AsociarPosicionRotacionyEscala();

        SetModo_Seleccion(HelperCache.TipoModoSeleccion.Object);
        RegistrarEventos(true);

        BezierManager.DeleteCurve(CurvaActiva);

        BezierManager.Hide();
        CurvaActiva = null;
    }

    /// <summary>
    /// If the finished polygon never got a mesh, its asset is deleted and the layers are refreshed.
    /// </summary>
    public void TerminarDibujarPoligono_Click()
    {
        EditandoRokuro = false;
        RegistrarEventos(true);

        RuntimeEditor.gameObject.SetActive(true);
        if (DrawPoligonPTW_Activo.m_Mesh.msh == null)
        {
            AssetEliminar(DrawPoligonPTW_Activo.AssetMesh);
            RefreshLayers();
        }
    }

    /// <summary>
    /// The active object is added to Objetos if it is missing, and layers are refreshed only when
    /// it was actually added. Then the city is built and the object's mesh type is recorded as
    /// CityGenerator.
    /// </summary>
    public void TerminarDibujarCity_Click()
    {
        if (Objetos.AddIfnoExist(DrawPoligonPTW_Activo))
        {
            RefreshLayers();
        }
        RuntimeEditor.gameObject.SetActive(true);

        DrawPoligonPTW_Activo.CrearCity();
        DrawPoligonPTW_Activo.AssetMesh.TipoMaya = TipodeMayaMeshMaker.CityGenerator;
        DrawPoligonPTW_Activo.AsociarPosicionRotacionyEscala();
        TipoEdicionActiva = TipodeEdicion.Nada;
        VentanasVisibles(true);
        RuntimeEditor.gameObject.SetActive(true);

        if (ModoSeleccionActiva0 != HelperCache.TipoModoSeleccion.nodefinida)
        {
            ModoSeleccionActiva = ModoSeleccionActiva0;
            TipoEdicionActiva = TipoEdicionActiva0;
        }

        SetModo_Seleccion(HelperCache.TipoModoSeleccion.Object);
        RegistrarEventos(true);

        var Temp = DrawPoligonPTW_Activo;

        DrawPoligonPTW_Activo = null;

        DrawPoligonPTW_Activo = Temp;
    }

    /// <summary>
    /// The curve is moved under BezierManager before the road is built and before the curve is
    /// deleted at the end. The rest follows the same sequence as the city finish.
    /// </summary>
    public void TerminarDibujarRoad_Click()
    {
        CurvaActiva.transform.SetParent(BezierManager.transform);

        if (Objetos.AddIfnoExist(DrawPoligonPTW_Activo))
        {
            RefreshLayers();
        }
        RuntimeEditor.gameObject.SetActive(true);

        DrawPoligonPTW_Activo.CrearRoad();
        DrawPoligonPTW_Activo.AssetMesh.TipoMaya = TipodeMayaMeshMaker.Roads;
        DrawPoligonPTW_Activo.AsociarPosicionRotacionyEscala();
        TipoEdicionActiva = TipodeEdicion.Nada;
        VentanasVisibles(true);
        RuntimeEditor.gameObject.SetActive(true);

        if (ModoSeleccionActiva0 != HelperCache.TipoModoSeleccion.nodefinida)
        {
            ModoSeleccionActiva = ModoSeleccionActiva0;
            TipoEdicionActiva = TipoEdicionActiva0;
        }

        SetModo_Seleccion(HelperCache.TipoModoSeleccion.Object);
        RegistrarEventos(true);

        BezierManager.DeleteCurve(CurvaActiva);

        BezierManager.Hide();
        CurvaActiva = null;
    }

    public void MergeVertex_Click()
    {
        for (int i = 0; i < Objetos.Count; i++)
        {
            Objetos[i].MergeSelectedVertex();
        }
    }

    #endregion PTW OP

    #region UserInterface

    /// <summary>
    /// Load and merge both set CargaFichero before opening the recent-files window. Merge passes
    /// true as the first argument, and load passes false and true.
    /// </summary>
    public void LoadAll_Click()
    {
        CargaFichero = true;
        Recientes.Show(false, true);
    }

    /// <summary>
    /// Flips MenusVisibles and applies it to the MenusOcultar1 list.
    /// </summary>
    public void ClearScreen_Click()
    {
        MenusVisibles = !MenusVisibles;
        ClearScreen(true);
    }

    /// <summary>
    /// A false OcultarMostrarTodo switches the MenusOcultar list, and true switches MenusOcultar1.
    /// Each SetActive sits in its own try block, so an entry that throws does not stop the rest of
    /// the list.
    /// </summary>
    public void ClearScreen(bool OcultarMostrarTodo, bool MenusVisibles)
    {
        this.MenusVisibles = MenusVisibles;
        if (!OcultarMostrarTodo)
        {
            for (int i = 0; i < MenusOcultar.Count; i++)
            {
                try
                {
                    MenusOcultar[i].SetActive(MenusVisibles);
                }
                catch (System.Exception)
                {
                }
            }
        }
        else
        {
            for (int i = 0; i < MenusOcultar1.Count; i++)
            {
                try
                {
                    MenusOcultar1[i].SetActive(MenusVisibles);
                }
                catch (System.Exception)
                {
                }
            }
        }
    }

    /// <summary>
    /// Reapplies the current MenusVisibles value to the chosen list.
    /// </summary>
    public void ClearScreen(bool OcultarMostrarTodo)
    {
        ClearScreen(OcultarMostrarTodo, MenusVisibles);
    }

    public void Merge_Click()
    {
        CargaFichero = true;
        Recientes.Show(true);
    }

    /// <summary>
    /// Guests are asked to log in, and other users are asked to confirm. The answer handlers are
    /// passed by name as strings together with this gameObject, so those names must stay in step
    /// with the handler methods, such as CrearNuevo_OK.
    /// </summary>
    public void CrearNuevo_Click()
    {
        if (!Ologin.EsGuestUser)
        {
            HelperCache.MsgBox_Iniciar(false, "", this.gameObject, "Crear nuevo",
                "¿Crear nuevo proyecto?", MsgboxIcon.RedAlert,
                           MsgboxButtons.Yes_No, "CrearNuevo_OK", "CrearNuevo_Cancel");
        }
        else
        {
            HelperCache.MsgBox_Iniciar(false, "", this.gameObject, "Crear nuevo",
                "Para crear un nuevo proyecto tienes que estar logueado. ¿Quieres Loguearte?",
                           MsgboxIcon.RedAlert,
                           MsgboxButtons.Yes_No, "LogueraseOK_MSG", "MSGBox_Cancel_Msg");
        }
    }

    public void LogueraseOK_MSG()
    {
        LoguearseYCrearNuevaEscena();
    }

    /// <summary>
    /// Closes the current scene before showing the login window, with CargaFichero set first.
    /// </summary>
    public void LoguearseYCrearNuevaEscena()
    {
        CargaFichero = true;
        CloseEscena();
        Controller_Login_UI.Show();
    }

    public void CrearNuevo_OK()
    {
        CrearNuevoEvent_Recientes();
    }

    public void CrearNuevo_Cancel()
    {
    }

    #endregion UserInterface User Interface

    /// <summary>
    /// A coroutine run by MovementEffects.Timing. Each step waits for the one before it: parse the
    /// bytes, rebuild the objects under Padre from the parse result, then load materials referenced
    /// by every object now in Objetos. LoadFromBytes receives the progress objects in the order 1,
    /// 2, 3, not in the order of this method's parameters.
    /// </summary>
    public System.Collections.Generic.IEnumerator<float> CargarFichero_FromAssetStore(System.Byte[] BytesFichero, ProgresoPTW Progreso1,
        ProgresoPTW Progreso3, ProgresoPTW Progreso2, bool Merge, UnityEngine.GameObject Padre)
    {
        helperPTW.CargandoFichero = true;
        LoadMeshMakerFile LoadMeshMakerFile = new LoadMeshMakerFile();

        System.Collections.Generic.List<UnityEngine.Material> MatListNew = new System.Collections.Generic.List<UnityEngine.Material>();

        yield return MovementEffects.Timing.WaitUntilDone(MovementEffects.Timing.RunCoroutine(LoadMeshMakerFile.LoadFromBytes(BytesFichero,
             MatListNew, MaterialesyShaders, Progreso1, Progreso2, Progreso3, Merge, false)));
        yield return MovementEffects.Timing.WaitUntilDone(MovementEffects.Timing.RunCoroutine(RecomponerObjetos_FromAssetStore(LoadMeshMakerFile.Resultado, Progreso3, Padre)));

        // The list holds every object in Objetos after the rebuild, not only the ones that were
        // just loaded.
        System.Collections.Generic.List<UnityEngine.GameObject> ListaDObjetosMeshColliders = new System.Collections.Generic.List<UnityEngine.GameObject>();

        for (int i = 0; i < Objetos.Count; i++)
        {
            ListaDObjetosMeshColliders.Add(Objetos[i].gameObject);
        }

        yield return MovementEffects.Timing.WaitUntilDone(MovementEffects.Timing.RunCoroutine(helperPTW.escenaMM.CargarMaterialesReferenciados(Progreso2, Progreso3,
        ListaDObjetosMeshColliders)));
        helperPTW.CargandoFichero = false;
    }
}
