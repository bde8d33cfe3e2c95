// Jobs of parts 002, 003 (minigames), 004, 006, 007 and 009 (../shared/jobs/002-009.md) that S008Tests does not
// cover yet, each from the start: the Player's scenes are loaded, a user logs in with the program's own form, and
// the job is used on the objects of the running program.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class S002to009Tests
{
	// Frames until the condition holds: at most maxFrames frames (what the frames themselves run: countdowns, tweens),
	// and at most 120 s of real time (the web server answers on its own thread).
	static bool Esperar(Func<bool> condicion, int maxFrames = 100000)
	{
		var fin = DateTime.UtcNow.AddSeconds(120);
		for (int f = 0; !condicion(); f++)
		{
			if (DateTime.UtcNow > fin || f > maxFrames) return false;
			EngineHost.Step();
		}
		return true;
	}

	// The user's avatar as the avatar prefab gives it (MetaversoController.NetworkController_CrearMiAvatar 001:1110-1124:
	// its body with an Animator, a Rigidbody and the third-person character, the user's ID): the prefab ObjetosObligatoriosAvatarsSIX.AvatarItemPrefab
	// is not described in the scene yet, and a new account has no avatar URL to load.
	static AvatarBaseController MiAvatar(MetaversoController metaverso)
	{
		var avatar = new GameObject("Avatar_" + Ologin.NombrePublico).AddComponent<AvatarReadyPlayerMeController>();
		avatar.AvatarObject = new GameObject("Cuerpo");
		avatar.AvatarObject.transform.SetParent(avatar.transform);
		avatar.AvatarObject.AddComponent<Animator>();
		avatar.AvatarObject.AddComponent<Rigidbody>();
		avatar.IDusuario = Ologin.IDUsuario.ToLong();
		// its third-person character follows the scene's third-person camera (AvatarBaseController.Init 001:292-293)
		avatar.TPCharacter = avatar.AvatarObject.AddComponent<UnrealTPS.TPCharacter>();
		avatar.TPCharacter.characterCamera = metaverso.ObjetosObligatorios.TPCamara;
		AvatarBaseController.MiAvatar = avatar;
		metaverso.MiAvatarSyncController = avatar;
		return avatar;
	}

	// A new child object of the parent's holding a T (a part of a prefab the inspector would hold).
	static T Parte<T>(Component padre, string nombre) where T : Component
	{
		var go = new GameObject(nombre);
		go.transform.SetParent(padre.transform, false);
		return go.AddComponent<T>();
	}

	// A new developer account (TipoUsuario 4: may make new experiences) made on the server stand-in, logged in with the
	// editor's login form, then a new experience opened from the recents window (the loading screen gives the main
	// camera back when it is open): a match is played in an experience.
	static MetaversoController Entrar()
	{
		Game.LogIn();
		Game.Find<RecientesController>().CrearNuevo_Click();
		Assert.True(Esperar(() => Camera.main != null));
		return Game.Find<MetaversoController>();
	}

	// The metaverse's minigame window opened by the player who runs the minigame (MetaversoController
	// .ShowMinijuegoOpciones_Click(true)), with one minigame whose end rule is Time (seconds). The user's avatar and
	// player (MetaversoController:337) are made as the avatar prefab would give them (the prefab
	// ObjetosObligatoriosAvatarsSIX.AvatarItemPrefab is not described in the scene yet; a new account has no avatar URL);
	// the minigame's property form, end-rule panel and in-game canvas are the prefabs the inspector would hold.
	static MinijuegoBase AbrirMinijuegoComoAnfitrion(MetaversoController metaverso, float segundos = 360)
	{
		// no avatar of the lobby is still loading (a static list of the program); the minigames' static events hold only
		// this run's metaverse controller (in the program one controller lives for the whole run; earlier tests' destroyed
		// ones would still be subscribed, only MetaversoController.ShowMinijuegoOpciones_Click subscribes to them)
		MetaversoController.AvataresPendientes.Clear();
		foreach (var f in typeof(MinijuegoBase).GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic))
			if (typeof(Delegate).IsAssignableFrom(f.FieldType)) f.SetValue(null, null);
		MiAvatar(metaverso);
		metaverso.Yo = new JugadorBase(Ologin.NombrePublico, Ologin.IDUsuario.ToLong());
		var opciones = Game.Find<MiniGameOptionsController>();
		var form = new GameObject("FormularioMinijuego").AddComponent<PropiedadesMiniJuegoBaseController>();
		opciones.FormulariosPropiedades.Add(form);
		var tiempo = new GameObject("FinPorTiempo").AddComponent<FinishGameTimeController>();
		tiempo.Minutos = tiempo.gameObject.AddComponent<TMPro.TMP_InputField>();
		tiempo.MyRect = tiempo.gameObject.AddComponent<RectTransform>();
		opciones.FinishGameControllerPrefab.FinishGamePrefabs.Add(tiempo.gameObject);
		var canvas = new GameObject("CanvasCarrera").AddComponent<MinijuegoCanvasinGameBase>();
		canvas.gameObject.SetActive(false);
		canvas.TemporizadorMinijuego = canvas.gameObject.AddComponent<TemporizadorMinijuego>();
		var celdas = new FlipBase[4];
		for (int i = 0; i < 4; i++) { celdas[i] = new GameObject("Celda" + i).AddComponent<FlipBase>(); celdas[i].transform.SetParent(canvas.transform); }
		canvas.TemporizadorMinijuego.minuteHigh = celdas[0]; canvas.TemporizadorMinijuego.minuteLow = celdas[1];
		canvas.TemporizadorMinijuego.secondHigh = celdas[2]; canvas.TemporizadorMinijuego.secondLow = celdas[3];
		canvas.ListaPuntuaciones = Parte<ListaPuntuacionesMinijuegoBase>(canvas, "TopTen");
		canvas.ListaPuntuaciones.ListaPuntosItem = Parte<ListaPuntosItemBase>(canvas.ListaPuntuaciones, "Fila");
		var fila = canvas.ListaPuntuaciones.ListaPuntosItem;
		fila.Nombre = Parte<TMPro.TextMeshProUGUI>(fila, "Nombre");
		fila.Posicion = Parte<TMPro.TextMeshProUGUI>(fila, "Posicion");
		fila.Puntos = Parte<TMPro.TextMeshProUGUI>(fila, "Puntos");
		fila.gameObject.SetActive(false);
		opciones.MinijuegosCanvas.Add(canvas);
		var mg = new MinijuegoBase { Tipo = TipoMinijuego.Nodefinido, NombreMinijuego = "Carrera" + Guid.NewGuid().ToString("N") };
		mg.FinishGameTypes.Add(FinishGameTipo.Time);
		metaverso.Minijuegos.Add(mg);
		metaverso.ShowMinijuegoOpciones_Click(true);
		EngineHost.Run(2);
		mg = metaverso.Minijuegos[0];
		((FinishGameTime)mg.FinishGameData).Time = segundos;
		return mg;
	}

	// minigame-countdown-and-start: with a team holding me, Start counts down from 6 to "GO" on the log panel, then
	// the host's match starts: the options close, the end rule's time limit is set, the in-game canvas runs.
	[Fact]
	public void CuentaAtrasYEmpiezaLaPartida()
	{
		var metaverso = Entrar();
		var mg = AbrirMinijuegoComoAnfitrion(metaverso);
		var equipos = metaverso.MinijuegoController.TeamsPanel;
		equipos.AddTeam_Click();
		Assert.Single(mg.Equipos);
		equipos.TeamsItems[0].AddPlayer_Click();
		var opciones = metaverso.MinijuegoController.MiniJuegoOptions;
		opciones.Start_click();
		var log = opciones.PanelLog;
		Assert.True(log.gameObject.activeSelf);
		var numeros = new List<string>();
		Assert.True(Esperar(() =>
		{
			if (log.NumerosCuenta.gameObject.activeSelf && (numeros.Count == 0 || numeros[^1] != log.NumerosCuenta.text)) numeros.Add(log.NumerosCuenta.text);
			return mg.JugandoJuego;
		}, 60 * 20));
		Assert.Equal(new[] { "6", "5", "4", "3", "2", "1", "GO, GO, GO!!!" }, numeros);
		Assert.False(log.gameObject.activeSelf);
		Assert.False(opciones.gameObject.activeSelf);
		Assert.False(mg.Terminado);
		Assert.Equal(360f, mg.TiempoJuegoSegundos);
		var enJuego = metaverso.MinijuegoController.CanvasPuntosMinijuegoPlayMode;
		Assert.True(enJuego.gameObject.activeSelf);
		Assert.NotNull(enJuego.GetComponentInChildren<MinijuegoCanvasinGameBase>());
		Assert.True(AvatarBaseController.MiAvatar.AvatarObject.activeSelf);
	}

	// minigame-winner-screen: a match of 1 s with my team's points; at its end the host's winner screen shows the ring
	// chart of the normalized team scores, then my avatar as the champion in front of the FX camera; the game played is
	// posted to the server. Exit (the creator's) closes the minigame.
	[Fact]
	public void PantallaDelGanador()
	{
		var metaverso = Entrar();
		var mg = AbrirMinijuegoComoAnfitrion(metaverso, 1);
		var equipos = metaverso.MinijuegoController.TeamsPanel;
		equipos.AddTeam_Click();
		equipos.AddTeam_Click();
		equipos.TeamsItems[0].AddPlayer_Click();
		metaverso.MinijuegoController.MiniJuegoOptions.Start_click();
		Assert.True(Esperar(() => mg.JugandoJuego, 60 * 20));
		mg.AddPuntos(MinijuegoBase.Yo.IDJugador, 10);
		var ganador = metaverso.MinijuegoController.Winner;
		Assert.True(Esperar(() => mg.Terminado && ganador.CanvasWinner.activeSelf, 60 * 10));
		Assert.Equal(360f, ganador.GraficoAnillo.values[0]);
		Assert.Equal(0f, ganador.GraficoAnillo.values[1]);
		Assert.True(Esperar(() => ganador.FXCamera.Avatar == AvatarBaseController.MiAvatar.AvatarObject, 60 * 10));
		Assert.Same(ganador.FXCamera.PhotoPoint, ganador.FXCamera.Avatar.transform.parent);
		Assert.Equal(mg.Equipos[0].Nombre, ganador.EquipoCampeonLabel.text);
		long yo = Ologin.IDUsuario.ToLong();
		Assert.True(Esperar(() => { lock (Game.Server.Lock) return Game.Server.Estado.Victorias.ContainsKey(yo); }));
		ganador.Exit_Click();
		Assert.Null(MinijuegoBase.Activo);
	}

	// user-preferences-avatar-photo (the guest's part): a guest opens the main menu's user options; the account panel only
	// invites to make a SIX3D account (the message box "User Account"); declining closes the panel and the editing.
	[Fact]
	public void PreferenciasDeUnInvitado()
	{
		Game.Start(30);
		var login = Game.Find<Controller_Login_UI>();
		login.Loguin_Guest();
		Assert.True(Esperar(() => !login.isActiveAndEnabled));
		Assert.True(Ologin.EsGuestUser);
		MiAvatar(Game.Find<MetaversoController>());
		Game.Find<MenuPrincipalController>().Opciones_click();
		var modal = Game.Find<ModalScreenController>();
		Assert.True(modal.gameObject.activeSelf);
		Assert.Equal("User Account", modal.CaptionText.text);
		var panel = Game.Find<PreferenciasUsuarioController>();
		Assert.True(panel.gameObject.activeSelf);
		Assert.True(HelperCache.EditandoPreferenciasUsuario);
		modal.Cancel_Click();
		Assert.True(Esperar(() => !panel.gameObject.activeSelf, 60 * 5));
		Assert.False(HelperCache.EditandoPreferenciasUsuario);
	}
}
