// The start of the program, in the Unity player's place: the scene list (the root scripts each scene holds,
// by type name; a script still left out of the build is skipped), then scene 0 and its frames.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Scenes
{
	static bool registered;

	// Build index = order: 0 the preloader, 1 the editor with its login, then the server scene.
	public static void Register()
	{
		if (registered) return;
		registered = true;
		EngineHost.AddScene("Preloader", "PreloaderSIXController");
		EngineHost.AddScene("Editor",
			// the scene's sun, a directional light as a new scene has (RenderSettings.sun below); SunMoonController.Init
			// (001:360) sol.GetComponentInChildren<AuraLight>()
			"Light+AuraLight",
			// the main camera (the scene's first camera, CintaMain_MeshEditor.Camara): PanelOcclusionCulling.Init
			// (CintaMain .MainYEventos:371) HelperCache.MainCamera.GetComponent<GDOC>()
			// CintaMain .MainYEventos:381 HelperCache.MainCameraAudioListener (MainCamera.GetComponentInChildren<AudioListener>) as a
			// new scene's camera has; CamaraUnderWaterPTW (EnviromentPTW_Controller.CamaraInicial) is the main camera's:
			// its FixedUpdate (001:219) reads Cam = GetComponentInChildren<Camera>
			// the view buttons tween the main camera (CintaMain .VistasYEscena:298-325 MoveCamaraOrtografica, PlayersControllersCam 001:314
			// CamaraPrincipal.GetComponent<MoveCamaraOrtografica>()); CintaMain .MainYEventos:395 PPV = MainCamera.GetComponentInChildren<PostProcessVolumePTW>() (play mode .ModoSeleccionYPlay:747),
			// whose Awake (005:55-70) reads the PostProcessVolume and PostProcessLayer on/below the camera
			// the player rig is the main camera's own (PlayersControllersCam.ActivarCamara 001:315-380 CamaraPrincipal.gameObject
			// .GetComponent<CameraFadeOnStart / TPCamera / PlayerControllerThirdPersonPTW / VehicleCameraController /
			// PlayerControllerAvionPTW / PlayerControllerHelicopteroPTW>(), all off in edit mode (its CamaraEdicion case); the
			// controllers' OnExitPlayMode (001 PlayerControllerThirdPersonPTW:145, Avion:97, Helicoptero:105) deactivate
			// their object and MoveCamaraOrtografica.ExitPlayMode (001:948, CintaMain .UpdateYTeclado:64) activates it again); Play_Click (.ModoSeleccionYPlay:656)
			// and ExitPlayMode (.UpdateYTeclado:63) MoveCamaraOrtografica.gameObject.GetComponent<AuraCamera>()
			"Camera+GDOC+AudioListener+CamaraUnderWaterPTW+MoveCamaraOrtografica+PostProcessVolumePTW+UnityEngine.Rendering.PostProcessing.PostProcessVolume+UnityEngine.Rendering.PostProcessing.PostProcessLayer+AuraCamera+~CameraFadeOnStart+~UnrealTPS.TPCamera+~PlayerControllerThirdPersonPTW+~EVP.VehicleCameraController+~PlayerControllerAvionPTW+~PlayerControllerHelicopteroPTW",
			// the virtual camera template, inactive in the scene (CinemaChineCorePTW:94 clones ItemVCam beside it; every other
			// CinemachinePTW field, e.g. MonitorPreviewPanelController.VCam, gets it instead of the main camera): its own
			// Camera (CinemachinePTW.Camara), CinemachinePTW.Awake (005:47-56) GetComponentInChildren of the Cinemachine
			// parts and Instantiate(KeyNaranjaItem) (KeyFrameNaranjaController.Awake:102 GetComponent<MeshRenderer>),
			"!CinemachinePTW/Camera",
			"!CinemachinePTW/CinemachineVirtualCamera+CinemachineComposer+CinemachineTransposer+CinemachineBasicMultiChannelPerlin",
			"!CinemachinePTW/KeyFrameNaranjaController+MeshRenderer",
			// the Lua blocks' templates: BloqueLUA_*_Controller.OnDisable (when LUAVisualScript_Controller.Awake hides them)
			// Condicion.GetComponent<AutoCompletionBehaviour>()
			"BloqueLUA_IF_Controller/InputFieldModified+AutoCompletionBehaviour",
			"BloqueLUA_While_Controller/InputFieldModified+AutoCompletionBehaviour",
			"BloqueLUA_Repeat_Controller/InputFieldModified+AutoCompletionBehaviour",
			// PathActivoItemController.Awake (005:32) GetComponent<Slider>().handleRect
			"PathActivoItemController+Slider",
			// the property buttons' template (TipoPropiedadesController.PropiedadItem, pooled at 005:90): PropiedadItemController.OnClick
			// (005:34) Toggle.isOn, its own toggle
			"PropiedadItemController+Toggle",
			// the store's star rating: ValoracionController.PonerValoracion (005:30-41) Estrellas[0..4].GetComponent<Image>().sprite
			// = Estrella / Estrella_mitad / Estrella_off .sprite: five star images (SetField below) beside its three star kinds
			"ValoracionController/Estrella=Image", "ValoracionController/Estrella_off=Image", "ValoracionController/Estrella_mitad=Image",
			"ValoracionController/Estrellas 0=Image", "ValoracionController/Estrellas 1=Image", "ValoracionController/Estrellas 2=Image",
			"ValoracionController/Estrellas 3=Image", "ValoracionController/Estrellas 4=Image",
			// the store's tile template (AssetStoreController.Item, below), hidden by the store's Start (005:1463): DameBoton (005:1482)
			// clones it per tile and takes GetComponentInChildren<CasillaAssetController>(); the tile's spinner, a rect (UpdateLoading
			// :383), its own audio preview (Tile setter 005:140-145) and rating (PonerValoracion, its stars as above), and its images,
			// each on its own object (a part placed below would otherwise serve an image field of the tile's)
			"CasillaAssetController/Loading=Image", "CasillaAssetController/PreviewAudio=Store_PreviewAudioController",
			"CasillaAssetController/Caption=Image", "CasillaAssetController/PanelMM=Image", "CasillaAssetController/BackGroundSeleccinada=Image",
			"CasillaAssetController/BackGroundSeleccinadaParaComprar=Image",
			"CasillaAssetController/Valoracion=ValoracionController/Estrella=Image", "CasillaAssetController/Valoracion=ValoracionController/Estrella_off=Image",
			"CasillaAssetController/Valoracion=ValoracionController/Estrella_mitad=Image",
			"CasillaAssetController/Valoracion=ValoracionController/Estrellas 0=Image", "CasillaAssetController/Valoracion=ValoracionController/Estrellas 1=Image",
			"CasillaAssetController/Valoracion=ValoracionController/Estrellas 2=Image", "CasillaAssetController/Valoracion=ValoracionController/Estrellas 3=Image",
			"CasillaAssetController/Valoracion=ValoracionController/Estrellas 4=Image",
			// the store's rating summary (ReviewsScrollViewController.PanelResumen, the scene's one, before the cart line's below) and
			// its five star bars (SetField below): PanelResumenController.FromXML/FromTile/Clear (005 ReviewsScrollViewController:101-124) Estrellas[c].Init
			"PanelResumenController/Estrellas 0=EstrellaBarraItemController", "PanelResumenController/Estrellas 1=EstrellaBarraItemController",
			"PanelResumenController/Estrellas 2=EstrellaBarraItemController", "PanelResumenController/Estrellas 3=EstrellaBarraItemController",
			"PanelResumenController/Estrellas 4=EstrellaBarraItemController",
			// the cart's invoice line template (CarritodelaCompraController.LineaFactura, hidden by its Awake 005:47-49, pooled under
			// its parent): PaginaClick (005:93, Show) DameObjetoLibre().GetComponent<LineaFacturaController>().Tile; the Tile setter
			// (005:37-47) Panelresumen.Clear / FromTile, the line's own summary with its five bars (FromTile Estrellas[0..4])
			"CarritodelaCompraController/LineaFactura=LineaFacturaController/Panelresumen=PanelResumenController/Estrellas 0=EstrellaBarraItemController",
			"CarritodelaCompraController/LineaFactura=LineaFacturaController/Panelresumen=PanelResumenController/Estrellas 1=EstrellaBarraItemController",
			"CarritodelaCompraController/LineaFactura=LineaFacturaController/Panelresumen=PanelResumenController/Estrellas 2=EstrellaBarraItemController",
			"CarritodelaCompraController/LineaFactura=LineaFacturaController/Panelresumen=PanelResumenController/Estrellas 3=EstrellaBarraItemController",
			"CarritodelaCompraController/LineaFactura=LineaFacturaController/Panelresumen=PanelResumenController/Estrellas 4=EstrellaBarraItemController",
			// the download folder panel's tree and its row template, inactive: TreeView.CreateRow (001:472) clones ItemContainerPrefab
			// per folder, PanelCarpetasDescargasController.OnItemDataBinding (005:47) e.ItemPresenter.GetComponent<TreeView_DirectoriosItem>()
			// .Init, whose base (ItemTreeViewBase.Init 001:30) GetComponentInChildren<TreeViewItem>(true); the tree's scroll view: a
			// folder selected, PanelTreeViewBase.JumpTo (001:995) Treeview.GetComponent<ScrollRect>().verticalScrollbar
			"PanelCarpetasDescargasController/Treeview=Battlehub.UIControlsPTW.TreeView+ScrollRect/ItemContainerPrefab=!TreeView_DirectoriosItem+Battlehub.UIControlsPTW.TreeViewItem",
			// the soundtrack editor's track row template (EditTrakerPTWController.WaveSoundTrackPTW, cloned per track, inactive):
			// WaveSoundTrackPTWController.Init (005:192) Onda.GetComponentInChildren<RectTransform>(true), the waveform's rect;
			// WidthTexturas (:114) RawImageITEM.GetComponentInChildren<LayoutElement>(), Dibujar (:498) Instantiate(RawImageITEM)
			// .GetComponent<RawImage>(): the waveform tile template
			"!WaveSoundTrackPTWController/Onda=RawImage",
			"!WaveSoundTrackPTWController/RawImageITEM=RawImage+LayoutElement",
			// and the row's fade box (RefreshRecuadroFX :201-225, ShowFX :652) RecuadroFX.GetComponent<RecuadroFXController>()
			"!WaveSoundTrackPTWController/RecuadroFX=Image+RecuadroFXController",
			// the file picker's drive strip: MostrarHDDS (005:967-1031) clones its drive button template (HDDItem, inactive:
			// FilePicker_HDD with its label and tooltip, the Path setter's) into fondoHDDS, whose rect it widens; the scene's photos
			// button (EscenaPhotos, shown while the scene holds textures, Show 005:305-313) is clicked first then (:1040
			// GetComponent<FilePicker_HDD>().Click(), its path "SIX" below: HDDSeleccionado :612); MostrarArchivos (:1062)
			// SeleccionarDirectorio.GetComponent<Button>()
			"FilePicker_UI/HDDItem=!FilePicker_HDD/ToolTipBlack",
			"FilePicker_UI/EscenaPhotos=FilePicker_HDD/ToolTipBlack",
			"FilePicker_UI/fondoHDDS=HorizontalLayoutGroup",
			"FilePicker_UI/SeleccionarDirectorio=Button",
			// CScapePTW.Awake (005:290) GetComponentInChildren<CScape.CityRandomizer>(true)
			"CScapePTW/CScape.CityRandomizer",
			// ScrollViewSmoothWhelMousePTWController.Awake (001:123) GetComponentInChildren<ScrollRect>(true)
			"ScrollViewSmoothWhelMousePTWController/ScrollRect",
			// panels that read HelperCache.ReferenciasExternas in their Awake (set by FormularioPropiedadesController.Awake,
			// 005:48): inactive until shown (CamaraMagicaPropiedadesController:131, ScrollView_Sky:433,
			// TiempoYClimaController:49)
			"!CamaraMagicaPropiedadesController",
			"!ScrollView_Sky",
			"!TiempoYClimaController",
			// CieloMassiveCloudsController.AwakeInt (001:25) GetComponent<MassiveCloudsCameraEffect>()
			"CieloMassiveCloudsController+Mewlist.MassiveClouds.MassiveCloudsCameraEffect",
			// the spline point template, inactive (BezierCurveController:751 and :852 clone it): SplinePointPTWController.Awake
			// (001:229) GetComponent<BezierPointDrag>(), its PixelItem template (PixelController.Awake 001:21
			// GetComponent<MeshRenderer>())
			"BezierEditorPTW/!SplinePointPTWController+BezierPointDrag/PixelController+MeshRenderer",
			// the point template's own parts: SplinePointPTWController.Awake (001:225-234) Punto.GetComponent<LineRenderer>(),
			// GetComponent<MeshRenderer/BoxCollider>(), PuntoC1/PuntoC2.GetComponent<BezierPointDrag>() (its two handles);
			// its dimension label CotaController (001:66 CotaController.Init when the editor is given)
			"BezierEditorPTW/!SplinePointPTWController+MeshRenderer+BoxCollider+LineRenderer",
			"BezierEditorPTW/!SplinePointPTWController/PuntoC1=BezierPointDrag+MeshRenderer",
			"BezierEditorPTW/!SplinePointPTWController/PuntoC2=BezierPointDrag+MeshRenderer",
			"BezierEditorPTW/!SplinePointPTWController/Cota=BezierCotaController",
			// the curve's templates, inactive: BezierEditorPTW.CrearCurva (001:948-955) Instantiate(CurvaDragITEM)
			// .GetComponent<BezierCurveDrag>() / <CurvaDragController>(), Instantiate(LabelAreaItem).GetComponent<TextMeshPro>();
			// BezierCurveController:306 Instantiate(SegmentoSeleccionadoItem) (the selected segment's marker)
			"BezierEditorPTW/ArrastreCurva=!BezierCurveDrag+CurvaDragController+MeshRenderer",
			"BezierEditorPTW/EtiquetaArea=!TMPro.TextMeshPro",
			"BezierEditorPTW/Segmento=!SegmentoSeleccionadoController",
			// BezierEditorPTW.Awake (001:124) GetComponent<GameObjectDragAndDrop>().Camera
			"BezierEditorPTW+GameObjectDragAndDrop",
			// the video encoder/decoder templates, inactive (MPTW_Manager:32 and :40 clone and activate them; their OnEnable
			// registers them with MPTW_Manager.Instancia)
			"MPTW_Manager/!MPTW_Encode",
			"MPTW_Manager/!MPTW_Decode",
			// the real vertices' gizmo pool (CintaMain_MeshEditor.VerticePrefabReales below) and its item template, inactive; the
			// handle's own collider (its VerticeGizmoPTW.Collider, below): a click selects the object hit, and the editor's selection
			// handler takes the handle from it (CintaMain .SeleccionCambiadaYFinArrastre:68 Selected[i].GetComponent<VerticeGizmoPTW>()); on Ignore Raycast: the
			// program's own rays (Faces mode's CintaMain .AristasCarasYDibujo:301, whose hit FaceOver reads as a triangle of the object) pass it by
			"List1_GameObjects_PollingPTWArray/!VerticeGizmoPTW+BoxCollider^Ignore Raycast",
			// BezierEditorPTW.Awake (001:125-129) GameObjectDragAndDrop.Camera.GetComponent<MoveCamaraOrtografica>(): the spline
			// editor's own camera
			"BezierEditorPTW/Camera+MoveCamaraOrtografica",
			// the editor before the 2D canvas: CintaMain_MeshEditor.Awake -> Main (005 .MainYEventos:260-261) gives SIX2D a new BancoFotos,
			// then Canvas2DController.Awake (001:410-414) sets the canvas's own (with its FotosFiltrosItem) and the filter camera,
			// which every photo filter needs (BancoFotos.cs:69 SIX2D.BancoFotos.FiltroCameraHelperPTW)
			// the properties panel before the editor: its Awake (005:46-49) hands the forms their scene references
			// (HelperCache.ReferenciasExternas) and subscribes to its buttons, then CintaMain.Main (.MainYEventos:302) hides it; the forms'
			// shared toggle and sliders (FormularioPropiedadesReferenciasExternas, below): CamaraMagicaPropiedadesController.Awake
			// (005:132), TerraionPropiedadesController.Awake (005:23-25)
			"FormularioPropiedadesController/ShowMainScreen=Toggle",
			"FormularioPropiedadesController/AmbientOcclusionVolexlandController=SliderPTW",
			"FormularioPropiedadesController/AmbientSkyColorIntensity_InDoor_Voxelland=SliderPTW",
			"FormularioPropiedadesController/AmbientSkyColorIntensity_OutDoor_Voxelland=SliderPTW",
			// the VR camera holder (CintaMain_MeshEditor.MainCameraPadre/.MainCameraXR, below) is the camera rig: MainCameraXR.Awake
			// (001:59) GetComponentInChildren<HVRCameraRigPTW>(true), which Enabled (001:238) turns on and off with it in VR; in play
			// the main camera goes under it (CintaMain .ModoSeleccionYPlay:795), where EnterVR (001:90) finds its third-person camera
			"MainCameraXR+HVRCameraRigPTW",
			"CintaMain_MeshEditor",
			// the soundtrack editor, a panel of the editor's (CintaMain_MeshEditor.EditTrakerPTWController, .MainYEventos:267), under it: its
			// Padre (below), which StopSix (005:729) puts it back under after a presentation (not before the editor's own entry: the
			// editor wakes after the curve editor, whose OnEnable saves the click-select setting its Hide restores, BezierEditorPTW
			// :341, :350, from the editor's Main .MainYEventos:332)
			"CintaMain_MeshEditor/EditTrakerPTWController",
			// its zoom slider, with the start value its reset gives (SetField below)
			"CintaMain_MeshEditor/EditTrakerPTWController/Zoom=UnityEngine.UI.Slider",
			// Canvas2DController.Awake (001:401) Canvas2D = GetComponent<Canvas>() (SetEdit2D 001:646 uses it)
			"Canvas2DSIX+Canvas",
			// its OnEnable (005:66) makes its own tooltip panel the shared one (HelperCache.ToolTipBlack): a panel under a canvas
			// with its text, as the editor's (ToolTipBlack.Show 001:172-178)
			"SIX2D_EditorController/Canvas/ToolTipBack=UnityEngine.UI.Image/TMPro.TextMeshProUGUI",
			// the photo filters' camera (Canvas2DController.FiltrosCamaraPTW, Camaras_Filtros_FotosController.FiltrosCamara, below):
			// Camaras_Filtros_FotosController.Awake (001 FiltrosCamaraPTW1.cs:59) FiltrosCamara.GetComponentsInChildren<MonoBehaviour>()
			// lists one filter per effect script it holds: one of each Camera Filter Pack effect, disabled until a photo uses it
			FiltrosCamara(),
			// the 2D page's element templates, inactive: Canvas2DController.AddAsset2D (001:74-105) Instantiate(items[0..4]) for an
			// image, text, button, video and drop-down (items below)
			"Canvas2DSIX/Foto=!Asset2DFoto", "Canvas2DSIX/Texto=!Asset2DText", "Canvas2DSIX/Boton=!Asset2dBoton",
			"Canvas2DSIX/Video=!Asset2DVideo", "Canvas2DSIX/Lista=!Asset2dDropDown",
			// the button template's own button (Asset2dBoton.Boton below: Awake 001:34 copies its image's sprite); the drop-down
			// template's typing field with its ModernUI field (Asset2dDropDown.Awake 001:97 SelectedText.GetComponentInChildren
			// <CustomInputField>(true); DropDown_SelectedItem :124 SelectedText1.UpdateState())
			"Canvas2DSIX/Boton=!Asset2dBoton/Boton=UnityEngine.UI.Button",
			"Canvas2DSIX/Lista=!Asset2dDropDown/SelectedText=TMPro.TMP_InputField/Michsky.UI.ModernUIPack.CustomInputField",
			"Controller_Login_UI", "MetaversoController",
			// the point every avatar's head looks at (ObjetosObligatoriosAvatarsSIX.Head_IK_Target, below): AvatarBaseController.Init
			// (001:300) IK.LookTarget, InverseKinematics.HeadIKSync (001 UnrealTPS:57) moves it, TPCMotorExtension.ToBytes (001:69) sends it
			"MetaversoController/Head_IK_Target=Transform",
			// the play-mode rigs CintaMain_MeshEditor.Players[TipoControllerPlayer] (below), inactive until played: the third
			// person (.MainYEventos:384 GetComponentInChildren<CapsuleCollider>), the car (CrearGizmoPlayer -> DefaultCarProperties .MainYEventos:471
			// GetComponentInChildren<VehicleController_PTW>(), then its Awake by hand .MainYEventos:473: EVP.VehicleController, Rigidbody, its
			// VehicleLuces; play activates it, PlayerControllerCarPTW.Init 001:110, its Update drives it and L its lights :563), the plane and the helicopter (PlayerController:44-50
			// GetComponent<PlayerTransformsUtiles>()); the car's Awake (VehicleController_PTW 001:254-255) also takes its
			// EVP.VehicleStandardInput and EVP.VehicleAudio (its Update drives them; UpdateFuel 001:525 the rev counter)
			"CintaMain_MeshEditor/TerceraPersona=!UnrealTPS.TPCharacter+CapsuleCollider+Rigidbody+PlayerTransformsUtiles",
			// the third person's play parts (PlayersControllersCam.Init 001:146-148 Target.GetComponentInChildren<
			// DisparosControllerThirdPerson>(true).Init, <AnchorVR_PTW>(true).Panel; PlayerControllerThirdPersonPTW.Start 001:160-161
			// and Init :98 PlayerTPS.Target.GetComponentInChildren<CharacterInventory / CharacterHealth>): the character's health,
			// weapon inventory and shooter on it, its VR anchor below it
			"CintaMain_MeshEditor/TerceraPersona=!UnrealTPS.TPCharacter+UnrealTPS.CharacterHealth+UnrealTPS.CharacterInventory+DisparosControllerThirdPerson",
			"CintaMain_MeshEditor/TerceraPersona=!UnrealTPS.TPCharacter/AnchorVR=AnchorVR_PTW",
			"CintaMain_MeshEditor/Coche=!VehicleController_PTW+EVP.VehicleController+Rigidbody+PlayerTransformsUtiles+EVP.VehicleStandardInput+EVP.VehicleAudio+VehicleLuces",
			"CintaMain_MeshEditor/Avion=!PlayerTransformsUtiles+Rigidbody",
			"CintaMain_MeshEditor/Helicoptero=!PlayerTransformsUtiles+Rigidbody",
			// the plane and the helicopter themselves (PlayerControllerAvionPTW.Init 001:151 Target.GetComponent<PlaneMovement>();
			// PlayerControllerHelicopteroPTW.Init 001:152 Target.GetComponent<HelicopterController>()), and each vehicle's VR anchor
			// (PlayersControllersCam.Init 001:176, :190, :206 Target.GetComponentInChildren<AnchorVR_PTW>(true).Panel; the helicopter's
			// also HelicopterController.AnchorVR_PTW, the attached camera's pivot, PlayerControllerHelicopteroPTW:89)
			"CintaMain_MeshEditor/Avion=!PlayerTransformsUtiles+PlaneMovement",
			"CintaMain_MeshEditor/Helicoptero=!PlayerTransformsUtiles+HelicopterController",
			"CintaMain_MeshEditor/Coche=!VehicleController_PTW/AnchorVR=AnchorVR_PTW",
			// the car's driver's view (VehicleController_PTW.Start 001:341-344 GetComponentInChildren<EVP.VehicleViewConfig>(true)
			// .driverView, placed at its PlayerTransformsUtiles.zoomSettingsDefault.Ojos)
			"CintaMain_MeshEditor/Coche=!VehicleController_PTW/VistaConductor=EVP.VehicleViewConfig",
			"CintaMain_MeshEditor/Coche=!VehicleController_PTW/Ojos=Transform",
			"CintaMain_MeshEditor/Avion=!PlayerTransformsUtiles/AnchorVR=AnchorVR_PTW",
			"CintaMain_MeshEditor/Helicoptero=!PlayerTransformsUtiles/AnchorVR=AnchorVR_PTW",
			// their animations (engines, guns): PlaneMovement.Start (001:116) / HelicopterController.Start
			// PlaneMovementAnimacionesController.init(GetComponentInChildren<AnimacionesAnim3d_Controller>(), ...)
			"CintaMain_MeshEditor/Avion=!PlayerTransformsUtiles/Animaciones=AnimacionesAnim3d_Controller",
			"CintaMain_MeshEditor/Helicoptero=!PlayerTransformsUtiles/Animaciones=AnimacionesAnim3d_Controller",
			// their machine gun, off until fired: its gun clip (AnimacionesAnim3d_Controller.Animaciones, below) switches the
			// object "Ametralladora" on (KeyAnim.FromXML 001:113 GO.transform.Find(Path), Ejecutar :186 ReflexionScriptsPTW
			// .SetVariable -> SetActive; DesEjecutar :300 off); its PTWTweenAnimation times the shots (Balas_Controller.Awake
			// 001:58-62 subscribes to it; OnEnable 001 PTWTweenAnimation:334 Inicializar -> PTWTweenAnimationInit ->
			// Bala_Controller.CalcularPuntoColision, the tween's end -> UpdateLeanTweenEvent -> ComprobarChoque); AnimacionesAnim3d_
			// Controller.Awake (001:27-31) GetComponentsInChildren<Balas_Controller>(true) takes its hits. Its barrel "Canon" and the
			// bullet "Proyectil" (Balas_Controller.AnclajesBala, below: Awake 001:85-109 clones the bullet onto the barrel)
			"CintaMain_MeshEditor/Avion=!PlayerTransformsUtiles/Animaciones=AnimacionesAnim3d_Controller/Ametralladora=!Balas_Controller+PTWTweenAnimation",
			"CintaMain_MeshEditor/Avion=!PlayerTransformsUtiles/Animaciones=AnimacionesAnim3d_Controller/Ametralladora=!Balas_Controller/Canon=Transform",
			"CintaMain_MeshEditor/Avion=!PlayerTransformsUtiles/Animaciones=AnimacionesAnim3d_Controller/Ametralladora=!Balas_Controller/Proyectil=Bala_Controller",
			"CintaMain_MeshEditor/Helicoptero=!PlayerTransformsUtiles/Animaciones=AnimacionesAnim3d_Controller/Ametralladora=!Balas_Controller+PTWTweenAnimation",
			"CintaMain_MeshEditor/Helicoptero=!PlayerTransformsUtiles/Animaciones=AnimacionesAnim3d_Controller/Ametralladora=!Balas_Controller/Canon=Transform",
			"CintaMain_MeshEditor/Helicoptero=!PlayerTransformsUtiles/Animaciones=AnimacionesAnim3d_Controller/Ametralladora=!Balas_Controller/Proyectil=Bala_Controller",
			// the car's player (PlayersControllersCam.PlayerCar), its own rig, inactive until driven (Init 001:164
			// PlayerCar.gameObject.SetActive(true), OnExitPlayMode 001:55 off again; the camera edit case, 001:310-318, doesn't
			// touch it): its camera (001:175 PlayerCar.GetComponentInChildren<Camera>(true)) with the vehicle camera
			// (PlayerControllerCarPTW.Init 001:105 GetComponentInChildren<EVP.VehicleCameraController>())
			"!PlayerControllerCarPTW/Camera+EVP.VehicleCameraController",
			// the third person's health and ammo bars (PlayerControllerThirdPersonPTW.Update 001:246-265 Vida.value =
			// CharacterHealth.Health, Balas.value = bullets / max; SetField below)
			"Camera/Vida=UnityEngine.UI.Slider", "Camera/Balas=UnityEngine.UI.Slider",
			// the play-mode resolution slider, a percentage (CintaMain .ModoSeleccionYPlay:611 PlaymodeResolucion_slider, Play_Click .ModoSeleccionYPlay:653
			// PlayModeResolucion.value * 0.01f; SetField below)
			"CintaMain_MeshEditor/PlayModeResolucion=UnityEngine.UI.Slider",
			// the environment's editable object, its own (CintaMain .MainYEventos:644-659 CrearDrawPoligonoEnviroment gives it the environment's
			// AssetMesh and object, helperPTW.AssetEnviroment; the sun button, PanelTipoSelectorController.Luz_Click 005:219, selects
			// it): not a scene camera's (DrawCamara_Controller.RefreshGizmo 005:49 reads the camera's key)
			"CintaMain_MeshEditor/DrawpoligonoEnviroment=DrawPoligonPTW_Controller",
			// the alignment sphere A, the angles holder's anchor: the editor moves and shows it (CintaMain .InicioArrastreYElementos:158-162, .SeleccionCambiadaYFinArrastre:255), the
			// holder measures from it and goes under it (PortaAngulosController:31, :159, :221; SetField below), its own sphere script
			"CintaMain_MeshEditor/AlingObjectASphera=AlingObjectSpheraController/PortaAngulos=PortaAngulosController",
			// the physics properties panel (CintaMain_MeshEditor.PropiedadesObjeto), closed until the properties button opens it:
			// Show/Hide (005:88-91, :72-76) set it active, Show gives it the editor its Update (:761, Escape) reads
			"!PropiedadesObjetoController",
			// PanelTipoSelectorController.Show (005:531) transform.parent.gameObject.SetActive(true): the panel sits under the UI
			"Canvas/PanelTipoSelectorController",
			// the animated-value panel (HelperCache.ReferenciasExternas.PanelInterPolarFlotProperty, SetField below; the light form's
			// Awake 005:46 GetComponentInChildren of it) sits in its own panel, hidden until shown: PanelInterpolarFloatController.Show/
			// Hide (005:89-90, :145-146) transform.parent.gameObject.SetActive (LucesPTWFormularioController.ToForm :325 hides it)
			"Canvas/!PanelInterpolarFloat=RectTransform/PanelInterpolarFloatController",
			// the players' HUD panels (PlayerControllerPTW.Panel, below) under the UI canvas, hidden until played (PlayerControllerPTW
			// .OnEnterPlayMode 001:77 Panel.Show, OnExitPlayMode :88-91): the third person's; the car's with its speedometer, fuel
			// and rev gauges (VehicleController_PTW.Init 001:283-286 pc.Velocimentro/Fuel/Revoluciones.GetComponentInChildren<
			// VelocimetroPTW / FuelPTW / RPM_PTW>(), whose Awake reads their RectTransform); the plane's and the helicopter's,
			// each holding its flight instruments (PanelAvion.Awake 001:27, PanelHelicoptero.Awake 001:27 GetComponentInChildren<
			// PanelAvionController / PanelHelicopteroController>(true); their Update reads PlaneMovement, given by Init)
			"Canvas/!PanelTPS",
			"Canvas/!PanelCar/Velocimentro=RectTransform+VelocimetroPTW", "Canvas/!PanelCar/Fuel=RectTransform+FuelPTW",
			"Canvas/!PanelCar/Revoluciones=RectTransform+RPM_PTW",
			"Canvas/!PanelAvion/PanelAvionController",
			"Canvas/!PanelHelicoptero/PanelHelicopteroController",
			// the ambient-colour panel (PanelTipoSelectorController.ColorAmbiente), closed until the sun button shows it (005:216
			// ColorAmbiente.Show); PathBarController.Hide (005:628, every Escape) closes it, and closing an open one resets the
			// selection mode (ColorAmbiente_HideEvent 005:235)
			"!PanelColorAmbienteController",
			// the move gizmo carries the dimension labels: CintaMain .StartYColocarObjetos:393, .OpcionesSeleccionYGizmo:1112/1116
			// EditorGizmoSystem.ActiveGizmo.GetComponent<TranslationGizmoCotasPTW>()
			"TranslationGizmo_V12+TranslationGizmoCotasPTW",
			// and so do the rotation and scale gizmos: .OpcionesSeleccionYGizmo:1112 asks the active gizmo whichever it is (each selection while the
			// rotation or scale form has made it the active one, RotationController/ScaleController.Init ChangeGizmo), .StartYColocarObjetos:393 the
			// scale gizmo being dragged
			"RotationGizmo_V12+TranslationGizmoCotasPTW", "ScaleGizmo_V12+TranslationGizmoCotasPTW",
			// the autoplay panel is shown on demand: its OnEnable (005:279) hides GizmoPlayer, made with the first scene
			"!PanelOpcionesModoAutoPlayController",
			// the floor-plan generator is closed until "draw polygon" opens it: PoligonGeneratorController.Init (005:197)
			// gameObject.SetActive(true), after PanelTopActionController.Init (005:122) hid it with the other generators; its Update
			// (005:1016, each left click) reads PadreTodo and RuntimeEditor, which only Init sets (:182, :273)
			"!PoligonGeneratorController",
			// the boolean panel is closed until the boolean button opens it: BooleanOPerationController.Show (005:25), hidden by
			// PanelTopActionController.Init (005:104); open, its Update (005:47-49) hides whatever object is made active
			"!BooleanOPerationController",
			// the door generator's five spinners, each its own (DoorGeneratorController 005:8-12; their inspector calls below)
			"DoorGeneratorController/totalheight=UIWidgets.SpinnerFloat", "DoorGeneratorController/totalwidth=UIWidgets.SpinnerFloat",
			"DoorGeneratorController/ledgeheight=UIWidgets.SpinnerFloat", "DoorGeneratorController/legWidth=UIWidgets.SpinnerFloat",
			"DoorGeneratorController/depth=UIWidgets.SpinnerFloat",
			// the plane generator's two (PlaneGeneratorController 005:11-12)
			"PlaneGeneratorController/width=UIWidgets.SpinnerFloat", "PlaneGeneratorController/height=UIWidgets.SpinnerFloat",
			// and their range sliders, switches and lists, the other generators' spinners too, each its own (PlaneGeneratorController
			// 005:14-19, ArchGeneratorController 005:19-29, Cone :9-11, Cube :8-10, Cylindes :8-11, Icosahedro :15-16, Pipe :11-15,
			// Prims :11-13, Stairs :14-20, CurveStairs :9-14, Torus :11-17; their inspector calls below)
			"PlaneGeneratorController/widthcuts=UIWidgets.RangeSlider", "PlaneGeneratorController/Heightcuts=UIWidgets.RangeSlider",
			"PlaneGeneratorController/smooth=UIWidgets.Switch", "PlaneGeneratorController/axisCombo=UIWidgets.Combobox",
			"ArchGeneratorController/angle=UIWidgets.RangeSlider", "ArchGeneratorController/radius=UIWidgets.SpinnerFloat",
			"ArchGeneratorController/width=UIWidgets.SpinnerFloat", "ArchGeneratorController/depth=UIWidgets.SpinnerFloat",
			"ArchGeneratorController/radialcuts=UIWidgets.RangeSlider", "ArchGeneratorController/inside=UIWidgets.Switch",
			"ArchGeneratorController/outside=UIWidgets.Switch", "ArchGeneratorController/front=UIWidgets.Switch",
			"ArchGeneratorController/back=UIWidgets.Switch", "ArchGeneratorController/endcaps=UIWidgets.Switch",
			"ConeGeneratorController/radius=UIWidgets.SpinnerFloat", "ConeGeneratorController/height=UIWidgets.SpinnerFloat",
			"ConeGeneratorController/subdivAxis=UIWidgets.RangeSlider",
			"CubeGeneratorController/height=UIWidgets.SpinnerFloat", "CubeGeneratorController/width=UIWidgets.SpinnerFloat",
			"CubeGeneratorController/depth=UIWidgets.SpinnerFloat",
			"CylindesGeneratorController/axisDivisions=UIWidgets.RangeSlider", "CylindesGeneratorController/radius=UIWidgets.SpinnerFloat",
			"CylindesGeneratorController/height=UIWidgets.SpinnerFloat", "CylindesGeneratorController/heightcuts=UIWidgets.RangeSlider",
			"IcosahedroGeneratorController/radius=UIWidgets.SpinnerFloat", "IcosahedroGeneratorController/subdivisions=UIWidgets.RangeSlider",
			"PipeGeneratorController/radius=UIWidgets.SpinnerFloat", "PipeGeneratorController/height=UIWidgets.SpinnerFloat",
			"PipeGeneratorController/thickness=UIWidgets.SpinnerFloat", "PipeGeneratorController/subdivAxis=UIWidgets.RangeSlider",
			"PipeGeneratorController/subdivHeight=UIWidgets.RangeSlider",
			"PrimsGeneratorController/height=UIWidgets.SpinnerFloat", "PrimsGeneratorController/width=UIWidgets.SpinnerFloat",
			"PrimsGeneratorController/depth=UIWidgets.SpinnerFloat",
			"StairsGeneratorController/Width=UIWidgets.SpinnerFloat", "StairsGeneratorController/height=UIWidgets.SpinnerFloat",
			"StairsGeneratorController/depth=UIWidgets.SpinnerFloat", "StairsGeneratorController/steps=UIWidgets.SpinnerFloat",
			"StairsGeneratorController/SidesGoToFloor=UIWidgets.Switch", "StairsGeneratorController/generateBack=UIWidgets.Switch",
			"StairsGeneratorController/platformsOnly=UIWidgets.Switch",
			"CurveStairsGeneratorController/circumference=UIWidgets.RangeSlider", "CurveStairsGeneratorController/stairWidth=UIWidgets.SpinnerFloat",
			"CurveStairsGeneratorController/height=UIWidgets.SpinnerFloat", "CurveStairsGeneratorController/innerRadius=UIWidgets.SpinnerFloat",
			"CurveStairsGeneratorController/steps=UIWidgets.SpinnerFloat", "CurveStairsGeneratorController/BuildSides=UIWidgets.Switch",
			"TorusGeneratorController/InRows=UIWidgets.RangeSlider", "TorusGeneratorController/InColumns=UIWidgets.RangeSlider",
			"TorusGeneratorController/InRadius=UIWidgets.RangeSlider", "TorusGeneratorController/InTubeRadius=UIWidgets.RangeSlider",
			"TorusGeneratorController/InSmooth=UIWidgets.Switch", "TorusGeneratorController/InHorizontalCircumference=UIWidgets.RangeSlider",
			"TorusGeneratorController/InVerticalCircumference=UIWidgets.RangeSlider",
			// SimpleSlider.Awake (005:78) takes the tween of its own object, Show (:53-55) uses it
			"SimpleSlider+PTWTweenGui_Rectransform",
			// the photo filters' progress bar: its Update mirrors helperPTW.ProcesoAsincrono_Porcentaje (Texture2dFiltersPTW:58,
			// :186; FilePicker_UI:823); only the scene holds it
			"RecortarFotosCrontoller/ProcesoAsincronoProgresoController",
			// the recents window's two filter tabs (PanelMetaversesToggleController.PublicMetaversos / UserMetaversos, below), each
			// with its toggle (ToggleMetaverseController.Awake, GetComponentInChildren<Toggle>), both in the panel's toggle group:
			// choosing one turns the other off (ToggleMetaverseController.Value_Change, "turning it off restores the normal look"),
			// so the user's tab sends MetaversosPublicos false (RecientesController:297)
			"PanelMetaversesToggleController+ToggleGroup/Publicos=ToggleMetaverseController/Toggle",
			"PanelMetaversesToggleController+ToggleGroup/Usuario=ToggleMetaverseController/Toggle",
			// the layer tree views: VTreeViewPTWCore.Awake (001:249) GetComponentInChildren<VirtualizingTreeView>(true); each its
			// inactive row template, whose clones OnItemDataBinding asks for VirtualizingTreeViewItemPTW (001:353) and the 3D/2D
			// layer item (VTreeView_LayersAssetMeshNew:717 VTreeViewAssetsMeshItem; the 2D one VTreeViewAssetsMeshItem2D)
			"VTreeView_LayersAssetMeshNew/Battlehub.UIControls.VirtualizingTreeView/!VTreeViewAssetsMeshItem",
			"VTreeView_LayersAssetMeshNew2D/Battlehub.UIControls.VirtualizingTreeView/!VTreeViewAssetsMeshItem2D",
			// the layer rows' toggles carry their tooltips: VTreeViewAssetsMeshItem.UpdateToolTips (005:208-213, and the 2D one's
			// 005:137-142) <Toggle>.GetComponentInChildren<ToolTipBlack>()
			"VTreeViewAssetsMeshItem/EnabledToModify=Toggle+ToolTipBlack", "VTreeViewAssetsMeshItem/Visible=Toggle+ToolTipBlack",
			"VTreeViewAssetsMeshItem/VisibleinSix=Toggle+ToolTipBlack", "VTreeViewAssetsMeshItem/Zbrush=Toggle+ToolTipBlack",
			"VTreeViewAssetsMeshItem/VisibleGizmo=Toggle+ToolTipBlack", "VTreeViewAssetsMeshItem/VisibleGizmo3D=Toggle+ToolTipBlack",
			"VTreeViewAssetsMeshItem2D/EnabledToModify=Toggle+ToolTipBlack", "VTreeViewAssetsMeshItem2D/Visible=Toggle+ToolTipBlack",
			"VTreeViewAssetsMeshItem2D/VisibleinSix=Toggle+ToolTipBlack", "VTreeViewAssetsMeshItem2D/Zbrush=Toggle+ToolTipBlack",
			"VTreeViewAssetsMeshItem2D/VisibleGizmo=Toggle+ToolTipBlack", "VTreeViewAssetsMeshItem2D/VisibleGizmo3D=Toggle+ToolTipBlack",
			// the tween-type selector's item template and its ball (SetFields below)
			"TweenTypeSelector_Controller/Item=ItemTweenType_Controller/Pelota=Image",
			// PanelCoordenadasController.Rec_CheckPoint_Click (001:27) CheckPoint.GetComponentInChildren<ToolTipBlack>() (below)
			"PanelCoordenadasController/CheckPoint=Toggle+ToolTipBlack",
			// the terrain palettes' button template (ScrollViewTerrains/Grass/Prefabs.BotonItem, cloned per type) and its
			// probability slider (SetField below)
			"BotonImagen/Probabilidad=Slider",
			// the land palette's two swap slots, each showing its land's picture: ScrollViewTerrains.SeleccionarTierra (001:154,
			// :159) Material1/Material2.GetComponentInChildren<RawImage>()
			"ScrollViewTerrains/Material1=Toggle/RawImage", "ScrollViewTerrains/Material2=Toggle/RawImage",
			// the sea: AguasPTW._Mar "se rellena al iniciar el script AguaVolumetricaPTW" (its Start, 001:72, with esMar);
			// EnviromentPTW_Controller.FixedUpdate -> AguasPTW.FixedUpdate (001:92) _Mar.FixedUpdatePTW(). Its AwakeInt (001:45-52)
			// GetComponentInChildren<AguaMeshCollider>, <MeshRenderer>; AguaMeshCollider (001:56-59) its parent's MeshRenderer,
			// PlanoTransformada's MeshFilter and MeshCollider. After the editor and before the environment in the scene: its Awake refreshes
			// the sky (AguaVolumetricaPropiedades:424) only once the environment is there, its Start after the editor's
			// Start has set the sky up (CintaMain .StartYColocarObjetos:26 CrearDrawPoligonoEnviroment). The plane's MeshCollider is on the
			// AguaMeshCollider's own object (PlanoTransformada below): CamaraUnderWaterPTW.FixedUpdate (001:234) takes the water
			// from the hit collider's object, a[i].collider.gameObject.GetComponent<AguaMeshCollider>()
			"AguaVolumetricaPTW+MeshRenderer/AguaMeshCollider+MeshFilter+MeshCollider",
			// CintaMain_MeshEditor.Main (.MainYEventos:281) voxeland.GetComponentInChildren<VoxelGrassPTW>; EnviromentPTW_Controller.AwakeInt
			// (001:469) GetComponentInChildren<Voxeland>; EnviromentPTW.ClearLand (001:720, every CloseEscena)
			// Voxeland.gameObject.GetComponent<VoxelGrassPTW>()
			"EnviromentPTW_Controller/Voxeland+VoxelGrassPTW",
			// the environment's controller asset: CintaMain .MainYEventos:656 (CrearDrawPoligonoEnviroment, at the editor's start)
			// Asset.ControllerAssets.Add(Objeto.GetComponentInChildren<EnviromentAssetController>(true)); the clock/sky forms cast
			// Assets[0].ControllerAsset to it (CHoraPropiedadesController:21, CCielo:65)
			"EnviromentPTW_Controller+EnviromentAssetController",
			// the moon: EnviromentPTW_Controller.MoonLight (001:490 Cielo.Init), SunMoonController.Init (001:364)
			// moon.GetComponentInChildren<AuraLight>()
			"EnviromentPTW_Controller/Light+AuraLight",
			// the environment's underwater rendering: EnviromentPTW_Controller.AwakeInt (001:489)
			// GetComponentInChildren<LuxWater_UnderWaterRenderingPTW>(); AguasPTW.SetCamUnderWaterActiva (001:37) uses it
			"EnviromentPTW_Controller/LuxWater_UnderWaterRenderingPTW",
			// the KWS water manager: EnviromentPTW.CrearAguaHQ (001:409, the editor's "water HQ" CintaMain .ModoSeleccionYPlay:446) takes its water
			// from WaterSystemKriptoManager.DameCuboAgua (001:431), whose pool its Awake/Inicializar (001:217, 228-233) builds
			"WaterSystemKriptoManager",
			// the shared tooltip panel (CintaMain .MainYEventos:301 HelperCache.ToolTipBlack = ToolTipBlack), under a canvas, with its text:
			// ToolTipBlack.Show (001:172-178) ToolTip.GetComponentInParent<Canvas>(), GetComponentsInChildren<TextMeshProUGUI>
			"CintaMain_MeshEditor/Canvas/Tooltip=UnityEngine.UI.Image/TMPro.TextMeshProUGUI",
			// the easing item's button with its image (ItemTweenType_Controller.Resaltar 001:70 Boton.GetComponent<Image>())
			"!ItemTweenType_Controller/Boton=UnityEngine.UI.Image",
			// the path bar's key and subkey timelines (PathBarController:51/54; its Awake :346 links them)
			"PathBarController/Claves=SliderMultikeyController",
			"PathBarController/Subclaves=SliderMultikeyController",
			// the montage strip's panel of cuts, a UI panel: PanelMontajeEscenaController.Init (005:184 the cuts' pool parent,
			// :222 KeysPanel.GetComponent<RectTransform>() for each cut's bar)
			"PanelMontajeEscenaController/KeysPanel=RectTransform",
			// the cut bar template (PanelMontajeEscenaController.SliderDobleMontajeEscenaITEM, cloned per cut): its bar is an image
			// (SliderDobleMontajeEscenaController.UpdateColorActiva 005:137 Segmento.GetComponent<Image>().color)
			"!SliderDobleMontajeEscenaController/Segmento=UnityEngine.UI.Image",
			// ShareScreenPTW.Awake (network prefab, at login) MPTW_Manager.CrearEncoder: the static Instancia its Awake sets
			"MPTW_Manager",
			// ProgresoPTW.Awake (001:31) GetComponentInChildren<Slider>(true); Init (at login, cargando_UI.inicializar) uses it
			"ProgresoPTW/Slider",
			// the director's cut camera monitors: MonitoresCamara_Scrollview_Controller.Awake (005:28) GetComponent<ScrollRect>()
			// (CrearArrayMonitores :115 parents each monitor to ScrollRect.content)
			"MonitoresCamara_Scrollview_Controller+ScrollRect",
			// the Lua block editor's statement-row templates, inactive (LUAVisualScript_Controller.SentenciasControllerITEMS, below;
			// BloqueLUA_Sentencia_Controller.CrearSentenciaITEM clones them): Sentencia_PlaySound_Controller.Init (005:27) asks the
			// scene's LuaPTW_EditorController (its LuaEditor) for the sound bank, so they are scene objects
			"LUAVisualScript_Controller/!Sentencia_Escrita_Controller", "LUAVisualScript_Controller/!Sentencia_PlaySound_Controller",
			"LUAVisualScript_Controller/!Sentencia_Break_Controller", "LUAVisualScript_Controller/!Sentencia_Return_Controller",
			// the sound bank itself (LuaPTW_EditorController.DameBancoSonidos 005:77 GetComponent<mainLUAVB>().Sonidos), beside the Lua editor
			"LuaPTW_EditorController+mainLUAVB",
			// the terrain editor's brush size panel (VoxelandController.SizesVoxeland, a [Serializable] GUIsSizeVoxeland; its
			// fields below): VoxelandController.ToBrush (001:1503-1517) -> GUIsSizeVoxeland.PanelSizeActivar/toBrush (001:35-110),
			// the cutting planes' events (001:160-200)
			"VoxelandController/Size=SliderPTW", "VoxelandController/ExtentVectorPTW_X=SliderPTW",
			"VoxelandController/ExtentVectorPTW_Y=SliderPTW", "VoxelandController/ExtentVectorPTW_Z=SliderPTW",
			"VoxelandController/RegularSize=Toggle", "VoxelandController/Verplanos=Toggle",
			"VoxelandController/AlturaMaxSlider=Slider", "VoxelandController/AlturaMinSlider=Slider",
			"VoxelandController/AlturaMaxima=InputField", "VoxelandController/AlturaMinima=InputField",
			"VoxelandController/PanelSize=UnityEngine.UI.Image", "VoxelandController/PanelVolumeSize=UnityEngine.UI.Image",
			"VoxelandController/PlanosdeCorte=RectTransform", "VoxelandController/PlanosdeCorte=RectTransform/PlanodeCorteMaximo=MeshRenderer",
			"VoxelandController/PlanosdeCorte=RectTransform/PlanodeCorteMinimo=MeshRenderer",
			// the view cube's faces (GizmoRotacionController.CuboRotacion, Gizmos below), in GizmoRotacionTipo order: SeleccionarGizmo
			// (001:168-190) Gizmo.GetComponent<MeshRenderer>() and the face by its object's name; FinAnimacion (001:127-146)
			// Gizmos[(int)tipo]; UpdateTouch (001:79) hits their colliders, on its layer (001:83 layer == LayerGizmoRotacion, 31)
			"GizmoRotacionController/CuboRotacion=RectTransform^GizmoRotacion/Up=MeshRenderer+BoxCollider",
			"GizmoRotacionController/CuboRotacion=RectTransform/Down=MeshRenderer+BoxCollider",
			"GizmoRotacionController/CuboRotacion=RectTransform/Front=MeshRenderer+BoxCollider",
			"GizmoRotacionController/CuboRotacion=RectTransform/Back=MeshRenderer+BoxCollider",
			"GizmoRotacionController/CuboRotacion=RectTransform/Left=MeshRenderer+BoxCollider",
			"GizmoRotacionController/CuboRotacion=RectTransform/Rigth=MeshRenderer+BoxCollider",
			"GizmoRotacionController/CuboRotacion=RectTransform/Cubo=MeshRenderer+BoxCollider",
			// the asset inventory's grid: InventarioControllerSA.AnchoContent (001:246-249) ScrollView.content's GridLayoutGroup and
			// ScrollView.GetComponent<ScrollViewSmoothWhelMousePTWController>() (also RefreshBuscar 001:231)
			"InventarioControllerSA/ScrollView=ScrollRect+ScrollViewSmoothWhelMousePTWController/Viewport=UnityEngine.UI.Image/Content=GridLayoutGroup",
			// the editor's asset inventory's grid, the same: InventarioController.AnchoContent (005 Inventario:549-550, from Refresh
			// :520/:530 when Show lists the road's spline assets) ScrollView.content's GridLayoutGroup and its ScrollViewSmoothWhelMousePTWController
			"Inventario.InventarioController/ScrollView=ScrollRect+ScrollViewSmoothWhelMousePTWController/Viewport=UnityEngine.UI.Image/Content=GridLayoutGroup",
			// the road panel's strip of spline assets: AssetsSplineController.UpdateContentSize (005:400) Content's HorizontalLayoutGroup
			// and the item template's RectTransform; the template, inactive, under Content (CrearAssetSplineController :306 clones it
			// beside itself, AssetSplineItemController.Init activates the clone)
			"AssetsSplineController/Content=HorizontalLayoutGroup/AssetSplineItem=!AssetSplineItemController",
			// the minigame teams panel's row template, inactive (TeamsPanelController:58 pools TeamItem.gameObject), and its
			// player row template (TeamItemController:23 pools PanelJugadorItem; :61 GetComponent<PanelJugadorItemController>())
			"TeamsPanelController/!TeamItemController/PanelJugadorItem=!PanelJugadorItemController",
			// the message box on its canvas (ModalScreenController.CanvasPadre, the canvas it sits on: Show 001:72, :82-89 enables
			// the canvas's raycaster), the canvas and the box on the "UI" layer, as a scene's UI is: GraphicsRayCastOverGUI.Raycast
			// (001:56-63) counts only hits on "UI"/"SIX2D_GUI" objects for HelperCache.OverGUI and OverGUI.NewUIPointerOver
			"GraphicsRayCastOverGUI^UI/ModalScreenController",
			// the Lua editor's word list pops up while typing (WordListBehaviour.OnEnable 005:264 reads its Container); it sits in
			// the Lua editor (LuaPTW_EditorController.WordList 005:144), its original place (WordListBehaviour.Padre, below),
			// active: its Awake (005:159-197) reads its parts (its Container child :165-168, the item prefab below) and hides it. Last:
			// the Lua editor wakes after the editor, whose Main (LUAPTW_Interprete.Init .MainYEventos:304) looks for it under Basix1 first, and
			// then registers itself (LuaPTW_EditorController.Awake :193)
			"LuaPTW_EditorController/WordListBehaviour",
			"LuaPTW_EditorController/WordListBehaviour/Container=UnityEngine.UI.VerticalLayoutGroup");
		EngineHost.AddScene("ServerAloneNew", "PruebaServidor");
		Description();
	}

	// A minigame's in-game canvas of the given script, inactive: its timer's four flip digits (TemporizadorMinijuego.
	// ChangeToCountText 003) and its score list's row template, inactive (ListaPuntuacionesMinijuegoBase pools ListaPuntosItem)
	static EngineHost.PrefabPaths CanvasMinijuego(string script, TipoMinijuego tipo)
	{
		string t = "!" + script + "/TemporizadorMinijuego=TemporizadorMinijuego/", l = "!" + script + "/ListaPuntuaciones=ListaPuntuacionesMinijuegoBase/ListaPuntosItem=!ListaPuntosItemBase/";
		return EngineHost.Prefab(t + "minuteHigh=FlipBase", t + "minuteLow=FlipBase", t + "secondHigh=FlipBase", t + "secondLow=FlipBase",
			l + "Nombre=TMPro.TextMeshProUGUI", l + "Posicion=TMPro.TextMeshProUGUI", l + "Puntos=TMPro.TextMeshProUGUI").With("Tipo", tipo);
	}

	// "Canvas2DSIX/FiltrosCamara=~E1+~E2...": every Camera Filter Pack effect the filter type list names and the build holds
	static string FiltrosCamara()
	{
		var r = new System.Collections.Generic.List<string>();
		foreach (string n in Enum.GetNames(typeof(FiltrosCameraHelperPTW.FiltrosCamaraPTW_Type)))
			if (n.StartsWith("CameraFilterPack_") && (typeof(CameraFilterPack_Color_GrayScale).Assembly.GetType(n) != null || typeof(FiltrosCameraHelperPTW).Assembly.GetType(n) != null))
				r.Add("~" + n);
		return "Canvas2DSIX/FiltrosCamara=" + string.Join("+", r);
	}

	// The members of an enum from 0 on (lists the code indexes by the enum), their count and names, and plain colours for them.
	static int Miembros<T>() where T : Enum { return Nombres<T>().Length; }
	static string[] Nombres<T>() where T : Enum
	{
		var r = new System.Collections.Generic.List<string>();
		foreach (T v in Enum.GetValues(typeof(T)))
			if (Convert.ToInt64(v) >= 0) r.Add(v.ToString());
		return r.ToArray();
	}
	// An entry of the property-form registry (FormularioPropiedadesController.PropiedadesAssets, helperPTW.PropiedadesAssets):
	// its kind, name and colour (helperPTW.PropiedadSubkey_Nombre/_Color 005:296-314), whether several selected objects share
	// it (PropiedadMultiSeleccionable 005:226), and its form: a prefab whose root holds the form (PropiedadesAssets.
	// InstanciarFormularioPrefab clones it under ContentFormularios the first time the kind is chosen; inactive, as the form's
	// Init fills it before Show activates it: GetComponentInChildren<PropiedadesFormularioController>(true)) or, for a Type, the
	// scene's form object (FormularioMain)
	static object Propiedad(TipoPropiedadObjeto tipo, string nombre, object formulario, bool multi = false)
	{
		Color color = Color.HSVToRGB(((int)tipo * 0.137f) % 1f, 0.6f, 0.9f);
		if (formulario is Type escena)
			return new { TipoPropiedad = tipo, Nombre = nombre, ColorPropiedad = color, FormularioMain = escena, MultiSeleccionable = multi };
		// a form given as its prefab's paths (EngineHost.Prefab, the first one "!Form") or as its root script's name
		var prefab = formulario as EngineHost.PrefabPaths ?? EngineHost.Prefab("!" + formulario);
		return new { TipoPropiedad = tipo, Nombre = nombre, ColorPropiedad = color, FormularioPrefab = prefab, MultiSeleccionable = multi };
	}
	// A transform form's prefab (PositionController.Position, RotationController.Rotation, ScaleController.Scale): its
	// PanelVectorController with one spinner per axis, each on its own object (PanelVectorController.Value 001:72 reads
	// X.Value, Y.Value, Z.Value; Awake 001:131-133 subscribes to each axis' ValorModificadoEvent)
	static EngineHost.PrefabPaths FormaVector(string script, string campo)
	{
		string v = "!" + script + "/" + campo + "=PanelVectorController";
		return EngineHost.Prefab(v, v + "/X=SpinnerFloatPTW", v + "/Y=SpinnerFloatPTW", v + "/Z=SpinnerFloatPTW");
	}
	// a cube of the given side around its pivot: 8 corners, 12 triangles
	static Mesh Cubo(float lado)
	{
		float h = lado / 2;
		var m = new Mesh { name = "Cubo" };
		m.vertices = new[] { new Vector3(-h, -h, -h), new Vector3(h, -h, -h), new Vector3(h, h, -h), new Vector3(-h, h, -h),
			new Vector3(-h, -h, h), new Vector3(h, -h, h), new Vector3(h, h, h), new Vector3(-h, h, h) };
		m.triangles = new[] { 0, 2, 1, 0, 3, 2, 4, 5, 6, 4, 6, 7, 0, 1, 5, 0, 5, 4, 3, 7, 6, 3, 6, 2, 0, 4, 7, 0, 7, 3, 1, 2, 6, 1, 6, 5 };
		m.RecalculateNormals();
		m.RecalculateBounds();
		return m;
	}
	static Color[] Colores(int n)
	{
		var c = new Color[n];
		for (int i = 0; i < n; i++) c[i] = Color.white;
		return c;
	}

	// What the scene files and prefabs hold that the code reads and the stand-in's wiring can't invent: paths "A/B/C"
	// (B's object a child of A's), prefabs (EngineHost.AddPrefab), inspector values (EngineHost.SetField). Each entry
	// says which line of the code needs it. Art stays blank placeholders.
	static void Description()
	{
		// the editor's camera is the scene's main camera (the "Camera" entry): CintaMain .MainYEventos:344 helperPTW.Cameramain = Camara
		// (HelperCache.MainCamera, which .MainYEventos:371 asks for its GDOC and .MainYEventos:381 for its AudioListener)
		EngineHost.SetField("CintaMain_MeshEditor.Camara", typeof(Camera));
		// CintaMain_MeshEditor.UpdateVersionInfo (.HerramientasYActualizaciones:890) reads the third dot-separated part of the version.
		EngineHost.SetField("CintaMain_MeshEditor.ProgramVersion", "1.0.0");
		// the scene's lighting settings: CieloPTW.Init (001:358) Sol = RenderSettings.sun, SolIntensityMax = Sol.intensity;
		// EnviromentPTW_Controller.AwakeInt (001:497) new Material(RenderSettings.skybox)
		EngineHost.SetField("RenderSettings.sun", typeof(Light));
		EngineHost.SetField("RenderSettings.skybox", typeof(Material));
		// SunMoonController.UpdateFaseLunar (001:128) FasesLunares[FaseLunar].Imagen: the moon's phases (8), blank sprites
		EngineHost.SetField("SunMoonController.FasesLunares", 8);
		// ModalScreenController.MSGBox (001:269) Icon.sprite = Iconos[(int)Icono]: one icon per MsgboxIcon member
		EngineHost.SetField("ModalScreenController.Iconos", Miembros<MsgboxIcon>());
		// toggles indexed by an enum's members from 0: PanelTipoSelectorController.Update (005:566)
		// BotonesModoSeleccion[(int)TipoModoSeleccion...]; PanelAddTimeController.TipoAddTime (005:40) OpcionSeleccionada[(int)value]
		EngineHost.SetField("PanelTipoSelectorController.BotonesModoSeleccion", Miembros<HelperCache.TipoModoSeleccion>());
		EngineHost.SetField("PanelAddTimeController.OpcionSeleccionada", Miembros<TipoAddTime>());
		// MaterialesyShadersController.DameProflate (005:235) Instantiate(ProflarePrefab[tipo]).GetComponentInChildren<ProFlare>():
		// the lens-flare prefabs, up to index 5 (CintaMain .MainYEventos:652 DameProflate(5, ...)), blank
		EngineHost.AddPrefab("MaterialesyShadersController.ProflarePrefab", "ProFlare");
		EngineHost.SetField("MaterialesyShadersController.ProflarePrefab", 6);
		// CintaMain .MainYEventos:384 Players[0].GetComponentInChildren<CapsuleCollider>(true) (the local avatar until one is made, .VistasYEscena:406),
		// helperPTW.DamePlayerTransform (005:611) Players[(int)TipoControllerPlayer]: the four rigs placed above
		// (the plane's and the helicopter's by their own scripts, PlayerControllerAvionPTW.Init 001:151 / HelicopterController 001:152
		// Target.GetComponent<...>(): each rig holds a PlayerTransformsUtiles, the first below would be the third person's)
		EngineHost.SetField("CintaMain_MeshEditor.Players", new[] { typeof(UnrealTPS.TPCharacter), typeof(VehicleController_PTW), typeof(PlaneMovement), typeof(HelicopterController) });
		EngineHost.SetField("PanelMetaversesToggleController.PublicMetaversos", typeof(ToggleMetaverseController));
		EngineHost.SetField("PanelMetaversesToggleController.UserMetaversos", typeof(ToggleMetaverseController));
		// each tab's toggle placed below it, in the group on the tabs' panel (paths above)
		EngineHost.SetField("ToggleMetaverseController.Toggle", typeof(UnityEngine.UI.Toggle));
		EngineHost.SetField("ToggleMetaverseController.Toggle.m_Group", typeof(PanelMetaversesToggleController));
		// each tree view's row template (placed above): VirtualizingTreeView.Rebuild (001:332) clones ItemPrefab per row
		EngineHost.SetField("VirtualizingTreeView.ItemPrefab", typeof(Battlehub.UIControls.VirtualizingTreeViewItem));
		// the layer row's type icon: TipoGameObjectIcon.Init (005:10-36, each RefreshLayers of a light, sound, laser measure ...)
		// Iconos[0..10], blank sprites
		EngineHost.SetField("TipoGameObjectIcon.Iconos", 11);
		// ControllerDisolversPTW.DameMesh (005:134, every new dissolver: DisolverUnicoController.Tipo) MallasDisolvers[(int)
		// DisolveShaderType]: one blank mesh per shape
		EngineHost.SetField("ControllerDisolversPTW.MallasDisolvers", Miembros<DisolveShaderType>());
		// the car's four wheels: VehicleController_PTW.FromWheelsData (001:208, DefaultCarProperties) VC.wheels[0..3]
		EngineHost.SetField("VehicleController.wheels", 4);
		// the car's drive (the EVP controller's inspector values, its input drives it: VehicleController_PTW 001:535, :556): the
		// author's own car defaults (PropiedadesIn 005:61-76, what ToCar gives a car player, PlayerController 005:340; the brake
		// force relative to the drive's, VehicleController_PTW 001:161-171)
		EngineHost.SetField("VehicleController.maxSpeedForward", 200f);
		EngineHost.SetField("VehicleController.maxSpeedReverse", 16f);
		EngineHost.SetField("VehicleController.maxSteerAngle", 45f);
		EngineHost.SetField("VehicleController.maxDriveForce", 5000f);
		EngineHost.SetField("VehicleController.maxBrakeForce", 5000f);
		// the car's two headlights: VehicleLuces.EncenderLuces (001:34, the L key VehicleController_PTW:563-569) Luces[i].SetActive
		EngineHost.SetField("VehicleLuces.Luces", 2);
		// a vehicle's eyes (PlayerTransformsUtiles:116-120 logs an error without them): the car's driver's view goes there
		// (VehicleController_PTW.Start 001:344), the "Ojos" below the car
		EngineHost.SetField("ZoomSettingsPTW.Ojos", typeof(Transform));
		// PanelOpcionesProfileController.ToForm (008:243) ColoresEstadoAmistad[(int)EstadoAmistad]: one colour per member
		EngineHost.SetField("PanelOpcionesProfileController.ColoresEstadoAmistad", Colores(Miembros<EstadoAceptacionAmistad>()));
		// the user's own profile card opens its options (notices count, notification centre, account, log out):
		// PanelOpcionesProfileController.Init (008:131) MirarAvisosPendientes and Show (008:590) only when MostrarPanelSiSoyYo
		EngineHost.SetField("PanelOpcionesProfileController.MostrarPanelSiSoyYo", true);
		// NotificacionItemController.Init (008:83) Sprites[(int)avisoServidor.Tipo]: one icon per notice kind
		EngineHost.SetField("NotificacionItemController.Sprites", Miembros<TipoAvisoServidor>());
		// DebugLogScreenPTW.AddLog (001:38) Colores[(int)TipodeLog]: one colour per member (every CintaMain.AddLog)
		EngineHost.SetField("DebugLogScreenPTW.Colores", Colores(Miembros<TipodeLog>()));
		// MaterialesyShadersController.DameMaterial (005) falls back to the system material "default_prototype"
		// (MaterialesSystema); without one it recurses for ever. The material is the project's asset (one per process); the
		// entry is new at each scene load, as the scene file's is (an entry given as object[]): the program keeps its working
		// state in it (MaterialesyShadersController.Main :185 SetName, MaterialesMeshPTW.Main 005 MIMENIX:56-62 replaces its
		// Material by a copy and keeps the one it had as MaterialSistemaOriginal), so a shared entry carried one test's scene's
		// copy (and any rename of it) into every later scene's
		var defaultPrototype = new Material(Shader.Find("Standard")) { name = "default_prototype" };
		EngineHost.SetField("MaterialesyShadersController.MaterialesSystema", new object[] { new { Material = defaultPrototype } });
		// the editor's default material is that system material: a drawn primitive gets it (DrawPoligonPTW_Controller.MallaYVertices:306
		// AplicarDefaultMaterial(CintaMain_MeshEditor.DefaultMaterial)) and a boolean's result looks its materials up among the
		// system ones by name (FromBolean .MallaYVertices:94 -> AssetMesh.MaterialItemDataFromMeshRenderer, AssetMeshPTW:1073)
		EngineHost.SetField("CintaMain_MeshEditor.DefaultMaterial", defaultPrototype);
		// the selection outline materials (HelperCache.SiluetaMaterial, CintaMain .MainYEventos:354; _WireFrame, MaterialesyShadersController:168)
		// have their own outline shaders: ColliderControllerPTW.UpdateMaterialesOriginales (001:658-659) drops from an object's
		// materials those with the outline shaders (as blank placeholders they had the scene materials' "Standard": a selected
		// box lost its own material)
		EngineHost.SetField("MaterialesyShadersController.SiluetaMaterial", new Material(Shader.Find("Silueta")) { name = "SiluetaMaterial" });
		EngineHost.SetField("MaterialesyShadersController.SiluetaMaterial_WireFrame", new Material(Shader.Find("Silueta WireFrame")) { name = "SiluetaMaterial_WireFrame" });
		// MaterialesyShadersController.SetCursor (005:109, every selection-mode change) CursoresIcon[(int)CursoresType]
		EngineHost.SetField("MaterialesyShadersController.CursoresIcon", Miembros<CursoresType>());
		// PanelObjetoController.BotonVisible (005:43, from SetModo_Seleccion .ModoSeleccionYPlay:55) Botones[(int)TipoBotonPanelObjeto]: one button
		// object per member
		EngineHost.SetField("PanelObjetoController.Botones", Miembros<TipoBotonPanelObjeto>());
		// LuaPTW_EditorController.CargarEventoDisparadorDropDown (005:735-747): the trigger dropdown lists the TipoEventoBasix
		// events in order (option i is event i)
		EngineHost.SetField("LuaPTW_EditorController.EventoDisparador", Nombres<TipoEventoBasix>());
		// and shows the chosen event's on/off icon in its caption image (005:747 EventoDisparador.captionImage.sprite)
		EngineHost.SetField("LuaPTW_EditorController.EventoDisparador.captionImage", typeof(UnityEngine.UI.Image));
		// TormentasPropiedadesController (005:25, :53): the storm dropdown lists the TipoEventoAtmosferico kinds in order (option i
		// is kind i)
		EngineHost.SetField("TormentasPropiedadesController.Tormentas", Nombres<TipoEventoAtmosferico>());
		// FXBotonController.Track (005:21, each track row EditTrakerPTWController.AddTrack 005:170 makes) and FXBoton_Click (:28)
		// SpritesFXBoton[(int)SoundTransitionPTW_Type]: one blank sprite per transition kind
		EngineHost.SetField("EditTrakerPTWController.SpritesFXBoton", Miembros<SoundTransitionPTW.SoundTransitionPTW_Type>());
		// "add track" (EditTrakerPTWController.AddTrack_Click 005:607) AvisarA.SendMessage(Mensaje), Mensaje "SeleccionarCancionMSG":
		// the editor's object, whose CintaMain_MeshEditor.SeleccionarCancionMSG (.DeshacerYAlinear:335) opens the file picker for the song
		EngineHost.SetField("EditTrakerPTWController.AvisarA", typeof(CintaMain_MeshEditor));
		// the track editor's parent, the editor's object it sits under (path above): PlaySix (005:721) takes it out to the scene's
		// root for the presentation, StopSix (:729) puts it back under Padre
		EngineHost.SetField("EditTrakerPTWController.Padre", typeof(CintaMain_MeshEditor));
		// the track editor's zoom slider starts unzoomed, the value ResetZoom_Click (005:305) gives it (1 / MultiplicadorZoom, 1 for
		// the Six's 30 s): Zoom_Drag (:745) shows the Six's span over it, and Cursor_Drag (:409) plays the time under the cursor
		EngineHost.SetField("EditTrakerPTWController.Zoom", typeof(UnityEngine.UI.Slider));
		EngineHost.SetField("EditTrakerPTWController.Zoom.value", 1f);
		// the word list's places: Padre its original parent, the Lua editor (path above), where SetOriginalParent (005:150) puts it
		// back (LuaPTW_EditorController.ClearScript 005:296, as the visual script editor opens or closes); PanelCodigo the Lua
		// editor's code panel (LuaPTW_EditorController.PanelCodigo 005:66), where PonerenPanelCodigo (:602) puts it as it pops up
		// (AutoCompletionBehaviour.UpdateWordListPanelPosition 005:920)
		EngineHost.SetField("WordListBehaviour.Padre", typeof(LuaPTW_EditorController));
		EngineHost.SetField("WordListBehaviour.PanelCodigo", typeof(PanelCodigoController));
		// its row template (Awake 005:162 ItemPrefab.GetComponent<LayoutElement>(), InsertWord :538-541 Instantiate(ItemPrefab)
		// .GetComponent<WordListItemBehaviour>(), whose Awake 005:23 reads its own Image) and no text of words of its own (Awake
		// :178-186 splits a given one; the Lua editor gives it its lists, SetWordList_PTW :213)
		EngineHost.AddPrefab("WordListBehaviour.ItemPrefab", "WordListItemBehaviour+UnityEngine.UI.Image+UnityEngine.UI.LayoutElement");
		EngineHost.SetField("WordListBehaviour.m_WordList", null);
		// the file picker's scene photos button's path (placed above; the drive buttons cloned from HDDItem get theirs in MostrarHDDS)
		EngineHost.SetField("FilePicker_HDD._path", "SIX");
		// None in the scene, set at run time: the montage strip's active cut (PanelMontajeEscenaController.UpdateKeyActiva 005:254);
		// AddKey (005:82-84) takes its fade colour when set
		EngineHost.SetField("PanelMontajeEscenaController.KeyActiva", null);
		// the cut bar template's bar: its image placed above (SliderDobleMontajeEscenaController.UpdateColorActiva 005:137)
		EngineHost.SetField("SliderDobleMontajeEscenaController.Segmento", typeof(UnityEngine.UI.Image));
		// the road panel's asset strip: its layout placed above (AssetsSplineController.UpdateContentSize 005:400
		// Content.GetComponent<HorizontalLayoutGroup>(); a RectTransform field is otherwise wired as a bare new child)
		EngineHost.SetField("AssetsSplineController.Content", typeof(UnityEngine.UI.HorizontalLayoutGroup));
		// PanelLogController.CountDown (003:104, :173) AudiosCuentraAtras[0] (tick) and [1] (fanfare), blank clips
		EngineHost.SetField("PanelLogController.AudiosCuentraAtras", 2);
		// the minigame's winner screen: WinnerScreenController.Init (003:75) Instantiate(GraficoAnilloPrefab)
		// .GetComponent<WMG_Ring_Graph>() (the ring chart); ShowGrafico/ShowWinner (003:203, :236) Audios[0] and [1], blank
		// clips; ShowWinner (003:234) AnimacionesWin[Random.Range(0, Length)], one blank controller
		EngineHost.AddPrefab("WinnerScreenController.GraficoAnilloPrefab", "WMG_Ring_Graph");
		EngineHost.SetField("WinnerScreenController.Audios", 2);
		EngineHost.SetField("WinnerScreenController.AnimacionesWin", 1);
		// the champion's effects: CamaraFXCampeones.InitCampeones (003:68-78) EffectosPrefab[i % Count] (particles, blank
		// objects), StarsPrefab[i % Count].GetComponent<starFxController>(), Coins[i % Count] (blank clips)
		EngineHost.SetField("CamaraFXCampeones.EffectosPrefab", 3);
		EngineHost.SetField("CamaraFXCampeones.StarsPrefab", new object[] { EngineHost.Prefab("starFxController") });
		EngineHost.SetField("CamaraFXCampeones.Coins", 3);
		// the minigames' property forms, one per kind, inactive: MiniGameOptionsController.CargarFormularioPropiedades (003:116-120)
		// finds the active minigame's Tipo among them and clones it; the end rule's panels in the order FinishGameController.ToForm
		// (003:41-56) clones them (Time, Points, Time_or_Points); the in-game canvases, one per kind (MiniJuegosController.InitJuego
		// 003:131)
		EngineHost.SetField("MiniGameOptionsController.FormulariosPropiedades", new object[] { EngineHost.Prefab("!PropiedadesMiniJuegoBaseController"),
			EngineHost.Prefab("!FormularioPropiedadesPaintBallController").With("Tipo", TipoMinijuego.PaintBall) });
		EngineHost.SetField("FinishGameController.FinishGamePrefabs", new object[] { EngineHost.Prefab("FinishGameTimeController"),
			EngineHost.Prefab("FinishGamePuntosController"), EngineHost.Prefab("FinishGameTimeOrPuntosController") });
		EngineHost.SetField("MiniGameOptionsController.MinijuegosCanvas", new object[] { CanvasMinijuego("MinijuegoCanvasinGameBase", TipoMinijuego.Nodefinido),
			CanvasMinijuego("CanvasPaintBall", TipoMinijuego.PaintBall) });
		// the 3D-animation clip row's key editors, inactive, found by kind: AnimClip_Controller.Init (001:117, 135)
		// DameItemsKeys(PropiedadAudio) (the audio key's volume), DameItemsKeys(HumoLibre) (the smoke key's instances)
		EngineHost.SetField("AnimClip_Controller.ItemsKeys", new object[] { EngineHost.Prefab("!PropiedadAudio_KeyController"),
			EngineHost.Prefab("!Humo_KeyController").With("TipoKey", TipoKeyAnimationClipPTW.HumoLibre) });
		// the metaverse's minigames, inspector entries (MetaversoController.Minijuegos; MiniJuegosController.Init 003:59 shows the
		// first, MiniGameOptionsController.CargarComboMinijuegos 003:158 lists them by name): the base minigame with the end rules
		// whose panels the end-rule editor holds above (CargarComboFinishGame 003:97 lists FinishGameTypes, the first the data's)
		// and the PaintBall game (CrearListadeMinijuegos 001:559-575 makes it a MinijuegoPaintBall, which sets its name and rules)
		EngineHost.SetField("MetaversoController.Minijuegos", new object[] {
			new { Tipo = TipoMinijuego.Nodefinido, FinishGameTypes = new System.Collections.Generic.List<FinishGameTipo> { FinishGameTipo.Time, FinishGameTipo.Points, FinishGameTipo.Time_or_Points } },
			new { Tipo = TipoMinijuego.PaintBall } });
		// the canvas's score list (MinijuegoCanvasinGameBase:9 initializes it with new; the scene gives the one below the canvas)
		EngineHost.SetField("MinijuegoCanvasinGameBase.ListaPuntuaciones", typeof(ListaPuntuacionesMinijuegoBase));
		// None in the scene: CamaraFXCampeones.Avatar is the champion's avatar, set by InitCampeones (003:49)
		EngineHost.SetField("CamaraFXCampeones.Avatar", null);
		// the user's account panel: MenuPrincipalController.Opciones_click (005:158) Instantiate(PreferenciasUsuarioItem,
		// CanvasTop).GetComponentInChildren<PreferenciasUsuarioController>(true)
		// its emotions panel's Happy slider: PanelEmocionesAvatarController.ToData (003:52) (byte)Happy.value, the avatar's
		// HappyRange 0..255 (AvatarSyncPTWController.SetHappy 008:514): whole numbers up to 255
		EngineHost.AddPrefab("MenuPrincipalController.PreferenciasUsuarioItem", "PreferenciasUsuarioController",
			"PreferenciasUsuarioController/PanelEmocionesAvatar=PanelEmocionesAvatarController/Happy=UnityEngine.UI.Slider");
		EngineHost.SetField("PanelEmocionesAvatarController.Happy", typeof(UnityEngine.UI.Slider));
		EngineHost.SetField("PanelEmocionesAvatarController.Happy.maxValue", 255f);
		EngineHost.SetField("PanelEmocionesAvatarController.Happy.wholeNumbers", true);
		// the avatars' third-person camera, the editor's third-person player's (AvatarBaseController.Init 001:275, :293
		// ObjetosObligatoriosSIX.TPCamara.Target / TPCharacter.characterCamera; EditandoPreferenciasUsuario 001:124 uses it)
		EngineHost.SetField("ObjetosObligatoriosAvatarsSIX.TPCamara", typeof(UnrealTPS.TPCamera));
		// each player controller's HUD panel (placed above): PlayerControllerPTW.OnEnterPlayMode (001:77) Panel.Show; the car's
		// VehicleController_PTW.Init (001:282) PanelCar as PanelCar; PanelAvion/PanelHelicoptero place their instruments
		EngineHost.SetField("PlayerControllerThirdPersonPTW.Panel", typeof(PanelTPS));
		EngineHost.SetField("PlayerControllerCarPTW.Panel", typeof(PanelCar));
		EngineHost.SetField("PlayerControllerAvionPTW.Panel", typeof(PanelAvion));
		EngineHost.SetField("PlayerControllerHelicopteroPTW.Panel", typeof(PanelHelicoptero));
		// the panels' own instrument slots, where leaving play mode puts the instruments back (PanelPlayer.OnExitPlayMode 001:101
		// InitPanalesInidividuales(panelesInidividualesOriginales): PanelCar 001:19-35 slots 0-2, PanelAvion 001:40-75 slots 0-5)
		EngineHost.SetField("PanelCar.panelesInidividualesOriginales", 3);
		// the car panel's gauges are the ones placed below it (above): VehicleController_PTW.Init (001:283-285) pc.Velocimentro/
		// Fuel/Revoluciones.GetComponentInChildren<VelocimetroPTW / FuelPTW / RPM_PTW>() (the speedometer measures the distance the
		// fuel is spent by, UpdateFuel 001:510-515)
		EngineHost.SetField("PanelCar.Velocimentro", typeof(VelocimetroPTW));
		EngineHost.SetField("PanelCar.Fuel", typeof(FuelPTW));
		EngineHost.SetField("PanelCar.Revoluciones", typeof(RPM_PTW));
		EngineHost.SetField("PanelAvion.panelesInidividualesOriginales", 6);
		EngineHost.SetField("PanelHelicoptero.panelesInidividualesOriginales", 6);
		// the plane's and the helicopter's animations (AnimacionesAnim3d_Controller.Reset -> LoadAnimations 001:159 FromXML(
		// Animaciones.text), from PlaneMovementAnimacionesController.init 001:42): one group with the machine gun's clip, of
		// the type Gun_on (CargarTipoArmas 001:175-181 weapon 0, SeleccionarArma(0) and Gun, init 001:67-68; Disparar_Arma 001:176-193
		// runs it while Z is held, PlaneMovement:164 / HelicopterController:91), its key switching "Ametralladora" on (path
		// from the AnimacionesAnim3d_Controller's object, KeyAnim.FromXML 001:113; TipoKEY Enabled), off at the start (On 0)
		EngineHost.SetField("AnimacionesAnim3d_Controller.Animaciones", new TextAsset("<AnimGroup><NG>Armas</NG><Anims3DItems>"
			+ "<Anim3DItem><N>Ametralladora</N><D>Ametralladora</D><AnimsClip><AnimClip><N>Disparo</N><D>Disparo</D><TA>"
			+ (int)TipoAnimacionAnim3D.Gun_on + "</TA><KeysAnim><KeyAnim><P>Ametralladora</P><T>UnityEngine.GameObject</T>"
			+ "<Pn>m_IsActive</Pn><V>1</V><TipoKEY>" + (int)TipoKeyAnimationClipPTW.Enabled + "</TipoKEY></KeyAnim></KeysAnim>"
			+ "<V>1</V><S>0</S><On>0</On><Off>1</Off><Rescalar>0</Rescalar></AnimClip></AnimsClip></Anim3DItem></Anims3DItems></AnimGroup>"));
		// the machine gun's barrel and bullet (placed above): Balas_Controller.Awake (001:66-99) clones the bullet (its
		// Bala_Controller, a ray-cast bullet: BalaItemPTW.Fisica false; Bala.Explosion/Muerte's effect objects, InitAudios
		// 001 Bala_Controller:67-100, Muerte :188) onto the barrel, the shot's ray along the barrel (CalcularPuntoColision :282-322)
		EngineHost.SetField("Balas_Controller.AnclajesBala", new object[] { new { Nombre = "Canon", PuntoAnclaje = typeof(Transform),
			BalaItem = typeof(Bala_Controller) } });
		// the bullet's hit and end effects (BalaItemPTW.Explosion / Muerte .Explosion): Balas_Controller.Awake (001:74-81) and
		// Bala_Controller.InitAudios (:67-100) read them, Muerte (:179-210) makes the end effect where the tween ends (a self-
		// destructing copy); one particle effect (plain)
		EngineHost.SetField("ExplosionBalaPTW.Explosion", EngineHost.Prefab("ParticleSystem"));
		// the health bar over the character's health (CharacterHealth.Health, 0-100; startHealth 100), the ammo bar a fraction
		EngineHost.SetField("PlayerControllerThirdPersonPTW.Vida", typeof(UnityEngine.UI.Slider));
		EngineHost.SetField("PlayerControllerThirdPersonPTW.Vida.maxValue", 100f);
		EngineHost.SetField("PlayerControllerThirdPersonPTW.Balas", typeof(UnityEngine.UI.Slider));
		// the play-mode resolution, 10 to 100 percent of the screen, full by default (PanelPlayer.Show 001:66-79 renders to a
		// smaller texture below 100)
		EngineHost.SetField("CintaMain_MeshEditor.PlayModeResolucion", typeof(UnityEngine.UI.Slider));
		EngineHost.SetField("CintaMain_MeshEditor.PlayModeResolucion.minValue", 10f);
		EngineHost.SetField("CintaMain_MeshEditor.PlayModeResolucion.maxValue", 100f);
		EngineHost.SetField("CintaMain_MeshEditor.PlayModeResolucion.value", 100f);
		// the player kind: Play_Click (CintaMain .ModoSeleccionYPlay:657-716) casts TipoControllerPlayerDropDonw.value to TipoControllerPlayer (0 third
		// person, 1 car, 2 plane, 3 helicopter), as the dropdown lists them
		EngineHost.SetField("CintaMain_MeshEditor.TipoControllerPlayerDropDonw", new[] { "Third Person", "Car", "Plane", "Helicopter" });
		// the main camera and the VR rig above it in play: ColocarPlayerAfterPlayMode (CintaMain .ModoSeleccionYPlay:791-797) puts MainCameraTransform
		// under MainCameraPadre, MainCameraXR_VRPosicionadoVisor (.ModoSeleccionYPlay:813) MainCameraPadre.GetComponent<MainCameraXR>(); the exit
		// (.UpdateYTeclado:64 MoveCamaraOrtografica.ExitPlayMode, 001:949) takes the main camera out again
		EngineHost.SetField("CintaMain_MeshEditor.MainCameraTransform", typeof(CamaraUnderWaterPTW));
		EngineHost.SetField("CintaMain_MeshEditor.MainCameraPadre", typeof(MainCameraXR));
		// set at run time: AnchorVR_PTW.Awake (001:41-83) makes its child Hijo and, when none is given, its world-space Canvas and
		// takes Padre from the Rigidbody above it; SetCamaraVR (001:157) gives camaraVR
		EngineHost.SetField("AnchorVR_PTW.Canvas", null);
		EngineHost.SetField("AnchorVR_PTW.Padre", null);
		EngineHost.SetField("AnchorVR_PTW.Hijo", null);
		EngineHost.SetField("AnchorVR_PTW.camaraVR", null);
		// set at run time: the camera movers move their own object, Start (MoveCamaraOrtografica 001:167-168, MoveCamera 001:53-54,
		// MoveCameraCineMachine 005:45-47) TransformadaParaMover = transform when none is given
		EngineHost.SetField("MoveCamaraOrtografica.TransformadaParaMover", null);
		EngineHost.SetField("MoveCamera.TransformadaParaMover", null);
		EngineHost.SetField("MoveCameraCineMachine.TransformadaParaMover", null);
		// the editor camera turns to what it frames: EncontrarObjeto (001:836-845) works out the look-at rotation that only
		// UpdateRotation (:929-934, its one reader) applies during the flight (Ctrl+F, the layers tree, a new primitive)
		EngineHost.SetField("MoveCamaraOrtografica.UpdateRotation", true);
		// the floor-plan generator's label template: PoligonoData.CrearGameObjects (005:108-111, every
		// point) clones ItemTexto, GetComponentInChildren<TextMeshPro>().GetComponent<LookatCamera>()
		EngineHost.AddPrefab("PoligonGeneratorController.ItemTexto", "TMPro.TextMeshPro+LookatCamera");
		// a change of any widget of a shape generator's panel rebuilds the shape: its ToPb_Object (DoorGeneratorController 005:35,
		// PlaneGeneratorController 005:56, Arch :60, Cone :32, Cube :32, Cylindes :36, Icosahedro :39, Pipe :34, Prims :35, Stairs :43,
		// CurveStairs :40, Torus :35) is the inspector call of its spinners (onValueChangeFloat), range sliders (OnValuesChange) and
		// switches (OnValueChanged), called in code only from Init, which keeps it off (Cancel) while it sets their defaults; the
		// plane's axis list calls Axis_OnSelect (:49), which rebuilds it about the chosen axis
		var girar = typeof(UIWidgets.SpinnerFloat);
		var deslizar = typeof(UIWidgets.RangeSlider);
		var pulsar = typeof(UIWidgets.Switch);
		foreach (var (panel, widget, campos) in new[] {
			(typeof(DoorGeneratorController), girar, new[] { "totalheight", "totalwidth", "ledgeheight", "legWidth", "depth" }),
			(typeof(PlaneGeneratorController), girar, new[] { "width", "height" }),
			(typeof(PlaneGeneratorController), deslizar, new[] { "widthcuts", "Heightcuts" }),
			(typeof(PlaneGeneratorController), pulsar, new[] { "smooth" }),
			(typeof(ArchGeneratorController), deslizar, new[] { "angle", "radialcuts" }),
			(typeof(ArchGeneratorController), girar, new[] { "radius", "width", "depth" }),
			(typeof(ArchGeneratorController), pulsar, new[] { "inside", "outside", "front", "back", "endcaps" }),
			(typeof(ConeGeneratorController), girar, new[] { "radius", "height" }),
			(typeof(ConeGeneratorController), deslizar, new[] { "subdivAxis" }),
			(typeof(CubeGeneratorController), girar, new[] { "height", "width", "depth" }),
			(typeof(CylindesGeneratorController), deslizar, new[] { "axisDivisions", "heightcuts" }),
			(typeof(CylindesGeneratorController), girar, new[] { "radius", "height" }),
			(typeof(IcosahedroGeneratorController), girar, new[] { "radius" }),
			(typeof(IcosahedroGeneratorController), deslizar, new[] { "subdivisions" }),
			(typeof(PipeGeneratorController), girar, new[] { "radius", "height", "thickness" }),
			(typeof(PipeGeneratorController), deslizar, new[] { "subdivAxis", "subdivHeight" }),
			(typeof(PrimsGeneratorController), girar, new[] { "height", "width", "depth" }),
			(typeof(StairsGeneratorController), girar, new[] { "Width", "height", "depth", "steps" }),
			(typeof(StairsGeneratorController), pulsar, new[] { "SidesGoToFloor", "generateBack", "platformsOnly" }),
			(typeof(CurveStairsGeneratorController), deslizar, new[] { "circumference" }),
			(typeof(CurveStairsGeneratorController), girar, new[] { "stairWidth", "height", "innerRadius", "steps" }),
			(typeof(CurveStairsGeneratorController), pulsar, new[] { "BuildSides" }),
			(typeof(TorusGeneratorController), deslizar, new[] { "InRows", "InColumns", "InRadius", "InTubeRadius", "InHorizontalCircumference", "InVerticalCircumference" }),
			(typeof(TorusGeneratorController), pulsar, new[] { "InSmooth" }) })
			foreach (var f in campos)
			{
				EngineHost.SetField(panel.Name + "." + f, widget);
				EngineHost.SetField(panel.Name + "." + f + "." + (widget == girar ? "onValueChangeFloat" : widget == deslizar ? "OnValuesChange" : "OnValueChanged"),
					EngineHost.Listener(panel, "ToPb_Object"));
			}
		// the axis list holds the axes in their order (Init :36 selects (int)Axis.Up in it, Axis_OnSelect :51 casts the index)
		EngineHost.SetField("PlaneGeneratorController.axisCombo", typeof(UIWidgets.Combobox));
		EngineHost.SetField("PlaneGeneratorController.axisCombo.OnSelect", EngineHost.Listener(typeof(PlaneGeneratorController), "Axis_OnSelect"));
		EngineHost.SetField("PlaneGeneratorController.axisCombo.listView", typeof(UIWidgets.ListView));
		EngineHost.SetField("PlaneGeneratorController.axisCombo.listView.DataSource", Enum.GetNames(typeof(ProBuilder2.Common.Axis)));
		// the editable-object template DrawPoligonPTW_Controller.CrearobjetoVacio (005 .Creacion:399) Instantiates for every new object
		// (InitColliders .Inicializacion:882: a MeshRenderer beside each MeshFilter; CrearGizmoPlayer .MainYEventos:578 GetComponentInChildren<
		// PlayerController>(true) on the player gizmo made from it); the same for old files (.CargarFichero:593, .CrearObjetoYGuardar:35) and folders
		// (AddCarpeta .HerramientasYActualizaciones:531-549); its selected-faces and selected-submesh overlays (MeshfilterCarasSeleccionadas/
		// MeshRendererCarasSeleccionadas, ...SubmeshSeleccionado), each a MeshFilter with its MeshRenderer (as the camera item's below),
		// hidden until faces are selected: CarasSeleccionadasMeshVisible (.Clonado:610-613) shows it only when its renderer is off and
		// hides it as SetActive(false) with the renderer off (SubMesh... .Clonado:596-597 the same), so InitColliders (.Inicializacion:801, .Inicializacion:880-888,
		// active colliders and meshes only) gives an overlay no collider (one would leave a generator's rebuilt object without its
		// own, fromPb_objet .MallaYVertices:286-299)
		foreach (var f in new[] { "poligonoVerticesGameobjectITEM", "poligonoVerticesGameobjectITEM_Version0", "CarpetaItem" })
			EngineHost.AddPrefab("CintaMain_MeshEditor." + f, "DrawPoligonPTW_Controller", "DrawPoligonPTW_Controller/Caras=!MeshFilter+~MeshRenderer",
				"DrawPoligonPTW_Controller/Submesh=!MeshFilter+~MeshRenderer", "DrawPoligonPTW_Controller/PlayerController",
				"DrawPoligonPTW_Controller/_ObjectOffset=Transform/NewGameObjectPivot=Transform");
		// an object's pivot holder sits in its offset: CrearPrimitiva (.SeleccionYArrastre:33-38, End of a drawn shape) puts the object at the origin
		// and its old position on ObjectOffset, "so the world placement is kept by the offset", and a drawn shape's object is under
		// NewGameObjectPivot (fromPb_objet .MallaYVertices:275, CreateShapeFromPolygon .Creacion:796)
		EngineHost.SetField("DrawPoligonPTW_Controller._ObjectOffset", typeof(Transform));
		EngineHost.SetField("DrawPoligonPTW_Controller.NewGameObjectPivot", typeof(Transform));
		// None in the prefab: the real vertices' holder is made on first use under the object (PadreVerticesReales .cs:164-176,
		// "so the real vertices share the object's space"; Refresh_VerticesRealesGizmos .Creacion:239 puts the handles there)
		EngineHost.SetField("DrawPoligonPTW_Controller._PadreVerticesReales", null);
		// None in the prefab: an object's ProBuilder mesh is set at run time (fromPb_objet .MallaYVertices:267 m_Mesh = objeto), a folder
		// has none (Refresh_VerticesRealesGizmos .Creacion:227 returns for it; with a wired pb_Object child it threw at .Creacion:244 on the folder's
		// MeshPTWData, cloned from CarpetaItem's uninitialised AssetMesh, and .Creacion:265 renamed it "Error_New Building")
		EngineHost.SetField("DrawPoligonPTW_Controller._m_mesh", null);
		// the scene cameras' pool item (CintaMain .MainYEventos:292 Camaras = new List1_GameObjects_PollingPTW(CamaraTV_Item)): CrearCamara
		// (.CargarFichero:494-496, the main camera of every new scene) DameObjetoLibre<DrawCamara_Controller>().CameraGizmos.ActivarTodo;
		// DrawCamara_Controller.Awake GetComponentInChildren<CameraGizmos>(true), CinemachinePTW.Init (005:541) its Camera
		// its selected-faces and selected-submesh overlays (DrawPoligonPTW_Controller.MeshfilterCarasSeleccionadas/
		// MeshRendererCarasSeleccionadas, ...SubmeshSeleccionado), each a MeshFilter with its MeshRenderer (InitColliders .Inicializacion:882)
		EngineHost.AddPrefab("CintaMain_MeshEditor.CamaraTV_Item", "DrawCamara_Controller", "DrawCamara_Controller/CameraGizmos",
			"DrawCamara_Controller/Caras=!MeshFilter+~MeshRenderer", "DrawCamara_Controller/Submesh=!MeshFilter+~MeshRenderer",
			"DrawCamara_Controller/_ObjectOffset=Transform/NewGameObjectPivot=Transform");
		// None in the prefab: its virtual camera is one of the scene's (CinemaChineCorePTW.DameVCam clones ItemVCam; Init 005:538)
		EngineHost.SetField("DrawCamara_Controller.VCam", null);
		// set at run time: CinemachinePTW.Init (005:542) takes the camera item's gizmos (CamaraTV.GetComponentInChildren<CameraGizmos>)
		EngineHost.SetField("CinemachinePTW.CameraGizmos", null);
		// set in its Awake (005 DrawCamara_Controller:120 GetComponentInChildren<CameraGizmos>(true)): the gizmos of its own
		EngineHost.SetField("DrawCamara_Controller.CameraGizmos", null);
		// CrearobjetoVacio (.Creacion:445, .Creacion:468) Instantiate(ObjetoVacio) under each new empty object, ObjetoVacio.GetComponent<MeshFilter>();
		// the floor-plan generator's laser point and its point markers are ObjetoVacio and its clones (PoligonGeneratorController
		// :183, PoligonoData.CrearGameObjects 005:90), whose angle label reads their mesh's vertices
		// 0-2 (CrearCotasData :1561-1565, CotaverticeData:197): a small cube, as PoligonGeneratorController.OnRenderObject
		// (:1274) sizes each marker to a quarter of its camera distance times the laser's scale (a unit mesh: a quarter of the view);
		// on "Ignore Raycast" (LayersPTW.LayerMaskIgnoreSelection), as the hit marker the rays place (CintaMain .AristasCarasYDibujo:320): the laser's
		// ray (PoligonGeneratorController:1099, no mask) passes the markers' box colliders (PoligonoData:95) to the clicked ground, so a corner
		// clicked again is the stored one (ExistePunto :1480)
		EngineHost.SetField("CintaMain_MeshEditor.ObjetoVacio", EngineHost.Prefab("MeshFilter+MeshRenderer^Ignore Raycast").With("sharedMesh", Cubo(0.1f)));
		// the portal pair an object set to "portal" clones (pb_ObjectController.CargarPortal 005:402 Instantiate(PortalTunelPrefab)
		// under the object, GetComponentInChildren<WelriRex>): its entry side (view, surface, exit direction, culling) and its far
		// side, which WelriRex.Update (001) puts on the target object; each side's exit trigger, whose Entrado WelriRex.Awake
		// subscribes (001: PortalDesdeExit -> PortalDesdeTransit_Entrado, PortalHastaExit -> PortalHastaTransit_Entrado)
		EngineHost.AddPrefab("SystemGameObjectsPTW.PortalTunelPrefab", "WelriRex",
			"WelriRex/PortalDesde=Knife.Portal.PortalView", "WelriRex/PortalDesde=Knife.Portal.PortalView/PortalDesdeExit=PortalTransitPTW+BoxCollider",
			"WelriRex/PortalDesdeMesh=Knife.Portal.PortalMesh+MeshFilter+MeshRenderer", "WelriRex/PortalDesdeOptimization=Knife.Portal.PortalOptimization",
			"WelriRex/PortalHasta=Knife.Portal.PortalView", "WelriRex/PortalHasta=Knife.Portal.PortalView/PortalHastaExit=PortalTransitPTW+BoxCollider",
			"WelriRex/PortalHasta=Knife.Portal.PortalView/PortalHastaMesh=Knife.Portal.PortalMesh+MeshFilter+MeshRenderer",
			"WelriRex/PortalHastaOptimization=Knife.Portal.PortalOptimization");
		// each exit field its own side's transit, dragged in by name (else both get the first transit below WelriRex, and
		// PortalHastaTransit_Entrado 001:96, the return trip, never runs)
		EngineHost.SetField("WelriRex.PortalDesdeExit", typeof(PortalTransitPTW));
		EngineHost.SetField("WelriRex.PortalHastaExit", typeof(PortalTransitPTW));
		// set at run time: the far side's holder (WelriRex.SetPortal2, CargarPortal 005:415), the cameras (WelriRex.Init 001),
		// the exits' own exit and lock (an exit has none: PortalTransitPTW.SoySalida)
		foreach (var f in new[] { "WelriRex.Portal2Transform", "PortalView.playerCamera", "PortalOptimization.cullCamera",
			"PortalTransitPTW.PortalExit", "PortalTransitPTW.PortalExitCollider", "PortalTransitPTW.PortalExitLock" })
			EngineHost.SetField(f, null);
		// the road template DrawPoligonPTW_Controller.CreateRoad (.Clonado:738) clones: its road and ground splines (RoadSplinePTW.Road,
		// TierraItem, in that order); the road makes its direction arrows itself (RoadDirectionVisible 005:858 when null)
		EngineHost.AddPrefab("CintaMain_MeshEditor.RoadITEM", "RoadSplinePTW", "RoadSplinePTW/Road=SplineStudio+MeshFilter+MeshRenderer+MeshCollider", "RoadSplinePTW/Tierra=!SplineStudio+MeshFilter+MeshRenderer");
		// the editor's flat video player (its "YouTube" button, CintaMain .InicioArrastreYElementos:719 CrearYoutube -> .DeshacerYAlinear:981
		// Instantiate(SystemGameObjectsPTW.YoutubePlayer3DItemPrefab).GetComponentInChildren<YoutubePlayerPTW>(true)); the video
		// asset's controller on it (VideoPlayerPropiedadesController.Init 005 Assets[0].DameController<VideoPlayerAssetController>());
		// its object and editor are the run time's (ControllerAssets.DrawPoligonPTW_Controller, Objeto, Pivot: None in the prefab)
		EngineHost.AddPrefab("SystemGameObjectsPTW.YoutubePlayer3DItemPrefab", "VideoPlayerAssetController+YoutubePlayerPTW");
		foreach (var f in new[] { "DrawPoligonPTW_Controller", "Objeto", "Pivot" })
			EngineHost.SetField("VideoPlayerAssetController." + f, null);
		EngineHost.SetField("RoadSplinePTW.Road", typeof(SplineStudio));
		// the road template's own spline points (serialized in the author's prefab): a new road's curve is built from them
		// (RoadGenerator_Click → Road_Edit .ModoSeleccionYPlay:394 BezierEditorPTW.CrearCurva(Road.ToXML()); BezierCurveController.DrawCurve
		// 001:728 reads its last point); three, as the curve editor's own new curve (BezierEditorPTW.CrearCurva 001:960-982), 10 m apart
		EngineHost.SetField("RoadSplinePTW.Road.ControlPoints", new object[] { new { Position = new Vector3(0, 0, 0) },
			new { Position = new Vector3(0, 0, 10) }, new { Position = new Vector3(0, 0, 20) } });
		EngineHost.SetField("RoadSplinePTW.TierraItem", typeof(SplineStudio));
		EngineHost.SetField("RoadSplinePTW.RoadDirection", null);
		// the curve editor's templates (paths above): BezierEditorPTW.CrearCurva (001:948-953), BezierCurveController:306
		EngineHost.SetField("BezierEditorPTW.CurvaDragITEM", typeof(BezierCurveDrag));
		EngineHost.SetField("BezierEditorPTW.LabelAreaItem", typeof(TMPro.TextMeshPro));
		EngineHost.SetField("BezierEditorPTW.SegmentoSeleccionadoItem", typeof(SegmentoSeleccionadoController));
		// the point's own transform and its two handles: SplinePointPTWController.Awake (001:225-231)
		EngineHost.SetField("SplinePointPTWController.Punto", typeof(SplinePointPTWController));
		EngineHost.SetField("SplinePointPTWController.PuntoC1", typeof(BezierPointDrag));
		EngineHost.SetField("SplinePointPTWController.PuntoC2", typeof(BezierPointDrag));
		// None in the scene, set at run time: SegmentoSeleccionadoController.Init (001:11), PanelCotaBezierController.Init (001:30)
		EngineHost.SetField("SegmentoSeleccionadoController.Point", null);
		EngineHost.SetField("PanelCotaBezierController.SplinePoint", null);
		// None in the templates: their curve is given when a curve clones them (BezierCurveDrag.Init 001:17, BezierCurveController
		// :751/:852 point.Curva = this); a made one would run BezierCurveController.Update (001:373) with no editor
		EngineHost.SetField("BezierCurveDrag.Curva", null);
		EngineHost.SetField("SplinePointPTWController.Curva", null);
		// the explosion types: ExplosionesSystemController.CrearExplosion (001:229-231) Instantiate(ExplosionesPrefab[index]
		// .ExplosionPrefab).GetComponentInChildren<ExplosionAutoDestruct>(), its Init (001:15) GetComponentInChildren<AudioSource>;
		// indices up to 27 (VehicleController_PTW:78 the car's TipoExplosion = 27; the plane's 11, PlayerControllerAvionPTW:85),
		// one blank effect prefab each
		EngineHost.AddPrefab("ExplosionPTW.ExplosionPrefab", "ExplosionAutoDestruct+AudioSource");
		EngineHost.SetField("ExplosionesSystemController.ExplosionesPrefab", 28);
		// the photo filters' camera (the path above): Canvas2DController.Awake (001:414) SIX2D.FiltrosCamaraPTW = FiltrosCamaraPTW;
		// Camaras_Filtros_FotosController.Awake (FiltrosCamaraPTW1.cs:59) FiltrosCamara.GetComponentsInChildren<MonoBehaviour>()
		EngineHost.SetField("Canvas2DController.FiltrosCamaraPTW", typeof(CameraFilterPack_Color_GrayScale));
		EngineHost.SetField("Camaras_Filtros_FotosController.FiltrosCamara", typeof(CameraFilterPack_Color_GrayScale));
		// the brush size panel's controls (the paths above), inside VoxelandController.SizesVoxeland: GUIsSizeVoxeland (001:11-27)
		foreach (var f in new[] { "Size", "ExtentVectorPTW_X", "ExtentVectorPTW_Y", "ExtentVectorPTW_Z" })
			EngineHost.SetField("GUIsSizeVoxeland." + f, typeof(SliderPTW));
		foreach (var f in new[] { "RegularSize", "Verplanos" })
			EngineHost.SetField("GUIsSizeVoxeland." + f, typeof(UnityEngine.UI.Toggle));
		foreach (var f in new[] { "AlturaMaxSlider", "AlturaMinSlider" })
			EngineHost.SetField("GUIsSizeVoxeland." + f, typeof(UnityEngine.UI.Slider));
		foreach (var f in new[] { "AlturaMaxima", "AlturaMinima" })
			EngineHost.SetField("GUIsSizeVoxeland." + f, typeof(UnityEngine.UI.InputField));
		EngineHost.SetField("GUIsSizeVoxeland.PanelSize", typeof(UnityEngine.UI.Image));
		EngineHost.SetField("GUIsSizeVoxeland.PanelVolumeSize", typeof(UnityEngine.UI.Image));
		EngineHost.SetField("GUIsSizeVoxeland.PlanosdeCorte", typeof(RectTransform));
		EngineHost.SetField("GUIsSizeVoxeland.PlanodeCorteMaximo", typeof(MeshRenderer));
		EngineHost.SetField("GUIsSizeVoxeland.PlanodeCorteMinimo", typeof(MeshRenderer));
		// the terrain's land types, one texture layer each (art: blank): ScrollViewTerrains.Init (001:30-52) one button per
		// voxeland.landTypes.array entry and Botones[0]; EnviromentPTW.CrearTexturasEnviromentIcons (001:213-216)
		// landTypes.mainTexArray[i] per land type
		EngineHost.SetField("BlockTypeList.array", new object[] { new { name = "Grass" }, new { name = "Rock" }, new { name = "Sand" }, new { name = "Snow" } });
		EngineHost.SetField("BlockTypeList.mainTexArray", 4);
		EngineHost.SetField("BlockTypeList.bumpMapArray", 4);
		// the terrain's grass and object types (models: blank prefabs): VoxelLandThumbnailsController.CrearThumbNails (001:52-60,
		// :92-98) a thumbnail per type with an ItemPrincipal, ScrollViewGrass.Init (001:66) GrassBlocks[i] per grassTypes entry,
		// ScrollViewPrefabs.Init (001:85) ObjectBlocks[i]; VoxelGrassPTW.Awake (001:50-63) numbers them
		EngineHost.SetField("VoxelGrassPTW.grassTypes", new object[] {
			new { AssetName = "Grass", TipoObjetoVoxel = TipoObjetoVoxel.hierva, onlyTopLevel = true, NumeroVariantes = 1, ItemPrincipal = EngineHost.Prefab("MeshFilter+MeshRenderer") },
			new { AssetName = "Flowers", TipoObjetoVoxel = TipoObjetoVoxel.hierva, onlyTopLevel = true, NumeroVariantes = 1, ItemPrincipal = EngineHost.Prefab("MeshFilter+MeshRenderer") } });
		EngineHost.SetField("VoxelGrassPTW.Objetos", new object[] {
			new { AssetName = "Tree", TipoObjetoVoxel = TipoObjetoVoxel.Objeto, onlyTopLevel = true, NumeroVariantes = 1, ItemPrincipal = EngineHost.Prefab("MeshFilter+MeshRenderer") },
			new { AssetName = "Bush", TipoObjetoVoxel = TipoObjetoVoxel.Objeto, onlyTopLevel = true, NumeroVariantes = 1, ItemPrincipal = EngineHost.Prefab("MeshFilter+MeshRenderer") } });
		// the terrain editor's tool toggles, in the order of the enums they index: VoxelandController.EditModeSeleccionada
		// (001:1413-1436) ActionTypes_Terrain/_Grass[i] -> Voxeland.EditMode (none, dig, add, replace, smooth);
		// BrushTypeSeleccionada (001:1364-1400) BrushTypes[i] -> BrushPTW.Form (single, blob, volume, stamp);
		// ActionTypes_Prefabs_Enabled (001:1211) ActionTypes_Prefabs[1]
		EngineHost.SetField("VoxelandController.ActionTypes_Terrain", 5);
		EngineHost.SetField("VoxelandController.ActionTypes_Grass", 5);
		EngineHost.SetField("VoxelandController.ActionTypes_Prefabs", 5);
		EngineHost.SetField("VoxelandController.BrushTypes", 4);
		// the brush highlight's material (art: blank): VoxelandController.Update (001:840) voxeland.highlight.material.color
		EngineHost.SetField("Highlight.material", typeof(Material));
		// a palette button's probability, a weight from 1 to 100, starting at 1 (the path above): BotonImagen.Click (001:26)
		// passes (int)Probabilidad.value, and VoxelandController.SeleccionarTierra/Hierva/Prefab (001:474, :571, :594) add
		// the type that many times (at 0 a chosen type would never be painted)
		EngineHost.SetField("BotonImagen.Probabilidad", typeof(UnityEngine.UI.Slider));
		EngineHost.SetField("BotonImagen.Probabilidad.maxValue", 100f);
		EngineHost.SetField("BotonImagen.Probabilidad.value", 1f);
		// the brush's cutting heights, the whole height range of the land (-255 .. 255 blocks): GUIsSizeVoxeland.ComprobarAlturas
		// (001:123) Convert.ToInt32(AlturaMinima/AlturaMaxima.text) (empty text: no heights, planes left at 0, 0)
		EngineHost.SetField("GUIsSizeVoxeland.AlturaMinima.text", "-255");
		EngineHost.SetField("GUIsSizeVoxeland.AlturaMaxima.text", "255");
		// the view cube and its seven faces (the paths above): GizmoRotacionController.UpdateTouch (001:69) CuboRotacion.transform,
		// Gizmos[(int)GizmoRotacionTipo] (001:93, :127-146)
		EngineHost.SetField("GizmoRotacionController.CuboRotacion", typeof(RectTransform));
		// None in the scene, set at run time: the face under the pointer (SeleccionarGizmo 001:227), whose renderer's colour
		// SeleccionarGizmo (001:185) puts back when the pointer leaves it
		EngineHost.SetField("GizmoRotacionController.Gizmoseleccionado", null);
		// the editor's click selects among the scene's objects, not the view cube's faces (their layer, above: its own camera's,
		// GizmoRotacionController.UpdateTouch 001:79 CamaraGizmo); the object layer's bit is the editor's to set (CintaMain .ModoSeleccionYPlay:24)
		EngineHost.SetField("ObjectSelectionSettings.SelectableLayers", ~(1 << 31));
		EngineHost.SetField("GizmoRotacionController.Gizmos", new[] { typeof(MeshRenderer), typeof(MeshRenderer), typeof(MeshRenderer),
			typeof(MeshRenderer), typeof(MeshRenderer), typeof(MeshRenderer), typeof(MeshRenderer) });
		// the 2D elements' templates (the paths above), in TipoRect2DAsset's order of AddAsset2D (001:74-105)
		EngineHost.SetField("Canvas2DController.items", new[] { typeof(Asset2DFoto), typeof(Asset2DText), typeof(Asset2dBoton), typeof(Asset2DVideo), typeof(Asset2dDropDown) });
		// the photo transitions' blend shaders, one per PhotoshopRealTimeController.BlendShadersPTW_Type 0..17 in its order:
		// CrearMaterialCortinillas (001:157-162) new Material(SIX2D.Canvas2D.BlendShaders[(int)filter]) for the transition the
		// photo panel picks (OpcionesFoto2DController.ComboCortinilla_Change 005:162)
		EngineHost.SetField("Canvas2DController.BlendShaders", new System.Collections.Generic.List<Shader>(System.Linq.Enumerable.Select(
			System.Linq.Enumerable.Range(0, 18), i => Shader.Find(((PhotoshopRealTimeController.BlendShadersPTW_Type)i).ToString()))));
		// the photos' transition player has its transition on (a serialized private): PhotoshopRealTimeController.UpdatePTW
		// (001:342-346) otherwise puts the bare picture back at every refresh, and a transition picked never shows
		EngineHost.SetField("PhotoshopRealTimeController.TransicionActiva", true);
		// the transitions' gradient and ramp pictures (blank): UpdateTexturas (001:206-207) hands every new transition material
		// GradientTextures[Transicion.GradientTexture_ID] and RampTextures[Transicion.RampTexture_ID] (a new transition's ids:
		// 0 and 2, TransicionFotosPTW:14-15); the photo panel lists the gradients (OpcionesFoto2DController 005:143), each cast to
		// Texture2D (005:148 Sprite.Create((Texture2D)GradientTextures[i], ...): picture assets; a plain Texture threw in the
		// panel's Awake before it subscribed to its filter form, FiltrosPropiedades.PropiedadCambiada 005:89), a 25-pixel swatch
		// of each: 32x32 (a smaller picture logs "Could not create sprite")
		foreach (var f in new[] { "GradientTextures", "RampTextures" })
			EngineHost.SetField("Canvas2DController." + f, new System.Collections.Generic.List<Texture> { new Texture2D(32, 32), new Texture2D(32, 32), new Texture2D(32, 32) });
		// None in the scene, set at run time: the transition player's pictures (Asset2DFotosFiltrosPTW.Init 001:137, Interpolar
		// :243-244) and the last ones it applied, and its material (made by CrearMaterialCortinillas 001:157 for the transition)
		foreach (var f in new[] { "_TexturaFrom", "TexturaTo", "TexturaFrom0", "TexturaTo0", "MaterialCortinillas" })
			EngineHost.SetField("PhotoshopRealTimeController." + f, null);
		// the selection box's anchor locks: BoundingBox2D.RefreshAnchors (001:400-451, each selection) Candados[0..8], one per anchor
		EngineHost.SetField("BoundingBox2D.Candados", 9);
		// None in the template, set at run time: a text's linked box (Asset2DText:608), its page bar and scroll view
		// (Asset2DText:216, :226, made when its overflow mode asks for them)
		EngineHost.SetField("Asset2DText._LinkedAsset2DText", null);
		EngineHost.SetField("Asset2DText.PanelPaginas", null);
		EngineHost.SetField("Asset2DText.Scrollview", null);
		// the font every TMP text has unless set (TMP's default font asset, blank art), and the 2D canvas's font list
		// (Canvas2DController.Fonts, SIX2D.Fonts 001:413) holding it: Asset2DText.Awake (001:434) SIX2D.Fonts.DameCloneFontPTW(
		// Text.textComponent.font) clones the list's entry of its text's font (FontsPTW:76), and its material (:435-437);
		// TMPInputFieldPTWExtensions (001:207) the font's atlas
		var fuente = ScriptableObject.CreateInstance<TMPro.TMP_FontAsset>();
		fuente.name = "LiberationSans SDF";
		fuente.material = new Material(Shader.Find("TextMeshPro/Distance Field")) { name = "LiberationSans SDF Material" };
		fuente.atlasTexture = new Texture2D(4, 4);
		EngineHost.SetField("TMP_Text.font", fuente);
		EngineHost.SetField("FontsPTW.Items", new object[] { new { Font = fuente } });
		// the button template's button and its picture: Asset2dBoton.Awake (001:34) Sprite.Create(Boton.image.sprite.texture ...)
		EngineHost.SetField("Asset2dBoton.Boton", typeof(UnityEngine.UI.Button));
		EngineHost.SetField("Asset2dBoton.Boton.image", typeof(UnityEngine.UI.Image));
		EngineHost.SetField("Asset2dBoton.Boton.image.sprite", Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f)));
		// the 2D text panel's overflow list, in the order OpcionesTexto2DController.OverflowToDropDown / DropdownOverFlow_2_Overflow
		// (005:465-530) map it: ToForm (005:444) shows the text's mode, Overflow_Change -> ToPath sets the chosen one
		EngineHost.SetField("OpcionesTexto2DController.OverFlow_Dropdown", new[] { "Overflow", "Ellipsis", "Truncate", "Page", "Linked", "Scroll" });
		// ItemTweenType_Controller (001:99) Pelota.GetComponent<Image>(): the item's ball image
		EngineHost.SetField("ItemTweenType_Controller.Pelota", typeof(UnityEngine.UI.Image));
		// EVP.GroundMaterialManager.DameGroundMaterial (001:165) groundMaterials[index]: RoadSplinePTW.Awake (005:93) asks for
		// its PhysicMaterialIndex, 5 by default (005:42): six blank ground materials
		EngineHost.SetField("GroundMaterialManager.groundMaterials", 6);
		// the weapons: PropiedadesObjetoController.CargarArmas (005:725-731, every AssetsPropiedades_Click) lists
		// ExplosionesSystemController.TiposdeArmas by name and shows the first; DisparosController (001:20) arms the first.
		// (the pistol below, with its bullet)
		// The pistol is also the third person's weapon: ExplosionesSystemController.ArmasThirdPerson (001:67) the entries with a
		// WeaponID -> PlayersControllersCam.Awake (001:85) PlayerTPS.ArmasPerson; PlayerControllerThirdPersonPTW.Update (001:282)
		// ArmasPerson[(int)InputPTW.TipoArma].WeaponID.Weapon (key 1 = index 0), Init (001:108) adds it to the inventory
		// The avatars' weapons (MetaversoController.WeaponsPrefabs / WeaponsPrefabsPaintBall, SeleccionarArmasPrefab 001:997-1008
		// -> AvatarBaseController.Preinit): AvatarBaseController.Init (001:328-331) clones it on the avatar's right hand, its
		// CharacterInventory.WeaponParent; SetTranformWeapons (001:545-552) GetComponentInChildren<WeaponconIKPTW>() -> the clone's
		// root, CharacterInventory.Init(its transform) and SetRotacionArmasParaesteTipodeAvatar (WeaponconIKPTW:15-29: Me, WeaponIK,
		// the weapons' WeaponZoom/WeaponAttackSystem). Its children tagged "Weapon" are the weapons CharacterInventory switches
		// (001 UnrealTPS CharacterInventory:202-230 ActivateWeapon: WeaponIdentifier.Weapon.Id, WeaponIK, WeaponAttackSystem,
		// WeaponReloadSystem; GetActiveWeapon :312; ResetBullets :46), inactive until chosen; each with its WeaponZoom
		// (PlayerControllerThirdPersonPTW.Init :112, the "Sight" zoom) and its WeaponIK's targets and hand pivots (WeaponIK.Start
		// 001 UnrealTPS:58-75; ShoulderHandler :97). One weapon, the same in both (key 1 = InputPTW.TipoArmaPTW.Pintura, the only
		// one paintball allows, PlayerControllerThirdPersonPTW:275)
		var armas = EngineHost.Prefab("WeaponconIKPTW",
			"WeaponconIKPTW/Pistola=!UnrealTPS.WeaponIdentifier+UnrealTPS.WeaponAttackSystem+UnrealTPS.WeaponReloadSystem+UnrealTPS.WeaponIK+UnrealTPS.WeaponZoom#Weapon",
			"WeaponconIKPTW/Pistola=!UnrealTPS.WeaponIdentifier/_IKTargets=Transform/leftHandPivot=Transform",
			"WeaponconIKPTW/Pistola=!UnrealTPS.WeaponIdentifier/_IKTargets=Transform/rightHandPivot=Transform");
		EngineHost.SetField("MetaversoController.WeaponsPrefabs", armas);
		EngineHost.SetField("MetaversoController.WeaponsPrefabsPaintBall", armas);
		// the pistol is also the third person's weapon: ExplosionesSystemController.ArmasThirdPerson (001:67) the entries with a
		// WeaponID -> PlayersControllersCam.Awake (001:85) PlayerTPS.ArmasPerson; PlayerControllerThirdPersonPTW.Update (001:282)
		// ArmasPerson[(int)InputPTW.TipoArma].WeaponID.Weapon (key 1 = index 0), Init (001:108) adds it to the inventory: the
		// weapons prefab's pistol (its Weapon asset)
		// its bullet (TipoArmaPTW.BalaPrefab): the kit's weapon (WeaponAttackSystem stand-in) fires it; BalaPTWController
		// (001:56 FixedUpdate, :67-125 OnCollisionEnter) uses its Rigidbody, Collider and PhysicsBullet, TipoExplosion 0
		// (DisparosControllerThirdPerson:42 -> ExplosionesSystemController.CrearExplosion(bala.TipoExplosion ...); DañoArma 001:288)
		EngineHost.SetField("ExplosionesSystemController.TiposdeArmas", new object[] { new { Nombre = "Pistola", WeaponID = armas,
			BalaPrefab = EngineHost.Prefab("BalaPTWController+Rigidbody+SphereCollider+UnrealTPS.PhysicsBullet") } });
		// the pistol's Weapon asset: CharacterInventory.ActivateWeapon (001 UnrealTPS:207) matches its Id, :217 StringExtensions
		// .ToINT(id) (numeric); AddWeapon (:61) puts it in the inventory group named its Group
		EngineHost.SetField("WeaponIdentifier.weapon", typeof(UnrealTPS.Weapon));
		EngineHost.SetField("WeaponIdentifier.weapon.name", "Pistola");
		EngineHost.SetField("WeaponIdentifier.weapon.Id", "0");
		EngineHost.SetField("WeaponIdentifier.weapon.Group", "Pistolas");
		EngineHost.SetField("Weapon.Drop", null);
		// the weapon's IK (its targets and pivots, placed above; WeaponIK.Start 001 UnrealTPS:58-75); the zoom's pivots None:
		// WeaponZoom.Start (:110-118) takes the weapon's IK targets and zooms at FOV 30 on the character
		EngineHost.SetField("WeaponIK._IKTargets", typeof(Transform));
		EngineHost.SetField("WeaponIK.leftHandPivot", typeof(Transform));
		EngineHost.SetField("WeaponIK.rightHandPivot", typeof(Transform));
		EngineHost.SetField("WeaponZoom.weaponIKPivots", null);
		// CintaMain .StartYColocarObjetos:57-70 VerticePrefabReales.GetComponent<List1_GameObjects_PollingPTWArray>() (InitPrecarga, then
		// .Item.GetComponent<VerticeGizmoPTW>()): the pool of the real vertices' gizmos, its item the inactive gizmo below it
		EngineHost.SetField("CintaMain_MeshEditor.VerticePrefabReales", typeof(List1_GameObjects_PollingPTWArray));
		EngineHost.SetField("List1_GameObjects_PollingPTWArray.Item", typeof(VerticeGizmoPTW));
		// the handle's collider is its own (the path above), as small as its cube: a hit within 0.2 of the vertex is its own
		// collider's (VerticeGizmoPTW.VisiblePorLaCamara 005:302 DistanceCloseFast(position, hit.point, 0.2f))
		EngineHost.SetField("VerticeGizmoPTW.Collider", typeof(VerticeGizmoPTW));
		EngineHost.SetField("VerticeGizmoPTW.Collider.size", new Vector3(0.2f, 0.2f, 0.2f));
		// MetaversoController (001:64) Instantiate(PanelCentroNotificacionesPrefab): a prefab; its Awake (008:30)
		// GetComponentInChildren<Image>()
		EngineHost.AddPrefab("MetaversoController.PanelCentroNotificacionesPrefab", "PanelCentroNotificaciones", "PanelCentroNotificaciones/Image");
		// CinemaChineCorePTW.DameNoise (005:148, CinemachinePTW.efectoNoise 005:470: every camera key applied, CloseEscena included)
		// NoiseSettings[index], -1 = 0; CamaraMagicaPropiedadesController.LoadNoiseSetting lists them: the shake profiles, blank assets
		EngineHost.SetField("CinemaChineCorePTW.NoiseSettings", 6);
		// None in the block templates: BloqueControllerPadre is the block a block is dropped into (null at the script's top level,
		// BloqueLUA_Controller:239, :362); a template wired to itself makes every new block its own parent (UpdateSize, IF 005:100,
		// recurses for ever)
		EngineHost.SetField("BloqueLUA_Controller.BloqueControllerPadre", null);
		// None in the scene: the environment controller's object and label are its asset's (ControllerAssets fields set by the code)
		foreach (var f in new[] { "DrawPoligonPTW_Controller", "CanvasGizmos2DController", "Pivot", "Objeto" })
			EngineHost.SetField("EnviromentAssetController." + f, null);
		// the sound element template (CintaMain .InicioArrastreYElementos:676 CrearSoundElement1 Instantiate(AudioElement), under the new object's root):
		// its sound and its controller asset (InventarioController:132 DameController<AudioSource_ControllerAsset>() on a new sound
		// element; AudioSource_ControllerAsset.AudioSource; its label on cloning, PostClonado 005:58 Gizmos2DType.Sonido); the
		// controller's pivot and label are its asset's (None, as the environment controller's above); its object is the sound's
		// own (LateUpdate 005:141 draws the range spheres at Objeto.transform.position; Init(objeto) :156-160, no caller, puts
		// the AudioSource on it)
		EngineHost.AddPrefab("CintaMain_MeshEditor.AudioElement", "AudioSource_ControllerAsset+AudioSource");
		// the water manager's prefabs (Inicializar 001:230-231, cloned under its Content): the foam waves, whose "FoamParticles"
		// child CargardaslasFoamParticles (001:343-350) finds (GetComponentInParent<KW_ShorelineWaves>); the HQ water: a
		// WaterSystemKiptoFX_PTW (DameCuboAgua 001:434) over its KWS WaterSystem (its Awake 001:150) and the
		// "TemporaryWaterResources" child with the camera reflection (CargarTemporaryWaterResources 001:268-278) (the HQ water's
		// AguaHQ_ControllerAsset is not the prefab's: DrawPoligonPTW_Controller.CrearAguaHQ (005 .CamposYAgua:114) puts it on the object it names
		// "AguaHQ_ControllerAsset", above the water, whose Init 005:96 finds it below)
		// (its 8 LODs "FoamParticles_Lod0..7": FoamParticlesControllerPTW.Awake 001:27-57, UpdateLOD 001:136 each one, from the
		// manager's Update 001:303)
		string foam = "KWS.KW_ShorelineWaves/FoamParticles=Transform/FoamParticles_Lod";
		EngineHost.AddPrefab("WaterSystemKriptoManager.WaterKriptoFoamPrefab", "KWS.KW_ShorelineWaves", "KWS.KW_ShorelineWaves/FoamParticles=Transform",
			foam + "0=Transform", foam + "1=Transform", foam + "2=Transform", foam + "3=Transform", foam + "4=Transform", foam + "5=Transform",
			foam + "6=Transform", foam + "7=Transform");
		EngineHost.AddPrefab("WaterSystemKriptoManager.WaterKriptoPrefab", "WaterSystemKiptoFX_PTW", "WaterSystemKiptoFX_PTW/KWS.WaterSystem",
			"WaterSystemKiptoFX_PTW/TemporaryWaterResources=Transform/KWS.KWS_CameraReflection");
		foreach (var f in new[] { "DrawPoligonPTW_Controller", "CanvasGizmos2DController", "Pivot" })
			EngineHost.SetField("AudioSource_ControllerAsset." + f, null);
		EngineHost.SetField("AudioSource_ControllerAsset.Objeto", typeof(AudioSource_ControllerAsset));
		// LUAVisualScript_Controller.PonerIconoIntellySense (005:120-135) IconosintellySense[0..6] (number, string, boolean, unknown,
		// error, warning, table; DameIconoWarning :165 for every assignment block rendered): seven blank sprites
		EngineHost.SetField("LUAVisualScript_Controller.IconosintellySense", 7);
		// PestanaTiendaController.Pestana_Click (005:58, AssetStoreController.Show) IconoPestana.sprite = Iconos[(int)Pestana].sprite:
		// one tab icon per PestanasTiendaType member
		EngineHost.SetField("PestanaTiendaController.Iconos", Miembros<PestanaTiendaController.PestanasTiendaType>());
		// CrearUsuarioController.UpdateCaptions (008:54) Iconos[0] / Iconos[1]: the name/email free and taken icons
		EngineHost.SetField("CrearUsuarioController.Iconos", 2);
		// Controller_Login_UI.Update (after a login) Cargando.GetComponent<cargando_UI>().inicializar: the loading screen
		EngineHost.SetField("Controller_Login_UI.Cargando", typeof(cargando_UI));
		// the store's "connecting" overlay (the one RecientesController.ConectandoServidor has): ValorarController (005:96-133, the
		// rating panel) and SeleccionarTipoMonedaController (005:77-114, the cart) ConectandoServidor.GetComponent<
		// ConectandoServidorController>().Texto / .Boton
		EngineHost.SetField("ValorarController.ConectandoServidor", typeof(ConectandoServidorController));
		EngineHost.SetField("SeleccionarTipoMonedaController.ConectandoServidor", typeof(ConectandoServidorController));
		// the store's tile template placed above (a scene object the store refers to)
		EngineHost.SetField("AssetStoreController.Item", typeof(CasillaAssetController));
		// the five star images placed below the rating (paths above): ValoracionController.PonerValoracion (005:30-41)
		EngineHost.SetField("ValoracionController.Estrellas", new[] { typeof(UnityEngine.UI.Image), typeof(UnityEngine.UI.Image),
			typeof(UnityEngine.UI.Image), typeof(UnityEngine.UI.Image), typeof(UnityEngine.UI.Image) });
		// the five star bars placed below each rating summary (paths above): PanelResumenController.FromTile (005 ReviewsScrollViewController:108-112) Estrellas[0..4]
		EngineHost.SetField("PanelResumenController.Estrellas", new[] { typeof(EstrellaBarraItemController), typeof(EstrellaBarraItemController),
			typeof(EstrellaBarraItemController), typeof(EstrellaBarraItemController), typeof(EstrellaBarraItemController) });
		// the download folder panel the purchase banner stretches: PanelInstruccionesCarpetaDescargasController.Show (005:35-41,
		// CarritodelaCompraController.Comprar_Click :241) PanelCarptetaDescargas.anchoredPosition / sizeDelta, Hide (005:81)
		// PanelCarptetaDescargas.GetComponentInChildren<PanelCarpetasDescargasController>(true).Hide(): the folder panel's rect
		EngineHost.SetField("PanelInstruccionesCarpetaDescargasController.PanelCarptetaDescargas", typeof(PanelCarpetasDescargasController));
		// MetaversoController.AwakeINT (001:690, at login): Instantiate(NetworkManagerPrefab).GetComponent<NetworkControllerPTW>(),
		// GetComponentInChildren<SIXPPEditorController>(true), GetComponent<LobbyManagerPTW>() (RequireComponent brings
		// NetworkControllerPTW)
		// and the host's connection rows: ActiveConnectionsController.Init (008:80) DameObjetoLibre<ActiveConnectionItemController>
		// of its ActiveConnectionItem template, in the server part of the lobby's connection options, both hidden until the
		// options button shows them (LobbyOptionsConnectionController.Init 008:23 PanelOpcionesServidor.SetActive, then
		// ActiveConections.Init): shown, ActiveConnectionsController.LateUpdateServer (008:51) would Init(Servidor) with none yet
		// and throw in the host's every NetworkControllerPTW.LateUpdate (008:515), before the server's and client's LateUpdatePTW;
		// the lobby's "my voice" panel, hidden until its button shows it (no script refers to it): PanelSoundAvatarController.AwakeINT
		// (008:24) GetComponentInChildren<AudioListener>(true), its own listener while the panel is open
		EngineHost.AddPrefab("ObjetosObligatoriosAvatarsSIX.NetworkManagerPrefab", "LobbyManagerPTW", "LobbyManagerPTW/SIXPPEditorController",
			"LobbyManagerPTW/!LobbyOptionsConnectionController/PanelOpcionesServidor=!UnityEngine.UI.Image/ActiveConnectionsController/ActiveConnectionItem=ActiveConnectionItemController",
			"LobbyManagerPTW/!PanelSoundAvatarController/AudioListener");
		// the avatar prefab, what the code reads from it: MetaversoController.NetworkController_CrearMiAvatar (001:1111) and
		// _CrearAvatarOrdenadoPorServidor (001:960) Instantiate it, AddComponentSiNoExiste<AvatarReadyPlayerMeController>, and Ready
		// Player Me's avatar is put below it (AvatarReadyPlayerMeController:90). A bare root: the flight part (FlyCharacterPTW)
		// goes on the loaded avatar (AvatarBaseController.Init 001:319, with its Animator/Rigidbody/CapsuleCollider, FlyCharacterPTW
		// .Awake 001:97-99; the remote copy's motor takes it there, TPCMotorPTWSync.FromTCPMotor 001:64);
		// the name plate: Preinit (001:207-208) GetComponentInChildren<CanvasAvatarItemController>(true).Nombre, Init (001:323)
		// CanvasAvatar.Init (its chat bubble PanelChatAvatarPTW.Hide, CanvasAvatarItemController:47), TMP_MiAvatarCargado (001:1258)
		// its SliderVida; the avatar's ears: Preinit (001:211) GetComponentInChildren<AudioListener>(true) (RegistrarAvatar 001:1144
		// ActivarAudioListener); the weapon holder (SetTranformWeapons 001:545-552 GetComponentInChildren<WeaponconIKPTW>()) is the
		// root of the weapons' clone on the avatar's hand (MetaversoController.WeaponsPrefabs below)
		EngineHost.AddPrefab("ObjetosObligatoriosAvatarsSIX.AvatarItemPrefab", "Transform", "Transform/CanvasAvatarItemController",
			"Transform/CanvasAvatarItemController/PanelChatAvatarPTW", "Transform/AudioListener");
		EngineHost.SetField("ObjetosObligatoriosAvatarsSIX.Head_IK_Target", typeof(Transform));
		// the avatars' animator controller (AvatarBaseController.Init 001:276 Animator.runtimeAnimatorController), a blank asset
		EngineHost.SetField("ObjetosObligatoriosAvatarsSIX.UnrealTPRuntimeAnimatorController", typeof(RuntimeAnimatorController));
		// the voice mixers: PanelMicroController.SetAudioMixer (008:94-95, its Start; AudioMicroController.Audiomixer_Change)
		// NetworkControllerPTW.AudioMixers[index].FindMatchingGroups("")[0], the group the microphone's effects go to; one, blank
		EngineHost.SetField("NetworkControllerPTW.AudioMixers", 1);
		// GestionarMensajesMetaverso.Init (001 GameAssembly:15, at login from MetaversoController.AwakeINT)
		// PlayerControllerThirdPerson.MandarMensaje += ...: the editor's third-person player controller
		EngineHost.SetField("GestionarMensajesMetaverso.PlayerControllerThirdPerson", typeof(PlayerControllerThirdPersonPTW));
		// None in the scene: CharacterInventory.ArmaSelecionadaIK is the weapon picked up in play (001 CharacterInventory:211);
		// a made WeaponIK would run its Update (001 WeaponIK:117) with no character
		EngineHost.SetField("CharacterInventory.ArmaSelecionadaIK", null);
		// None in the scene: MainCameraXR.PlayerTransformsUtiles is the user's avatar's (CintaMain .ModoSeleccionYPlay:815); its Update
		// (001:218) reads it whenever set
		EngineHost.SetField("MainCameraXR.PlayerTransformsUtiles", null);
		// the VR rig's prefab: MainCameraXR.EnterVR (001:78) Instantiate(VRHurricanePTWPrefab).GetComponentInChildren<VRHurricanePTW>()
		EngineHost.AddPrefab("MainCameraXR.VRHurricanePTWPrefab", "VRHurricanePTW");
		// TweenTypeSelector_Controller.Start (001:101) Item.GetComponent<ItemTweenType_Controller>(): the grid's item template
		EngineHost.SetField("TweenTypeSelector_Controller.Item", typeof(ItemTweenType_Controller));
		// the easing item's button (path above; ItemTweenType_Controller.Resaltar 001:70, also from Init 001:170); a chosen item
		// tells the picker (SeleccionarItem 001:61 AvisarA.SendMessage(Mensaje, texto) -> TweenTypeSelector_Controller.Seleccionado)
		EngineHost.SetField("ItemTweenType_Controller.Boton", typeof(UnityEngine.UI.Image));
		EngineHost.SetField("ItemTweenType_Controller.AvisarA", typeof(TweenTypeSelector_Controller));
		EngineHost.SetField("ItemTweenType_Controller.Mensaje", "Seleccionado");
		// PanelResolucionController (001:21-62) Resoluciones[ResolucionDrop.value]: the presets and the dropdown listing them, same order
		EngineHost.SetField("PanelResolucionController.Resoluciones", new[] { new Vector2(1280, 720), new Vector2(1366, 768), new Vector2(1600, 900), new Vector2(1920, 1080), new Vector2(2560, 1440), new Vector2(3840, 2160) });
		EngineHost.SetField("PanelResolucionController.ResolucionDrop", new[] { "1280 x 720", "1366 x 768", "1600 x 900", "1920 x 1080", "2560 x 1440", "3840 x 2160" });
		// the shared tooltip panel (path above): CintaMain .MainYEventos:301 HelperCache.ToolTipBlack = ToolTipBlack
		EngineHost.SetField("CintaMain_MeshEditor.ToolTipBlack", typeof(UnityEngine.UI.Image));
		// the 2D editor's tooltip panel (path above; SIX2D_EditorController.OnEnable 005:66 HelperCache.ToolTipBlack = ToolTipBack)
		EngineHost.SetField("SIX2D_EditorController.ToolTipBack", typeof(UnityEngine.UI.Image));
		// ToolTipBlack.ToolTip: none of its own in the scene; it takes the shared one (Awake 001:65, Show :168)
		EngineHost.SetField("ToolTipBlack.ToolTip", null);
		// the path bar's two timelines (paths above); SliderMultikeyController.Hijo is set at run time (PathBarController.Awake
		// 005:346): wired to itself, SetFranjasControlColor (001:295-307) recurses for ever
		EngineHost.SetField("PathBarController.KeysController", typeof(SliderMultikeyController));
		EngineHost.SetField("PathBarController.SubkeysController", typeof(SliderMultikeyController));
		EngineHost.SetField("SliderMultikeyController.Hijo", null);
		// the path marker's own transform (KeyFrameNaranjaController:16, the one its Position, LocalPosition and screen-size code
		// moves): PathObjectController (005:312-314) goes under KeysNaranjasActivas[0].Transform.parent, the markers' parent
		EngineHost.SetField("KeyFrameNaranjaController.Transform", typeof(KeyFrameNaranjaController));
		// SliderMultikeyController.Init (001:104) Icons[data.icon]: interpolated / not interpolated key icons (SliderDataPath.icon
		// 005:96-101), blank
		EngineHost.SetField("SliderMultikeyController.Icons", 2);
		// None in the scene (set at run time): PanelOpcionesRoadController.Curva (005:139 Init), LUAVisualScript_Controller.
		// BasixObject (005:1049), MetaversoController.MiAvatarSyncController / AvatarActual (the user's avatar, 001:1106),
		// ScrollViewAssetTextController.Asset (001:60), PanelBezierController.Curva (005:40), the script form's object
		// (BasixScriptPTW_Controller.ObjetoSeleccionado 005:69, VariablesBasixObjectForm_Controller.BasixObject 005:19); made ones
		// run their Update/Start with nothing to work on (BezierCurveController.UpdateSize 001:373, BasixObject.Start 005:218 →
		// InstanciarClase :423, an asset with no AssetDB ...)
		EngineHost.SetField("PanelOpcionesRoadController.Curva", null);
		EngineHost.SetField("LUAVisualScript_Controller.BasixObject", null);
		EngineHost.SetField("BasixScriptPTW_Controller.ObjetoSeleccionado", null);
		// the script form's "show class objects" toggle calls its handler (BasixScriptPTW_Controller :33-36, :46-48)
		EngineHost.SetField("BasixScriptPTW_Controller.ShowClassObjects", typeof(UnityEngine.UI.Toggle));
		EngineHost.SetField("BasixScriptPTW_Controller.ShowClassObjects.onValueChanged", EngineHost.Listener(typeof(BasixScriptPTW_Controller), "ShowClassObjects_click"));
		EngineHost.SetField("VariablesBasixObjectForm_Controller.BasixObject", null);
		EngineHost.SetField("MetaversoController.MiAvatarSyncController", null);
		EngineHost.SetField("ScrollViewAssetTextController.Asset", null);
		EngineHost.SetField("PanelBezierController.Curva", null);
		EngineHost.SetField("MetaversoController.AvatarActual", null);
		// None in the scene, set at run time: the player gizmo (CrearGizmoPlayer at CloseEscena .VistasYEscena:526 / avatar load .VistasYEscena:412;
		// CloseEscena .VistasYEscena:463 reads it when set), the active light, the object being placed, the active folder, the align-by-vertex
		// objects
		foreach (var f in new[] { "GizmoPlayer", "LuzActiva", "AssetAColocar", "Carpeta_DrawPoligonPTW_Activo", "AlingObjectA", "AlingObjectB", "AlingObjectC" })
			EngineHost.SetField("CintaMain_MeshEditor." + f, null);
		// the angles holder's anchor is the editor's sphere A, its parent (the path above), not a child of its own
		EngineHost.SetField("PortaAngulosController.AlingObjectASphera", typeof(AlingObjectSpheraController));
		// the sea (see the path above): AguaVolumetricaPTW.Start (001:72) if (esMar) EnviromentPTW.Mar = this
		EngineHost.SetField("AguaVolumetricaPTW.esMar", true);
		EngineHost.SetField("AguaMeshCollider.PlanoTransformada", typeof(AguaMeshCollider));
		// the lakes' templates (EnviromentPTW.CrearAgua/CrearAguaRedonda 001:417-444 BoxWater/AguaRedondaItem.Duplicar: Instantiate,
		// AddLaguna): a water body as the sea is made, not the sea (esMar false: its Start 001:72 would take the sea's place)
		foreach (var f in new[] { "AguasPTW.BoxWater", "AguasPTW.AguaRedondaItem" })
			EngineHost.SetField(f, EngineHost.Prefab("AguaVolumetricaPTW+MeshRenderer", "AguaVolumetricaPTW/AguaMeshCollider+MeshFilter+MeshCollider").With("esMar", false)
				// the round one is round (AguaVolumetricaPTW.EsAguaRedonda, saved by ToXML 001:161; a reload picks the template by it,
				// EnviromentPTW.CrearAguaFromXML 001:749; only a loaded lake's XML sets it, AguaVolumetricaPTW:173)
				.With("EsAguaRedonda", f == "AguasPTW.AguaRedondaItem"));
		// None in the scene: the third-person player's character is the avatar's (PlayerControllerThirdPersonPTW 001:237-239)
		EngineHost.SetField("PlayerControllerThirdPersonPTW.TPCharacter", null);
		EngineHost.SetField("PlayerControllerPTW.PlayerTransformsUtiles", null);
		// the morph panel's tabs (ActivarOpcion 001:222-226, Start :400 shows tab 0): the morph rows' list, the wardrobe, the eyes, the
		// skin, each placed below the panel in the morph form's prefab (the registry entry below)
		EngineHost.SetField("PanelMorph3d_Controller.PanelesOpciones", new Type[] { typeof(UnityEngine.UI.VerticalLayoutGroup), typeof(PanelVesturaio_Controller),
			typeof(Ojos_Controller), typeof(PanelSkinController) });
		// the left and right eyes, each its own placed object (a program script's field would otherwise get the first one below)
		EngineHost.SetField("Ojos_Controller.Izquierdo", typeof(Ojo_controller));
		EngineHost.SetField("Ojos_Controller.Derecho", typeof(Ojo_controller));
		// a morph row's slider goes over MORPH3D's morph values, 0 to 100 (MorphPTWITEM_Controller.Slider_ValueChanged 001:50
		// morphPTW.value = valor; Morph3DPTW.InitParpadeo 001:700 tweens a morph 0..100)
		EngineHost.SetField("MorphPTWITEM_Controller.Slider", typeof(UnityEngine.UI.Slider));
		EngineHost.SetField("MorphPTWITEM_Controller.Slider.maxValue", 100f);
		// None in the morph form's prefab: the selected character's, set by the panel's Init (PanelMorph3d_Controller.Init 001:51,
		// PanelSkinController.Init :25, Ojos_Controller.Init :57, SubGrupoMorphPTWItem_Controller.Init :44 for each row)
		foreach (var f in new[] { "PanelMorph3d_Controller.Morph3DPTW", "PanelSkinController.Morph3DPTW", "Ojos_Controller.Morph3DPTW", "MorphPTWITEM_Controller.Morph3DPTW" })
			EngineHost.SetField(f, null);
		// the property-form registry: FormularioPropiedadesController.TipoPropiedadesController_Seleccionada (005:82-110) finds the
		// chosen kind's entry, clones its form prefab (InstanciarFormularioPrefab) and Inits it; OnEnablePTW (005:204) offers a kind
		// for a multiple selection when its entry is MultiSeleccionable. One entry per form of the code, the kind each form's code
		// reads (DameSubKeyActiva(TipoPropiedadObjeto.X) / its Init); the camera form is the scene's one (CinemaChineCorePTW.
		// camaraMagicaPropiedadesController, CinemachinePTW.FormularioPropieades refer to it)
		EngineHost.SetField("FormularioPropiedadesController.PropiedadesAssets", new object[] {
			Propiedad(TipoPropiedadObjeto.LocalPosition, "Position", FormaVector("PositionController", "Position"), true),
			Propiedad(TipoPropiedadObjeto.LocalRotation, "Rotation", FormaVector("RotationController", "Rotation"), true),
			Propiedad(TipoPropiedadObjeto.LocalScale, "Scale", FormaVector("ScaleController", "Scale"), true),
			Propiedad(TipoPropiedadObjeto.FocalsCamera, "Focus", "FocalsCamera"),
			Propiedad(TipoPropiedadObjeto.FXyLuces, "FX and lights", "FiltrosyLucesPropiedadesController"),
			// the morph character's form (CargarPanelMorph 005:95 PanelMorph3d_Controller.Init) and its panel's parts: the morph rows'
			// list (Init 001:59 Content) with the group block and morph row templates, inactive (Init 001:75-79 Instantiate
			// SubGrupoMorphPTWItem, passing MorphPTWITEM), the wardrobe, eyes and skin tabs (ActivarOpcion 001:222-226 PanelesOpciones: 0 morphs,
			// 1 clothes, 2 eyes, 3 skin, as ToPasteSubkeyEvent 005:62-74 numbers them), the two eyes each with its pupil (Ojos_Controller
			// :57-58 Izquierdo/Derecho.Init, Ojo_controller.Valor :16-18 Pupila)
			Propiedad(TipoPropiedadObjeto.BipedoMorphBRANELOR, "Morph", EngineHost.Prefab("!PanelMorph3DPTW_PropiedadesFormularioObjeto3D_Controller",
				"PanelMorph3DPTW_PropiedadesFormularioObjeto3D_Controller/PanelMorph3d_Controller/Content=UnityEngine.UI.VerticalLayoutGroup",
				"PanelMorph3DPTW_PropiedadesFormularioObjeto3D_Controller/PanelMorph3d_Controller/PanelVestuario=PanelVesturaio_Controller",
				"PanelMorph3DPTW_PropiedadesFormularioObjeto3D_Controller/PanelMorph3d_Controller/Ojos_Controller/Izquierdo=Ojo_controller",
				"PanelMorph3DPTW_PropiedadesFormularioObjeto3D_Controller/PanelMorph3d_Controller/Ojos_Controller/Derecho=Ojo_controller",
				"PanelMorph3DPTW_PropiedadesFormularioObjeto3D_Controller/PanelMorph3d_Controller/PanelSkinController",
				"PanelMorph3DPTW_PropiedadesFormularioObjeto3D_Controller/PanelMorph3d_Controller/SubGrupoMorphPTWItem=!SubGrupoMorphPTWItem_Controller",
				"PanelMorph3DPTW_PropiedadesFormularioObjeto3D_Controller/PanelMorph3d_Controller/MorphPTWITEM=!MorphPTWITEM_Controller/Slider=UnityEngine.UI.Slider")),
			Propiedad(TipoPropiedadObjeto.PackSonidosPTW, "Sound pack", "PackSonidosPTW_PropiedadesFormularioObjeto3D_Controller"),
			// the positional-sound form with its sound picker (SelectClipAudio_Click 005:58 SoundPicker.Show) and the picker's row
			// templates, inactive below it: LayerController_SelectSound.Reload (005:167, 176) hCellViewPrefab/vCellViewPrefab.
			// gameObject.Alto(), GetCellView (:338, :345) scroller.GetCellView(prefab) (the header row, a clip row; their Layers:
			// the picker)
			Propiedad(TipoPropiedadObjeto.SonidoPosicionalPTW, "Positional sound", EngineHost.Prefab("!SonidoPosicionalPTW_PropiedadesFormularioObjeto3d_Controller",
				"SonidoPosicionalPTW_PropiedadesFormularioObjeto3d_Controller/SoundPicker=LayerController_SelectSound/hCellViewPrefab=!SeparadorDataPTWCellView_SelectSound",
				"SonidoPosicionalPTW_PropiedadesFormularioObjeto3d_Controller/SoundPicker=LayerController_SelectSound/vCellViewPrefab=!LayerDataPTWCellView_SelectSound")),
			Propiedad(TipoPropiedadObjeto.BasixScript, "Script", EngineHost.Prefab("!BasixScriptPTW_Controller", "BasixScriptPTW_Controller/ShowClassObjects=UnityEngine.UI.Toggle")),
			Propiedad(TipoPropiedadObjeto.CineMachine, "Camera", typeof(CamaraMagicaPropiedadesController)),
			Propiedad(TipoPropiedadObjeto.SincronizarLabiosMorph3DPTW, "Lip sync", "PropiedadSincronizacionLabios_PropiedadesFormularioObjeto3D_Controller"),
			// the 3D-animation form with its clip grid (Init 005:28 GetComponentInChildren<AnimationMIMENIXGrid_Controller>) and the
			// grid's row templates under its Items (hidden by its Start, 001:25): a group row (Instantiate(Anim3D_GrupoAnimacionITEM)
			// 001:79), its item row (Anim3D_GrupoAnimacion_Controller:77 Instantiate(Anim3dItem); UpdateColor :60 GetComponent<Image>)
			// and the item's clip row (Anim3d_Item_Controller:104 Instantiate(AnimClipItem).GetComponent<AnimClip_Controller>())
			Propiedad(TipoPropiedadObjeto.Asset3DAnimationPTW, "3D animation", EngineHost.Prefab("!Asset3DAnimationPTW_PropiedadesFormularioObjeto3D_Controller",
				"Asset3DAnimationPTW_PropiedadesFormularioObjeto3D_Controller/Grid=AnimationMIMENIXGrid_Controller/Items=RectTransform/Grupo=Anim3D_GrupoAnimacion_Controller"
					+ "/Item=Anim3d_Item_Controller+Image/AnimClipItem=AnimClip_Controller")),
			Propiedad(TipoPropiedadObjeto.Water, "Water", "AguaPTWController"),
			Propiedad(TipoPropiedadObjeto.pb_Oject, "Object", "Pb_ObjectPropiedadesController"),
			Propiedad(TipoPropiedadObjeto.CotaLaser, "Laser measure", "CotaLaserController"),
			Propiedad(TipoPropiedadObjeto.Luz, "Light", "LucesPTWFormularioController"),
			Propiedad(TipoPropiedadObjeto.EnviromentLight, "Environment", "EnviromentFormularioController"),
			Propiedad(TipoPropiedadObjeto.CDateyGPS, "Date and GPS", "DateyGPSPropiedadesController"),
			Propiedad(TipoPropiedadObjeto.Cielo, "Sky", "SkyPropiedadesController"),
			Propiedad(TipoPropiedadObjeto.Horizonte, "Horizon", "HorizonteropiedadesController"),
			Propiedad(TipoPropiedadObjeto.Hora, "Time", "CHoraPropiedadesController"),
			Propiedad(TipoPropiedadObjeto.Tormentas, "Storms", "TormentasPropiedadesController"),
			Propiedad(TipoPropiedadObjeto.SceneIlumination, "Scene lighting", "TerraionPropiedadesController"),
			Propiedad(TipoPropiedadObjeto.Disolvers, "Dissolvers", "PropiedadesDisolverController"),
			Propiedad(TipoPropiedadObjeto.DisolverUnico, "Dissolver", "PropiedadesDisolverUnicoController"),
			Propiedad(TipoPropiedadObjeto.DisolverFX, "Dissolver FX", "PropiedadesDisolverFXController"),
			Propiedad(TipoPropiedadObjeto.Player, "Player", "PlayerPropiedadesController"),
			Propiedad(TipoPropiedadObjeto.VideoPlayer, "Video", "VideoPlayerPropiedadesController"),
			Propiedad(TipoPropiedadObjeto.AnimacionesPTWController, "Animations", "AnimacionesPTWController_PropiedadesFormulario"),
			Propiedad(TipoPropiedadObjeto.MaterialAsset, "Material", "MaterialPropiedad_ControllerAsset_PropiedadesFormulario"),
			Propiedad(TipoPropiedadObjeto.AvatarReyesPropiedad, "Avatar", "AvatarReyesPropiedad_ControllerAsset_PropiedadesFormulario"),
			Propiedad(TipoPropiedadObjeto.AudioSource, "Audio source", "AudioSource_ControllerAsset_PropiedadesFormulario"),
			Propiedad(TipoPropiedadObjeto.AguaHQ, "Water HQ", "AguaHQ_ControllerAsset_PropiedadesFormulario"),
			Propiedad(TipoPropiedadObjeto.Texto2dWorldPropiedad, "2D text", "Texto2dWorldPropiedad_ControllerAsset_PropiedadesFormulario") });
		// the 2D labels of lights, sounds and folders: Gizmos2DController.DameGizmo (005:36-64, from ControllerAssets.
		// CrearCanvasGizmoController 005:132) clones the type's label prefab; Init (:24-36) takes the ColliderControllerPTW below it
		// (ControllerAssets:137 GetComponentInChildren<ColliderControllerPTW>(true)) and its MeshFilter/MeshRenderer
		// (each label prefab's own CanvasGizmos2DController.Tipo is its type: DameGizmo :38 reuses an asset's label of that type)
		object Etiqueta2D(Gizmos2DType tipo) => new { Tipo = tipo, Controller = EngineHost.Prefab("!CanvasGizmos2DController",
			"CanvasGizmos2DController/ColliderControllerPTW+MeshFilter+MeshRenderer+BoxCollider").With("Tipo", tipo) };
		EngineHost.SetField("Gizmos2DController.TipoGizmos", new object[] { Etiqueta2D(Gizmos2DType.Luz), Etiqueta2D(Gizmos2DType.Carpeta),
			Etiqueta2D(Gizmos2DType.Sonido), Etiqueta2D(Gizmos2DType.ParticleSystem), Etiqueta2D(Gizmos2DType.DisolverUnico), Etiqueta2D(Gizmos2DType.Player) });
		// the Lua block editor's statement-row templates (placed above): LUAPTW_Interprete.DameSentenciaController (005:1157) finds
		// the one whose SentenciaDataBase.TipoSentencia is asked; each holds its own kind of data (the data's constructor sets the kind)
		EngineHost.SetField("LUAVisualScript_Controller.SentenciasControllerITEMS", new[] { typeof(Sentencia_Escrita_Controller),
			typeof(Sentencia_PlaySound_Controller), typeof(Sentencia_Break_Controller), typeof(Sentencia_Return_Controller) });
		EngineHost.SetField("Sentencia_Escrita_Controller.SentenciaDataBase", new Sentencia_Escrita_Data());
		EngineHost.SetField("Sentencia_PlaySound_Controller.SentenciaDataBase", new Sentencia_PlaySound_Data());
		EngineHost.SetField("Sentencia_Break_Controller.SentenciaDataBase", new Sentencia_Break_Data());
		EngineHost.SetField("Sentencia_Return_Controller.SentenciaDataBase", new Sentencia_Return_Data());
		// the script's first line, which LUAVisualScript_Controller.CrearLineaCero (005:723) clones at the top of every script: a
		// plain block of the first line's kind (BloqueLUA_Controller.Hide 005:530, EsBloqueFinal :283), not the scene's IF
		// template the field's type would find (its empty condition is an error in CheckSintax, and CrearXML :1157 saves nothing)
		EngineHost.SetField("LUAVisualScript_Controller.DropBoXRoot_PrimeraLineaITEM", EngineHost.Prefab("!BloqueLUA_Controller").With("Tipo", BloqueLuaTipo.PrimeraLinea));
		// None in the scene (set at run time): the 2D text being edited (OpcionesTexto2DController.Init, from SIX2D_EditorController
		// 005:124; the effects list and its items likewise), the avatar the emotions panel drives (PanelEmocionesAvatarController.Init
		// 003:13, from PreferenciasUsuarioController.Init 003:56). Made, an Asset2DText's Awake (001:434) finds no font and an
		// AvatarSyncPTWController's initializer (008:63) no network controller
		foreach (var f in new[] { "OpcionesTexto2DController.Asset2d", "ScrollViewTextEffectsController.Asset", "ItemTextEfectController.Asset", "PanelEmocionesAvatarController.Avatar" })
			EngineHost.SetField(f, null);
		// None in the label prefab: set by its Init (CanvasGizmos2DController 005:26-32)
		foreach (var f in new[] { "CanvasGizmos2DController.CC", "CanvasGizmos2DController.ObjetoTransform", "CanvasGizmos2DController.Transformada" })
			EngineHost.SetField(f, null);
		// None in the form prefabs, set from the selected object by each form's Init: ControllerAsset (AguaHQ 005:37, AudioSource
		// :65, AvatarReyes :64, MaterialPropiedad :32, Texto2dWorld :22, AnimacionesPTW :341-343), Pb_Object :44, Player :62, CHora :21,
		// VideoPlayer :105, AguaPTWController.Agua :34, FocalsCamera :116, BasixScript :30, the morph forms' Morph3DPTW (:29, :14);
		// MaterialEditorController.Init (005:85-86) takes the editor and file picker; from HelperCache.ReferenciasExternas in their
		// Awake: LucesPTWFormularioController :46, Pb_ObjectPropiedadesController :38, BasixScriptPTW_Controller :167. (Wired, each
		// would be a copy of the scene's object inside the prefab: its clone's Awake then takes over the editor's statics.)
		foreach (var f in new[] { "AguaHQ_ControllerAsset_PropiedadesFormulario.ControllerAsset", "AudioSource_ControllerAsset_PropiedadesFormulario.ControllerAsset",
			"AvatarReyesPropiedad_ControllerAsset_PropiedadesFormulario.ControllerAsset", "MaterialPropiedad_ControllerAsset_PropiedadesFormulario.ControllerAsset",
			"Texto2dWorldPropiedad_ControllerAsset_PropiedadesFormulario.ControllerAsset", "AnimacionesPTWController_PropiedadesFormulario.ControllerAsset",
			"AnimacionesPTWController_PropiedadesFormulario.Animaciones", "Pb_ObjectPropiedadesController.Controller", "PlayerPropiedadesController.Controller",
			"CHoraPropiedadesController.EnviromentAssetController", "VideoPlayerPropiedadesController.VideoPlayerAsset", "AguaPTWController.Agua",
			"FocalsCamera.PostProcessVolumePTW", "BasixScriptPTW_Controller.ObjetoSeleccionado", "PanelMorph3DPTW_PropiedadesFormularioObjeto3D_Controller.Morph3DPTW",
			"PropiedadSincronizacionLabios_PropiedadesFormularioObjeto3D_Controller.Morph3DPTW", "MaterialEditorController.CintaMain_MeshEditor",
			"MaterialEditorController.FilePicker_UI", "LucesPTWFormularioController.PanelIterpolarController", "Pb_ObjectPropiedadesController.UVsObjetoEntero",
			"BasixScriptPTW_Controller.Basix" })
			EngineHost.SetField(f, null);
		// the object form's type list, in TipoPbObject's order from Normal (Pb_ObjectPropiedadesController.ToForm 005:81 value =
		// (int)Controller.Tipo; ToPath :265 Tipo = (TipoPbObject)value)
		EngineHost.SetField("Pb_ObjectPropiedadesController.TipoPb_Object", new[] { "Normal", "Trigger", "Portal Object", "Portal to SIX", "World Edge" });
		// the scene's objects the form prefabs reach through HelperCache.ReferenciasExternas (FormularioPropiedadesController.Awake
		// 005:48): TiempoYClimaController (001:49-50), ScrollView_Sky (001:433-435), CamaraMagicaPropiedadesController (005:131-132),
		// Pb_ObjectPropiedadesController (005:38), TerraionPropiedadesController (005:23-25), LucesPTWFormularioController (005:46),
		// BasixScriptPTW_Controller (005:167, Basix.SetActive(true) shows the visual script editor :83); the toggle and the three
		// sliders are the FormularioPropiedadesController's children placed above
		EngineHost.SetField("FormularioPropiedadesReferenciasExternas.ColorAmbiente", typeof(ColorRangePicker));
		EngineHost.SetField("FormularioPropiedadesReferenciasExternas.PanelPadreExpandido", typeof(PadreContenedorController));
		EngineHost.SetField("FormularioPropiedadesReferenciasExternas.PanelInterPolarFlotProperty", typeof(PanelInterpolarFloatController));
		EngineHost.SetField("FormularioPropiedadesReferenciasExternas.MonitorPreviewPanel", typeof(MonitorPreviewPanelController));
		EngineHost.SetField("FormularioPropiedadesReferenciasExternas.UVsObjetoEntero", typeof(UVSObjetoEnteroController));
		EngineHost.SetField("FormularioPropiedadesReferenciasExternas.Basix", typeof(LUAVisualScript_Controller));
		EngineHost.SetField("FormularioPropiedadesReferenciasExternas.ShowMainScreen", typeof(UnityEngine.UI.Toggle));
		foreach (var f in new[] { "AmbientOcclusionVolexlandController", "AmbientSkyColorIntensity_InDoor_Voxelland", "AmbientSkyColorIntensity_OutDoor_Voxelland" })
			EngineHost.SetField("FormularioPropiedadesReferenciasExternas." + f, typeof(SliderPTW));
		// None in the scene/prefab: NetworkControllerPTW.MiAvatarSyncController (008:69) is set when the user's avatar is made;
		// a made one would run AvatarSyncPTWController's initializer HelperNetWork.Sincronizaciones (008:63) before any
		// network controller exists
		EngineHost.SetField("NetworkControllerPTW._MiAvatarSyncController", null);
	}
}

