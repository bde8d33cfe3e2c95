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
			"Camera+GDOC",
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
			"Canvas2DSIX", "CintaMain_MeshEditor", "Controller_Login_UI", "MetaversoController",
			// CintaMain_MeshEditor.Main (.3:281) voxeland.GetComponentInChildren<VoxelGrassPTW>; EnviromentPTW_Controller.AwakeInt
			// (001:469) GetComponentInChildren<Voxeland>
			"EnviromentPTW_Controller/Voxeland/VoxelGrassPTW",
			// the moon: EnviromentPTW_Controller.MoonLight (001:490 Cielo.Init), SunMoonController.Init (001:364)
			// moon.GetComponentInChildren<AuraLight>()
			"EnviromentPTW_Controller/Light+AuraLight",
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
		// ModalScreenController.MSGBox (001:269) Icon.sprite = Iconos[(int)Icono]: one icon per MsgboxIcon member (12)
		EngineHost.SetField("ModalScreenController.Iconos", 12);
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
