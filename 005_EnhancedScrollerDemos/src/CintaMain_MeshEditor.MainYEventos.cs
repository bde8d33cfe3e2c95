/*
 * Wires the mesh editor's startup, update check and event handlers, as one part of a partial
 * MonoBehaviour. Main does a one-time setup behind the MainEjecutado flag: it hands cameras,
 * controllers and materials to static helpers and subscribes this instance to their events. On
 * every call it also rebinds the audio listener, the local avatar and the VR camera events. The
 * remaining members react to those events: lobby and portal loads, path bar edits, vehicle camera
 * mode switches, and the creation of the player gizmo and the environment object. OnDestroy
 * unsubscribes part of what Main subscribed and restores the cursor.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.IO;
using System.Linq;
using ProBuilder2.Common;
using Battlehub.UIControls;
using System.Xml.Serialization;
using System.Threading;
using System.Diagnostics;
using System.Security.AccessControl;
using System.Security.Principal;
using I2.Loc;
using Cinemachine;
using UnityEngine.Events;
using UnityEngine.SpatialTracking;
using EVP;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.Rendering;
using UIWidgets;
using PorralCore;

public partial class CintaMain_MeshEditor : MonoBehaviour {

	/// <summary>
	/// Adds an Allow rule giving the world SID full control of the directory. ObjectInherit and
	/// ContainerInherit make files and subfolders inherit it, and NoPropagateInherit stops it at
	/// the direct children. It returns true only if SetAccessControl completes; any exception is
	/// shown in a message box and gives false.
	/// </summary>
	bool GrantAccess(string fullPath)
	{
		try {
			DirectoryInfo dInfo = new DirectoryInfo(fullPath);
			DirectorySecurity dSecurity = dInfo.GetAccessControl();
			dSecurity.AddAccessRule(new FileSystemAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null), FileSystemRights.FullControl, InheritanceFlags.ObjectInherit | InheritanceFlags.ContainerInherit, PropagationFlags.NoPropagateInherit, AccessControlType.Allow));
			dInfo.SetAccessControl(dSecurity);
			return true;
		} catch (Exception ex) {
			// Unlike the prompt in CheckUpdatesOK, this message box gets no gameObject and no
			// handler name.
			HelperCache.MsgBox_Iniciar(null, "Update Checker", "Error GrantAccess: " + ex.Message, MsgboxIcon.Error, MsgboxButtons.OK);
			return false;
		}
	}

	public void CheckUpdatesKO(string result, PorralCore.HTTPPTW HTTPPTW) {
	}

	/// <summary>
	/// Expects a '#'-separated reply, so "OK#abc" splits into ["OK","abc"]. The prompt appears only
	/// when the first field is exactly "OK" and the second field, after Decode64toString, is not
	/// "Actualizado". The prompt receives this gameObject and the name InstallUpdateOK, the method
	/// below that launches the patcher.
	/// </summary>
	public void CheckUpdatesOK(string result, PorralCore.HTTPPTW HTTPPTW) {
		string[] Splits = result.Split("#");
		if(Splits[0] == "OK") {
			string Ultima = Splits[1].Decode64toString();

			if(Ultima != "Actualizado") {
				HelperCache.MsgBox_Iniciar(gameObject, "Update Checker", "Update available, Do you want Install now?. This action will cause you to exit SIX3D", MsgboxIcon.Question, MsgboxButtons.Yes_No, "InstallUpdateOK", "");
			}
		}
	}

	/// <summary>
	/// Launches the patcher executable under HelperNetWork.DirectoryRoot and passes the user type
	/// as an integer argument. The "runas" verb asks Windows for elevation, and it is honoured only
	/// because UseShellExecute is true.
	/// </summary>
	public void InstallUpdateOK() {
		ProcessStartInfo info = new ProcessStartInfo();
		info.FileName = HelperNetWork.DirectoryRoot + "Six3DParcheador/Six3DParcheador.exe";
		info.Arguments = Ologin.UserType.ToInt().ToString();
		info.UseShellExecute = true;
		info.CreateNoWindow = true;

		info.Verb = "runas";
		info.WindowStyle = ProcessWindowStyle.Normal;
		info.RedirectStandardOutput = false;

		Process p = new Process();      //prepare a new process
		p.StartInfo = info;     //set the PSI for the created process
		// If Start throws, for example because the elevation prompt is refused, Application.Quit
		// below is never reached.
		p.Start();
		// Quits at once without waiting for the patcher to finish, as the prompt warned the user.
		Application.Quit();
	}

	void OnDrawGizmos() {

	

	}

	/// <summary>
	/// True when the pointer is over the new UI or over a component of the active gizmo.
	/// </summary>
	public bool Overgui {
		get {
			return OverGUI.NewUIPointerOver || (ActiveGizmo != null && ActiveGizmo.OverComponent);
		}
	}

	/// <summary>
	/// Despite the name, v goes straight to SetActive, so true turns the camera object on.
	/// </summary>
	internal void DesactivarCamaras(bool v) {
		Camara.gameObject.SetActive(v);
	}


	/// <summary>
	/// Forwards to EditorGizmoSystem and can be null, which is why the helpers below check it
	/// first.
	/// </summary>
	public RTEditor_V12.Gizmo ActiveGizmo {
		get {
			return EditorGizmoSystem.ActiveGizmo;
		}
	}

	public void ActiveGizmoHide() {
		if(ActiveGizmo != null) {
			ActiveGizmo.Hide();
		}
	}

	public void ActiveGizmoShow() {
		if(ActiveGizmo != null) {
			ActiveGizmo.Show();
			// Rotation is refreshed only after Show, so a newly shown gizmo matches the current
			// orientation.
			UpdateRotacionGizmo();
		}
	}

	public void SetGizmoType(RTEditor_V12.GizmoType GizmoType) {
		EditorGizmoSystem.ActiveGizmoType = GizmoType;
	}

	public Vector3 ActiveGizmoPosition {
		get {
			// Returns the Vector3Extensions.nulo sentinel when there is no gizmo.
			return ActiveGizmo.IsNull() ? Vector3Extensions.nulo : ActiveGizmo.transformPTW.position;
		}
		set {
			// The setter has no null check, so a gizmo must exist before assigning.
			ActiveGizmo.transformPTW.position = value;
		}
	}

	/// <summary>
	/// Copies the surface-vertex flag into SurfaceSelect, then pushes it to every object whenever
	/// rectangle or surface selection is on. With rectangle on and surface off, each object gets
	/// false, the laser is not touched and no hint is logged. With both off, the laser is hidden
	/// and every object is reset to false.
	/// </summary>
	internal void ShowSurfaceLaser() {
		SurfaceSelect = SelectFacesBySurfaceVertex;
		if(SelectFacesByRectagleVertex || SurfaceSelect) {
			int Objetos = this.Objetos.Count;
			for(int i = 0; i < Objetos; i++) {
				this.Objetos[i].PonerVerticesPTWModoSurfaceSelect(SurfaceSelect);
			}
			if(SurfaceSelect) {
				AddLog("Press Crtl for Add the Face to Selection, Shift for remove the Face from selected faces");
			}
		} else {
			SurfaceLaser.SetActive(false);
			int Objetos = this.Objetos.Count;
			for(int i = 0; i < Objetos; i++) {
				this.Objetos[i].PonerVerticesPTWModoSurfaceSelect(false);
			}
		}
	}

	#region public funtion
	internal void SetObjectPivot() {
		if(DrawPoligonPTW_Activo != null) {
			// Moves the pivot of the active object to the gizmo's current world position.
			DrawPoligonPTW_Activo.SetPivotObject(ActiveGizmo.transformPTW.position);
		}
	}

	public bool SeleccionadoEnviroment {
		get {
			return _DrawPoligonPTW_Activo != null && _DrawPoligonPTW_Activo.EsEnviroment;
		}
	}

	// Check is to worldspace or objectspace
	public bool LocalGizmo {
		get {
			// Local (object) space means the GlobalGizmo toggle is off.
			return GlobalGizmo.isOn == false;
		}
	}

	public bool RuntimeEditorMoviendoHandle {
		get {
			// The getter has a side effect: with no active gizmo it clears the drag flag, so a
			// stale "moving handle" state cannot outlive the gizmo.
			if(ActiveGizmo == null) {
				RuntimeEditor.MoviendoHandle = false;
			}
			return RuntimeEditor.MoviendoHandle;
		}
	}

	public static void UpdateVerticesTotales() {
		// Relies on the instance that Main registers in helperPTW.CintaMain_MeshEditor.
		helperPTW.CintaMain_MeshEditor.UpdateVerticesTotalesInt();
	}

	public void UpdateVerticesTotalesInt() {
		// Skipped while a file is loading and in TwoDRender mode, and the label keeps its old
		// value then.
		if(HelperCache.CargandoFichero ||  helperPTW.CintaMain_MeshEditor.TipoModoSeleccion0 == HelperCache.TipoModoSeleccion.TwoDRender)
			return;

		int Objetos = this.Objetos.Count;
		// Recounted from zero each time: objects reporting 120 and 80 vertices give 200, formatted
		// with the login culture's separators.
		VerticesTotales = 0;
		for(int i = 0; i < Objetos; i++) {
			VerticesTotales += this.Objetos[i].UpdateVerticesTotales();
		}
		VerticesTotalesText.text = VerticesTotales.ToStringSeparacion(Ologin.cultureInfo);

	}

	#endregion public funtion

	#region evento

	void OnDestroy() {
		// Unregisters events through RegistrarEventos, then detaches the handlers listed below and
		// leaves the cursor unlocked and visible.
		RegistrarEventos(false);
		CursorPTW.lockState = CursorLockMode.None; ;
		CursorPTW.visible = true;
		Recientes.DescargadoFicheroMM -= Cargando_UI_DescargadoFicheroMM;
		Recientes.ShowRecientesEvent -= Recientes_ShowRecientesEvent;
		Recientes.CrearNuevoEvent -= CrearNuevoEvent_Recientes;
		GizmoRotacionController.GizmoRotacionClickEvent -= GizmoRotacionController_GizmoRotacionClickEvent;
		AssetStoreController.AssetStoreControllerHideEvent -= AssetStoreController_AssetStoreControllerHideEvent;
		BezierManager.BezierModificadoEvent -= BezierManager_BezierModificadoEvent;
		BezierManager.BeziersSeleccionadoEvent -= BezierManager_BeziersSeleccionadoEvent;
	}

	/// <summary>
	/// Supplied to WaterSystemKriptoManager. It returns the asset's sharedMesh, which Unity shares
	/// with every renderer using it, or null when the id is unknown.
	/// </summary>
	private Mesh WaterSystemKriptoManager_DameMeshObjeto(long idasset) {
		Asset Asset = DameAsset(idasset);
		return Asset != null ? Asset.DrawPoligonPTW_Controller.meshFilter.sharedMesh : null;
	}
	private string WaterSystemKriptoManager_DameMeshObjetoName(long idasset) {
		Asset Asset = DameAsset(idasset);
		// An unknown id yields the translated "Object Not Found!!!" text instead of null.
		return Asset == null ? helperPTW.Traducir("Object Not Found!!!") : Asset.NombreAssetPublico;
	}

	private void Instancia_SeleccionarAssetParaCustomMesh(WaterSystemKriptoManager.DelegateLong SeleccionadoAssetID) {
		// Keeps the callback so the chosen asset id can be reported back to the water system
		// later.
		this.SeleccionadoAssetID = SeleccionadoAssetID;
	}

	private void Instancia_BeforeEraseAllFluidMap() {
		WaterSystemKriptoManager.EraseAllFlowData();
	}

	// Use this for initialization
	public void Main() {
		// These assignments and the cursor reset run on every call to Main, before the one-time
		// block.
		MandosVRController.MandosPadre = MandosPadre;
		HelperNetWork.ObligarMostrarAvatar = false;
		HelperNetWork.MainCameraPadre = MainCameraPadre;
		CursorPTW.lockState = CursorLockMode.None;
		CursorPTW.visible = true;

		// One-time setup. MainEjecutado is set partway through, but the whole block still
		// completes in this call.
		if(!MainEjecutado) {
			
			WaterSystemKriptoManager.Instancia.BeforeEraseAllFluidMap += Instancia_BeforeEraseAllFluidMap;
			WaterSystemKriptoManager.Instancia.SeleccionarAssetParaCustomMesh += Instancia_SeleccionarAssetParaCustomMesh;
			WaterSystemKriptoManager.DameMeshObjetoName += WaterSystemKriptoManager_DameMeshObjetoName;
			WaterSystemKriptoManager.DameMeshObjeto += WaterSystemKriptoManager_DameMeshObjeto;
			WaterSystemKriptoManager.CrearOlasclick += WaterSystemKriptoManager_CrearOlasclick;
			WaterSystemKriptoManager.MainCamera = Camara;
			// The same BancoFotos instance is shared with SIX2D before SIX2D.Main runs.
			BancoFotos = new BancoFotos();
			SIX2D.BancoFotos = BancoFotos;
			SIX2D.Canvas2D = Canvas2d;
			SIX2D.MainCamera = Camara;
			SIX2D.Main();
			MaterialesyShaders.Main();
			CursorGeneral.Hide();
			helperPTW.EditTrakerPTWController = EditTrakerPTWController;
			// The camera transform is cached before HelperCache.Main receives it.
			Camaratransform = Camara.transform;
			HelperCache.Main(RootObject.transform, TexturaNula, Camaratransform);
			helperPTW.CineMachineCorePTW = CinemaChineCorePTW;
			helperPTW.MaterialesyShadersController = MaterialesyShaders;
			LayersAssetMeshNew.ItemEndDrag += LayersAssetMeshNew_ItemEndDrag;
			LayersAssetMeshNew.CancelDropObjetoSoloenPadre += LayersAssetMeshNew_CancelDropObjetoSoloenPadre;
			helperPTW.PanelColorAmbienteController = PanelColorAmbienteController;
			PathBar.BeforePegarPath += PathBar_BeforePegarPath;
			PathBar.AfterPegarPath += PathBar_AfterPegarPath;
			PathBar.KeyAdd += PathBar_KeyAdd;
			PathBar.SubKeyAdd += PathBar_SubKeyAdd;
			PathBar.BeforeSubKeyRemove += PathBar_BeforeSubKeyRemove;
			PathBar.BeforeKeyRemove += PathBar_BeforeKeyRemove;
			CanvasEnviromentPTW.Init(InventarioSA, voxeland, voxeland.GetComponentInChildren<VoxelGrassPTW>(true));
			CanvasEnviromentPTW.ShowInventarioClick += CanvasEnviromentPTW_ShowInventarioClick;
			CanvasEnviromentPTW.DameGameObject += CanvasEnviromentPTW_DameGameObject;
			OverGUI.EditorGizmoSystem = EditorGizmoSystem;

			helperPTW.RootObjectVirtual = RootObjectVirtual;
			RootObjecttransform = RootObject.transform;
			Application.lowMemory += Application_lowMemory;
			InputPTW.SetModuloActivo(name);
			helperPTW.TipoCarpetas = PanelOpcionesLayerController.TipoCarpetas;

			Camaras = new List1_GameObjects_PollingPTW(CamaraTV_Item);
			HelperCache.EditorObjectSelection = EditorObjectSelection;
			helperPTW.BoundBox = boundBox;
			HelperCache.CrearVoxelsFuerza(VoxelFuerzaItem);
			helperPTW.MaterialesyShaders = MaterialesyShaders;

			helperPTW.FormularioPropiedadesController = FormularioPropiedadesController;
			helperPTW.PropiedadesAssets = FormularioPropiedadesController.PropiedadesAssets;
			FormularioPropiedadesController.HorizontalLayoutGroup.childControlHeight = false;
			helperPTW.ToolTipBlackGameObject = ToolTipBlack; HelperCache.ToolTipBlack = ToolTipBlack;
			FormularioPropiedadesController.Hide();
			DebugPTW.isDebugBuild = UnityEngine.Debug.isDebugBuild;
			LUAPTW_Interprete.Init(Basix1, FuncionesLUAXMLText.text);
			AllCanvas.gameObject.SetActive(true);
			
			// Builds a mask of every layer except water: with WaterLayer 4, 1 << 4 is 0x10 and its
			// complement is 0xFFFFFFEF.
			EnviromentPTW.WaterLayerMask = 1 << EnviromentPTW.WaterLayer;
			EnviromentPTW.WaterLayerMask = ~EnviromentPTW.WaterLayerMask;
			CintaMain.FuncionesLuaPTWCargadas = LUAPTW_Interprete.FuncionesLuaPTW;
			helperPTW.ExplosionesSystemController = ExplosionesSystemController;
			PanelTopAction.gameObject.SetActive(true); CanvasGizmoRotacionCamara.SetActive(true);

			MainEjecutado = true;
			HttpwebrequestPTW.helperPTWLocalHost = helperPTW.LocalHost;
			HttpwebrequestPTW.helperPTWServidorURL = helperPTW.ServidorURL;
			helperPTW.CintaMain = CintaMain;
			CintaMain.Start();
			helperPTW.isPlayingPrograma = true;
			helperPTW.ModalScreen = ModalScreen;
			Recientes.DescargadoFicheroMM += Cargando_UI_DescargadoFicheroMM;
			Recientes.ShowRecientesEvent += Recientes_ShowRecientesEvent;
			Recientes.CrearNuevoEvent += CrearNuevoEvent_Recientes;

			BezierManager.BezierModificadoEvent += BezierManager_BezierModificadoEvent;
			BezierManager.BeziersSeleccionadoEvent += BezierManager_BeziersSeleccionadoEvent;
			BezierManager.BeziersDrawCurveEvent += BezierManager_BeziersDrawCurveEvent;
			BezierManager.BeziersPointsSeleccionadoEvent += BezierManager_BeziersPointsSeleccionadoEvent;

			BezierManager.Hide();
			GizmoRotacionController.GizmoRotacionClickEvent += GizmoRotacionController_GizmoRotacionClickEvent;
			HelperCache.CrearCacheFolder();
			CanvasLogin.gameObject.SetActive(true);
			helperPTW.Cameramain = Camara;
			LoadMeshMakerFile.MaterialFade = MaterialFade;
			LoadMeshMakerFile.MaterialOpaco = MaterialOpaco;
			LoadMeshMakerFile.MaterialTransparente = MaterialTransparente;
			// Registers this instance, which the static UpdateVerticesTotales depends on.
			helperPTW.CintaMain_MeshEditor = this;
			// Both face holders start out marked as empty.
			UltimaFaceSeleccionada.Isnull = true;
			Face.Isnull = true;
			pb_ObjectExtensions.PaintersUVs = UVs_Controller.PaintersUVs;
			MaterialOpaco.EnableKeyword("_NORMALMAP");
			MaterialTransparente.EnableKeyword("_NORMALMAP");
			MaterialFade.EnableKeyword("_NORMALMAP");
			helperPTW.CintaMain = CintaMain;
			// If no layer is named "Terrain", NameToLayer returns -1. C# masks the shift count to
			// five bits, so the mask then becomes 1 << 31.
			CintaMain.terrainMask = 1 << LayerMask.NameToLayer("Terrain");
			CintaMain.TerrainMaskID = LayerMask.NameToLayer("Terrain");
			PanelObjeto.Hide();

			HelperCache.SiluetaMaterial = MaterialesyShaders.SiluetaMaterial;

			InitPlayerControllers();

			helperPTW.FilePicker_UI = FilePicker_UI;
			helperPTW.PanelMontajeEscena = PanelMontajeEscena;
			helperPTW.CameraFade = CameraFade.instance;
			helperPTW.CameraFade.InitPTW(GUI_Realizacion.FadeImage);
			ClearScreen_Click();

			MenusVisibles = false;
			EnviromentPTW.CamarasAdd(HelperCache.MainCamera);

			helperPTW.ModoKiosko = ModoKiosko;

			ArgumentosSIX.CargarArgumentos();

			PanelOcclusionCulling.Init(HelperCache.MainCamera.GetComponent<Bearroll.GDOC>());
			Controller_Login_UI.Show();

			HelperNetWork.MainCamera = HelperCache.MainCamera;
			HelperCache.CanvasTop = CanvasMSGbox;
			HelperNetWork.UnirmeaLobby += HelperNetWork_UnirmeaLobby;
			InputPTW.CursorVisibleChange += InputPTW_CursorVisibleChange;
			HelperCache.SaltarSix += HelperCache_SaltarSix;
		}
		// Everything from here runs on every call, including the VR event subscriptions below.
		HelperCache.MainCameraAudioListener.enabled = true;
		AudioListenerExtensions.activeAudioListener = HelperCache.MainCameraAudioListener;
		// The local avatar is always taken from Players[0].
		HelperNetWork.MiAvatarCollider = Players[0].GetComponentInChildren<CapsuleCollider>(true);
		HelperNetWork.MiAvatarTransform = Players[0];

		MainCameraXR.VRActivaChange += MainCameraXR_VRActivaChange;
		MainCameraXR.VRActivada += MainCameraXR_VRActivada;
		MainCameraXR.VRDesactivada += MainCameraXR_VRDesactivada;
		MainCameraXR.VRActivadaError += MainCameraXR_VRActivadaError;
		MainCameraXR.VRPosicionadoVisor += MainCameraXR_VRPosicionadoVisor;

		PPV = HelperCache.MainCamera.GetComponentInChildren<PostProcessVolumePTW>();

		helperPTW.StartCicloUpdateToolTipBack(true);
	}

	private void HelperCache_SaltarSix(string ShareLink) {
		CargarFromPortal(ShareLink);
	}

	private void MainCameraXR_VRActivadaError() {
		HelperCache.MainCamera.stereoTargetEye = StereoTargetEyeMask.None;
	}

	private void MainCameraXR_VRDesactivada() {
		HelperCache.MainCamera.stereoTargetEye = StereoTargetEyeMask.None;
	
	}

	private void MainCameraXR_VRActivada() {
		HelperCache.MainCamera.stereoTargetEye = StereoTargetEyeMask.Both;

	}

	private void MainCameraXR_VRActivaChange(bool value) {
		// Propagates the VR state to networking and the controllers, and renders to both eyes only
		// while it is on.
		HelperNetWork.VRPTWActiva = value;
		MandosVRController.VRActiva = value;
		HelperCache.MainCamera.stereoTargetEye = value ? StereoTargetEyeMask.Both : StereoTargetEyeMask.None;
	}

	private void InputPTW_CursorVisibleChange(bool Activo) {
		helperPTW.MetaversoController.InputPTW_CursorVisibleChange(Activo);
	}

	private void HelperNetWork_UnirmeaLobby(LobbyConexion LobbyConexion) {
		HelperNetWork.LobbyConexionActiva = LobbyConexion;

		// A lobby on a different file id triggers a load through Recientes with CargaFichero set.
		// A lobby on the file already open connects straight away.
		if(helperPTW.escenaMM.idSixFichero != LobbyConexion.IDSIX) {
			CargaFichero = true;
			Recientes.ShowFromLobbyConexion(LobbyConexion);
			// Cargar el sixfile
		} else {
			helperPTW.MetaversoController.ContectarAlobby();
		}
	}

	public void CargarFromPortal(string Sharelink) {
		// An empty share link is ignored and starts no load.
		if(Sharelink != "") {
			CargaFichero = true; MainCameraXR.CargandoFromPortal();
			Recientes.ShowFromportal(Sharelink);
		}
	}

	private void PathBar_BeforeSubKeyRemove(Propiedad_BasePTW subkey, out bool Cancel) {
		// Removal is never cancelled. An undo step is recorded first, except while editing in
		// MeshMaker.
		Cancel = false;
		if(!helperPTW.EditandoMeshMaker) {
			CursorGeneral.AddUndo();
		}

	}
	private void PathBar_BeforeKeyRemove(Key key, out bool Cancel) {
		Cancel = false;
		if(!helperPTW.EditandoMeshMaker) {
			CursorGeneral.AddUndo();
		}

	}

	public void DefaultCarProperties() {
		// Built only once. Awake is called explicitly on the car controller before FromCar copies
		// its values into the default properties.
		if(PropiedadDefautl_Car == null) {
			VehicleController_PTW controller = helperPTW.DamePlayerTransform(TipoControllerPlayer.Coche).GetComponentInChildren<VehicleController_PTW>();
			controller.Awake();
			PropiedadDefautl_Car = new Player_Propiedad(null);
			PlayerController.FromCar(controller, ref PropiedadDefautl_Car);
		}
	}

	private void InitPlayerControllers() {
		// If any step throws, the remaining subscriptions are skipped and the exception is
		// swallowed.
		try {
			PlayerControllerCarPTW.CambioCamaraEvent += PlayerControllerCarPTW_CambioCamaraEvent;
			PlayerControllerAvionPTW.InitVCC();
			PlayerControllerAvionPTW.VCC.CambioCamaraEvent += CamaraController_CambioCamaraEvent;

			PlayerControllerHelicopteroPTW.InitVCC();
			PlayerControllerHelicopteroPTW.VCC.CambioCamaraEvent += VCC_CambioCamaraEvent;
		} catch(Exception) {
		}
	}

	private void VCC_CambioCamaraEvent(EVP.VehicleCameraController.Mode NuevoModoCamara) {
		// Plane, helicopter and car camera changes all route to CamaraJuegoCambiada.
		CamaraJuegoCambiada(NuevoModoCamara);
	}

	private void CamaraController_CambioCamaraEvent(EVP.VehicleCameraController.Mode NuevoModoCamara) {
		CamaraJuegoCambiada(NuevoModoCamara);
	}

	private void PlayerControllerCarPTW_CambioCamaraEvent(EVP.VehicleCameraController.Mode NuevoModoCamara) {

		CamaraJuegoCambiada(NuevoModoCamara);
	}

	public void CamaraJuegoCambiada(EVP.VehicleCameraController.Mode NuevoModoCamara) {
		// Transposer and composer are looked up once, including on inactive children. The composer
		// is fetched only when the transposer is still null.
		if(CM_Transpose == null) {
			CM_Transpose = VirtualCamera.GetComponentInChildren<Cinemachine.CinemachineTransposer>(true);
			CM_Composer = VirtualCamera.GetComponentInChildren<Cinemachine.CinemachineComposer>(true);
		}

		// Only ThirdPersonCinemachine turns on the Cinemachine core and brain and disables the
		// transposer and composer. FirstPerson, ThirdPerson and Tv do the reverse, and any other
		// mode changes nothing.
		switch(NuevoModoCamara) {
			case VehicleCameraController.Mode.FirstPerson:
				CinemachineCore.SetActive(false);
				CinemachineBrain.gameObject.SetActive(false); CinemachineBrain.SoloShakingCamara = false;
				CinemachineBrain.enabled = false;
				CM_Transpose.Activo = true;
				CM_Composer.Activo = true;
				break;
			case VehicleCameraController.Mode.ThirdPerson:
				CinemachineCore.SetActive(false);
				CinemachineBrain.gameObject.SetActive(false);
				CinemachineBrain.enabled = false;
				CinemachineBrain.SoloShakingCamara = false;
				CM_Transpose.Activo = true;
				CM_Composer.Activo = true;
				break;
			case VehicleCameraController.Mode.ThirdPersonCinemachine:
				CinemachineCore.SetActive(true);
				CinemachineBrain.gameObject.SetActive(true);
				CinemachineBrain.enabled = true;
				CinemachineBrain.SoloShakingCamara = true;
				CM_Transpose.Activo = false;
				CM_Composer.Activo = false;
				break;
			case VehicleCameraController.Mode.Tv:
				CinemachineCore.SetActive(false);
				CinemachineBrain.gameObject.SetActive(false);
				CinemachineBrain.enabled = false;
				CinemachineBrain.SoloShakingCamara = false;
				CM_Transpose.Activo = true;
				CM_Composer.Activo = true;
				break;
		}
	}


	/// <summary>
	/// Builds a non-deletable player gizmo from an empty object holding one empty Player mesh, and
	/// registers it in the scene. It is added to Objetos, and the layers refreshed, only if it was
	/// not already there.
	/// </summary>
	public DrawPoligonPTW_Controller CrearGizmoPlayer() {
		DrawPoligonPTW_Controller dp = DrawPoligonPTW_Controller.CrearobjetoVacio(ObjetoVacio.transform.position, TipodeMayaMeshMaker.Player, TipoGameObject.Player, null, Vector3.one, false);
		dp.AssetMesh.Nombre = "Player Gizmo";
		dp.AssetMesh.Asset.SePuedeEliminar = false;
		MeshPTW mesh = new MeshPTW();
		mesh.TipodeMayaMeshMaker = TipodeMayaMeshMaker.Player;

		dp.AssetMesh.ObjetoFicheroMeshPTW.AddMesh(mesh);
		Escena.AddAsset(dp.AssetMesh);

		if(Objetos.AddIfnoExist(dp)) {
			RefreshLayers();
		}
		
		dp.InitMeshFilters(true);
		for(int i = 0; i < dp.MeshFilters.Length; i++) {
			MeshRenderer mr = dp.MeshFilters[i].GetComponentInChildren<MeshRenderer>(true);
			// DestroyImmediate is used because Destroy is deferred to the end of the frame. With
			// Destroy, the next GetComponentInChildren in this loop would find the same component
			// again. Each pass removes one collider, one collider controller, one mesh filter and
			// its renderer.
			DestroyImmediate(dp.GetComponentInChildren<Collider>(true));
			DestroyImmediate(dp.GetComponentInChildren<ColliderControllerPTW>(true));
			DestroyImmediate(dp.MeshFilters[i]);
			DestroyImmediate(mr);
		}
		PlayerController = dp.GetComponentInChildren<PlayerController>(true);
		// The controller type comes from the dropdown's integer value cast to
		// TipoControllerPlayer.
		PlayerController.SetPlayerGizmo((TipoControllerPlayer)TipoControllerPlayerDropDonw.value, TPCamera);
		DefaultCarProperties();

		dp.Objeto = PlayerController.gameObject;
		
		dp.AssetMesh.TipoMaya = TipodeMayaMeshMaker.Player;
		// The asset id is the numeric value of the Player mesh type rather than a generated id.
		dp.Asset.IDAsset = (long)TipodeMayaMeshMaker.Player;
		
		// Colliders are rebuilt only after the rendering and collision components above are gone
		// and Objeto points at the player controller.
		dp.InitColliders();
		dp.InitPlayerGizmoColliders();
		HelperCache.MetaversoController.GizmoPlayerObjeto = dp.Objeto;

		return dp;
	}

	public void TipoControllerPlayerDropDonw_Change() {
		// Only re-applies the dropdown choice to a gizmo that already exists; otherwise nothing
		// happens.
		if(!GizmoPlayer.IsNull()) {
			GizmoPlayer.GetComponentInChildren<PlayerController>(true).SetPlayerGizmo((TipoControllerPlayer)TipoControllerPlayerDropDonw.value, TPCamera);
		}

	}

	#endregion evento

	private void LayersAssetMeshNew_CancelDropObjetoSoloenPadre() {
		DebugLogScreenPTW.AddLog(helperPTW.Traducir("Can't drop here!!!"), helperPTW.Traducir("Can't drop object outside parent!!!"), TipodeLog.Realizacion, 5);
	}

	private void LayersAssetMeshNew_ItemEndDrag(object sender, ItemArgs e) {
		// Single-object options are shown only when exactly one object is selected after the drop.
		MostrarOpciones_SoloUnObjetoSeleccionado(ObjetosSeleccionados.Count == 1);
		UpdateRotacionGizmo();
		// Sends the gizmo a first-button-up event after the drag ends.
		EditorGizmoSystem.ActiveGizmo.OnInputDeviceFirstButtonUp();
	}

	#region PathBarcontroller
	private void PathBar_SubKeyAdd() {
		LayersAssetMeshNew.UpdateIconos();
	}
	private void PathBar_KeyAdd() {
		LayersAssetMeshNew.UpdateIconos();
	}
	private void PathBar_AfterPegarPath(PathGameObject Path, List<DrawPoligonPTW_Controller> ObjetosSeleccionados) {
		LayersAssetMeshNew.UpdateIconos();
	}
	private void PathBar_BeforePegarPath(PathGameObject Path, out bool cancel) {
		// Pasting a path is never cancelled here.
		cancel = false;
	}

	#endregion PathBarcontroller

	#region CTRL_D_Enviroment
	private void CrearDrawPoligonoEnviroment() {
		// Creates a fresh Asset and AssetMesh for the environment and binds them to the existing
		// DrawpoligonoEnviroment and the environment controller's object.
		Asset Asset = new Asset { TipoGameObject = TipoGameObject.Enviroment};
		AssetMesh AssetMesh = new AssetMesh(Asset, TipodeMayaMeshMaker.Enviroment);
		AssetMesh.TipoMaya = TipodeMayaMeshMaker.Enviroment;
		DrawPoligonPTW_Controller DrawpoligonoEnviroment = this.DrawpoligonoEnviroment;
		DrawpoligonoEnviroment.AssetMesh = AssetMesh;
		DrawpoligonoEnviroment.Objeto = EnviromentPTW.EnviromentPTW_Controller.gameObject;

		Asset.AsociarScriptsalGameObject();

		// AwakeInt runs before the sun flare is created from the material helper.
		EnviromentPTW.EnviromentPTW_Controller.AwakeInt();
		EnviromentPTW.EnviromentPTW_Controller.Cielo.InitProFlareSol(helperPTW.MaterialesyShaders.DameProflate(5, EnviromentPTW.EnviromentPTW_Controller.Cielo.Sol.transform));

		EnviromentPTWSIX.Asset = Asset;

		Asset.ControllerAssets.Add(AssetMesh.Controller.Objeto.GetComponentInChildren<EnviromentAssetController>(true));
		DrawpoligonoEnviroment.VerticesPivot = DrawpoligonoEnviroment.VerticeGizmoObjetoEntero.transform;

		Asset.AsociarPosicionRotacionyEscala(DrawpoligonoEnviroment);
		// Creandose is cleared only after position, rotation and scale are attached.
		Asset.Creandose = false;
	}

	/// <summary>
	/// Used from vegitation
	/// </summary>
	private GameObject CanvasEnviromentPTW_DameGameObject(string AssetDB_Bundle_IDBundle, string IDAssetDB) {
		// Instantiates the bundle, then reuses the environment object already stored for this
		// asset id. Only when none exists is one created from the inventory asset and stored, so
		// repeated requests for the same id return the same object.
		Inventario.InstanciarAsset(AssetDB_Bundle_IDBundle);
		DrawPoligonPTW_Controller dp = ObjetosEnviroment_Dame(IDAssetDB);
		if(dp == null) {
			dp = Inventario_AssetInstanciadoEvent(Inventario.DameAssetInventarioFromIDBundle(AssetDB_Bundle_IDBundle).AssetInstanciado, false);
			ObjetosEnviroment_Add(dp);
		}
		return dp.Objeto;
	}

	private void CanvasEnviromentPTW_ShowInventarioClick() {
		// Opens the inventory window with the current inventory asset list.
		CanvasEnviromentPTW.InvertarioSA.Show(Inventario.AssetsInventarioSA);
	}

	#endregion CTRL_D_Enviroment
}
