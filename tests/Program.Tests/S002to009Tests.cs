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

	// A new developer account (TipoUsuario 4: may make new experiences) whose avatar URL the account panel saved, logged in
	// with the editor's login form (the user's avatar loads), then a new experience opened from the recents window: a match is
	// played in an experience.
	static MetaversoController Entrar()
	{
		Game.LogIn(avatarURL: "https://models.readyplayer.me/" + Guid.NewGuid().ToString("N") + ".glb");
		Game.NewExperience();
		var metaverso = Game.Find<MetaversoController>();
		Assert.True(Game.Until(() => metaverso.MiAvatarSyncController != null, 20));
		return metaverso;
	}

	// The metaverse's minigame window opened by the player who runs the minigame (MetaversoController
	// .ShowMinijuegoOpciones_Click(true)), on the scene's first minigame, its end rule Time (seconds); the user's player is made from the
	// user's avatar (MetaversoController:337).
	static MinijuegoBase AbrirMinijuegoComoAnfitrion(MetaversoController metaverso, float segundos = 360)
	{
		metaverso.Yo = new JugadorBase(Ologin.NombrePublico, Ologin.IDUsuario.ToLong());
		metaverso.ShowMinijuegoOpciones_Click(true);
		EngineHost.Run(2);
		var mg = metaverso.Minijuegos[0];
		((FinishGameTime)mg.FinishGameData).Time = segundos;
		return mg;
	}

	// minigame-countdown-and-start + minigame-ingame-hud: with a team holding me, Start counts down from 6 to "GO" on the log
	// panel, then the host's match starts: the options close, the end rule's time limit is set, the editor goes into play mode
	// with the third-person player (MetaversoController.StartMinijuego -> CintaMain .StartYColocarObjetos:101 Play_Click(false)) and the in-game
	// canvas runs the match (its clock advances a second in a second of frames, CanvasPuntosMinijuegoPlayMode.FixedUpdate).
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
		EngineHost.Run(5);
		Assert.Equal(HelperCache.TipoModoSeleccion.PlayMode, Game.Find<CintaMain_MeshEditor>().ModoSeleccionActiva);
		var players = Game.Find<PlayersControllersCam>();
		Assert.True(players.Activo);
		Assert.Equal(TipoControllerPlayer.TerceraPersona, players.TipoControllerActivo);
		Assert.True(HelperCache.PlayingMinijuego);
		float t0 = mg.TiempoJugado;
		EngineHost.Run(60);
		Assert.True(mg.TiempoJugado > t0 + 0.9f);
	}

	// minigame-teams-panel: three teams added, the first removed with its row's remove button, then one more added: the new
	// team takes an id (and so a "Team N" name) no other team has.
	[Fact]
	public void EquipoNuevoTrasQuitarUnoTieneSuPropioID()
	{
		var metaverso = Entrar();
		var mg = AbrirMinijuegoComoAnfitrion(metaverso);
		var equipos = metaverso.MinijuegoController.TeamsPanel;
		equipos.AddTeam_Click();
		equipos.AddTeam_Click();
		equipos.AddTeam_Click();
		equipos.TeamsItems[0].RemoveTeam_click();
		equipos.AddTeam_Click();
		Assert.Equal(3, mg.Equipos.Count);
		Assert.Equal(3, mg.Equipos.Select(e => e.IDEquipo).Distinct().Count());
		Assert.Equal(3, equipos.TeamsItems.Select(t => t.Nombre.text).Distinct().Count());
	}

	// minigame-winner-screen: a match of 1 s with my team's points; at its end the host's winner screen shows the ring
	// chart of the normalized team scores, then my avatar as the champion in front of the FX camera; the game played is
	// posted to the server. Exit (the creator's) closes the minigame.
	[Fact]
	public void PantallaDelGanador()
	{
		var metaverso = Entrar();
		var mg = AbrirMinijuegoComoAnfitrion(metaverso, 1);
		// the photo point away from where my avatar stands, the champions' camera in front of it
		var fx = metaverso.MinijuegoController.Winner.FXCamera;
		fx.PhotoPoint.position = new Vector3(5, 0, 0);
		fx.CamaraCampeones.transform.position = new Vector3(5, 1, -3);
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
		// the champion stands upright at the photo point, facing the camera
		Assert.Equal(0f, Vector3.Distance(fx.PhotoPoint.position, fx.Avatar.transform.position), 3);
		var haciaCamara = fx.CamaraCampeones.transform.position - fx.Avatar.transform.position;
		haciaCamara.y = 0;
		Assert.Equal(0f, Vector3.Angle(haciaCamara, fx.Avatar.transform.forward), 0);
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
