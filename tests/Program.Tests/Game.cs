// Starts the program as the Player does (its scene list, scene 0, frames), for the tests.
using System;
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
		// - helperPTW.CargandoFichero ("a file is loading"): CrearCamaraPrincipal_Asset (CintaMain .13:444) raises it around
		//   CrearCamara and a throw there never lowers it, nor does a load cut short; while up, UpdateAnimaciones (.9:372) steps no
		//   interpolator and Asset.BasixObject makes no script object;
		// - helperPTW.IsPlayingPresentacion (play mode, HelperCache.EnterPlayMode 001:557): the editor's camera moves no more;
		// - helperPTW.EntradoSaliendodeSIX (a Six-mode switch, PanelTipoSelectorController 005:108, a MEC coroutine): the transform
		//   forms' Init (PositionController:284) does nothing;
		// - LUAPTW_Interprete.BloqueSeleccionado (the script editor's selected block, none in a fresh program): a block of an
		//   earlier test's editor, destroyed with it, is where LUAVisualScript_Controller.AddBloque (005:178) would put a new one.
		helperPTW.CargandoFichero = false;
		helperPTW.IsPlayingPresentacion = false;
		helperPTW.EntradoSaliendodeSIX = false;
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
	// TipoUsuario 4, may make new experiences), the login form filled and sent. The user's name.
	public static string LogIn(bool desarrollador = true)
	{
		Start(30);
		string usuario = "u" + Guid.NewGuid().ToString("N").Substring(0, 8);
		int tipo = Server.TipoNuevasCuentas;
		if (desarrollador) Server.TipoNuevasCuentas = 4;
		Server.Responder(ProgramServerStub.Peticion.Crear("/formularios/account/adduser/crearcuenta.aspx", new System.Collections.Generic.Dictionary<string, string>
			{ { "user", usuario }, { "pass", HelperNetWork.has.Encode64("secreto1") }, { "email", usuario + "@c.es" }, { "Nombrepublico", usuario } }));
		Server.TipoNuevasCuentas = tipo;
		var login = Find<Controller_Login_UI>();
		LoginField(login, "Usuario").text = usuario;
		LoginField(login, "PassWordLabel").text = "secreto1";
		login.loguin();
		Assert.True(Until(() => !login.isActiveAndEnabled));
		return usuario;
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
}
