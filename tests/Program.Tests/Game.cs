// Starts the program as the Player does (its scene list, scene 0, frames), for the tests.
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Game
{
	// The web server's stand-in, one for the whole test run, on loopback.
	public static readonly ProgramServerStub.StubServer Server = StartServer();

	static ProgramServerStub.StubServer StartServer()
	{
		var s = ProgramServerStub.StubServer.Start(0);
		Environment.SetEnvironmentVariable("PROGRAM_SERVER", s.Url);
		return s;
	}

	// A fresh engine and data folder, the Player's scenes, scene 0 loaded and the given frames run.
	public static void Start(int frames = 10)
	{
		string data = Path.Combine(Path.GetTempPath(), "program-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(data);
		Environment.SetEnvironmentVariable("PROGRAM_DATA", data);
		Environment.SetEnvironmentVariable("PROGRAM_QUIET", "1");
		if (Server == null) throw new InvalidOperationException("no server");
		// The program's statics outlive EngineHost.Reset (one process runs every test), and a test stopped half-way leaves some
		// of them up; they are put back to a fresh program's values first, each stopping jobs while up:
		// - helperPTW.CargandoFichero ("a file is loading"): CrearCamaraPrincipal_Asset (CintaMain .CargarFichero:444) raises it around
		//   CrearCamara and a throw there never lowers it, nor does a load cut short; while up, UpdateAnimaciones (.UpdateYTeclado:372) steps no
		//   interpolator and Asset.BasixObject makes no script object;
		// - helperPTW.IsPlayingPresentacion (play mode, HelperCache.EnterPlayMode 001:557): the editor's camera moves no more;
		// - helperPTW.EntradoSaliendodeSIX (a Six-mode switch, PanelTipoSelectorController 005:108, a MEC coroutine): the transform
		//   forms' Init (PositionController:284) does nothing;
		// - LUAPTW_Interprete.BloqueSeleccionado (the script editor's selected block, none in a fresh program): a block of an
		//   earlier test's editor, destroyed with it, is where LUAVisualScript_Controller.AddBloque (005:178) would put a new one;
		// - EnviromentPTW.EditandoMundo (the terrain editor is open): the terrain editor's update runs in every later scene;
		// - helperPTW.IsplayingJuego (a game running): CintaMain.SetAvatar (.VistasYEscena:423) starts play mode when the user's avatar loads;
		// - a module's keyboard focus (InputPTW.ModuloActivo), the account panel or the visual script editor open
		//   (HelperCache.EditandoPreferenciasUsuario, BasixEditorActivo), network panels open (HelperNetWork.PanelesNetworkActivos):
		//   Escape does not reach the editor (CintaMain .UpdateYTeclado:155, .UpdateYTeclado:290, .UpdateYTeclado:320), play mode renders no camera image (PanelPlayer 001:66);
		// - avatars loading (MetaversoController.AvataresPendientes), the minigame running and its players (MinijuegoBase.Activo, Yo,
		//   Jugadores) and the minigames' static events, which only the running metaverse controller subscribes to;
		// - an avatar flying (FlyCharacterPTW.Flying, 001:27): the third person's camera zooms past the avatar as in flight
		//   (PlayerControllerThirdPersonPTW 001:385).
		helperPTW.CargandoFichero = false;
		EnviromentPTW.EditandoMundo = false;
		helperPTW.IsplayingJuego = false;
		InputPTW.SetModuloActivo();
		HelperCache.EditandoPreferenciasUsuario = false;
		HelperCache.BasixEditorActivo = false;
		HelperNetWork.PanelesNetworkActivos.Clear();
		MetaversoController.AvataresPendientes.Clear();
		MinijuegoBase.Activo = null;
		MinijuegoBase.Yo = null;
		MinijuegoBase.Jugadores.Clear();
		FlyCharacterPTW.Flying = false;
		foreach (var f in typeof(MinijuegoBase).GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic))
			if (typeof(Delegate).IsAssignableFrom(f.FieldType)) f.SetValue(null, null);
		// - the water manager's pools (WaterSystemKriptoManager.Inicializar 001:228, private static Inicializado): built once per
		//   process from the first scene's prefabs, so a later scene's pool would clone a destroyed template (DameCuboAgua 001:434).
		typeof(WaterSystemKriptoManager).GetField("Inicializado", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, false);
		WaterSystemKriptoManager.AguasControllers.Clear();
		WaterSystemKriptoManager.OlasControllers.Clear();
		WaterSystemKriptoManager.SectoresFlowMap.Clear();
		helperPTW.IsPlayingPresentacion = false;
		helperPTW.EntradoSaliendodeSIX = false;
		// - the pointer over the GUI (OverGUI.NewUIPointerOver, HelperCache.OverGUI): set only by a canvas's raycaster while a
		//   message box is up (GraphicsRayCastOverGUI.Raycast 001:63-67), left as it was when the box closes; while up, the
		//   floor-plan generator adds no point on a click (PoligonGeneratorController.UpdateNearestFace 005:1128).
		OverGUI.NewUIPointerOver = false;
		HelperCache.OverGUI = false;
		if ((object)LUAPTW_Interprete.LuaControllers.LuaPTW_EditorController != null) LUAPTW_Interprete.BloqueSeleccionado = null;
		EngineHost.Reset();
		Scenes.Register();
		SceneManager.LoadScene(0);
		EngineHost.Run(frames);
	}

	// Frames until the condition holds, a few milliseconds apart (the web server's stand-in and the sockets answer in real
	// time, on their own threads); false after the given seconds.
	public static bool Until(Func<bool> condicion, double segundos = 60)
	{
		var reloj = System.Diagnostics.Stopwatch.StartNew();
		while (!condicion())
		{
			if (reloj.Elapsed.TotalSeconds > segundos) return false;
			EngineHost.Step();
			System.Threading.Thread.Sleep(2);
		}
		return true;
	}

	// The editor with a user logged in, as its user gets there: a new account on the server's stand-in (a developer one,
	// TipoUsuario 4, may make new experiences; with the avatar URL an earlier session's account panel saved,
	// updateavatarinfo.aspx, and the download folders an earlier session's store saved, assetstore_actualizardirectorios.aspx,
	// when given), the login form filled and sent. The user's name.
	public static string LogIn(bool desarrollador = true, string avatarURL = null, string carpetasDescargas = null)
	{
		Start(30);
		string usuario = "u" + Guid.NewGuid().ToString("N").Substring(0, 8);
		int tipo = Server.TipoNuevasCuentas;
		if (desarrollador) Server.TipoNuevasCuentas = 4;
		Server.Responder(ProgramServerStub.Peticion.Crear("/formularios/account/adduser/crearcuenta.aspx", new System.Collections.Generic.Dictionary<string, string>
			{ { "user", usuario }, { "pass", HelperNetWork.has.Encode64("secreto1") }, { "email", usuario + "@c.es" }, { "Nombrepublico", usuario } }));
		Server.TipoNuevasCuentas = tipo;
		if (avatarURL != null)
			Server.Responder(ProgramServerStub.Peticion.Crear("/formularios/account/social/updateavatarinfo.aspx", new System.Collections.Generic.Dictionary<string, string>
				{ { "idusuario", Server.Estado.CuentaPorUsuario(usuario).Id.ToString() }, { "avatarURL", avatarURL } }));
		if (carpetasDescargas != null)
			Server.Responder(ProgramServerStub.Peticion.Crear("/formularios/account/assetstore_actualizardirectorios.aspx", new System.Collections.Generic.Dictionary<string, string>
				{ { "idusario", ProgramServerStub.Peticion.Encode64(Server.Estado.CuentaPorUsuario(usuario).Id.ToString()) }, { "xmldir", ProgramServerStub.Peticion.Encode64(carpetasDescargas) } }));
		var login = Find<Controller_Login_UI>();
		LoginField(login, "Usuario").text = usuario;
		LoginField(login, "PassWordLabel").text = "secreto1";
		login.loguin();
		Assert.True(Until(() => !login.isActiveAndEnabled));
		return usuario;
	}

	// A new experience opened from the recents window, as its user opens one (the loading screen gives the main camera back
	// when it is open); the editor.
	public static CintaMain_MeshEditor NewExperience()
	{
		Find<RecientesController>().CrearNuevo_Click();
		Assert.True(Until(() => Camera.main != null && helperPTW.Camara1 != null));
		return helperPTW.CintaMain_MeshEditor;
	}

	// The lobby window's "local host" (the window open): four free consecutive ports in its port field (other programs on the
	// machine may hold some), this machine as the UPnP router (PROGRAM_NAT=loopback); until the host's own client is on its server.
	static int puertoLobby = 30000 + new System.Random().Next(0, 500) * 20;

	public static void LocalHost(MetaversoController metaverso)
	{
		while (System.Linq.Enumerable.Any(System.Linq.Enumerable.Range(puertoLobby, 4), PuertoOcupado)) puertoLobby += 20;
		metaverso.LobbyManager.PortManualServer.text = puertoLobby.ToString();
		puertoLobby += 20;
		var nc = metaverso.NetworkController;
		Environment.SetEnvironmentVariable("PROGRAM_NAT", "loopback");
		try
		{
			metaverso.LobbyManager.MakeLocalHost();
			Assert.True(Until(() => HelperNetWork.ConectadoaLobby_o_Metaverso && nc.Servidor.Canales[CanalComunicacion.Canal200].Conexiones.Count == 1, 20));
		}
		finally
		{
			Environment.SetEnvironmentVariable("PROGRAM_NAT", null);
		}
	}

	static bool PuertoOcupado(int puerto)
	{
		try
		{
			using (new System.Net.Sockets.UdpClient(new System.Net.IPEndPoint(System.Net.IPAddress.Loopback, puerto))) return false;
		}
		catch (System.Net.Sockets.SocketException)
		{
			return true;
		}
	}

	// The exceptions logged while the use runs (the frames' too): "no exception on that good input".
	public static List<string> Excepciones(Action uso)
	{
		var excepciones = new List<string>();
		Application.LogCallback anotar = (mensaje, pila, tipo) => { if (tipo == LogType.Exception) lock (excepciones) excepciones.Add(mensaje + "\n" + pila); };
		Application.logMessageReceived += anotar;
		try
		{
			uso();
		}
		finally
		{
			Application.logMessageReceived -= anotar;
		}
		return excepciones;
	}

	// The errors and exceptions logged while the use runs (those that start with the given text).
	public static List<string> Errores(Action uso, string inicio = "")
	{
		var errores = new List<string>();
		Application.LogCallback anotar = (mensaje, pila, tipo) => { if ((tipo == LogType.Error || tipo == LogType.Exception) && mensaje.StartsWith(inicio)) lock (errores) errores.Add(mensaje); };
		Application.logMessageReceived += anotar;
		try
		{
			uso();
		}
		finally
		{
			Application.logMessageReceived -= anotar;
		}
		return errores;
	}

	// The login screen's own input fields (private, set in its scene).
	public static UnityEngine.UI.InputField LoginField(Controller_Login_UI login, string nombre)
	{
		var f = typeof(Controller_Login_UI).GetField(nombre, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
		return (UnityEngine.UI.InputField)f.GetValue(login);
	}

	// The scene's one object of type T, as the program finds it.
	public static T Find<T>() where T : UnityEngine.Object
	{
		return UnityEngine.Object.FindObjectOfType<T>(true);
	}

	// Saves the opened experience on the server as its save window does ("save", the cover, "save", then OK once the server
	// holds it); the cover is given, since the camera's capture (HacerFoto_Click) renders the screen, which the stand-in
	// can't. The experience's data, its id in NombreFicheroSIXGuardar.
	public static RecienteItem_Data Save(CintaMain_MeshEditor editor)
	{
		editor.SaveAll_Click(false);
		editor.Guardando.IconoPresentacion.texture = new Texture2D(64, 64);
		editor.Guardando.CapturaFinalizada_MSG();
		editor.Guardando.Save_Click();
		var datos = Ologin.RecienteItem_Data;
		string id = datos.NombreFicheroSIXGuardar;
		Assert.True(Until(() => { lock (Server.Lock) return Server.Estado.Escenas.ContainsKey(id); }));
		editor.Guardando.OK_Click();
		return datos;
	}

	// The first line of a bundle file in the engine stand-in's format.
	public const string Bundle = "AssetBundle stand-in\n";

	// The left click that puts a new store asset where the pointer is: it follows the pointer until then (CintaMain .StartYColocarObjetos:469
	// ColocarObjetoconelRaton, UpdateColocandoAseet .StartYColocarObjetos:551), then ends selected.
	public static void Colocar()
	{
		EngineHost.PressMouseButton(0);
		EngineHost.Step();
		EngineHost.ReleaseMouseButton(0);
		EngineHost.Run(2);
	}

	// Publishes a free store asset: its bundle (the asset name's prefab and whatever else the bundle holds; "@ID@" in it
	// stands for the asset's NombreDB, "<IDBundle>_<IDAssetDB>") and its XML (AssetBundleStorePTW_Info's template, filled as
	// the publisher fills it; conPartes: the asset's own AssetID and the XML of its parts, its nested "Assets"). The store
	// item's id.
	public static string Publicar(string nombre, TipoGameObject tipo, string bundle, string conPartes = null)
	{
		string idBundle = System.DateTime.Now.Ticks.ToString();
		bundle = bundle.Replace("@ID@", idBundle + "_" + idBundle);
		string fichero = idBundle + "_" + nombre;
		string xml = new AssetBundleStorePTW_Info().XMLAsset.Replace("@idbundle@", idBundle).Replace("@BundleFile@", fichero)
			.Replace("@AssetName@", nombre).Replace("@IDAssetDB@", idBundle).Replace("@NombreAssetPublico@", nombre)
			.Replace("@TipoGameObject@", ((int)tipo).ToString()).Replace("@mm@", "0").Replace("@zipfile@", "").Replace("@AssetsDB@", "");
		if (conPartes != null)
			xml = xml.Replace("<Padre>0</Padre>", "<AssetID>1</AssetID><Padre>0</Padre>").Replace("<Assets></Assets>", "<Assets>" + conPartes.Replace("@idbundle@", idBundle) + "</Assets>");
		var campos = new Dictionary<string, string>();
		void Campo(string k, string v) => campos[k] = ProgramServerStub.Peticion.Encode64(v);
		Campo("IDbundle", idBundle);
		Campo("IDAsset", idBundle);
		Campo("Nombre", nombre);
		Campo("BundleFile", fichero);
		Campo("PathDB", "");
		Campo("TipoGameObject", ((int)tipo).ToString());
		Campo("Precio", "0");
		Campo("preciodiamantes", "0");
		Campo("IDpublicador", Ologin.IDUsuario);
		Campo("nombrepublicador", Ologin.NombreUsuario_Login);
		Campo("BuildTargetSufijo", "Windows");
		Campo("XMLAsset", xml);
		campos["mm"] = "0";
		Server.Responder(ProgramServerStub.Peticion.Crear("/formularios/assets/publicar.aspx", campos,
			new Dictionary<string, byte[]> { { "File1", System.Text.Encoding.UTF8.GetBytes(bundle) } }));
		lock (Server.Lock) return Server.Estado.Tienda.Values.Single(i => i.IDBundle == idBundle).Id.ToString();
	}

	// A store asset in the scene, from its bundle (the asset name's prefab and what else it holds). The editor's object.
	public static DrawPoligonPTW_Controller DeLaTienda(CintaMain_MeshEditor editor, string nombre, TipoGameObject tipo, string bundle, string conPartes = null)
	{
		string id = Publicar(nombre, tipo, bundle, conPartes);
		Find<AssetStoreController>().Descargar(id, Ologin.IDUsuario, true);
		Assert.True(Until(() => editor.Objetos.Any(o => o.name.StartsWith(nombre + "--"))));
		return editor.Objetos.Last(o => o.name.StartsWith(nombre + "--"));
	}
}
