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
			// (CintaMain .3:371) HelperCache.MainCamera.GetComponent<GDOC>()
			// CintaMain .3:381 HelperCache.MainCameraAudioListener (MainCamera.GetComponentInChildren<AudioListener>) as a
			// new scene's camera has; CamaraUnderWaterPTW (EnviromentPTW_Controller.CamaraInicial) is the main camera's:
			// its FixedUpdate (001:219) reads Cam = GetComponentInChildren<Camera>
			"Camera+GDOC+AudioListener+CamaraUnderWaterPTW",
			// the virtual camera template, inactive in the scene (CinemaChineCorePTW:94 clones ItemVCam beside it; every other
			// CinemachinePTW field, e.g. MonitorPreviewPanelController.VCam, gets it instead of the main camera): its own
			// Camera (CinemachinePTW.Camara), CinemachinePTW.Awake (005:47-56) GetComponentInChildren of the Cinemachine
			// parts and Instantiate(KeyNaranjaItem) (KeyFrameNaranjaController.Awake:102 GetComponent<MeshRenderer>),
			"!CinemachinePTW/Camera",
			"!CinemachinePTW/CinemachineVirtualCamera+CinemachineComposer+CinemachineTransposer+CinemachineBasicMultiChannelPerlin",
			"!CinemachinePTW/KeyFrameNaranjaController+MeshRenderer",
			// the third-person player, inactive outside play mode (PlayerControllerThirdPersonPTW.OnExitPlayMode 001:145):
			// its Awake (001:129) GetComponentInChildren<TPCamera>(true)
			"!PlayerControllerThirdPersonPTW/TPCamera",
			// the flight panels, inactive until a plane/helicopter is driven (their Update reads PlaneMovement, given by Init)
			"!PanelAvionController",
			"!PanelHelicopteroController",
			// the Lua blocks' templates: BloqueLUA_*_Controller.OnDisable (when LUAVisualScript_Controller.Awake hides them)
			// Condicion.GetComponent<AutoCompletionBehaviour>()
			"BloqueLUA_IF_Controller/InputFieldModified+AutoCompletionBehaviour",
			"BloqueLUA_While_Controller/InputFieldModified+AutoCompletionBehaviour",
			"BloqueLUA_Repeat_Controller/InputFieldModified+AutoCompletionBehaviour",
			// PathActivoItemController.Awake (005:32) GetComponent<Slider>().handleRect
			"PathActivoItemController+Slider",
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
			// the Lua editor's word list pops up while typing (WordListBehaviour.OnEnable 005:264 reads its Container)
			"!WordListBehaviour",
			// CieloMassiveCloudsController.AwakeInt (001:25) GetComponent<MassiveCloudsCameraEffect>()
			"CieloMassiveCloudsController+Mewlist.MassiveClouds.MassiveCloudsCameraEffect",
			// the spline point template, inactive (BezierCurveController:751 and :852 clone it): SplinePointPTWController.Awake
			// (001:229) GetComponent<BezierPointDrag>(), its PixelItem template (PixelController.Awake 001:21
			// GetComponent<MeshRenderer>())
			"BezierEditorPTW/!SplinePointPTWController+BezierPointDrag/PixelController+MeshRenderer",
			// BezierEditorPTW.Awake (001:124) GetComponent<GameObjectDragAndDrop>().Camera
			"BezierEditorPTW+GameObjectDragAndDrop",
			// the video encoder/decoder templates, inactive (MPTW_Manager:32 and :40 clone and activate them; their OnEnable
			// registers them with MPTW_Manager.Instancia)
			"MPTW_Manager/!MPTW_Encode",
			"MPTW_Manager/!MPTW_Decode",
			// the real vertices' gizmo pool (CintaMain_MeshEditor.VerticePrefabReales below) and its item template, inactive
			"List1_GameObjects_PollingPTWArray/!VerticeGizmoPTW",
			// BezierEditorPTW.Awake (001:125-129) GameObjectDragAndDrop.Camera.GetComponent<MoveCamaraOrtografica>(): the spline
			// editor's own camera
			"BezierEditorPTW/Camera+MoveCamaraOrtografica",
			// Canvas2DController.Awake (001:401) Canvas2D = GetComponent<Canvas>() (SetEdit2D 001:646 uses it)
			"Canvas2DSIX+Canvas",
			"CintaMain_MeshEditor", "Controller_Login_UI", "MetaversoController",
			// the play-mode rigs CintaMain_MeshEditor.Players[TipoControllerPlayer] (below), inactive until played: the third
			// person (.3:384 GetComponentInChildren<CapsuleCollider>), the car (CrearGizmoPlayer -> DefaultCarProperties .3:471
			// GetComponentInChildren<VehicleController_PTW>() -- of an active object -- then its Awake: EVP.VehicleController,
			// Rigidbody; the controller itself disabled until driven), the plane and the helicopter (PlayerController:44-50
			// GetComponent<PlayerTransformsUtiles>())
			"CintaMain_MeshEditor/TerceraPersona=!UnrealTPS.TPCharacter+CapsuleCollider+Rigidbody+PlayerTransformsUtiles",
			"CintaMain_MeshEditor/Coche=~VehicleController_PTW+EVP.VehicleController+Rigidbody+PlayerTransformsUtiles",
			"CintaMain_MeshEditor/Avion=!PlayerTransformsUtiles+Rigidbody",
			"CintaMain_MeshEditor/Helicoptero=!PlayerTransformsUtiles+Rigidbody",
			// PanelTipoSelectorController.Show (005:531) transform.parent.gameObject.SetActive(true): the panel sits under the UI
			"Canvas/PanelTipoSelectorController",
			// the move gizmo carries the dimension labels: CintaMain .5:393, .6:1112/1116
			// EditorGizmoSystem.ActiveGizmo.GetComponent<TranslationGizmoCotasPTW>()
			"TranslationGizmo_V12+TranslationGizmoCotasPTW",
			// the autoplay panel is shown on demand: its OnEnable (005:279) hides GizmoPlayer, made with the first scene
			"!PanelOpcionesModoAutoPlayController",
			// SimpleSlider.Awake (005:78) takes the tween of its own object, Show (:53-55) uses it
			"SimpleSlider+PTWTweenGui_Rectransform",
			// the photo filters' progress bar: its Update mirrors helperPTW.ProcesoAsincrono_Porcentaje (Texture2dFiltersPTW:58,
			// :186; FilePicker_UI:823); only the scene holds it
			"RecortarFotosCrontoller/ProcesoAsincronoProgresoController",
			// the recents window's two filter tabs (PanelMetaversesToggleController.PublicMetaversos / UserMetaversos, below)
			"PanelMetaversesToggleController/Publicos=ToggleMetaverseController",
			"PanelMetaversesToggleController/Usuario=ToggleMetaverseController",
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
			// the sea: AguasPTW._Mar "se rellena al iniciar el script AguaVolumetricaPTW" (its Start, 001:72, with esMar);
			// EnviromentPTW_Controller.FixedUpdate -> AguasPTW.FixedUpdate (001:92) _Mar.FixedUpdatePTW(). Its AwakeInt (001:45-52)
			// GetComponentInChildren<AguaMeshCollider>, <MeshRenderer>; AguaMeshCollider (001:56-59) its parent's MeshRenderer,
			// PlanoTransformada's MeshFilter and MeshCollider. After the editor and before the environment in the scene: its Awake refreshes
			// the sky (AguaVolumetricaPropiedades:424) only once the environment is there, its Start after the editor's
			// Start has set the sky up (CintaMain .5:26 CrearDrawPoligonoEnviroment)
			"AguaVolumetricaPTW+MeshRenderer/AguaMeshCollider/MeshFilter+MeshCollider",
			// CintaMain_MeshEditor.Main (.3:281) voxeland.GetComponentInChildren<VoxelGrassPTW>; EnviromentPTW_Controller.AwakeInt
			// (001:469) GetComponentInChildren<Voxeland>; EnviromentPTW.ClearLand (001:720, every CloseEscena)
			// Voxeland.gameObject.GetComponent<VoxelGrassPTW>()
			"EnviromentPTW_Controller/Voxeland+VoxelGrassPTW",
			// the moon: EnviromentPTW_Controller.MoonLight (001:490 Cielo.Init), SunMoonController.Init (001:364)
			// moon.GetComponentInChildren<AuraLight>()
			"EnviromentPTW_Controller/Light+AuraLight",
			// the environment's underwater rendering: EnviromentPTW_Controller.AwakeInt (001:489)
			// GetComponentInChildren<LuxWater_UnderWaterRenderingPTW>(); AguasPTW.SetCamUnderWaterActiva (001:37) uses it
			"EnviromentPTW_Controller/LuxWater_UnderWaterRenderingPTW",
			// ShareScreenPTW.Awake (network prefab, at login) MPTW_Manager.CrearEncoder: the static Instancia its Awake sets
			"MPTW_Manager",
			// ProgresoPTW.Awake (001:31) GetComponentInChildren<Slider>(true); Init (at login, cargando_UI.inicializar) uses it
			"ProgresoPTW/Slider");
		EngineHost.AddScene("ServerAloneNew", "PruebaServidor");
		Description();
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
		// the editor's camera is the scene's main camera (the "Camera" entry): CintaMain .3:344 helperPTW.Cameramain = Camara
		// (HelperCache.MainCamera, which .3:371 asks for its GDOC and .3:381 for its AudioListener)
		EngineHost.SetField("CintaMain_MeshEditor.Camara", typeof(Camera));
		// CintaMain_MeshEditor.UpdateVersionInfo (.2:890) reads the third dot-separated part of the version.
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
		// the lens-flare prefabs, up to index 5 (CintaMain .3:652 DameProflate(5, ...)), blank
		EngineHost.AddPrefab("MaterialesyShadersController.ProflarePrefab", "ProFlare");
		EngineHost.SetField("MaterialesyShadersController.ProflarePrefab", 6);
		// CintaMain .3:384 Players[0].GetComponentInChildren<CapsuleCollider>(true) (the local avatar until one is made, .4:406),
		// helperPTW.DamePlayerTransform (005:611) Players[(int)TipoControllerPlayer]: the four rigs placed above
		EngineHost.SetField("CintaMain_MeshEditor.Players", new[] { typeof(UnrealTPS.TPCharacter), typeof(VehicleController_PTW), typeof(PlayerTransformsUtiles), typeof(PlayerTransformsUtiles) });
		EngineHost.SetField("PanelMetaversesToggleController.PublicMetaversos", typeof(ToggleMetaverseController));
		EngineHost.SetField("PanelMetaversesToggleController.UserMetaversos", typeof(ToggleMetaverseController));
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
		// PanelOpcionesProfileController.ToForm (008:243) ColoresEstadoAmistad[(int)EstadoAmistad]: one colour per member
		EngineHost.SetField("PanelOpcionesProfileController.ColoresEstadoAmistad", Colores(Miembros<EstadoAceptacionAmistad>()));
		// DebugLogScreenPTW.AddLog (001:38) Colores[(int)TipodeLog]: one colour per member (every CintaMain.AddLog)
		EngineHost.SetField("DebugLogScreenPTW.Colores", Colores(Miembros<TipodeLog>()));
		// MaterialesyShadersController.DameMaterial (005) falls back to the system material "default_prototype"
		// (MaterialesSystema); without one it recurses for ever
		EngineHost.SetField("MaterialesyShadersController.MaterialesSystema", new System.Collections.Generic.List<MaterialesMeshPTW> {
			new MaterialesMeshPTW { Material = new Material(Shader.Find("Standard")) { name = "default_prototype" }, MaterialData = new MaterialItemData() } });
		// MaterialesyShadersController.SetCursor (005:109, every selection-mode change) CursoresIcon[(int)CursoresType]
		EngineHost.SetField("MaterialesyShadersController.CursoresIcon", Miembros<CursoresType>());
		// PanelObjetoController.BotonVisible (005:43, from SetModo_Seleccion .15:55) Botones[(int)TipoBotonPanelObjeto]: one button
		// object per member
		EngineHost.SetField("PanelObjetoController.Botones", Miembros<TipoBotonPanelObjeto>());
		// LuaPTW_EditorController.CargarEventoDisparadorDropDown (005:735-747): the trigger dropdown lists the TipoEventoBasix
		// events in order (option i is event i)
		EngineHost.SetField("LuaPTW_EditorController.EventoDisparador", Nombres<TipoEventoBasix>());
		// PanelLogController.CountDown (003:104, :173) AudiosCuentraAtras[0] (tick) and [1] (fanfare), blank clips
		EngineHost.SetField("PanelLogController.AudiosCuentraAtras", 2);
		// the editable-object template DrawPoligonPTW_Controller.CrearobjetoVacio (005 .4:399) Instantiates for every new object
		// (InitColliders .2:882: a MeshRenderer beside each MeshFilter; CrearGizmoPlayer .3:578 GetComponentInChildren<
		// PlayerController>(true) on the player gizmo made from it); the same for old files (.13:593, .14:35) and folders
		// (AddCarpeta .2:531-549)
		foreach (var f in new[] { "poligonoVerticesGameobjectITEM", "poligonoVerticesGameobjectITEM_Version0", "CarpetaItem" })
			EngineHost.AddPrefab("CintaMain_MeshEditor." + f, "DrawPoligonPTW_Controller", "DrawPoligonPTW_Controller/MeshFilter+MeshRenderer", "DrawPoligonPTW_Controller/PlayerController");
		// the scene cameras' pool item (CintaMain .3:292 Camaras = new List1_GameObjects_PollingPTW(CamaraTV_Item)): CrearCamara
		// (.13:494-496, the main camera of every new scene) DameObjetoLibre<DrawCamara_Controller>().CameraGizmos.ActivarTodo;
		// DrawCamara_Controller.Awake GetComponentInChildren<CameraGizmos>(true), CinemachinePTW.Init (005:541) its Camera
		// its selected-faces and selected-submesh overlays (DrawPoligonPTW_Controller.MeshfilterCarasSeleccionadas/
		// MeshRendererCarasSeleccionadas, ...SubmeshSeleccionado), each a MeshFilter with its MeshRenderer (InitColliders .2:882)
		EngineHost.AddPrefab("CintaMain_MeshEditor.CamaraTV_Item", "DrawCamara_Controller", "DrawCamara_Controller/CameraGizmos",
			"DrawCamara_Controller/Caras=MeshFilter+MeshRenderer", "DrawCamara_Controller/Submesh=MeshFilter+MeshRenderer");
		// None in the prefab: its virtual camera is one of the scene's (CinemaChineCorePTW.DameVCam clones ItemVCam; Init 005:538)
		EngineHost.SetField("DrawCamara_Controller.VCam", null);
		// set at run time: CinemachinePTW.Init (005:542) takes the camera item's gizmos (CamaraTV.GetComponentInChildren<CameraGizmos>)
		EngineHost.SetField("CinemachinePTW.CameraGizmos", null);
		// set in its Awake (005 DrawCamara_Controller:120 GetComponentInChildren<CameraGizmos>(true)): the gizmos of its own
		EngineHost.SetField("DrawCamara_Controller.CameraGizmos", null);
		// CrearobjetoVacio (.4:445, .4:468) Instantiate(ObjetoVacio) under each new empty object, ObjetoVacio.GetComponent<MeshFilter>()
		EngineHost.AddPrefab("CintaMain_MeshEditor.ObjetoVacio", "MeshFilter+MeshRenderer");
		// the road template DrawPoligonPTW_Controller.CreateRoad (.7:738) clones: its road and ground splines (RoadSplinePTW.Road,
		// TierraItem, in that order); the road makes its direction arrows itself (RoadDirectionVisible 005:858 when null)
		EngineHost.AddPrefab("CintaMain_MeshEditor.RoadITEM", "RoadSplinePTW", "RoadSplinePTW/Road=SplineStudio+MeshFilter+MeshRenderer+MeshCollider", "RoadSplinePTW/Tierra=!SplineStudio+MeshFilter+MeshRenderer");
		EngineHost.SetField("RoadSplinePTW.Road", typeof(SplineStudio));
		EngineHost.SetField("RoadSplinePTW.TierraItem", typeof(SplineStudio));
		EngineHost.SetField("RoadSplinePTW.RoadDirection", null);
		// ItemTweenType_Controller (001:99) Pelota.GetComponent<Image>(): the item's ball image
		EngineHost.SetField("ItemTweenType_Controller.Pelota", typeof(UnityEngine.UI.Image));
		// EVP.GroundMaterialManager.DameGroundMaterial (001:165) groundMaterials[index]: RoadSplinePTW.Awake (005:93) asks for
		// its PhysicMaterialIndex, 5 by default (005:42): six blank ground materials
		EngineHost.SetField("GroundMaterialManager.groundMaterials", 6);
		// CintaMain .5:57-70 VerticePrefabReales.GetComponent<List1_GameObjects_PollingPTWArray>() (InitPrecarga, then
		// .Item.GetComponent<VerticeGizmoPTW>()): the pool of the real vertices' gizmos, its item the inactive gizmo below it
		EngineHost.SetField("CintaMain_MeshEditor.VerticePrefabReales", typeof(List1_GameObjects_PollingPTWArray));
		EngineHost.SetField("List1_GameObjects_PollingPTWArray.Item", typeof(VerticeGizmoPTW));
		// MetaversoController (001:64) Instantiate(PanelCentroNotificacionesPrefab): a prefab; its Awake (008:30)
		// GetComponentInChildren<Image>()
		EngineHost.AddPrefab("MetaversoController.PanelCentroNotificacionesPrefab", "PanelCentroNotificaciones", "PanelCentroNotificaciones/Image");
		// CrearUsuarioController.UpdateCaptions (008:54) Iconos[0] / Iconos[1]: the name/email free and taken icons
		EngineHost.SetField("CrearUsuarioController.Iconos", 2);
		// Controller_Login_UI.Update (after a login) Cargando.GetComponent<cargando_UI>().inicializar: the loading screen
		EngineHost.SetField("Controller_Login_UI.Cargando", typeof(cargando_UI));
		// MetaversoController.AwakeINT (001:690, at login): Instantiate(NetworkManagerPrefab).GetComponent<NetworkControllerPTW>(),
		// GetComponentInChildren<SIXPPEditorController>(true), GetComponent<LobbyManagerPTW>() (RequireComponent brings
		// NetworkControllerPTW)
		// and the host's connection rows: ActiveConnectionsController.Init (008:80) DameObjetoLibre<ActiveConnectionItemController>
		// of its ActiveConnectionItem template
		EngineHost.AddPrefab("ObjetosObligatoriosAvatarsSIX.NetworkManagerPrefab", "LobbyManagerPTW", "LobbyManagerPTW/SIXPPEditorController",
			"LobbyManagerPTW/ActiveConnectionsController/ActiveConnectionItem=ActiveConnectionItemController");
		// GestionarMensajesMetaverso.Init (001 GameAssembly:15, at login from MetaversoController.AwakeINT)
		// PlayerControllerThirdPerson.MandarMensaje += ...: the editor's third-person player controller
		EngineHost.SetField("GestionarMensajesMetaverso.PlayerControllerThirdPerson", typeof(PlayerControllerThirdPersonPTW));
		// None in the scene: CharacterInventory.ArmaSelecionadaIK is the weapon picked up in play (001 CharacterInventory:211);
		// a made WeaponIK would run its Update (001 WeaponIK:117) with no character
		EngineHost.SetField("CharacterInventory.ArmaSelecionadaIK", null);
		// None in the scene: MainCameraXR.PlayerTransformsUtiles is the user's avatar's (CintaMain .15:815); its Update
		// (001:218) reads it whenever set
		EngineHost.SetField("MainCameraXR.PlayerTransformsUtiles", null);
		// TweenTypeSelector_Controller.Start (001:101) Item.GetComponent<ItemTweenType_Controller>(): the grid's item template
		EngineHost.SetField("TweenTypeSelector_Controller.Item", typeof(ItemTweenType_Controller));
		// None in the scene (set at run time): PanelOpcionesRoadController.Curva (005:139 Init), LUAVisualScript_Controller.
		// BasixObject (005:1049), MetaversoController.MiAvatarSyncController / AvatarActual (the user's avatar, 001:1106),
		// ScrollViewAssetTextController.Asset (001:60), PanelBezierController.Curva (005:40); made ones run their
		// Update/Start with nothing to work on (BezierCurveController.UpdateSize 001:373, BasixObject.Start 005:208 ...)
		EngineHost.SetField("PanelOpcionesRoadController.Curva", null);
		EngineHost.SetField("LUAVisualScript_Controller.BasixObject", null);
		EngineHost.SetField("MetaversoController.MiAvatarSyncController", null);
		EngineHost.SetField("ScrollViewAssetTextController.Asset", null);
		EngineHost.SetField("PanelBezierController.Curva", null);
		EngineHost.SetField("MetaversoController.AvatarActual", null);
		// None in the scene, set at run time: the player gizmo (CrearGizmoPlayer at CloseEscena .4:526 / avatar load .4:412;
		// CloseEscena .4:463 reads it when set), the active light, the object being placed, the active folder, the align-by-vertex
		// objects
		foreach (var f in new[] { "GizmoPlayer", "LuzActiva", "AssetAColocar", "Carpeta_DrawPoligonPTW_Activo", "AlingObjectA", "AlingObjectB", "AlingObjectC" })
			EngineHost.SetField("CintaMain_MeshEditor." + f, null);
		// the sea (see the path above): AguaVolumetricaPTW.Start (001:72) if (esMar) EnviromentPTW.Mar = this
		EngineHost.SetField("AguaVolumetricaPTW.esMar", true);
		EngineHost.SetField("AguaMeshCollider.PlanoTransformada", typeof(MeshFilter));
		// None in the scene: the third-person player's character is the avatar's (PlayerControllerThirdPersonPTW 001:237-239)
		EngineHost.SetField("PlayerControllerThirdPersonPTW.TPCharacter", null);
		EngineHost.SetField("PlayerControllerPTW.PlayerTransformsUtiles", null);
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
