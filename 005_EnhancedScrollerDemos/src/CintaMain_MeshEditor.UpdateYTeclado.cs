/*
 * Handles the mesh editor's per-frame work and its Escape handling. Update reads keys and the
 * mouse, then picks a per-frame tool routine first by selection mode (ModoSeleccionActiva) and
 * then by edit mode (TipoEdicionActiva). LateUpdate or FixedUpdate runs the animation step, chosen
 * by the FixedUpdateAnimaciones flag. Escape goes from EscapeUpdate to EscapeKey_Click, which can
 * start the ExitPlayMode coroutine, and then to EscapeKey, which turns off the tool toggles. The
 * selection helpers send their results to EditorObjectSelection and the active gizmo, setting
 * CancelNextUpdate each time. Undo and redo entries go onto the Undo and Redo stacks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Aura2API;
using PorralCore;
using RayFire;
using UnityEngine;

public partial class CintaMain_MeshEditor : MonoBehaviour
{
    /// <summary>
    /// Coroutine that brings the editor back from play mode. HelperCache.SaliendoPlayMode stays
    /// true from the first step until near the end. Run it with StartCoroutine, as EscapeKey_Click
    /// does, because it can wait across frames while VR shuts down.
    /// </summary>
    public IEnumerator ExitPlayMode()
    {
        HelperCache.SaliendoPlayMode = true;
        helperPTW.ExitPlayMode();
        PanelPrimitivaController.Show();

        CursorPTW.lockState = CursorLockMode.None;

        CanvasGizmoRotacionCamara.SetActive(true);
        if (!GizmoPlayer.IsNull())
        {
            try
            {
                // The dropdown index is cast to TipoControllerPlayer to find the player rig whose
                // pivot is shown again. Any exception here is ignored, so a missing rig or
                // component does not stop the exit.
                helperPTW.DamePlayerTransform((TipoControllerPlayer)TipoControllerPlayerDropDonw.value).GetComponentInChildren<PlayerTransformsUtiles>().PivotSetActive(true);
            }
            catch (Exception)
            {
            }
        }

        if (HelperCache.VRPTWActiva)
        {
            MainCameraXR.ExitVR();
            // Waits one frame at a time until the XR camera reports that leaving VR has finished.
            // Only after that does the rest of the editor state get restored.
            while (MainCameraXR.SaliendoVR)
            {
                yield return new WaitForEndOfFrame();
            }
        }



        // If any step in this block throws, the error is logged and the remaining steps of the
        // block are skipped. The code after the block still runs, so the flags are still reset.
        try
        {
            EditorGizmoSystem.enabled = true;
            PlayersControllersCam.Hide();
            // The player camera is hidden first, then the orthographic editor camera is moved to
            // the player camera's transform. Editing therefore resumes from where play ended.
            MoveCamaraOrtografica.SetPosition(PlayersControllersCam.Transformada);
            GizmoRotacionTexureController.gameObject.SetActive(true);
            ExplosionesSystemController.ExitPlayMode();
            MoveCamaraOrtografica.gameObject.GetComponent<AuraCamera>().enabled = true;
            MoveCamaraOrtografica.ExitPlayMode();

            PanelObjeto.ContentOpcionesShow();
            PanelTipoSelector.ModoSeleccion_click(HelperCache.TipoModoSeleccion.moverobjetos);
      

            // Each scene object gets its own ExitPlayMode call. Count is read once, so the list
            // must not change size during the loop.
            int Count = Objetos.Count;
            for (int i = 0; i < Count; i++)
            {
                Objetos[i].ExitPlayMode();
            }

            // Passing TipoControllerPlayer.Nulo with false switches off every player controller
            // camera.
            PlayersControllersCam.ActivarCamara(TipoControllerPlayer.Nulo, false);
            EnviromentPTW.ExitPlayMode();
            RuntimeEditor.gameObject.SetActive(true);
            // The Rayfire manager is only deactivated here, not destroyed. EliminarRayFireMan
            // destroys it.
            if (RayfireMan.inst != null)
            {
                RayfireMan.inst.gameObject.SetActive(false);
            }


            ReabrirBasix();
        }
        catch (Exception e5)
        {
            DebugPTW.LogError("Error en Exit Play mode " + e5.Message);
        }

        if (!GizmoPlayer.IsNull())
            GizmoPlayer.GetComponentInChildren<PlayerController>(true).SetPlayerGizmo((TipoControllerPlayer)TipoControllerPlayerDropDonw.value, TPCamera);

        // A polygon saved in DrawPoligonPTW_Activo0 becomes the active one again, and the saved
        // slot is then cleared. This restore happens once per exit.
        if (!DrawPoligonPTW_Activo0.IsNull())
        {
            DrawPoligonPTW_Activo = DrawPoligonPTW_Activo0;
            DrawPoligonPTW_Activo0 = null;
        }

        TransformadaCamara0.ToTransform(helperPTW.CamaraPrincipalTransformada);
        CinemaChineCorePTW.ExitPlayMode();
        PanelMonitorFPS.ExitPlayMode();
        MonitorPreview.ExitPlayMode();
        PanelTipoSelector.ExitPlayMode();
        helperPTW.escenaMM.EjecutandoJuego = false;
        HelperCache.SaliendoPlayMode = false;
        helperPTW.AudiosourceCameraEnabled = true;
        PPV.ExitPlayMode();
    }



    /// <summary>
    /// Shows the Basix visual script again only if a debug session had hidden it. Clearing
    /// Depurando means a second call does nothing.
    /// </summary>
    public void ReabrirBasix()
    {
        if (helperPTW.Depurando)
        {
            LuaPTW_EditorController.LUAVisualScript.Basix_Show();
            helperPTW.Depurando = false;
        }
    }

    /// <summary>
    /// DestroyImmediate removes the manager's GameObject in the current frame, not at the end of
    /// the frame.
    /// </summary>
    public void EliminarRayFireMan()
    {
        if (RayfireMan.inst != null)

        {
            DestroyImmediate(RayfireMan.inst.gameObject);
        }
    }

    /// <summary>
    /// Escape steps tried in priority order, where earlier steps can stop the rest. While a file is
    /// loading or preferences are being edited, nothing happens. While camera guides are shown,
    /// nothing happens. With menus hidden, the screen is cleared and the checks go on.
    /// </summary>
    public void EscapeKey_Click()
    {
        if (HelperCache.CargandoFichero || HelperCache.EditandoPreferenciasUsuario)
        {
            return;
        }
        
        if (CinemaChineCorePTW.ShowGuides)
        {
            return; 
        }
        if (!MenusVisibles)
        {
            ClearScreen_Click();
        }

        // While near-vertex picking is on, Escape only leaves that mode: it resets the toggle,
        // hides the helper object, restores the cursor and shows the gizmo again.
        if (PanelTipoSelector.SelectNearVertex.isOn)
        {
            PanelTipoSelector.SelectNearVertex.isOn = false;
            ObjetoVacio.SetActive(false);

            helperPTW.SetCursor(CursoresType.Normal);

            SelectNearVertex = false;

            ActiveGizmo.Show();
            return;
        }

        // In vertex or face mode, the first Escape only clears the selected vertices. A later
        // Escape, with no vertices selected, switches to object-move mode and goes on to the full
        // reset below.
        if (ModoSeleccionActiva == HelperCache.TipoModoSeleccion.SeleccionarDatos ||
            ModoSeleccionActiva == HelperCache.TipoModoSeleccion.Faces)
        {
            if (VerticesSeleccionados.Count > 0)
            {
                DesseleccionarTodoslosVertices();
                return;
            }
            PanelTipoSelector.ModoSeleccion_click(HelperCache.TipoModoSeleccion.moverobjetos);
        }

        // Full reset: deselect every object and dimension, stop the game, and leave play mode only
        // if a player camera is active.
        DesseleccionarTodoslosObjetos();
        CotasVerticesPTWController.DesseleccionarTodas();
        StopGame_Click();
        if (PlayersControllersCam.Activo)
        {
            StartCoroutine(ExitPlayMode());
        }

        LayersAssetMeshNew.CancelMeterPadre();
        helperPTW.SetCursor(CursoresType.Normal);
        RuntimeEditor.gameObject.SetActive(true);
    }

    /// <summary>
    /// Turns off every vertex-based tool: aligning, rotating and dimension creation. It clears both
    /// the fields and the matching toggles on PanelTipoSelector. Nothing happens while user
    /// preferences are being edited.
    /// </summary>
    public  void EscapeKey()
    {
        if (HelperCache.EditandoPreferenciasUsuario)
        {
            return;
        }
        
        if (ActiveGizmo != null)
        {
            ActiveGizmo.SetGizmoTranform(null);
        }


        Inventario.Hide();
        ClearLog();
        AlingObjectVerticesSeleccionados.SetActive(false);
        PortaAngulos.Hide();

        AlingVertexByVertexEnabled(false);
        AlingObjectByVertexEnabled(false);
        RotateObjectByVertexEnabled(false);
        CrearCotasVertexEnabled(false);
        AlingVertexByVertex = false;
        AlingObjectByVertex.isOn = false;
        RotateObjectByVertex = false;
        CrearCotas = false;
        CrearCotasAngulo = false;

        PanelTipoSelector.RotateObjectByVertex.isOn = false;
        PanelTipoSelector.AlingObjectByVertex.isOn = false;
        PanelTipoSelector.AlingVertexByVertex.isOn = false;
        PanelTipoSelector.MoveObjectPivot.isOn = false;
        PanelTipoSelector.CrearCotas.isOn = false;
        PanelTipoSelector.CrearCotasAngulo.isOn = false;
       
        
        PanelTipoSelector.MoveObjectPivotCenterSetActive(false);
        
        
        
        // SelectNearVertex is read before SelectNearVertexEnabled(false) changes it. The gizmo is
        // made visible again only if near-vertex picking was active when Escape was pressed.
        bool NoNearVertex=SelectNearVertex;
        SelectNearVertexEnabled(false);
        if (NoNearVertex)
            EditorGizmoSystem.SetVisibleGizmo(true);

        // Leaving surface-vertex face selection also deselects all objects.
        if (SelectFacesBySurfaceVertex)
        {
            SelectFacesBySurfaceVertex = false;
            PanelTipoSelector.SelectFacesBySurfaceVertex.isOn=false;
            DesseleccionarTodoslosObjetos();
        }


        // Every object's colliders are switched back on. Objects with esPBObject false also have
        // their vertex colours set to transparent black (all channels zero).
        int Count = Objetos.Count;
        for (int i = 0; i < Count; i++)
        {
            if (!Objetos[i].esPBObject)
                Objetos[i].SetVertexMeshColors(new Color(0f, 0f, 0f, 0f));
            Objetos[i].CollidersEnabled(true);
        }
    }

    /// <summary>
    /// Checks Escape both without and with the active module name. Two conditions consume the key:
    /// HelperNetWork.OcultarTodoslosPanelesActivos returning true, or kiosk mode with the
    /// orthographic camera, which opens the autoplay options instead.
    /// </summary>
    public void EscapeUpdate(string ModuloActivo)
    {
        if (InputPTW.GetKeyDown(KeyCode.Escape) || InputPTW.GetKeyDown(KeyCode.Escape, ModuloActivo))
        {
       
            if(HelperNetWork.OcultarTodoslosPanelesActivos())
            {
                return;
            }
            if (InputPTW.GetKeyDown(KeyCode.Escape) && helperPTW.ModoKiosko.Activo && ModoSeleccionActiva == HelperCache.TipoModoSeleccion.MoveCamaraOrtografica)
            {
                helperPTW.ModoKiosko.OpcionesAutoPlayShow();
                return;
            }
        }

        // While only a Six animation is running, Escape stops it. The checks below still run in
        // the same frame.
        if (helperPTW.escenaMM.EjecutandoSoloAnimacionSix && InputPTW.GetKeyDown(KeyCode.Escape))
        {
            StopSix_Click();
        }

        // In scripting selection mode, Escape clears the Basix selection. The method always
        // returns here in this mode, so the module-level Escape handling below never runs.
        if (ModoSeleccionActiva == HelperCache.TipoModoSeleccion.SeleccionarScripting)
        {
            if (InputPTW.GetKeyDown(KeyCode.Escape))
            {
                SeleccionadoFromBasix(null);
            }

            return;
        }

        // Escape with the module name cancels asset placement if one is in progress. Otherwise it
        // runs EscapeKey_Click, unless primitive drawing is active. EscapeKey is skipped in
        // vertex-data mode, which keeps the vertex tool toggles.
        if (InputPTW.GetKeyDown(KeyCode.Escape, ModuloActivo))
        {
            if (!ColocandoAsset)
            {
                if (TipoEdicionActiva != TipodeEdicion.DrawPrimitiva)
                {
                    EscapeKey_Click();


                    if (ModoSeleccionActiva != HelperCache.TipoModoSeleccion.SeleccionarDatos)
                    {
                        EscapeKey();
                    }
                }
            }
            else
            {
                CancelColorcarConelRaton();
            }
        }
    }

    /// <summary>
    /// The 2D gizmo positions are updated in LateUpdate, after Update has moved the cameras and
    /// objects for this frame.
    /// </summary>
    private void LateUpdate()
    {
        Gizmos2DContollersUpdate();
        HelperCache.LateUpdate();

        // FixedUpdateAnimaciones picks which callback runs UpdateAnimaciones. When false, it runs
        // once per rendered frame here. When true, it runs in FixedUpdate instead. It never runs
        // in both for the same setting.
        if (!FixedUpdateAnimaciones)
        {
            UpdateAnimaciones();
        }
    }

    private void FixedUpdate()
    {
        if (FixedUpdateAnimaciones)
        {
            UpdateAnimaciones();
        }
    }

    /// <summary>
    /// Does nothing while a file is loading. Otherwise the asynchronous interpolators advance
    /// first, then the scene's asynchronous work, and then the scene Update, which runs only while
    /// EjecutandoSIX is true.
    /// </summary>
    public void UpdateAnimaciones()
    {
        if (helperPTW.CargandoFichero)
        {
            return;
        }

        InterpoladoresAsincronos.Update();
        helperPTW.escenaMM.UpdateAsincronos();

        if (helperPTW.escenaMM.EjecutandoSIX)
            helperPTW.escenaMM.Update();
    }

    private void Update()
    {
        if (ModoSeleccionActiva == HelperCache.TipoModoSeleccion.MoveCamaraOrtografica)
        {
            PanelOcclusionCulling.UpdatePTW();
        }
        
        // Keyed input queries get this component's name as the module, or an empty string while
        // the Basix editor is active.
        string ModuloActivo = (!HelperCache.BasixEditorActivo) ? name : "";

        if (ModoSeleccionActiva != HelperCache.TipoModoSeleccion.MoveCamaraOrtografica)
        {
            // Outside orthographic-camera mode, camera movement is allowed only while the pointer
            // is not over the GUI. In that mode the camera mover is switched off and GPU-instanced
            // geometry is drawn every frame.
            CamaraMoveCamara.SetEnabled(!Overgui);   
        }
        else
        {
            CamaraMoveCamara.enabled = false;
            GPUInstancingPTW.Draw();
        }


        if (helperPTW.CintaMain_MeshEditor.ColocandoAsset)
        {
            UpdateColocandoAseet();
        }

        // Escape is handled before the CreandoEnviroment and CancelUpdate early returns, so it
        // still works while those flags are set.
        EscapeUpdate(ModuloActivo);

        if (!DrawPoligonPTW_Activo.IsNull())
        {
            DrawPoligonPTW_Activo.AssetMesh.UpdatePTW(false);
        }

        InputPTW.Update(ModoSeleccionActiva == HelperCache.TipoModoSeleccion.MoveCamaraOrtografica);
        if (CreandoEnviroment)
            return;

        if (CancelUpdate)
            return;

        if (InputPTW.OclusionCulling_Down)
        {
            ActivarOcclusionCulling();
        }

        // In orthographic-camera mode, or in object-move mode with menus hidden, the only key
        // handled is M, which toggles the cursor. The method then returns, so no selection or edit
        // tool updates in those states.
        if (ModoSeleccionActiva == HelperCache.TipoModoSeleccion.MoveCamaraOrtografica ||
            (!MenusVisibles && ModoSeleccionActiva == HelperCache.TipoModoSeleccion.moverobjetos))
        {
            if (InputPTW.GetKeyDown(KeyCode.M, ModuloActivo))
            {
                InputPTW.CursorSwich();
            }
            return;
        }
        else
        {
            if (ModoSeleccionActiva != HelperCache.TipoModoSeleccion.MoveCamaraOrtografica)
            {
                // In this branch M is checked without the module name.
                if (InputPTW.GetKeyDown(KeyCode.M))
                {
                    InputPTW.CursorSwich();
                }
            }
        }

        if (ModoSeleccionActiva != HelperCache.TipoModoSeleccion.MoveCamaraOrtografica)
        {
            if (InputPTW.GetKeyDown(KeyCode.Delete, name))
            {
                PreguntarSiDestruir();
            }


            if (InputPTW.Control && InputPTW.GetKeyDown(KeyCode.F, name))
            {
                EncontrarObjeto();
            }
        }

        // P places an object with the mouse, passing 100f as its argument.
        if (InputPTW.GetKeyDown(KeyCode.P, name))
        {
            ColocarObjetoconelRaton(100f);
        }


        // Each left click, when SeleccionarObjetosEnCintaMain is set, rebuilds the runtime
        // editor's scene object list from every SeleccionableRuntimeTransformController under
        // RootObject. It then calls AwakeINT on each one.
        if (InputPTW.GetMouseButtonDown(MouseButtonPTW.Left) && SeleccionarObjetosEnCintaMain)
        {
            RuntimeEditor.SceneObjects = new List<SeleccionableRuntimeTransformController>(RootObject
                .GetComponentsInChildren<SeleccionableRuntimeTransformController>());

            int Count = RuntimeEditor.SceneObjects.Count;
            for (int i = 0; i < Count; i++)
            {
                RuntimeEditor.SceneObjects[i].AwakeINT();
            }
        }


        // The gizmo line material is assigned again every frame.
        PTWGizmos.lineMaterial = MaterialLineasGizmo;


        // Per-frame tool by selection mode. Vertex-data mode tracks the nearest vertex and moves
        // the marker over the selected vertices. The laser-dimension mode tracks the nearest face
        // and finishes on a left click. Autoplay options block the next selection update every
        // frame.
        switch (ModoSeleccionActiva)
        {
            case HelperCache.TipoModoSeleccion.SeleccionarDatos:
            case HelperCache.TipoModoSeleccion.MoveCamaraOrtografica:
                UpdateNearVertex();
                DrawSelectedVertexs();
                break;
            case HelperCache.TipoModoSeleccion.SeleccionarAristaderecha:
                UpdateNearestEdge();
                break;

            case HelperCache.TipoModoSeleccion.CreandoCotaLaser:
                UpdateNearestFace(true);
                UpdateCotaLaser();
                if (InputPTW.GetMouseButtonDown(MouseButtonPTW.Left))
                {
                    FinCotaLaser();
                }
                break;
            case HelperCache.TipoModoSeleccion.Faces:
                UpdateNearestFace(false);

                break;
            case HelperCache.TipoModoSeleccion.moverobjetos:
                UpdateSelectObject();

                break;
            case HelperCache.TipoModoSeleccion.OpcionesAutoPlay:
                EditorObjectSelection.CancelNextUpdate = true;

                break;
        }


        // Second dispatch, by edit mode. It runs after the selection-mode routine in the same
        // frame.
        switch (TipoEdicionActiva)
        {
            case TipodeEdicion.DrawPrimitiva:
                UpdateDrawPrimitiva();
                break;
            case TipodeEdicion.ModificandoVertices:
                KeysVertexUpdate();
                break;
            case TipodeEdicion.SeleccionandoCaras:
            case TipodeEdicion.SeleccionandoEdges:
            case TipodeEdicion.SeleccionandoObjetos:
                UpdateSeleccionandoElementos();
                break;
            case TipodeEdicion.CarasSeleccionadas:
                KeyCarasSeleccionadas_Update();
                break;
        }
    }

    private void Gizmos2DContollersUpdate()
    {
        Gizmos2DController.UpdatePos();
    }

    internal void RemoveGizmos2dController(CanvasGizmos2DController gizmo)
    {
        Gizmos2DController.RemoveGizmos2dController(gizmo);
    }

    /// <summary>
    /// Shows one marker sphere over a different selected vertex each frame. With 3 selected and the
    /// index at 2, the index becomes 3 and then 3 % 3 = 0, so it cycles 0, 1, 2, 0 and so on. Its
    /// scale grows with distance from the camera. For example, with a multiplier of 0.01 at
    /// distance 10 the scale is 0.2, so it keeps a steady size on screen. Any exception is ignored.
    /// </summary>
    private void DrawSelectedVertexs()
    {
        try
        {
            if (VerticesSeleccionados != null && VerticesSeleccionados.Count > 0)
            {
                AlingObjectVerticesSeleccionados.SetActive(true);
                IndexVerticeSeleccionado++;
                IndexVerticeSeleccionado %= VerticesSeleccionados.Count;
                AlingObjectVerticesSeleccionados.transform.position =
                    VerticesSeleccionados[IndexVerticeSeleccionado].transform.position;
                AlingObjectVerticesSeleccionados.transform.localScale = MultiplicadorSizeAlingsSpheres * 2f *
                                                                        Vector3.Distance(Camaratransform.position,
                                                                            AlingObjectVerticesSeleccionados.transform
                                                                                .position);
            }
            else
            {
                AlingObjectVerticesSeleccionados.SetActive(false);
            }
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Toggles the shared OcclusionCulling flag and applies it to the RE_Occlusion component found
    /// on or under each camera, including inactive ones. Camera.GetAllCameras fills at most the
    /// array's 20 slots, so only the first 20 cameras change.
    /// </summary>
    private void ActivarOcclusionCulling()
    {
        OcclusionCulling = !OcclusionCulling;
        Camera[] ar = new Camera[20];
        int numCamaras = Camera.GetAllCameras(ar);
        for (int i = 0; i < numCamaras; i++)
        {
            RE_Occlusion re = ar[i].GetComponentInChildren<RE_Occlusion>(true);
            if (re)
            {
                re.enabled = OcclusionCulling;
            }
        }

        if (OcclusionCulling)
        {
            AddLog("O.C.", "Occlusion Culling: ON", TipodeLog.Normal, 5f);
        }
        else
        {
            AddLog("O.C.", "Occlusion Culling: OFF", TipodeLog.Normal, 5f);
        }
    }

    /// <summary>
    /// In whole-object edit mode, each selected object flips all its faces. In every other mode,
    /// each object flips only its selected faces, whether or not the object itself is selected.
    /// </summary>
    public void FlipFaces_Click()
    {
        int Count = Objetos.Count;
        for (int i = 0; i < Count; i++)
        {
            if (TipoEdicionActiva == TipodeEdicion.SeleccionandoObjetos)
            {
                if (Objetos[i].Seleccionado)
                {
                    Objetos[i].FlipAllFaces();
                }
            }
            else
            {
                Objetos[i].FlipSelectedFaces();
            }
        }
    }

    /// <summary>
    /// In vertex-data mode, V starts near-vertex picking, but only when there is an active polygon.
    /// A flips the align-vertex toggle and calls its click handler. Element selection then updates
    /// in every mode.
    /// </summary>
    private void KeysVertexUpdate()
    {
        if (ModoSeleccionActiva == HelperCache.TipoModoSeleccion.SeleccionarDatos)
        {
            if (!DrawPoligonPTW_Activo.IsNull())
            {
                if (InputPTW.GetKeyDown(KeyCode.V, name))
                {
                    PanelTipoSelector.SelectNearVertex.isOn = true;
                    SelectNearVertexEnabled(true);
                }
            }

            if (InputPTW.GetKeyDown(KeyCode.A, name))
            {
                PanelTipoSelector.AlingVertexByVertex.isOn = !PanelTipoSelector.AlingVertexByVertex.isOn;
                PanelTipoSelector.AlingVertexByVertex_Click();
            }
        }

        UpdateSeleccionandoElementos();


     
    }

    /// <summary>
    /// S plus V in either order: one key held and the other pressed in this frame. Pressing both in
    /// the same frame also matches.
    /// </summary>
    public void UdapteSnapVertex()
    {
        if ((InputPTW.GetKey(KeyCode.S, name) && InputPTW.GetKeyDown(KeyCode.V, name)) ||
            (InputPTW.GetKeyDown(KeyCode.S, name) && InputPTW.GetKey(KeyCode.V, name)))
        {
            SnapVertex_Click();
        }
    }

    /// <summary>
    /// When the Bezier manager is active it handles the alignment. Otherwise the selected vertices
    /// are aligned on Z to the local position of the last selected vertex.
    /// </summary>
    public void AlingZ_Click()
    {
        if (BezierManager.Activo)
        {
            BezierManager.AlingVertices(KeyCode.Z);
        }
        else
        {
            AlingVertices(KeyCode.Z, UltimoVerticeSeleccionado.localPosicion);
        }
    }

    public void AlingY_Click()
    {
        if (BezierManager.Activo)
        {
            BezierManager.AlingVertices(KeyCode.Y);
        }
        else
        {
            AlingVertices(KeyCode.Y, UltimoVerticeSeleccionado.localPosicion);
        }
    }

    /// <summary>
    /// The text is parsed with helperPTW.ToFloat into Alto, then the extrusion is rebuilt with
    /// false as its argument.
    /// </summary>
    public void ExtrudeAmount_EndEdit()
    {
        Alto = helperPTW.ToFloat(ExtrudeAmountPoligono.text);
        CrearExtrude(false);
    }

    public void AlingX_Click()
    {
        if (BezierManager.Activo)
        {
            BezierManager.AlingVertices(KeyCode.X);
        }
        else
        {
            AlingVertices(KeyCode.X, UltimoVerticeSeleccionado.localPosicion);
        }
    }

    /// <summary>
    /// The active polygon is skipped in the loop and aligned once at the end, after all the others.
    /// The gizmo is then moved to the new positions and the vertex dimensions are refreshed.
    /// </summary>
    private void AlingVertices(KeyCode KeyCode,Vector3 UltimaPosicion)
    {
        int Count = Objetos.Count;
        for (int i = 0; i < Count; i++)
        {
            if (Objetos[i] != _DrawPoligonPTW_Activo)
            {
                Objetos[i].Aling_SelectedVertex(KeyCode, UltimaPosicion);
            }
        }

        if (_DrawPoligonPTW_Activo != null)
        {
            _DrawPoligonPTW_Activo.Aling_SelectedVertex(KeyCode, UltimaPosicion);
        }


        EditorGizmoSystem.EstablishActiveGizmoPosition();
        CotasVerticesPTWController.Refresh();
    }

    /// <summary>
    /// Left Alt toggles surface-vertex face selection and keeps the field and its toggle in step.
    /// </summary>
    private void KeyCarasSeleccionadas_Update()
    {
        if (InputPTW.GetKeyDown(KeyCode.LeftAlt, name))
        {
            PanelTipoSelector.SelectFacesBySurfaceVertex.isOn = !PanelTipoSelector.SelectFacesBySurfaceVertex.isOn;
            SelectFacesBySurfaceVertex = PanelTipoSelector.SelectFacesBySurfaceVertex.isOn;
        }

        bool SelecionarCara = false;
        if (!Overgui)
        {
            // Runs only when the pointer is not over the GUI. In surface mode the face under the
            // cursor is handled every frame. Otherwise only on a left click made without the right
            // or middle button.
            if (SelectFacesBySurfaceVertex || (InputPTW.GetMouseButtonDown(0) && !InputPTW.GetMouseButtonDown(1) && !InputPTW.GetMouseButtonDown(2)))
             {
                 // MouseDown is true only in surface mode with a plain left click. In surface mode
                 // without a click, faces are added while hovering.
                 bool MouseDown= SelectFacesBySurfaceVertex && (InputPTW.GetMouseButtonDown(0) && !InputPTW.GetMouseButtonDown(1) && !InputPTW.GetMouseButtonDown(2)) ;
                 if (!Face.Isnull)
                {
                    // A click in surface mode, or Ctrl or Alt held, adds or removes the face from
                    // the existing selection. The fourth argument is true only when hovering in
                    // surface mode without a click.
                    if (MouseDown || InputPTW.GetKey(KeyCode.LeftControl, name) || InputPTW.GetKey(KeyCode.LeftAlt, name))
                    {
                        if (Face.Padre.AddorRemoveCaraSelection(Face.Face, FaceLoop, FaceRing, !MouseDown && SelectFacesBySurfaceVertex))
                        {
                            UltimaFaceSeleccionada = Face;
                            SelecionarCara = true;
                        }
                    }
                    else if (!SelectFacesBySurfaceVertex || InputPTW.GetKey(KeyCode.LeftShift, name) || (InputPTW.GetMouseButtonDown(0) && !InputPTW.GetMouseButtonDown(1) && !InputPTW.GetMouseButtonDown(2)))
                    {
                        // Outside surface mode, picking a face other than the first selected one
                        // clears the current selection first, so a plain click replaces the
                        // selection.
                        if (Face.Padre.CarasSeleccionadas.Count > 0 && Face.Face != Face.Padre.CarasSeleccionadas[0] && !SelectFacesBySurfaceVertex)
                        {
                            Face.Padre.ClearSelectedCaras(false);
                        }

                        if (Face.Padre.AddorRemoveCaraSelection(Face.Face, FaceLoop, FaceRing, false, SelectFacesBySurfaceVertex))
                        {
                            UltimaFaceSeleccionada = Face;
                            SelecionarCara = true;
                        }
                    }

                    // The vertices of the selected faces are re-selected every time a face is
                    // under the cursor. The editor's vertex selection is rebuilt only when the
                    // face selection actually changed.
                    Face.Padre.SelectVerticesDeCarasSeleccionadas();

                    if (SelecionarCara)
                    {
                        SeleccionarVertices();
                    }
                }
                else
                {
                    // With no face under the cursor, a click in surface mode clears the face
                    // selection. Any plain left click also logs the hint on how to leave this
                    // mode.
                    if (MouseDown)
                    {
                        Face.Padre.ClearSelectedCaras(false);
                        SeleccionarVertices();
                    }
                    
                    if (InputPTW.GetMouseButtonDown(0) && !UnityEngine.Input.GetMouseButtonDown(2) && !UnityEngine.Input.GetMouseButtonDown(1))
                    {
                        AddLog("Press Escape Key, for exit of select face option.", TipodeLog.Normal);
                    }
                }
            }
        }

        if (InputPTW.GetKeyDown(KeyCode.E, name))
        {
            ExtrudeFaces_Click();
        }


        if (InputPTW.GetKey(KeyCode.LeftShift, name) && InputPTW.GetKeyDown(KeyCode.F, name))
        {
            FlipFaces_Click();
        }

        if (InputPTW.GetKeyDown(KeyCode.S, name) && InputPTW.GetKey(KeyCode.LeftShift, name))
        {
            SubdividirCarasSeleccionadas_Click();
        }

        if (InputPTW.GetKeyDown(KeyCode.M, name) && InputPTW.GetKey(KeyCode.LeftShift, name))
        {
            MergeCarasSeleccionadas_Click();
        }

        // Delete works on the selected faces of every object, passing CrearCarasInternas. It is
        // ignored while the pointer is over the GUI.
        if (!Overgui && InputPTW.GetKeyDown(KeyCode.Delete, name))
        {
            int Count = Objetos.Count;
            for (int i = 0; i < Count; i++)
            {
                Objetos[i].DeleteFacesSeleccionadas(CrearCarasInternas);
            }
        }

        // D duplicates and flips the selected faces in every object's mesh.
        if (InputPTW.GetKeyDown(KeyCode.D, name))
        {
            int Count = Objetos.Count;
            for (int i = 0; i < Count; i++)
            {
                Objetos[i].m_Mesh.DuplicateandFlip(Objetos[i].CarasSeleccionadas);
            }
        }

        // F held with R pressed runs ring selection. The next check uses the same keys, so loop
        // selection then runs in the same frame.
        if (InputPTW.GetKey(KeyCode.F, name) && InputPTW.GetKeyDown(KeyCode.R, name))
        {
            EdgeRingSelect_Click();
        }

        if (InputPTW.GetKey(KeyCode.F, name) && InputPTW.GetKeyDown(KeyCode.R, name))
        {
            EdgeLoopSelect_Click();
        }

        UdapteSnapVertex();
    }

    public void ExtrudeFaces_Click()
    {
        int Count = Objetos.Count;
        for (int i = 0; i < Count; i++)
        {
            Objetos[i].ExtrudeCarasSeleccionadas(ExtrudeAmount.Value);
        }
    }

    /// <summary>
    /// Sets the active polygon through its backing field, then selects with unselected objects
    /// cleared.
    /// </summary>
    public void SeleccionarObjetos(bool SeleccionarneTreeView, bool SeleccionarHerederos,
        DrawPoligonPTW_Controller Controller)
    {
        _DrawPoligonPTW_Activo = Controller;
        SeleccionarObjetos(SeleccionarneTreeView, SeleccionarHerederos);
    }


    public void SeleccionarObjetos(bool SeleccionarneTreeView, bool SeleccionarHerederos)
    {
        SeleccionarObjetos(SeleccionarneTreeView, SeleccionarHerederos, true);
    }


    public void SeleccionarObjeto_ActiveGizmo(GameObject objetos, bool CancelSelectionChangeEvent=true)
    {
        List<GameObject> grabbables = new List<GameObject>();
        grabbables.Add(objetos);
        SeleccionarObjeto_ActiveGizmo(grabbables,CancelSelectionChangeEvent);
    }

    /// <summary>
    /// Needs at least one object: the gizmo is attached to the transform of the list's last
    /// element. CancelNextUpdate keeps the selection system from overriding this selection on its
    /// next update.
    /// </summary>
    public void SeleccionarObjeto_ActiveGizmo(List<GameObject> objetos, bool CancelSelectionChangeEvent=true)
    {
        EditorObjectSelection.CancelNextUpdate = true;
        EditorObjectSelection.SetSelectedObjects(objetos, true, CancelSelectionChangeEvent);
        ActiveGizmo.TransformPivotPoint = RTEditor_V12.TransformPivotPoint.TransformContainer;
        if (EditorObjectSelection.CancelSelectionChangeUntilNextUpdate)
        {
            UpdateRotacionGizmo();
        }

        ActiveGizmo.SetGizmoTranform(objetos[objetos.Count-1].transform);
    }

    /// <summary>
    /// Rebuilds ObjetosSeleccionados from the objects whose Seleccionado flag is set. When
    /// DesmarcarObjetos is true, every unselected object first loses its whole-object selection.
    /// Only selected objects that have a whole-object vertex gizmo are sent to the editor
    /// selection.
    /// </summary>
    public void SeleccionarObjetos(bool SeleccionarneTreeView, bool SeleccionarHerederos, bool DesmarcarObjetos)
    {
        int Count = Objetos.Count;

        List<GameObject> ObjetosMarcados = new List<GameObject>();

        ObjetosSeleccionados.Clear();
        if (DesmarcarObjetos)
        {
            for (int i = 0; i < Count; i++)
            {
                if (!Objetos[i].Seleccionado)
                {
                    Objetos[i].DesSeleccionarObjetoEntero();
                }
            }
        }

        for (int i = 0; i < Count; i++)
        {
            if (Objetos[i].Seleccionado)
            {
                if (Objetos[i].VerticeGizmoObjetoEntero != null)
                {
                    ObjetosMarcados.Add(Objetos[i].VerticeGizmoObjetoEntero.gameObject);
                }

                ObjetosSeleccionados.Add(Objetos[i]);
                Objetos[i].SeleccionarObjetoEntero(SeleccionarHerederos);
            }
        }

        EditorObjectSelection.CancelNextUpdate = true;
        if (ModoSeleccionActiva == HelperCache.TipoModoSeleccion.moverobjetos)
        {
            // In object-move mode, selection-change events are also held back until the next
            // update.
            EditorObjectSelection.CancelSelectionChangeUntilNextUpdate = true;
        }

        EditorObjectSelection.SetSelectedObjects(ObjetosMarcados, true, true);

        ActiveGizmo.TransformPivotPoint = RTEditor_V12.TransformPivotPoint.TransformContainer;
        if (EditorObjectSelection.CancelSelectionChangeUntilNextUpdate)
        {
            UpdateRotacionGizmo();
        }

        // The gizmo is detached unless there is an active polygon and no action is in progress.
        if (DrawPoligonPTW_Activo != null)
        {
            if (TipodeAction != TipodeAction.nada)
            {
                ActiveGizmo.SetGizmoTranform(null);
            }
        }
        else
        {
            ActiveGizmo.SetGizmoTranform(null);
        }

        Count = ObjetosSeleccionados.Count;
        // All selected objects except the last are marked in the tree view with false as the third
        // argument. The last one gets true. With 3 selected, indices 0 and 1 get false and index 2
        // gets true.
        if (SeleccionarneTreeView && Count > 0)
        {
            for (int i = 0; i < Count - 1; i++)
            {
                LayersAssetMeshNew.SeleccionarenTreeview(ObjetosSeleccionados[i].AssetMesh, true, false, true);
            }

            LayersAssetMeshNew.SeleccionarenTreeview(ObjetosSeleccionados[Count - 1].AssetMesh, true, true, true);
        }

        MostrarOpciones_SoloUnObjetoSeleccionado(ObjetosSeleccionados.Count == 1);
    }


    /// <summary>
    /// Collects the selected vertex GameObjects of all objects into Vertices, and sends them to the
    /// editor selection with Seleccionandovertices set only during that call.
    /// ObjetoSeleccionadoVertices ends as the last object in list order that has any selected
    /// vertex.
    /// </summary>
    public void SeleccionarVertices()
    {
        int Count = Objetos.Count;

        List<DrawPoligonPTW_Controller> Objetos0 = new List<DrawPoligonPTW_Controller>();
        Vertices = new List<GameObject>();
        for (int i = 0; i < Count; i++)
        {
            Vertices.AddRange(Objetos[i].VerticesSeleccionadosGameObjects);
            if (Objetos[i].VerticesSeleccionadosGameObjects.Count > 0)
            {
                Objetos0.AddIfnoExist(Objetos[i]);
                ObjetoSeleccionadoVertices = Objetos[i];
            }
        }

        Seleccionandovertices = true;
        EditorObjectSelection.CancelNextUpdate = true;
        EditorObjectSelection.SetSelectedObjects(Vertices, true, false);
        Seleccionandovertices = false;
        // In face mode, the UV panel opens for each object that has selected vertices, listed once
        // each. In any other mode the panel is hidden.
        if (ModoSeleccionActiva == HelperCache.TipoModoSeleccion.Faces)
        {
            UVs_Controller.Init(Objetos0);
            UVs_Controller.Show();
        }
        else
        {
            UVs_Controller.Hide();
        }
    }

    public void SubdividirCarasSeleccionadas_Click()
    {
        int Count = Objetos.Count;
        for (int i = 0; i < Count; i++)
        {
            Objetos[i].SplitSelectedFaces();
        }
    }

    public void MergeCarasSeleccionadas_Click()
    {
        int Count = Objetos.Count;
        for (int i = 0; i < Count; i++)
        {
            Objetos[i].MergeFacesSeleccionadas();
        }
    }


    /// <summary>
    /// Pushes a delete record for the removed controllers, with null as its first argument. It
    /// stores the current frame number in ultimoUndo and then refreshes the undo and redo state.
    /// </summary>
    internal void AddUndoDelete(List<DrawPoligonPTW_Controller> Eliminados)
    {
        UndoMesh undoMesh = new UndoMesh(null, Eliminados,this, TipoUndoMesh.Delete);
        undoMesh.isValid = true;
        Undo.Push(undoMesh);
        ultimoUndo = Time.frameCount;
        UndoRedo_Update();
    }

    internal void QuitarUltimoUndo()
    {
        Undo.Pop();
    }

    /// <summary>
    /// Pushes a fresh record built from the given entry's object and type. If building or pushing
    /// throws, the exception is ignored and no refresh happens.
    /// </summary>
    internal void AddRedo(UndoMesh UndoMesh)
    {
        try
        {
            UndoMesh undoMesh = new UndoMesh(UndoMesh.Objeto,this, UndoMesh.TipoUndoMesh);
            undoMesh.isValid = true;
            Redo.Push(undoMesh);
            UndoRedo_Update();
        }
        catch (Exception)
        {
        }
    }
}
