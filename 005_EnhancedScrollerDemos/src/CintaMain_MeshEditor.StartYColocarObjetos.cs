/*
 * Sets up the mesh editor when it starts and keeps its editor events hooked up. Start subscribes
 * to the metaverse, camera-log and terrain-save events, builds the gizmo drawers and vertex pools,
 * and then calls RegistrarEventos(true). RegistrarEventos hooks the selection, snap, asset store,
 * inventory and gizmo events, and the EventosRegistrados flag keeps them from being added or
 * removed twice. A new asset goes through Inventario_AssetInstanciadoEvent into Objetos, and then
 * into mouse placement if it has a LocalPosition property. During placement, UpdateColocandoAseet,
 * puntoColision and CancelColorcarConelRaton share the state in AssetAColocar and
 * PosicionInicialColocarObjeto.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using MoonSharp.Interpreter;
using RTEditor_V12;
using PorralCore;
using static ManadaPatrol;

using UnityEngine.Events;
using static DebugPTW;
using CielaSpike;

public partial class CintaMain_MeshEditor : MonoBehaviour
{
    #region Start

    // Use this for initialization
    void Start()
    {
        // Registrar eventos del metaverso
        HelperCache.MetaversoController.SetAvatar += MetaversoController_SetAvatar;
        // These subscriptions are made on every Start call and are not guarded by
        // EventosRegistrados, unlike the ones inside RegistrarEventos.
        HelperCache.MetaversoController.StartMinijuego += MetaversoController_StartMinijuego;
        HelperCache.MetaversoController.ClosedLobby += ClosedLobby;
        HelperCache.MetaversoController.SalirdelSIX += MetaversoController_SalirdelSIX;

        CrearDrawPoligonoEnviroment();
        HidePLanesXZ.isOn = true;

        PlayersControllersCam.Log += PlayersControllersCam_Log;
        // Eventos de Voxeland
        EnviromentPTW.PreguntarGuardar += EnviromentPTW_PreguntarGuardar;

        PlaymodeResolucion_slider();
        // The base unit is set to metres before any object is created or measured below.
        UnidadesPTW.TipoUnidadBase = TipoUnidadBase.Metro;

        // Inicio del Panel de selecion de tipo
        PanelTipoSelector.Hide();
        // Gives the type selector a back-reference to this editor so it can call into it.
        PanelTipoSelector.CintaMain_MeshEditor = this;

        // Iniciar Gizmos
        PTWGizmos = new PTWGizmos();
        // Three separate PTWGizmos drawers are created; the vertex-aligned drawer reuses the
        // real-vertex line material rather than having its own.
        PTWGizmos.lineMaterial = MaterialLineasGizmo;

        PTWGizmosVerticesReales = new PTWGizmos();
        PTWGizmosVerticesReales.lineMaterial = MaterialLineasGizmoVerticesReales;

        PTWGizmosAlingbyVertex = new PTWGizmos();
        PTWGizmosAlingbyVertex.lineMaterial = MaterialLineasGizmoVerticesReales;

        Camara.transform.localPosition = new Vector3(0, 1, -5);
        Camara.transform.localEulerAngles = new Vector3(0, 0, 0);

        // The list holds only the controllers that are under RootObject when Start runs.
        RuntimeEditor.SceneObjects = new List<SeleccionableRuntimeTransformController>(RootObject.GetComponentsInChildren<SeleccionableRuntimeTransformController>());

        // Precargar 1 elemento del la lista de vertices
        List1_GameObjects_PollingPTWArray a = VerticePrefabReales.GetComponent<List1_GameObjects_PollingPTWArray>();
        // InitPrecarga runs first so that the pool's Item exists before the gizmo references are
        // set on it below.
        a.InitPrecarga();
        var c = a.Array.Count;

        // The pooled template's VerticeGizmoPTW gets the same gizmo system and selection objects
        // that this editor uses.
        VerticePrefabReales.GetComponent<List1_GameObjects_PollingPTWArray>().Item.GetComponent<VerticeGizmoPTW>().EditorGizmoSystem = EditorGizmoSystem;
        VerticePrefabReales.GetComponent<List1_GameObjects_PollingPTWArray>().Item.GetComponent<VerticeGizmoPTW>().EditorObjectSelection = EditorObjectSelection;

        // Crear una lista de vértices de poligonos
        VerticesDrawPoligon = new List1_GameObjects_PollingPTW(VerticePrefabDrawPoligon.gameObject, null, PadreVercitesPTWDeshabilitados.transform);

        // Crear una lista de otros de objetos reales
        VerticesObjectoReales = new List1_GameObjects_PollingPTW(VerticePrefabReales.gameObject, null, PadreVercitesPTWDeshabilitados.transform);

        // Agregar eventos
        ComboboxSnap.OnSelect.AddListener(ComboBoxSelect); ;

        // comprobar que Camaratransformada no está apuntando a null
        if (Camaratransform == null)
        {
            // If no transform was assigned, this falls back to the editor camera's own transform.
            Camaratransform = Camara.transform;
        }

        // This is the last step, so the event handlers see a fully initialised editor with its
        // gizmos, pools and camera in place.
        RegistrarEventos(true);
    }

    private void MetaversoController_SalirdelSIX()
    {
        Quit();
    }

    private void MetaversoController_StartMinijuego(MinijuegoBase Minijuego)
    {
        // Starting a minigame triggers Play_Click(false), unless the editor is already in
        // EditarMinijuego mode.
        if(ModoSeleccionActiva != HelperCache.TipoModoSeleccion.EditarMinijuego)
        {
            Play_Click(false);
        }
    }

    private void MetaversoController_SetAvatar(AvatarBaseController Avatar)
    {
        SetAvatar(Avatar);
    }

    private void EnviromentPTW_PreguntarGuardar()
    {

        // The save question is asked only when helperPTW.EsMioelSIX is true and there is no lobby
        // or metaverse connection; otherwise the terrain is restored straight away through the
        // cancel handler.
        if (helperPTW.EsMioelSIX && !HelperNetWork.ConectadoaLobby_o_Metaverso)
        {
            // The callbacks are passed as method names via nameof, so GuardarModificiacion_OK and
            // GuardarModificiacion_Cancel stay public methods on this component.
            HelperCache.MsgBox_Iniciar(false, "", base.gameObject, "Guardar Modificación", "¿Guardar las modificaciones de Terreno?", MsgboxIcon.Question, MsgboxButtons.Yes_No, nameof(GuardarModificiacion_OK), nameof(GuardarModificiacion_Cancel));
        }
        else
        {
            GuardarModificiacion_Cancel();
        }
    }

    public void GuardarModificiacion_OK()
    {
        // Accepting only marks the Voxeland terrain as modified; it does not restore it.
        EnviromentPTW.Voxeland.Modificado = true;
    }

    public void GuardarModificiacion_Cancel()
    {
        // Declining restores the terrain to its state from before play mode.
        EnviromentPTW.RestuarardespuesdePlayMode();
    }

    private void PlayersControllersCam_Log(string Texto, TipodeLog tipo, float Tiempo)
    {
        // Camera messages are forwarded to the on-screen log under the "Camera Log" heading, with
        // the caller's type and duration.
        DebugLogScreenPTW.AddLog("Camera Log", Texto, tipo, Tiempo);
    }

    #endregion

    #region Eventos
    /// <summary>
    /// Passing true subscribes every editor handler and passing false unsubscribes them.
    /// EventosRegistrados makes a repeat call with the same value do nothing, so no handler is ever
    /// attached twice and fired twice per event.
    /// </summary>
    public void RegistrarEventos(bool valor)
    {
        if (valor)
        {
            if (EventosRegistrados == false)
            {
                SeleccionarObjetosEnCintaMain = true;

                // Each registration resets snapping to 0.1 and copies that value into SnapFloat so
                // the spinner and the field start out equal.
                SnapFloatSpinner.Value = 0.1f;
                SnapFloat = SnapFloatSpinner.Value;
                SnapFloatSpinner.ValorModificadoEvent += SnapFloatSpinner_ValorModificadoEvent;
                SnapFloatSpinner.Reset += SnapFloatSpinner_Reset;

                AssetStoreController.AssetStoreControllerHideEvent += AssetStoreController_AssetStoreControllerHideEvent;

                AssetStoreController.AssetInstanciadoEvent += AssetStore_AssetInstanciadoEvent;
                Inventario.AssetInstanciadoEvent += Inventario_AssetInstanciadoEvent;


                EditorObjectSelection.SelectionChanged += EditorObjectSelection_SelectionChanged;
                EditorObjectSelection.SelectionDeleted_Before += EditorObjectSelection_SelectionDeleted_Before;
                EditorObjectSelection.SelectionDeleted += EditorObjectSelection_SelectionDeleted;
                EditorObjectSelection.MultiSelectionStartPTWEvent += EditorObjectSelection_MultiSelectionStartPTWEvent;
                EditorObjectSelection.MultiSelectionEndPTW_Event += EditorObjectSelection_MultiSelectionEndPTW_Event;

                EditorGizmoSystem.OnEnableGizmoEvent += EditorGizmoSystem_OnEnableGizmoEvent;
                EditorGizmoSystem.OnDisableGizmoEvent += EditorGizmoSystem_OnDisableGizmoEvent;
                EditorGizmoSystem.PostselectionChangeEvent += EditorGizmoSystem_PostselectionChangeEvent;

                EditorGizmoSystem.TranslationGizmo.GizmoDragUpdate += Gizmo_Translation_DragUpdate;
                EditorGizmoSystem.TranslationGizmo.GizmoDragEnd += Gizmo_Translation_DragEnd;
                EditorGizmoSystem.TranslationGizmo.GizmoDragStart += Gizmo_Translation_DragStart;
                EditorGizmoSystem.TranslationGizmo.GizmoUndoEvent += Gizmo_Translation_UndoEvent;
                EditorGizmoSystem.TranslationGizmo.TraslacionModificada += Gizmo_Translation_TraslacionModificada;

                EditorGizmoSystem.RotationGizmo.AntesdeRotarObjetos += Gizmo_Rotation_AntesdeRotarObjetos;
                EditorGizmoSystem.RotationGizmo.RotacionModificadaEvent += Gizmo_Rotation_RotacionModificadaEvent;
                EditorGizmoSystem.RotationGizmo.GizmoDragUpdate += Gizmo_RotationGizmo_GizmoDragUpdate;
                EditorGizmoSystem.RotationGizmo.GizmoUndoEvent += Gizmo_Rotation_GizmoUndoEvent;
                EditorGizmoSystem.RotationGizmo.GizmoDragStart += Gizmo_Rotation_GizmoDragStart;
                EditorGizmoSystem.RotationGizmo.GizmoDragEnd += Gizmo_Rotation_GizmoDragEnd;

                EditorGizmoSystem.ScaleGizmo.EscalaModificadaEvent += Gizmo_Scale_EscalaModificadaEvent;
                EditorGizmoSystem.ScaleGizmo.GizmoDragUpdate += Gizmo_Scale_GizmoDragUpdate;
                EditorGizmoSystem.ScaleGizmo.GizmoDragEnd += Gizmo_Scale_GizmoDragEnd;
                EditorGizmoSystem.ScaleGizmo.GizmoDragStart += Gizmo_Scale_GizmoDragStart;
                EditorGizmoSystem.ScaleGizmo.GizmoUndoEvent += Gizmo_Scale_GizmoUndoEvent;

                EditorGizmoSystem.VolumeScaleGizmo.HandleSeleccionadoEvent += VolumeScaleGizmo_HandleSeleccionadoEvent;
                EditorGizmoSystem.VolumeScaleGizmo.SizeModificadaEvent += VolumeScaleGizmo_SizeModificadaEvent;

                EditorGizmoSystem.BeforeGizmoPositionEstablecido += EditorGizmoSystem_BeforeGizmoPositionEstablecido;

                EditorGizmoSystem.ActiveGizmoTypeChanged += EditorGizmoSystem_ActiveGizmoTypeChanged;

                //combobox
                ComboboxSnap.OnSelect.RemoveListener(ComboBoxSelect);
                // Start has already added ComboBoxSelect, so removing it first leaves exactly one
                // listener.
                ComboboxSnap.OnSelect.AddListener(ComboBoxSelect);


                EventosRegistrados = true;
            }
        }
        else
        {
            if (EventosRegistrados == true)
            {
                // Unregistering also turns off object selection in this editor.
                SeleccionarObjetosEnCintaMain = false;

                SnapFloatSpinner.ValorModificadoEvent -= SnapFloatSpinner_ValorModificadoEvent;
                SnapFloatSpinner.Reset -= SnapFloatSpinner_Reset;

                AssetStoreController.AssetStoreControllerHideEvent -= AssetStoreController_AssetStoreControllerHideEvent;
                AssetStoreController.AssetInstanciadoEvent -= AssetStore_AssetInstanciadoEvent;

                Inventario.AssetInstanciadoEvent -= Inventario_AssetInstanciadoEvent;

                EditorObjectSelection.SelectionChanged -= EditorObjectSelection_SelectionChanged;
                EditorObjectSelection.SelectionDeleted_Before -= EditorObjectSelection_SelectionDeleted_Before;
                EditorObjectSelection.SelectionDeleted -= EditorObjectSelection_SelectionDeleted;
                EditorObjectSelection.MultiSelectionStartPTWEvent -= EditorObjectSelection_MultiSelectionStartPTWEvent;
                EditorObjectSelection.MultiSelectionEndPTW_Event -= EditorObjectSelection_MultiSelectionEndPTW_Event;

                EditorGizmoSystem.TranslationGizmo.TraslacionModificada -= Gizmo_Translation_TraslacionModificada;
                EditorGizmoSystem.OnEnableGizmoEvent -= EditorGizmoSystem_OnEnableGizmoEvent;
                EditorGizmoSystem.OnDisableGizmoEvent -= EditorGizmoSystem_OnDisableGizmoEvent;
                EditorGizmoSystem.PostselectionChangeEvent -= EditorGizmoSystem_PostselectionChangeEvent;

                EditorGizmoSystem.RotationGizmo.AntesdeRotarObjetos -= Gizmo_Rotation_AntesdeRotarObjetos;
                EditorGizmoSystem.RotationGizmo.RotacionModificadaEvent -= Gizmo_Rotation_RotacionModificadaEvent;
                EditorGizmoSystem.RotationGizmo.GizmoDragUpdate -= Gizmo_RotationGizmo_GizmoDragUpdate;
                EditorGizmoSystem.RotationGizmo.GizmoUndoEvent -= Gizmo_Rotation_GizmoUndoEvent;
                EditorGizmoSystem.RotationGizmo.GizmoDragStart -= Gizmo_Rotation_GizmoDragStart;
                EditorGizmoSystem.RotationGizmo.GizmoDragEnd -= Gizmo_Rotation_GizmoDragEnd;

                EditorGizmoSystem.ScaleGizmo.EscalaModificadaEvent -= Gizmo_Scale_EscalaModificadaEvent;
                EditorGizmoSystem.ScaleGizmo.GizmoDragUpdate -= Gizmo_Scale_GizmoDragUpdate;
                EditorGizmoSystem.ScaleGizmo.GizmoDragEnd -= Gizmo_Scale_GizmoDragEnd;
                EditorGizmoSystem.ScaleGizmo.GizmoDragStart -= Gizmo_Scale_GizmoDragStart;
                EditorGizmoSystem.ScaleGizmo.GizmoUndoEvent -= Gizmo_Scale_GizmoUndoEvent;

                EditorGizmoSystem.VolumeScaleGizmo.HandleSeleccionadoEvent -= VolumeScaleGizmo_HandleSeleccionadoEvent;
                EditorGizmoSystem.VolumeScaleGizmo.SizeModificadaEvent -= VolumeScaleGizmo_SizeModificadaEvent;

                EditorGizmoSystem.TranslationGizmo.GizmoDragUpdate -= Gizmo_Translation_DragUpdate;
                EditorGizmoSystem.TranslationGizmo.GizmoDragEnd -= Gizmo_Translation_DragEnd;
                EditorGizmoSystem.TranslationGizmo.GizmoDragStart -= Gizmo_Translation_DragStart;
                EditorGizmoSystem.TranslationGizmo.GizmoUndoEvent -= Gizmo_Translation_UndoEvent;

                EditorGizmoSystem.ActiveGizmoTypeChanged -= EditorGizmoSystem_ActiveGizmoTypeChanged;
                EditorGizmoSystem.BeforeGizmoPositionEstablecido -= EditorGizmoSystem_BeforeGizmoPositionEstablecido;

                //combobox
                ComboboxSnap.OnSelect.RemoveListener(ComboBoxSelect); ;

                EventosRegistrados = false;

            }
        }
    }

    /// <summary>
    /// In Rotar mode with exactly one selected object, that object rotates itself and the gizmo's
    /// own rotation is cancelled. With several objects, rotation is cancelled with an error when
    /// helperPTW.EditandoSix is true; otherwise the gizmo rotates them. Outside Rotar mode it is
    /// never cancelled. The out flag is set on every path.
    /// </summary>
    private void Gizmo_Rotation_AntesdeRotarObjetos(Quaternion AntiguaRotacion, Quaternion NuevaRotacion, Vector3 PositionGizmo, Vector3 RotationAxis, float Rotationangle, out bool CancelRotacionGizmo)
    {
        if (ModoSeleccionActiva == HelperCache.TipoModoSeleccion.Rotar)
        {
            if (ObjetosSeleccionados.Count == 1)
            {
                // A constant false is passed as the last argument to the object's rotation step.
                bool FixRotationYsiEsSucio = false;
                ObjetosSeleccionados[0].DragRotation_AntesdeRotarObjetos(AntiguaRotacion, NuevaRotacion, PositionGizmo, RotationAxis, Rotationangle, FixRotationYsiEsSucio);
                CancelRotacionGizmo = true;
            }
            else
            {
                if (helperPTW.EditandoSix)
                {
                    CancelRotacionGizmo = true;
                    AddLog("Don`t can rotate multiple objects in SIX mode!!!", TipodeLog.Error);
                    return;
                }
                else
                {
                    CancelRotacionGizmo = false;
                    return;
                }
            }
        }
        else
        {
            CancelRotacionGizmo = false;
        }
    }

    /// <summary>
    /// In Rotar mode, the proposed gizmo position is replaced through the ref argument with
    /// ColocarGizmoPosition(), unless that result is Esnulo, in which case the proposed position is
    /// kept.
    /// </summary>
    private void EditorGizmoSystem_BeforeGizmoPositionEstablecido(Vector3 AntiguaPosicion, ref Vector3 NuevaPosicion)
    {
        if (ModoSeleccionActiva == HelperCache.TipoModoSeleccion.Rotar)
        {
            var CentroGizmo = ColocarGizmoPosition();
            NuevaPosicion = CentroGizmo.Esnulo() == false ? CentroGizmo : NuevaPosicion;
        }
    }

    private void SnapFloatSpinner_Reset(out float valorReset)
    {
        // A reset returns snapping to 0.1 and reports that value through the out argument, so the
        // spinner shows the same value as SnapFloat.
        SnapFloat = 0.1f;
        valorReset = SnapFloat;
    }

    private void SnapFloatSpinner_ValorModificadoEvent(float Valor, float step, SpinnerModificadoType SpinnerModificadoType)
    {
        // Only the new value is used; the step and the change type are ignored.
        SnapFloat = Valor;
    }

    #endregion

    #region Cambiar Gizmo
    /// <summary>
    /// Función que pone el gizmo según tipo
    /// </summary>
    public void ChangeGizmo(RTEditor_V12.GizmoType GizmoType, AssetBase asset)
    {
        // The gizmo is switched only when an asset is given and the type actually changes; the
        // gizmo is shown in every case.
        if (asset != null && EditorGizmoSystem.ActiveGizmoType != GizmoType)
        {
            // The gizmo is detached before the type change and attached to the asset's
            // VerticePivot after it, so each call acts on whatever ActiveGizmo is at that moment.
            ObligarGizmoTo(null);

            EditorGizmoSystem.ActiveGizmoType = GizmoType;

            ObligarGizmoTo(asset.VerticePivot);
        }
        ActiveGizmoShow();
    }

    public void ObligarGizmoTo(Transform Transformada)
    {
        // When there is no active gizmo, the call does nothing.
        if (ActiveGizmo != null)
        {
            ActiveGizmo.SetGizmoTranform(Transformada);
        }
    }

    #endregion

    #region Gizmos de edito

    private void Gizmo_RotationGizmo_GizmoDragUpdate(RTEditor_V12.Gizmo gizmo)
    {
        var ListCount = ObjetosSeleccionados.Count;
        // Every selected object follows the gizmo's current position on each drag update.
        for (int i = 0; i < ListCount; i++)
        {
            ObjetosSeleccionados[i].DragRotationUpdate(gizmo.transformPTW.position);
        }

        

        // The path bar is redrawn only while it is active and enabled.
        if (PathBar.isActiveAndEnabled)
        {
            PathBar.RedrawPath();
        }

    }

    private void Gizmo_Scale_GizmoDragUpdate(RTEditor_V12.Gizmo gizmo)
    {
        // Unlike the rotation drag, this loop walks all of Objetos and filters on Seleccionado.
        var ListCount = Objetos.Count;
        // This flags the gizmo's TranslationGizmoCotasPTW component for recalculation on every
        // drag update; GetComponent returns null if the gizmo lacks it.
        gizmo.GetComponent<TranslationGizmoCotasPTW>().Recalcular = true;

        for (int i = 0; i < ListCount; i++)
        {
            if (Objetos[i].Seleccionado)
            {
                Objetos[i].DragScale_Update();
            }
        }
    }
    #endregion


    #region Instanciar objetos
    private void AssetStore_AssetInstanciadoEvent(AssetMMLoad Asset, ref DrawPoligonPTW_Controller Instanciado)
    {
        // The flag is raised around the shared handler so that assets from the store skip
        // UpdateGravity, and it is cleared afterwards.
        CancelUpdateGravity = true;
        Inventario_AssetInstanciadoEvent(Asset, ref Instanciado);
        CancelUpdateGravity = false;
    }

    public void Inventario_AssetInstanciadoEvent(AssetMMLoad Asset, ref DrawPoligonPTW_Controller Instanciado)
    {
        Instanciado = Inventario_AssetInstanciadoEvent(Asset, true);
        // The new object is parented under the current DiapositivaROOT; SetParent keeps its world
        // position.
        Instanciado.gameObject.transform.SetParent(helperPTW.escenaMM.DiapositivaROOT.PadreTransformada);

    }

    /// <summary>
    /// Returns false and shows a warning when the loaded file version differs from the save
    /// version, then aligns the two. So with an older file, the first call returns false and the
    /// next call returns true.
    /// </summary>
    public bool ComprobarVersionCargada()
    {
        if (VersionFicheroXMLCargado != VersionFicheroXML_ToSave)
        {
            HelperCache.MsgBox_Iniciar(null, helperPTW.Traducir("Old File Version"), helperPTW.Traducir("File version that you has loaded is older, check that's all Right, before save it!!!"), MsgboxIcon.Warning, MsgboxButtons.OK, $"MSGBox_Ok_Msg", $"MSGBox_Cancel_Msg");
            VersionFicheroXMLCargado = VersionFicheroXML_ToSave;
            return false;
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// The steps run in this order: create the object, set its gizmo material, add it to Objetos if
    /// it is not already there, optionally refresh the layers, update stacking, hide Recientes,
    /// apply gravity unless cancelled, zero the local position, and finally enter mouse placement
    /// when the asset has a LocalPosition property.
    /// </summary>
    public DrawPoligonPTW_Controller Inventario_AssetInstanciadoEvent(AssetMMLoad Asset, bool RefrescarLayers)
    {
        DebugPTW.Log("Asset instanciado:" + Asset);

        var objeto = CrearObjetoFromAsset(Asset);

        objeto.PTWGizmos.lineMaterial = MaterialLineasGizmo;
        Objetos.AddIfnoExist(objeto);
        if (RefrescarLayers)
        {
            RefreshLayers();
        }
        UpdateElementosAmontonados();

        Recientes.Hide();

        if (CancelUpdateGravity == false)
        {
            objeto.UpdateGravity(AdaptativeRotation, kSoftnessRotation);
        }


        // The mesh object is reset to its parent's origin; any later placement moves it through
        // Asset.Position.
        objeto.Objeto.transform.localPosition = Vector3.zero;
        if (objeto.Asset.Propiedad_Existe(TipoPropiedadObjeto.LocalPosition))
        {
            // Passing Inventario's GameObject means the inventory panel is reactivated when
            // placement ends or is cancelled.
            ColocarObjetoconelRaton(objeto, 100f, Inventario.gameObject);
        }

        return objeto;
    }

    public void ColocarObjetoconelRaton(float DistanciaMaxima)
    {
        // This overload places the active element and gives no panel to reactivate afterwards.
        if ( !DrawPoligonPTW_Activo.IsNull())
        {
            ColocarObjetoconelRaton(DrawPoligonPTW_Activo, DistanciaMaxima, null);
        }
    }

    public void ColocarGizmoEnPosicionCamara()
    {
        if ( !DrawPoligonPTW_Activo.IsNull())
        {
            // Copies the main camera's position and rotation onto the active asset's transforms.
            DrawPoligonPTW_Activo.Asset.PositionTransformada.position = HelperCache.MainCamera.transform.position;
            DrawPoligonPTW_Activo.Asset.RotationTransformada.rotation = HelperCache.MainCamera.transform.rotation;
            var o = DrawPoligonPTW_Activo;
            // The active element is cleared and then reassigned to the same object; if
            // DrawPoligonPTW_Activo is a property, its setter runs for both values.
            DrawPoligonPTW_Activo = null;
            DrawPoligonPTW_Activo = o;
        }
    }

    public void ColocarObjetoconelRaton(DrawPoligonPTW_Controller elemento, float DistanciaMaxima, GameObject PanelActivarDespuesdeInstanciar)
    {
        // The panel and the starting position are stored so that CancelColorcarConelRaton can
        // restore them.
        this.PanelActivarDespuesdeInstanciar = PanelActivarDespuesdeInstanciar;
        PosicionInicialColocarObjeto = elemento.Asset.Position;

        ColocarEnfrenteCamaraConRayCast(elemento, 100f);
        // Setting AssetAColocar and ColocandoAsset starts placement mode; the gizmo is hidden
        // until placement ends.
        AssetAColocar = elemento;
        helperPTW.CintaMain_MeshEditor.ColocandoAsset = true;
        helperPTW.CintaMain_MeshEditor.AddLog("press left mouse button for position the asset in the scene. Hold Ctrl key for duplicate element and continue. Press 'Esc' for cancel");
        OcultarGizmo();
    }

    private void OcultarGizmo()
    {
        ActiveGizmoHide();
    }

    private void MostrarGizmo()
    {
        ActiveGizmoShow();
    }

    /// <summary>
    /// Restores the saved position, reactivates the saved panel, shows the gizmo and clears
    /// AssetAColocar. AssetAColocar must be non-null when this is called, because it is
    /// dereferenced first.
    /// </summary>
    public void CancelColorcarConelRaton()
    {
        helperPTW.CintaMain_MeshEditor.ColocandoAsset = false;
        AssetAColocar.Asset.Position = PosicionInicialColocarObjeto;
        ColocandoAsset = false;
        if (PanelActivarDespuesdeInstanciar.IsNull() == false)
        {
            PanelActivarDespuesdeInstanciar.SetActive(true);
        }
        helperPTW.CintaMain_MeshEditor.UpdateRotacionGizmo();
        PanelTipoSelector.PutOn.isOn = false;
        AssetAColocar = null;
        MostrarGizmo();
    }

    /// <summary>
    /// Each call ray-casts the mouse and draws a green 0.25-radius disc at the hit point. With no
    /// click, the asset follows the mouse. A Ctrl-click on a clonable asset whose type is not
    /// OnlyShader_PostProcess_Manager fixes the current copy, then makes the clone the asset being
    /// placed so placement continues. Any other left click ends placement.
    /// </summary>
    void UpdateColocandoAseet()
    {
        var Poscionenmouse = puntoColision(helperPTW.CamaraPrincipal_3D, null, helperPTW.CintaMain_MeshEditor.InstanciarFromInventario);

        IMDraw.WireDisc3D(Poscionenmouse, Quaternion.identity, 0.25f, IMDrawAxis.Y, Color.green, 0f);

        if (InputPTW.GetMouseButtonDown(MouseButtonPTW.Left))
        {
            if (InputPTW.Control && AssetAColocar.Clonable && AssetAColocar.TipoGameObjectSeparable != AssetMMLoad.TipoGameObjectSeparable.OnlyShader_PostProcess_Manager)
            {
                // The copy being left behind gets its pivot and vertices updated before it is
                // cloned.
                AssetAColocar.UpdateVerticePivot();
                AssetAColocar.Asset.InitVertices();

                // Clonar el objeto
                AssetAColocar = helperPTW.CintaMain_MeshEditor.Clonar(AssetAColocar);
                AssetAColocar.UpdateVerticePivot();
                AssetAColocar.Asset.InitVertices();
                // Only the new clone has EliminarPathCero applied in this branch.
                AssetAColocar.Asset.EliminarPathCero();

                // Records where the clone was dropped.
                PuntoColision0 = Poscionenmouse;
                AssetAColocar.Asset.Position = Poscionenmouse;
            }
            else
            {
                // A Ctrl-click on a non-clonable asset logs an error and still ends placement.
                if (InputPTW.Control && AssetAColocar.Clonable == false)
                {
                    AddLog(helperPTW.Traducir("Clone"), helperPTW.Traducir("This object can`t clone!!!"), TipodeLog.Error, 5);
                }
                helperPTW.CintaMain_MeshEditor.ColocandoAsset = false;
                if (PanelActivarDespuesdeInstanciar.IsNull() == false)
                {
                    PanelActivarDespuesdeInstanciar.SetActive(true);
                }
                helperPTW.CintaMain_MeshEditor.RefreshLayers();

                AssetAColocar.UpdateVerticePivot();
                AssetAColocar.Asset.InitVertices();
                AssetAColocar.Asset.EliminarPathCero();

                // After placement ends, the placed object becomes the only selected object.
                DesseleccionarTodos();
                SeleccionarObjeto(AssetAColocar.gameObject);
                AssetAColocar = null;
                helperPTW.CintaMain_MeshEditor.UpdateRotacionGizmo();
                MostrarGizmo();
                PanelTipoSelector.PutOn.isOn = false;
            }
        }
        else
        {
            AssetAColocar.Asset.Position = Poscionenmouse;
        }
    }
    #endregion

    #region PuntoColisión
    public Vector3 PuntoColision()
    {

        return puntoColision(helperPTW.CamaraPrincipal_3D, null, helperPTW.CintaMain_MeshEditor.InstanciarFromInventario);
    }

    /// <summary>
    /// AssetAColocar is hidden during the raycast so the ray cannot hit the object being placed, so
    /// this needs AssetAColocar to be non-null. The ray is tested up to 10000 units against
    /// terrainMask. On a miss, the point lies along the ray at 1.5 times the item's bounds depth,
    /// or 1.5 units when itemObject is null.
    /// </summary>
    public Vector3 puntoColision(Camera cam, GameObject itemObject, LayerMask terrainMask)
    {
        Vector3 pos = Input.mousePosition;
        AssetAColocar.Objeto.SetActive(false);
        Ray ray = cam.ScreenPointToRay(pos);
        RaycastHit terrainHit;

        if (Physics.Raycast(ray, out terrainHit, 10000f, terrainMask))
        {
            AssetAColocar.Objeto.SetActive(true);

            return terrainHit.point;
        }
        else
        {
            // For example, an item whose bounds are 2 deep gives a point 3 units along the ray.
            float dist = itemObject!=null ? GetGameObjectSize(itemObject).z : 1f;
            AssetAColocar.Objeto.SetActive(true);
            return ray.GetPoint(dist * 1.5f);
        }
    }

    /// <summary>
    /// Moves the object to the origin with no rotation, merges all child renderer bounds, restores
    /// its position and rotation, and returns the merged size. It returns zero when there are no
    /// renderers.
    /// </summary>
    public Vector3 GetGameObjectSize(GameObject dummy)
    {
        Vector3 oldPos = dummy.transform.position;
        Quaternion oldRot = dummy.transform.rotation;
        Renderer[] renders = dummy.GetComponentsInChildren<Renderer>();

        if (renders.Length >= 1)
        {
            dummy.transform.position = Vector3.zero;
            dummy.transform.rotation = Quaternion.identity;

            // Because the bounds start as a zero box at the origin, the origin is always included:
            // a renderer spanning x from 1 to 2 gives an x size of 2, not 1.
            var bounds = new Bounds(Vector3.zero, Vector3.zero);

            foreach (var render in renders)
            {
                bounds.Encapsulate(render.bounds);
            }

            dummy.transform.rotation = oldRot;
            dummy.transform.position = oldPos;
            return bounds.size;
        }

        return Vector3.zero;
    }
    #endregion
}