public static class Program
{
	// dotnet run --project Player -- [frames] [-serversix ...]: runs until Application.Quit, or for the frames given.
	public static int Main(string[] args)
	{
		int frames = -1;
		foreach (var a in args)
			if (int.TryParse(a, out int n)) frames = n;
		// The program's web server can't be had: unless PROGRAM_SERVER names one, the stand-in serves on loopback.
		ProgramServerStub.StubServer server = null;
		if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("PROGRAM_SERVER")))
		{
			server = ProgramServerStub.StubServer.Start(0);
			Environment.SetEnvironmentVariable("PROGRAM_SERVER", server.Url);
		}
		// Ctrl+C or a stop signal ends the program as Application.Quit does (after the frame being run)
		Console.CancelKeyPress += (s, e) => { e.Cancel = true; EngineHost.QuitRequested = true; };
		using var term = System.Runtime.InteropServices.PosixSignalRegistration.Create(System.Runtime.InteropServices.PosixSignal.SIGTERM,
			c => { c.Cancel = true; EngineHost.QuitRequested = true; });
		Scenes.Register();
		SceneManager.LoadScene(0);
		for (int i = 0; frames < 0 || i < frames; i++)
		{
			EngineHost.Step();
			if (EngineHost.QuitRequested) break;
		}
		server?.Stop();
		return EngineHost.ExitCode;
	}
}
