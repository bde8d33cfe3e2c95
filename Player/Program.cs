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
			// CinemachinePTW:543 CamaraTV.GetComponentInChildren<CameraGizmos>
			"!CinemachinePTW/Camera",
			"!CinemachinePTW/CinemachineVirtualCamera+CinemachineComposer+CinemachineTransposer+CinemachineBasicMultiChannelPerlin",
			"!CinemachinePTW/KeyFrameNaranjaController+MeshRenderer",
			"!CinemachinePTW/CameraGizmos",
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
			"Canvas2DSIX", "CintaMain_MeshEditor", "Controller_Login_UI", "MetaversoController",
			// the sea: AguasPTW._Mar "se rellena al iniciar el script AguaVolumetricaPTW" (its Start, 001:72, with esMar);
			// EnviromentPTW_Controller.FixedUpdate -> AguasPTW.FixedUpdate (001:92) _Mar.FixedUpdatePTW(). Its AwakeInt (001:45-52)
			// GetComponentInChildren<AguaMeshCollider>, <MeshRenderer>; AguaMeshCollider (001:56-59) its parent's MeshRenderer,
			// PlanoTransformada's MeshFilter and MeshCollider. After the editor and before the environment in the scene: its Awake refreshes
			// the sky (AguaVolumetricaPropiedades:424) only once the environment is there, its Start after the editor's
			// Start has set the sky up (CintaMain .5:26 CrearDrawPoligonoEnviroment)
			"AguaVolumetricaPTW+MeshRenderer/AguaMeshCollider/MeshFilter+MeshCollider",
			// CintaMain_MeshEditor.Main (.3:281) voxeland.GetComponentInChildren<VoxelGrassPTW>; EnviromentPTW_Controller.AwakeInt
			// (001:469) GetComponentInChildren<Voxeland>
			"EnviromentPTW_Controller/Voxeland/VoxelGrassPTW",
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

	// What the scene files and prefabs hold that the code reads and the stand-in's wiring can't invent: paths "A/B/C"
	// (B's object a child of A's), prefabs (EngineHost.AddPrefab), inspector values (EngineHost.SetField). Each entry
	// says which line of the code needs it. Art stays blank placeholders.
	static void Description()
	{
		// CintaMain_MeshEditor.UpdateVersionInfo (.2:890) reads the third dot-separated part of the version.
		EngineHost.SetField("CintaMain_MeshEditor.ProgramVersion", "1.0.0");
		// the scene's lighting settings: CieloPTW.Init (001:358) Sol = RenderSettings.sun, SolIntensityMax = Sol.intensity;
		// EnviromentPTW_Controller.AwakeInt (001:497) new Material(RenderSettings.skybox)
		EngineHost.SetField("RenderSettings.sun", typeof(Light));
		EngineHost.SetField("RenderSettings.skybox", typeof(Material));
		// SunMoonController.UpdateFaseLunar (001:128) FasesLunares[FaseLunar].Imagen: the moon's phases (8), blank sprites
		EngineHost.SetField("SunMoonController.FasesLunares", 8);
		// ModalScreenController.MSGBox (001:269) Icon.sprite = Iconos[(int)Icono]: one icon per MsgboxIcon member
		EngineHost.SetField("ModalScreenController.Iconos", Enum.GetValues(typeof(MsgboxIcon)).Length);
		// toggles indexed by an enum's members from 0: PanelTipoSelectorController.Update (005:566)
		// BotonesModoSeleccion[(int)TipoModoSeleccion...]; PanelAddTimeController.TipoAddTime (005:40) OpcionSeleccionada[(int)value]
		EngineHost.SetField("PanelTipoSelectorController.BotonesModoSeleccion", Enum.GetValues(typeof(HelperCache.TipoModoSeleccion)).Length - 1);
		EngineHost.SetField("PanelAddTimeController.OpcionSeleccionada", Enum.GetValues(typeof(TipoAddTime)).Length - 1);
		// MaterialesyShadersController.DameProflate (005:235) Instantiate(ProflarePrefab[tipo]).GetComponentInChildren<ProFlare>():
		// the lens-flare prefabs, up to index 5 (CintaMain .3:652 DameProflate(5, ...)), blank
		EngineHost.AddPrefab("MaterialesyShadersController.ProflarePrefab", "ProFlare");
		EngineHost.SetField("MaterialesyShadersController.ProflarePrefab", 6);
		// CintaMain .3:384 Players[0].GetComponentInChildren<CapsuleCollider>(true): the scene's player (the local avatar until one
		// is made, .4:406)
		EngineHost.SetField("CintaMain_MeshEditor.Players", new[] { typeof(CapsuleCollider) });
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
		EngineHost.AddPrefab("ObjetosObligatoriosAvatarsSIX.NetworkManagerPrefab", "LobbyManagerPTW", "LobbyManagerPTW/SIXPPEditorController");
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
