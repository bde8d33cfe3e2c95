/*
 * Handles the mesh editor's scene lifecycle and view controls: starting a new scene from the
 * recents screen, finishing a downloaded file load, tearing a scene down, saving or publishing,
 * and switching between editing and play. A download event first creates a fresh EscenaMM, unless
 * the file is being merged, and then starts the CargarFichero coroutine. FinCargaFichero restores
 * the UI, the dimension marks and the environment, then connects to the lobby. It does this either
 * at once or after the environment reports that it is finished. CloseEscena empties the shared
 * collections (Objetos, Camaras, Players, Undo/Redo) and recreates the player gizmo, while
 * helperPTW.escenaMM and CintaMain.EscenaMM are always given the same new scene object. Bezier,
 * gizmo and camera-view handlers route user actions either to the editor itself or to the
 * BezierManager.
 */
using MeshMakerPTW;
using MovementEffects;
using PorralCore;
using RTEditor_V12;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Scripting;
using UnityEngine.UI;
using static MeshMakerPTW.EscenaMM;
using LuxWater;
using RuntimeAudioClipLoader;
using UnityEngine.SceneManagement;

public partial class CintaMain_MeshEditor
{
    /// <summary>
    /// Only warns the user through a message box with a question icon and an OK button; it frees no
    /// memory itself.
    /// </summary>
    private void Application_lowMemory()
    {
        HelperCache.MsgBox_Iniciar(null, "ATENCION!!!", "Consumo excesivo de memeoria guarda tu trabajo y reinicia SIX", MsgboxIcon.Question,MsgboxButtons.OK, "MSGBox_Ok_Msg", "MSGBox_Cancel_Msg");
    }

    /// <summary>
    /// A null selection is ignored, so the previous MaterialSeleccionado stays in place and nothing
    /// is applied.
    /// </summary>
    public void PanelMaterialesController_MaterialSeleccionadoEvent(MaterialItemData Material)
    {
        if (Material != null)
        {
            MaterialSeleccionado = Material;
            AplicarMaterial_Click();
        }
    }
    /// <summary>
    /// Starts an empty scene: the two branches both end with helperPTW.escenaMM and
    /// CintaMain.EscenaMM pointing at one new EscenaMM. After that, the editor objects are torn
    /// down by CloseEscena, and the main camera and preview monitor are rebuilt.
    /// </summary>
    public void CrearNuevoEvent_Recientes()
    {
        if (helperPTW.escenaMM == null)
        {
            helperPTW.escenaMM = new EscenaMM();
            helperPTW.CintaMain.EscenaMM = helperPTW.escenaMM;
            // The environment controller's CloseEscena is called directly only when no scene
            // existed yet. In both cases CloseEscena below still runs BeforeCloseEscena on it.
            EnviromentPTW.EnviromentPTW_Controller.CloseEscena();
        }
        else
        {
            helperPTW.escenaMM.Close();
            helperPTW.escenaMM = new EscenaMM();
            helperPTW.CintaMain.EscenaMM = helperPTW.escenaMM;
        }
        OcultarEnviroment.isOn = false;
        // The new scene takes the Ologin recent-item data only after it has been cleared, and the
        // water system later reads its two ids from that same object.
        Ologin.RecienteItemData_Clear();
        helperPTW.escenaMM.RecienteItemData = Ologin.RecienteItem_Data;
        helperPTW.escenaMM.NuevaEscena = true;
        CanvasLogin.SetActive(false);
        helperPTW.CintaMain_MeshEditor.PanelTipoSelector.Show();
        helperPTW.CintaMain_MeshEditor.SetModo_Seleccion(HelperCache.TipoModoSeleccion.Object);
        // CloseEscena runs after the new EscenaMM is assigned, so its teardown and its call to
        // helperPTW.CloseEscena act on the fresh scene. The camera asset is created only once the
        // old objects are gone.
        CloseEscena();
        CrearCamaraPrincipal_Asset();
        MonitorPreview.Init(CinemaChineCorePTW);
        MonitorPreview.Show();
        // The preview is shown as a panel but not in the main screen.
        MonitorPreview.ShowinMainScreen.isOn = false;
        this.RefreshLayers();
        WaterSystemKriptoManager.SetIDSIX(Ologin.RecienteItem_Data.IDSix1, Ologin.RecienteItem_Data.IDusuario);
    }

    /// <summary>
    /// Restores the gizmo, the inventory (with no type filter) and the FPS panel once the asset
    /// store is hidden.
    /// </summary>
    private void AssetStoreController_AssetStoreControllerHideEvent()
    {
        GizmoRotacionController.Show();
        Inventario.Show(TipoGameObject.NoDefinido);
        PanelMonitorFPS.Show();
    }

    /// <summary>
    /// For Generar curves an extrude is rebuilt only when the redrawn curve is the active one. For
    /// road curves the active polygon's road is rebuilt from the curve. Other spline types are
    /// ignored.
    /// </summary>
    private void BezierManager_BeziersDrawCurveEvent(BezierCurveController Curva)
    {
        switch (Curva.TipoEdicionSpline)
        {
            case TipoEdicionSpline.Generar:
                if (Curva == CurvaActiva) CrearExtrude(false);
                break;
            case TipoEdicionSpline.TipoRoad:
                // The check uses Unity object truthiness, so a missing or destroyed road skips the
                // rebuild.
                if (DrawPoligonPTW_Activo.Road)
                {
                    // The curve is handed over as an XML string round trip, the same path
                    // BezierManager_BezierModificadoEvent uses.
                    DrawPoligonPTW_Activo.Road.FromXML(Curva.ToXML().ToString(), true, true);
                    PanelTopActionController.PanelOpcionesRoad.UpdateFromCurva();
                }
                break;
        }
    }

