// The program's start, as its user starts it: the Player loads scene 0 (the preloader), which loads scene 1
// (the editor and its login), or, with -serversix, the server scene; logging in against the server stand-in.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests
{
	[Fact]
	public void PlayerRunsTheFramesAndEnds()
	{
		Game.Start(0);
		Assert.Equal(0, Program.Main(new[] { "5" }));
		Assert.True(Time.frameCount >= 5);
	}

	// The Player as its user runs it (dotnet Player.dll args), in its own process: the program's statics start fresh.
	static Process Player(string args)
	{
		var psi = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Player.dll") + "\" " + args)
		{
			RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false,
		};
		psi.Environment["PROGRAM_DATA"] = Path.Combine(Path.GetTempPath(), "program-tests", Guid.NewGuid().ToString("N"));
		psi.Environment.Remove("PROGRAM_QUIET");
		return Process.Start(psi);
	}

	// scene 0 -> scene 1: the editor and its login come up and run frames with no exception (nothing on the error output,
	// where the engine writes every exception and error logged).
	[Fact]
	public void EditorComesUpWithoutException()
	{
		using var p = Player("120");
		var salida = p.StandardOutput.ReadToEndAsync();
		string errores = p.StandardError.ReadToEnd();
		Assert.True(p.WaitForExit(120000));
		Assert.Equal(0, p.ExitCode);
		Assert.Equal("", errores);
		Game.Start(10);
		Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
		Assert.Same(Game.Find<CintaMain_MeshEditor>(), helperPTW.CintaMain_MeshEditor);
		Assert.True(Game.Find<Controller_Login_UI>().isActiveAndEnabled);
	}

	// -serversix: the preloader loads "ServerAloneNew", whose server listens on loopback (the Player as its user runs it).
	[Fact]
	public void ServerSixListensOnLoopback()
	{
		int puerto = 9700;
		using var p = Player("-serversix -puertobase=" + puerto);
		p.OutputDataReceived += (s, e) => { };
		p.ErrorDataReceived += (s, e) => { };
		p.BeginOutputReadLine();
		p.BeginErrorReadLine();
		try
		{
			bool escuchando = false;
			for (int i = 0; i < 300 && !escuchando && !p.HasExited; i++)
			{
				System.Threading.Thread.Sleep(100);
				foreach (IPEndPoint e in IPGlobalProperties.GetIPGlobalProperties().GetActiveUdpListeners())
					if (e.Port == puerto && (e.Address.Equals(IPAddress.Any) || e.Address.Equals(IPAddress.Loopback))) escuchando = true;
			}
			Assert.True(escuchando, "no UDP socket on 127.0.0.1:" + puerto);
		}
		finally
		{
			if (!p.HasExited) p.Kill(true);
		}
	}

	// The login screen of the running editor, with the given user and password typed in and "Login" pressed.
	static Controller_Login_UI Login(string usuario, string pass)
	{
		var login = Game.Find<Controller_Login_UI>();
		Assert.True(login.isActiveAndEnabled);
		Game.LoginField(login, "Usuario").text = usuario;
		Game.LoginField(login, "PassWordLabel").text = pass;
		login.loguin();
		Game.Until(() => !login.isActiveAndEnabled || login.MensajeError.text != "");
		return login;
	}

	// A new account made with the program's own form (Login screen > Make new account), as a user makes it.
	static void CrearCuenta(string usuario, string pass)
	{
		Game.Find<Controller_Login_UI>().MakeNewAccount_Click();
		var form = Game.Find<CrearUsuarioController>();
		form.Usuario.text = usuario;
		form.Pass.text = form.Pass1.text = pass;
		form.UserName.text = usuario;
		form.Email.text = form.Email1.text = usuario + "@example.com";
		form.User_EndEdit();
		form.Email_EndEdit();
		Assert.True(Game.Until(() => form.UserFree && form.EmailFree));
		form.CrearUsuario_click();
		Assert.True(Game.Until(() => { lock (Game.Server.Lock) return Game.Server.Estado.CuentaPorUsuario(usuario) != null; }));
	}

	// Login with an account made on the server stand-in takes the user into the editor.
	[Fact]
	public void LoginTakesTheUserIntoTheEditor()
	{
		Game.Start(30);
		string usuario = "ana" + Guid.NewGuid().ToString("N").Substring(0, 6);
		CrearCuenta(usuario, "secreto1");
		var login = Login(usuario, "secreto1");
		Assert.False(login.isActiveAndEnabled);
		Assert.Equal(usuario, Ologin.NombreUsuario_Login);
		Assert.NotEqual("0", Ologin.IDUsuario);
		// the editor's start page: the recent scenes of the user (cargando_UI.inicializar -> Recientes.Show)
		Assert.True(Game.Find<RecientesController>().isActiveAndEnabled);
	}

	// A wrong password, or a user the server doesn't hold, shows the server's message in the login screen.
	[Fact]
	public void WrongPasswordShowsTheError()
	{
		Game.Start(30);
		string usuario = "luis" + Guid.NewGuid().ToString("N").Substring(0, 6);
		CrearCuenta(usuario, "secreto1");
		var login = Login(usuario, "otra");
		Assert.True(login.isActiveAndEnabled);
		Assert.Equal("Wrong user name or password", login.MensajeError.text);
		login.MensajeError.text = "";
		Login("nadie" + usuario, "x");
		Assert.Equal("The user 'nadie" + usuario + "' does not exist", login.MensajeError.text);
		// an empty user is no mistake to the code: it is the guest login (Controller_Login_UI.Loguin_Guest sends "", ""),
		// which takes the user in
		login.MensajeError.text = "";
		Login("", "x");
		Assert.False(login.isActiveAndEnabled);
	}
}