    /// <summary>
    /// Only road curves react, and only with a log line; selecting a Generar curve does nothing
    /// here.
    /// </summary>
    private void BezierManager_BeziersSeleccionadoEvent(BezierCurveController Curva)
    {
        switch (Curva.TipoEdicionSpline)
        {
            case TipoEdicionSpline.Generar:
                break;
            case TipoEdicionSpline.TipoRoad:
                DebugPTW.Log("BezierManager_BeziersSeleccionadoEvent");
                break;
        }
    }

    /// <summary>
    /// For road curves the road options panel follows just the first selected point, even when
    /// several are selected. A null or empty selection clears the panel's selected point instead.
    /// </summary>
    private void BezierManager_BeziersPointsSeleccionadoEvent(List<SplinePointPTWController> PuntosSeleccionados, BezierCurveController Curva)
    {
        switch (Curva.TipoEdicionSpline)
        {
            case TipoEdicionSpline.Generar:
                break;
            case TipoEdicionSpline.TipoRoad:
                if (DrawPoligonPTW_Activo.Road)
                {
                    if (PuntosSeleccionados != null && PuntosSeleccionados.Count > 0)
                    {
                        PanelTopActionController.PanelOpcionesRoad.ReInit(Curva, PuntosSeleccionados[0]);
                    }
                    else
                    {
                        PanelTopActionController.PanelOpcionesRoad.QuitarPuntoSeleccionado();
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Updates the scene model first and then the rotation gizmo.
    /// </summary>
    public void RefreshPaths()
    {
        helperPTW.escenaMM.Update();
        UpdateRotacionGizmo();
    }

    /// <summary>
    /// The count is read once before the loop, so the Objetos list must not change size while
    /// EliminarPathCero runs on each object.
    /// </summary>
    public void EliminarPathsCeros()
    {
        int Cont = Objetos.Count;
        for (int i=0;i<Cont;i++)
        {
            Objetos[i].EliminarPathCero();
        }
    }

    /// <summary>
    /// When valor is true, this hides the runtime editor, both rotation gizmos, the orthographic
    /// camera mover, the options, the resize canvas and, only if it sits in the main screen, the
    /// preview. When valor is false, all of these come back and the preview is always shown.
    /// ClearScreen always gets true as its first argument here.
    /// </summary>
    public void ClearScreenFromSixPlay(bool valor)
    {
        RuntimeEditor.gameObject.SetActive(!valor);
        CanvasGizmoRotacionCamara.SetActive(!valor);
        GizmoRotacionTexureController.gameObject.SetActive(!valor);
        MoveCamaraOrtografica.enabled = !valor;
        if (!valor)
        {
            PanelObjeto.ContentOpcionesShow();
            MonitorPreview.Show();
            CanvasResice.Show();
        }
        else
        {
            PanelObjeto.ContentOpcionesHide();
            if (MonitorPreview.ShowinMainScreen.isOn){
                MonitorPreview.Hide();
            }
            CanvasResice.Hide();
        }

        ClearScreen(true,!valor);
    }

    /// <summary>
    /// Differs from ClearScreenFromSixPlay in ClearScreen's first argument and in when it is
    /// called. For example, valor = true calls ClearScreen(true, false) before the panels are
    /// hidden, while valor = false shows the panels first and then calls ClearScreen(false, true).
    /// </summary>
    public void ClearScreenFromGame(bool valor)
    {
        RuntimeEditor.gameObject.SetActive(!valor);
        CanvasGizmoRotacionCamara.SetActive(!valor);
        GizmoRotacionTexureController.gameObject.SetActive(!valor);
        MoveCamaraOrtografica.enabled = !valor;
        if (!valor)
        {
            PanelObjeto.ContentOpcionesShow();
            MonitorPreview.Show();
            CanvasResice.Show();
            ClearScreen(false, !valor);
        }
        else
        {
            ClearScreen(true, !valor);
            PanelObjeto.ContentOpcionesHide();
            if (MonitorPreview.ShowinMainScreen.isOn)
            {
                MonitorPreview.Hide(); 
            }
            CanvasResice.Hide();
        }
    }
    /// <summary>
    /// Deselects everything before hiding the editor UI, then starts playback from CursorGeneral's
    /// current value.
    /// </summary>
    public void PlaySix_Click()
    {
        DesseleccionarTodos(true);
        ClearScreenFromSixPlay(true);
        helperPTW.escenaMM.PlaySix(CursorGeneral.value);
    }
    /// <summary>
    /// Restores the editor UI before stopping playback, which is the reverse of the order
    /// PlaySix_Click uses.
    /// </summary>
    public void StopSix_Click()
    {
        ClearScreenFromSixPlay(false);
        helperPTW.escenaMM.StopSix();
    }
    /// <summary>
    /// Stops the game and then the occlusion culling panel, without restoring any editor UI here.
    /// </summary>
    public void StopGame_Click()
    {
        helperPTW.escenaMM.StopGame();
        PanelOcclusionCulling.Stop_click();
    }
    /// <summary>
    /// Returns where the transform gizmo should sit. While orange keys are selected, the last
    /// stored ActiveGizmoPosition is returned unchanged. Otherwise a position is produced only for
    /// a single selected, non-environment active polygon; in every other case the
    /// Vector3Extensions.nulo value is returned.
    /// </summary>
    public Vector3 ColocarGizmoPosition()
    {
        if (helperPTW.SeleccionadasKeysNaranjas == false )
        {
            // The comparison relies on the declaration order of TipoModoSeleccion: only modes
            // declared after Faces get a pivot position.
            if (ModoSeleccionActiva > HelperCache.TipoModoSeleccion.Faces )
            {
                
                if (DrawPoligonPTW_Activo != null && DrawPoligonPTW_Activo.EsEnviroment == false && ObjetosSeleccionados != null && ObjetosSeleccionados.Count == 1)
                {
                    
                    ActiveGizmo.SetGizmoTranform(null);
                    switch (ActiveGizmo.GetGizmoType())
                    {
                        case GizmoType.Translation:
                            
                            // Translation, rotation and scale all use the active polygon's vertex
                            // pivot, so the three cases store the same value.
                            ActiveGizmoPosition = DrawPoligonPTW_Activo.VerticesPivotposition;
                            break;
                        case GizmoType.Rotation:
                            ActiveGizmoPosition = DrawPoligonPTW_Activo.VerticesPivotposition;
                            break;
                        case GizmoType.Scale:
                            ActiveGizmoPosition = DrawPoligonPTW_Activo.VerticesPivotposition;
                            break;
                        // RectTool and any other gizmo type leave ActiveGizmoPosition as it was,
                        // so the previous position is returned.
                        case GizmoType.RectTool:
                            break;
                        default:
                            break;
                    }
                    return ActiveGizmoPosition;
                }
            }
            return Vector3Extensions.nulo;
        }
        return ActiveGizmoPosition;
    }
    /// <summary>
    /// Repeats the road rebuild of the draw-curve event for modified curves. Unlike that event, a
    /// modified Generar curve does not trigger an extrude, and Enviroment curves are ignored.
    /// </summary>
    private void BezierManager_BezierModificadoEvent(BezierCurveController Curva)
    {
        switch (Curva.TipoEdicionSpline)
        {
            case TipoEdicionSpline.Generar:
                break;
            case TipoEdicionSpline.TipoRoad:
                if (DrawPoligonPTW_Activo.Road)
                {
                    DrawPoligonPTW_Activo.Road.FromXML(Curva.ToXML().ToString(), true, true);
                    PanelTopActionController.PanelOpcionesRoad.UpdateFromCurva();
                }
                break;
            case TipoEdicionSpline.Enviroment:
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Each view preset passes the active polygon's center when one is active. Otherwise it passes
    /// the mover's own forward direction vector.
    /// </summary>
    public void RearCam_Click()
    {
        if (DrawPoligonPTW_Activo != null)
            MoveCamaraOrtografica.RearCam(DrawPoligonPTW_Activo.theCenter);
        else
            MoveCamaraOrtografica.RearCam(MoveCamaraOrtografica.transform.forward);
    }

    /// <summary>
    /// Same fallback rule as RearCam_Click; DonwCam is the mover's method name as it stands.
    /// </summary>
    public void DownCam_Click()
    {
        if (DrawPoligonPTW_Activo != null)
            MoveCamaraOrtografica.DonwCam(DrawPoligonPTW_Activo.theCenter);
        else
            MoveCamaraOrtografica.DonwCam(MoveCamaraOrtografica.transform.forward);
    }

    public void LeftCam_Click()
    {
        if (DrawPoligonPTW_Activo != null)
            MoveCamaraOrtografica.LeftCam(DrawPoligonPTW_Activo.theCenter);
        else
            MoveCamaraOrtografica.LeftCam(MoveCamaraOrtografica.transform.forward);
    }

    public void TopCam_Click()
    {
        if (DrawPoligonPTW_Activo != null)
            MoveCamaraOrtografica.TopCam(DrawPoligonPTW_Activo.theCenter);
        else
            MoveCamaraOrtografica.TopCam(MoveCamaraOrtografica.transform.forward);
    }

    public void RigthCam_Click()
    {
        if (DrawPoligonPTW_Activo != null)
            MoveCamaraOrtografica.RightCam(DrawPoligonPTW_Activo.theCenter);
        else
            MoveCamaraOrtografica.RightCam(MoveCamaraOrtografica.transform.forward);
        
    }

    public void FinAnimacion(GizmoRotacionTipo GizmoSeleccionadoTipoOver)
    {
    }

    public void FrontalCam_Click()
    {
        if (DrawPoligonPTW_Activo != null)
            MoveCamaraOrtografica.FrontalCam(DrawPoligonPTW_Activo.theCenter);
        else
            MoveCamaraOrtografica.FrontalCam(MoveCamaraOrtografica.transform.forward);
    }
    
    /// <summary>
    /// Gizmo clicks go to the editor's own camera presets while the BezierManager's GameObject is
    /// inactive in the hierarchy, and to the BezierManager's presets while it is active.
    /// Ortografico toggles Camara's projection in both cases.
    /// </summary>
    private void GizmoRotacionController_GizmoRotacionClickEvent(GizmoRotacionTipo gizmo, ref Camera Camera)
    {
        if (!BezierManager.gameObject.activeInHierarchy)
        {
            switch (gizmo)
            {
                case GizmoRotacionTipo.Null:
                    break;
                case GizmoRotacionTipo.Up:
                    TopCam_Click();
                    break;
                case GizmoRotacionTipo.Down:
                    DownCam_Click();
                    break;
                case GizmoRotacionTipo.Front:
                    FrontalCam_Click();
                    break;
                case GizmoRotacionTipo.Back:
                    RearCam_Click();
                    break;
                case GizmoRotacionTipo.Left:
                    LeftCam_Click();
                    break;
                case GizmoRotacionTipo.Rigth:
                    RigthCam_Click();
                    break;
                case GizmoRotacionTipo.Ortografico:
                    Camara.orthographic = !Camara.orthographic;
                    break;
            }
        }
        else
        {
            switch (gizmo)
            {
                case GizmoRotacionTipo.Null:
                    break;
                case GizmoRotacionTipo.Up:
                    BezierManager.TopCam_Click();
                    break;
                case GizmoRotacionTipo.Down:
                    BezierManager.DownCam_Click();
                    break;
                case GizmoRotacionTipo.Front:
                    BezierManager.FrontalCam_Click();
                    break;
                case GizmoRotacionTipo.Back:
                    BezierManager.RearCam_Click();
                    break;
                case GizmoRotacionTipo.Left:
                    BezierManager.LeftCam_Click();
                    break;
                case GizmoRotacionTipo.Rigth:
                    BezierManager.RigthCam_Click();
                    break;
                case GizmoRotacionTipo.Ortografico:
                    Camara.orthographic = !Camara.orthographic;
                    break;
                default:
                    break;
            }
        }
    }
    /// <summary>
    /// Replaces Players[0] with the avatar. An existing old player is deactivated, and the avatar
    /// takes over its parent, local position and local rotation.
    /// </summary>
    internal void SetAvatar(AvatarBaseController avatar)
    {
        // Indexing Players[0] requires the Players array to have at least one element.
        var OldPlayer = Players[0] != null ? Players[0].gameObject : null;
        if (OldPlayer != null)
        {
            OldPlayer.SetActive(false);
            avatar.gameObject.transform.SetParent(OldPlayer.transform.parent);
            avatar.gameObject.transform.localPosition = OldPlayer.transform.localPosition;
            avatar.gameObject.transform.localEulerAngles = OldPlayer.transform.localEulerAngles;
        }
        Players[0] = avatar.gameObject.transform;

        // With no old player, or with PlayerController null, the avatar is reparented under
        // GizmoPlayer at a local zero pose instead. In the second case this overrides the parent
        // copied just above, and GizmoPlayer is created on demand.
        if (PlayerController == null || OldPlayer == null)
        {
            if (GizmoPlayer == null) GizmoPlayer = CrearGizmoPlayer();
            avatar.gameObject.transform.SetParent(GizmoPlayer.transform);
            avatar.transform.localPosition = Vector3.zero;
            avatar.transform.localEulerAngles = Vector3.zero;
            GizmoPlayer.InitColliders();
            GizmoPlayer.InitPlayerGizmoColliders();
        }

        // The dropdown's selected index is cast straight to TipoControllerPlayer, so the dropdown
        // entries must follow the enum's order.
        PlayerController.SetPlayerGizmo((TipoControllerPlayer)TipoControllerPlayerDropDonw.value, TPCamera);
        // If a game is running, Play_Click(false) runs so the new avatar takes part.
        if (helperPTW.IsplayingJuego == true)
        {
            Play_Click(false);
        }
    }
    
    /// <summary>
    /// Drops the cached file bytes whenever the recents list is shown.
    /// </summary>
    private void Recientes_ShowRecientesEvent()
    {
        BytesFichero = null;
    }

    /// <summary>
    /// Reacts only while CargaFichero is set and clears it at once, so any further download event
    /// is ignored until the flag is set again.
    /// </summary>
    private void Cargando_UI_DescargadoFicheroMM(byte[] Fichero, byte[] FicheroEnviroment, RecienteItem_Data recienteItem_Data, bool Merge, ProgresoPTW Progreso1, ProgresoPTW Progreso3, ProgresoPTW Progreso2, bool Fast)
    {
        if (CargaFichero)
        {
            CargaFichero = false;
            // A normal load replaces the scene with a fresh EscenaMM tied to the recent item;
            // DescargandoFichero is true only while that scene is built. A merge keeps the current
            // scene and loads into it.
            if (Merge == false)
            {
                helperPTW.DescargandoFichero = true;
                helperPTW.escenaMM = new EscenaMM();
                helperPTW.CintaMain.EscenaMM = helperPTW.escenaMM;
                helperPTW.escenaMM.RecienteItemData = recienteItem_Data;
                helperPTW.escenaMM.EscenaCargada = true;
                helperPTW.DescargandoFichero = false;
            }
            helperPTW.escenaMM.Merge = Merge;
            // The environment bytes are parked on EnviromentPTW, where FinCargaFichero later
            // consumes them through LoadFromBytesFichero.
            EnviromentPTW.bytesFichero = FicheroEnviroment;
            // Loading continues in a MEC Timing coroutine. The progress objects are forwarded in
            // the order received (Progreso1, Progreso3, Progreso2), together with the backup flag
            // from the recent item.
            Timing.RunCoroutine(CargarFichero(Fichero, Progreso1, Progreso3, Progreso2, Merge, Fast,recienteItem_Data.CargandoBackUP));
        }
    }
    /// <summary>
    /// Tears the scene down in a fixed order: the environment pre-close, the player controller
    /// reset to Nulo, the loaded file version reset to the save version, then undo/redo, the
    /// inventories, lights, cameras, players and objects. It ends with a fresh GizmoPlayer and a
    /// delayed asset unload.
    /// </summary>
    public void CloseEscena()
    {
        EnviromentPTW.EnviromentPTW_Controller.BeforeCloseEscena();
        ObjetosPBTransparentes.Clear();
        if (GizmoPlayer != null) GizmoPlayer.GetComponentInChildren<PlayerController>().SetPlayerGizmo(TipoControllerPlayer.Nulo, null);
        VersionFicheroXMLCargado = VersionFicheroXML_ToSave;
        GizmoVisible(false);
        helperPTW.CloseEscena();
        EscapeKey_Click();
        Undo.Clear();
        Redo.Clear();
        Inventario.Dispose();
        InventarioSA.Dispose();
        
        ObjetosEnviroment_Clear();
        DrawWireFrameAndVertex_Activos.Release();
        MallasClonadas.Clear();
        CotasVerticesPTWController.Release();
        Luces.Clear();
        PathBar.Dispose();
        // Camera entries that have a virtual camera dispose it and are removed from Objetos, so
        // they skip the BeforeRelease and Dispose passes below.
        int CT = Camaras.Count;
        for (int i=0;i< CT; i++)
        {
            DrawCamara_Controller dc = Camaras.Item<DrawCamara_Controller>(i);
            if (dc  !=null && dc.VCam!=null)
            {
                dc.VCam.Dispose();
                Objetos.Remove(dc);
            }
        }
        Camaras.ReleaseObjects();
        helperPTW.CintaMain_MeshEditor.CinemaChineCorePTW.CloseEscena();
        MonitorPreview.CloseEscena();
        // Player transforms are detached from their parents before the objects are released, so
        // they are no longer children of anything being disposed.
        CT = Players.Length;
        for (int i = 0; i < CT; i++)
        {
            Players[i]?.SetParent(null);
        }
        // BeforeRelease runs on every object before any object is disposed, so each pre-release
        // step still sees all the other objects intact.
        CT = Objetos.Count;
        for (int i = 0; i < CT; i++)
        {
            Objetos[i].BeforeRelease();
        }
        for (int i = 0; i < CT; i++)
        {
            Objetos[i].Dispose();
        }
        
        Objetos.Clear();
        // Controllers kept in the deleted list are destroyed immediately rather than at frame end,
        // then the list is emptied.
        CT = DrawPoligonPTW_Controllers_Eliminados.Count;
        for (int i = 0; i < CT; i++)
        {
            DestroyImmediate(DrawPoligonPTW_Controllers_Eliminados[i].gameObject);
        }
        DrawPoligonPTW_Controllers_Eliminados.Clear();
        EnviromentPTW.ClearLand();
        DrawpoligonoEnviroment.RemoveAllPaths();
        MaterialesyShaders.CloseEscena();
        SIX2D.CloseEscena();
        // A new GizmoPlayer is created even when the scene is only being closed, so a player gizmo
        // always exists afterward.
        GizmoPlayer = CrearGizmoPlayer();
        RefreshLayers();
        StartCoroutine(DescargarUnusedAssets());
    }

    /// <summary>
    /// The delay uses WaitForSeconds, which runs on scaled time, before
    /// Resources.UnloadUnusedAssets is called.
    /// </summary>
    IEnumerator DescargarUnusedAssets()
    {
        yield return new WaitForSeconds(1f);
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Finishes a file load. Inicio is the start time in unscaled seconds, used only for the
    /// load-time log. It restores the selection mode, the asset hierarchy and the dimension marks
    /// from the loaded XML, then the environment, materials, scene and panels.
    /// </summary>
    private void FinCargaFichero(float Inicio)
    {
        Recientes.FinCargaFichero();
        PanelTipoSelector.Show();
        SetModo_Seleccion(HelperCache.TipoModoSeleccion.Object);
        UpdateElementosAmontonados();
        Camara.enabled = true;
        ColocarAssetsJerarquia();
        PTW_XML x = new PTW_XML(FicheroMeshPTW.XML);
        // Dimension marks are read from the Cotas node of the loaded file's XML.
        CargarCotas(x.Nodo("Cotas", "", "0", true, false));
        
        if (OcultarEnviromentisOn == false)
        {
            EnviromentPTW.EnviromentPTW_Controller.EnviromentCoreVisible(true);
        }

        // Consumes the environment bytes stored by Cargando_UI_DescargadoFicheroMM.
        EnviromentPTW.LoadFromBytesFichero();
        ColocandoAsset = false;
        helperPTW.CargandoFichero = false;
        this.RefreshLayers();
        PanelTipoSelector.ColorAmbiente_Init();
        CargaFichero = false;
        helperPTW.CintaMain_MeshEditor.ComprobarVersionCargada();
        Pos0 = Vector3.negativeInfinity;
        helperPTW.MaterialesyShaders.FinCargaFichero();
        helperPTW.escenaMM.FinCargaFichero();
        PanelTipoSelector.FinCargaFichero();
        // Uses Unity's scripting GarbageCollector to switch automatic collection on, then forces a
        // full collection.
        GarbageCollector.GCMode = GarbageCollector.Mode.Enabled;
        GC.Collect();
        MonitorPreview.Show();
        ShowPlaneAfterLoadFile();
        helperPTW.CreandoEnviromentInicial = true;
        helperPTW.ModoKiosko.enabled = true;
        helperPTW.ModoKiosko.Update();
        // With the environment visible, the lobby connection and the flow-map download wait for
        // FinalizadoEnviroment after the Voxeland rebuild. With it hidden, both happen right away.
        if (OcultarEnviromentisOn == false)
        {
            
            EnviromentPTW.Voxeland.Rebuild();
            Voxeland5.ThreadWorker.oneThreadPerFrame = false;
            EnviromentPTW.EnviromentPTW_Controller.FinalizadoEnviroment += EnviromentPTW_Controller_FinalizadoEnviroment;
        }
        else
        {
            helperPTW.CreandoEnviromentInicial = false;
            helperPTW.MetaversoController.ContectarAlobby();
            WaterSystemKriptoManager.CargarFlowMapsFromServer(Ologin.RecienteItem_Data.IDSix1, Ologin.RecienteItem_Data.IDusuario);
        }
        helperPTW.escenaMM.Merge = false;
        // Kiosk mode skips the final escape action.
        if (!HelperNetWork.ModoKioscoActivo)
        {
            EscapeKey_Click();
        }
        // For example, Inicio = 10.0 and Time.unscaledTime = 14.5 log "Load Time: 4.5''".
        AddLog("Load Time: " + (Time.unscaledTime - Inicio).ToString() + "''",TipodeLog.Normal);
        // The network start transform is taken from the player gizmo after everything else is
        // loaded.
        HelperNetWork.InicioEscenaTransform = GizmoPlayer.PositionTransformada;
        StartCoroutine(PosicionAvatarFinCargaEscena());
        helperPTW.StartCicloUpdateToolTipBack(true);

    }

    /// <summary>
    /// Writes the gizmo player's position onto the local avatar at the end of four consecutive
    /// frames, so any position written by other code during those frames is replaced again.
    /// </summary>
    IEnumerator PosicionAvatarFinCargaEscena()
    {
        yield return new WaitForEndOfFrame();
        HelperNetWork.MiAvatarTransform.transform.position = GizmoPlayer.PositionTransformada.position;
        yield return new WaitForEndOfFrame();
        HelperNetWork.MiAvatarTransform.transform.position = GizmoPlayer.PositionTransformada.position;
        yield return new WaitForEndOfFrame();
        HelperNetWork.MiAvatarTransform.transform.position = GizmoPlayer.PositionTransformada.position;
        yield return new WaitForEndOfFrame();
        HelperNetWork.MiAvatarTransform.transform.position = GizmoPlayer.PositionTransformada.position;
    }

    /// <summary>
    /// Unsubscribes itself first, so each load's subscription fires only once.
    /// </summary>
    private void EnviromentPTW_Controller_FinalizadoEnviroment()
    {
        EnviromentPTW.EnviromentPTW_Controller.FinalizadoEnviroment -= EnviromentPTW_Controller_FinalizadoEnviroment;
        helperPTW.CreandoEnviromentInicial = false;
        helperPTW.MetaversoController.ContectarAlobby();
        WaterSystemKriptoManager.CargarFlowMapsFromServer(Ologin.RecienteItem_Data.IDSix1, Ologin.RecienteItem_Data.IDusuario);
    }
    #region Menu Herramientas DrawController
    /// <summary>
    /// Restores the plane, environment and sky toggles from the loaded scene flags. The XZ plane is
    /// active whenever its hide toggle is off.
    /// </summary>
    public void ShowPlaneAfterLoadFile()
    {
        HidePLanesXZ.isOn = ShowPlaneXZisOn;
        PlaneXZ.SetActive(!HidePLanesXZ.isOn);
        OcultarEnviroment.isOn = OcultarEnviromentisOn;
        OcultarSky.isOn = OcultarSkyisOn;
    }
    public void ShowPlanes_Click()
    {
        PlaneXZ.SetActive(!HidePLanesXZ.isOn);
    }
    /// <summary>
    /// The Unity truthiness check skips the call when no environment controller exists.
    /// </summary>
    public void Showenviroment_click()
    {
        if (EnviromentPTW.EnviromentPTW_Controller)
            EnviromentPTW.EnviromentPTW_Controller.EnviromentCoreVisible(!OcultarEnviroment.isOn);
    }
    public void ShowCity_Click()
    {
        helperPTW.escenaMM.CiudadesVisibles(!OcultarCity.isOn);
    }

    /// <summary>
    /// Switches the cloud effect and the underwater camera between skybox and solid-color clearing.
    /// Any exception is swallowed, so if the first statement throws, the clear flags stay
    /// unchanged.
    /// </summary>
    public void ShowSky_click()
    {
        try
        {
            Camara.GetComponent<Mewlist.MassiveClouds.MassiveCloudsCameraEffect>().enabled = !OcultarSky.isOn;
            EnviromentPTW.CamaraUnderWaterActiva.Cam.clearFlags = !OcultarSky.isOn ? CameraClearFlags.Skybox : CameraClearFlags.SolidColor;
        }
        catch (Exception)
        {
        }
    }
    #endregion
    #region "Criaturas"
    /// <summary>
    /// Refreshes mesh data only for objects whose asset type is PolybrushPTW; all other objects are
    /// skipped.
    /// </summary>
    public void UpdatePb_Objects()
    {
        int Cont = Objetos.Count;
        for (int i = 0; i < Cont; i++)
        {
            
            if (Objetos[i].Asset.TipoGameObject == TipoGameObject.PolybrushPTW)
            {
                
                Objetos[i].RefreshMayaFromData();
            }
        }
    }
    #endregion
    #region Cotas
    /// <summary>
    /// Each parsed mark has its vertices bound before it is registered. An exception stops the
    /// loop, so marks registered before it stay, and a single error line is logged for the rest.
    /// </summary>
    public void CargarCotas(string CotasXML)
    {
        try
        {
            var Cotas = CotasVerticesPTWController.FromXML(CotasXML);
            var Cont = Cotas.Count;
            for (int i = 0; i < Cont; i++)
            {
                CargarVertices(Cotas[i].Vertices, Cotas[i]);
                CotasVerticesPTWController.AddCota(Cotas[i]);
            }
        }
        catch (Exception)
        {
            DebugPTW.LogError("Error en Cargar Cotas!!!!");
        }
    }

    public void CargarVertices(List<CotaverticeData> cotaverticedata, CotaData Cotada)
    {
        var Cont = cotaverticedata.Count;
        for (int i = 0; i < Cont; i++)
        {
            CargarCotaDatos(cotaverticedata[i], Cotada);
        }
    }

    /// <summary>
    /// Finds the owning polygon by asset id, and IndexMesh picks which of its mesh controllers
    /// supplies the MeshFilter. When no polygon matches, the vertex data stays uninitialised
    /// without any error.
    /// </summary>
    public void CargarCotaDatos(CotaverticeData cotaverticedata, CotaData Cotada)
    {
        var DPC = DameDrawPoligonoController(cotaverticedata.IDAsset);
        if (DPC != null)
        {
            var PWC = DPC.ObjetosController[cotaverticedata.IndexMesh];
            cotaverticedata.Init(PWC.GetComponent<MeshFilter>(), cotaverticedata.Vertice_or_Face_Index, DPC.AssetMesh, cotaverticedata.IndexMesh, PWC.gameObject, Cotada.TipoCota);
        }
    }

    /// <summary>
    /// Returns the first object whose asset id matches; a null result is treated as not found by
    /// CargarCotaDatos.
    /// </summary>
    private DrawPoligonPTW_Controller DameDrawPoligonoController(long iDAsset)
    {
        return Objetos.Find(e => e.AssetMesh.IDAsset == iDAsset);
    }
    #endregion

    internal void AssetsUserToAssetDB(ref List<AssetDB> AssetDBTotales)
    {
        
    }

    /// <summary>
    /// Runs the save as a coroutine, passing the GuardarCarasParaCargardeNuevoenSixMeshMaker flag
    /// along with the progress UI and save options.
    /// </summary>
    public void Guardando_GuardarFichero(Slider Progreso, Text ProgresoLabel, bool SaveAs, bool AutoGuardado)
    {
        StartCoroutine(SaveAll(GuardarCarasParaCargardeNuevoenSixMeshMaker, Progreso, ProgresoLabel, SaveAs, AutoGuardado));
    }
    /// <summary>
    /// A normal save passes the bytes to Guardando. While publishing, the main 3D camera is
    /// captured as a JPG at quality 75 instead, and the publish panel opens with the icon texture's
    /// height and width.
    /// </summary>
    public void FinCrearFichero(byte[] fichero, byte[] FicheroEnviroment, bool AutoGuardado, bool SaveAs)
    {
        if (!PublicandoenlaSixStore)
        {
            Guardando.GuardarFichero(fichero, FicheroEnviroment, AutoGuardado, SaveAs);
        }
        else
        {
            RenderTexture CamaraSaveTargetTexture = (RenderTexture)Guardando.IconoPresentacion.texture;
            byte[] bytes = CameraExtensions.ToTexture2D(helperPTW.CamaraPrincipal_3D).EncodeToJPG(75);
            Guardando.Hide();
            PublicarMM.Show(helperPTW.escenaMM.InfoBundleAssetStore, bytes,
                ((RenderTexture)Guardando.IconoPresentacion.texture).height, ((RenderTexture)Guardando.IconoPresentacion.texture).width);
        }
    }
    
    /// <summary>
    /// Clears the publishing flag before reopening the save panel and saving, so a later
    /// FinCrearFichero takes the plain-save branch.
    /// </summary>
    public void FinPublicacionSixStore()
    {
        PublicandoenlaSixStore = false;
        Guardando.Show(CamaraSaveTargetTexture, false);
        Guardando.Save_Click();
    }
    /// <summary>
    /// A null targetTexture makes the main 3D camera render to the screen again, and the SaveAs
    /// flag is reset for the next save.
    /// </summary>
    public void FinGuardarFichero()
    {
        helperPTW.CamaraPrincipal_3D.targetTexture = null;
        helperPTW.escenaMM.RecienteItemData.SaveAs = false;
    }

    /// <summary>
    /// Enters vertex look-at picking: the runtime editor is hidden, every object enters look-at
    /// mode, and the top panel offers a cancel action.
    /// </summary>
    internal void SelectVertexLookAt()
    {
        VertexSelectLookAtMode(true);
        PanelTopActionController.Init(TipodeAction.SelectLookAtVertex, "Cancel Select Vertex",null);
    }

    public void DesseleccionarTodoslosObjetos()
    {
        EditorObjectSelection.CancelNextUpdate = true;
        EditorObjectSelection.SetSelectedObjects(null);
        DesseleccionarTodos();
    }

    /// <summary>
    /// The top action panel receives the active polygon as the object of the boolean operation.
    /// </summary>
    public void BooleanObject_Click()
    {
        ModoSeleccionActiva = HelperCache.TipoModoSeleccion.BoolOperation;
        SetModo_Seleccion(HelperCache.TipoModoSeleccion.Object);
        PanelTopActionController.Init(TipodeAction.BoolOperation, "End Subtraction Boolean Operation", DrawPoligonPTW_Activo);
    }

    /// <summary>
    /// Ends the boolean operation by restoring the runtime editor, clearing the edit type and
    /// returning to object selection.
    /// </summary>
    public void TerminarBoleano_click()
    {
        EscapeKey();
        RuntimeEditor.gameObject.SetActive(true);
        TipoEdicionActiva = TipodeEdicion.Nada;

        VentanasVisibles(true);
        SetModo_Seleccion(HelperCache.TipoModoSeleccion.Object);
    }

    public void SeleccionarObjetos( List<GameObject> Objetos)
    {
        EditorObjectSelection.CancelNextUpdate = true;
        EditorObjectSelection.SetSelectedObjects(Objetos);
    }
    /// <summary>
    /// Wraps the single object in a one-element list so selection goes through the same path as
    /// multiple objects.
    /// </summary>
    public void SeleccionarObjeto( GameObject Objeto)
    {
        var ls = new List<GameObject>();
        ls.Add(Objeto);
        SeleccionarObjetos(ls);
    }

    /// <summary>
    /// Rebuilds the active polygon's UVs from its mesh through the backing field, then returns to
    /// object selection.
    /// </summary>
    internal void Zbrush_Disbled()
    {
        _DrawPoligonPTW_Activo.UVsFromMesh();
        PanelTipoSelector.ActivarModoSeleccion(HelperCache.TipoModoSeleccion.Object);
    }

    /// <summary>
    /// The runtime editor is always set to the opposite of the look-at mode, and the mode is
    /// forwarded to every object.
    /// </summary>
    internal void VertexSelectLookAtMode(bool Activar)
    {
        RuntimeEditor.gameObject.SetActive(!Activar);
        int Cont = Objetos.Count;
        for (int i = 0; i < Cont; i++)
        {
            Objetos[i].VertexSelectLookAtMode(Activar);
        }
    }

    /// <summary>
    /// The same handler is attached to both the success and the error event, so leaving the lobby
    /// leads to the quit path either way.
    /// </summary>
    internal void Quit()
    {
        HelperNetWork.ExitLobbyOK += HelperNetWork_ExitLobbyOK;
        HelperNetWork.ExitLobbyError += HelperNetWork_ExitLobbyOK;
        HelperNetWork.ExitLobbyServer();
        

    }

    /// <summary>
    /// A modified scene owned by this user, while not connected to a lobby or metaverse, is
    /// autosaved with AplicationQuit set first. Any other case quits right away.
    /// </summary>
    private void HelperNetWork_ExitLobbyOK()
    {
        if (helperPTW.escenaMM.Modificada && helperPTW.EsMioelSIX && !HelperNetWork.ConectadoaLobby_o_Metaverso)
        {
            AplicationQuit = true;
            PanelTipoSelector.AutoGuardado();
        }
        else
        {
            Application.Quit();
        }
    }

    /// <summary>
    /// In Faces mode, face-normal alignment is switched off before the picked position is stored
    /// and the gizmo updated. The editor then leaves look-at mode.
    /// </summary>
    public void VertexLookAtSelected(Vector3 Posicion)
    {
        if (ModoSeleccionActiva == HelperCache.TipoModoSeleccion.Faces) PanelTipoSelector.FaceNormalAling.isOn = false;
        PanelTopActionController.Hide();
        PanelTipoSelector.VerticeSeleccionadoPosicion = Posicion;
        UpdateRotacionGizmo();
        RuntimeEditor.gameObject.SetActive(true);
        VertexSelectLookAtMode(false);
    }

    /// <summary>
    /// Leaves look-at mode and resets the stored vertex position to Vector3.zero rather than
    /// keeping a previous pick.
    /// </summary>
    internal void CancelSelectVertexLookAt_Click()
    {
        VertexSelectLookAtMode(false);
        RuntimeEditor.gameObject.SetActive(true);
        PanelTipoSelector.VerticeSeleccionadoPosicion = Vector3.zero;
        UpdateRotacionGizmo();
    }
}
