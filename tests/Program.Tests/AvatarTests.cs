// Jobs of the user's avatar (../shared/jobs/001-a.md, 001-b.md, 002-009.md), each from the start: a user whose account holds an
// avatar URL logs in, the editor makes the user's avatar (MetaversoController.CrearAvatarFromLogin) from the avatar prefab and Ready
// Player Me's loaded avatar (a blank one: stubs/Packages/ReadyPlayerMe), and the job's code is used on it.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class AvatarTests
{
	// The editor with a user logged in whose account holds an avatar URL (saved by the account panel of an earlier session:
	// updateavatarinfo.aspx), as Game.LogIn does; the user's avatar once it is made. The URL unique to the test.
	static AvatarBaseController Entrar(out string usuario, out string url)
	{
		// a fresh program is not playing (a static: a test that entered play mode and never left would make CintaMain.SetAvatar,
		// .VistasYEscena:423, start play mode inside the avatar's loaded handler)
		url = "https://models.readyplayer.me/" + Guid.NewGuid().ToString("N") + ".glb";
		usuario = Game.LogIn(avatarURL: url);
		var metaverso = Game.Find<MetaversoController>();
		Assert.True(Game.Until(() => metaverso.MiAvatarSyncController != null, 20));
		return metaverso.MiAvatarSyncController;
	}

	// metaverse-session (avatar creation/registration): at login the user's avatar is made from the avatar prefab and the loaded
	// avatar, and registered as the user's own: the metaverse's, the network's and the helpers' references point at it.
	[Fact]
	public void LoginMakesAndRegistersTheUsersAvatar()
	{
		var avatar = Entrar(out string usuario, out string url);
		Assert.Same(avatar, AvatarBaseController.MiAvatar);
		Assert.Equal("Avatar_" + usuario, avatar.name);
		Assert.Equal(url, avatar.AvatarURL);
		Assert.True(avatar.Inicializado);
		Assert.Same(avatar.transform, avatar.AvatarObject.transform.parent);
		Assert.Same(avatar.AvatarSyncPTWController, HelperNetWork.NetworkControllerPTW.MiAvatarSyncController);
		Assert.Same(avatar.AvatarObject.transform, HelperNetWork.MiAvatarTransform);
		Assert.Same(avatar.Cabeza, HelperNetWork.MiAvatarCabezaTransform);
		Assert.False(MetaversoController.CargandoMiAvatar);
	}

	// avatar-required-objects: what every avatar takes from the scene's bundle (MetaversoController.ObjetosObligatorios): the
	// animator controller, the third-person camera following it, the head's look target, the ground layer of its motor.
	[Fact]
	public void TheAvatarTakesTheRequiredObjects()
	{
		var avatar = Entrar(out _, out _);
		var obligatorios = Game.Find<MetaversoController>().ObjetosObligatorios;
		Assert.NotNull(obligatorios.UnrealTPRuntimeAnimatorController);
		Assert.Same(obligatorios.UnrealTPRuntimeAnimatorController, avatar.Animator.runtimeAnimatorController);
		Assert.Same(avatar.AvatarObject.transform, obligatorios.TPCamara.Target);
		Assert.Same(obligatorios.TPCamara, avatar.TPCharacter.characterCamera);
		Assert.NotNull(obligatorios.Head_IK_Target);
		Assert.Same(obligatorios.Head_IK_Target, avatar.IK.LookTarget);
		Assert.Equal(obligatorios.groundLayerTPMOtor.value, avatar.TPCMotor.groundLayer.value);
	}

	// avatar-nameplate: the canvas over the avatar shows the player's name, its loading sign is gone once the avatar is in, and it
	// rides on the avatar's head, 0.691 above it.
	[Fact]
	public void TheNameplateRidesOnTheHeadWithTheName()
	{
		var avatar = Entrar(out string usuario, out _);
		var placa = avatar.CanvasAvatar;
		Assert.Equal(usuario, placa.Nombre.text);
		Assert.False(placa.CargandoVisible);
		Assert.Same(avatar.Cabeza, placa.transform.parent);
		Assert.Equal(avatar.Cabeza.position.y + 0.691f, placa.transform.position.y, 3);
		Assert.Same(placa.SliderVida, HelperNetWork.Vida);
	}

	// The user's account panel, as its user opens it from the main menu of an open experience (a new one; the loading screen gives
	// the main camera back when it is open): MenuPrincipalController.Opciones_click.
	static PreferenciasUsuarioController PanelDeCuenta()
	{
		Game.NewExperience();
		Game.Find<MenuPrincipalController>().Opciones_click();
		EngineHost.Run(2);
		var panel = Game.Find<PreferenciasUsuarioController>();
		Assert.True(panel.isActiveAndEnabled);
		return panel;
	}

	// avatar-emotion-gestures: the account panel's emotions drive the user's avatar: a kiss (one emotion at a time, as an Animator
	// bool) and the Happy slider (0..255, the Animator's HappyRange, kept in the user's data).
	[Fact]
	public void TheEmotionsPanelDrivesTheAvatarsFace()
	{
		var avatar = Entrar(out _, out _);
		var emociones = PanelDeCuenta().PanelEmocionesAvatar;
		Assert.Same(avatar.AvatarSyncPTWController, emociones.Avatar);
		emociones.EmocionSeleccionada_click((int)TipoEmocion.Triste);
		emociones.EmocionSeleccionada_click((int)TipoEmocion.Beso);
		Assert.True(avatar.Animator.GetBool("Beso"));
		Assert.False(avatar.Animator.GetBool("Triste"));
		emociones.Happy.value = 200;
		emociones.Happy_Change();
		Assert.Equal(200f, avatar.Animator.GetFloat("HappyRange"));
		Assert.Equal(200, Ologin.Emociones.Happy);
	}

	// user-preferences-avatar-photo (the avatar): the account panel shows the user's name and avatar URL; a new URL typed and
	// loaded gives the user a new avatar (the old one goes), and Update (confirmed) saves it on the server.
	[Fact]
	public void TheAccountPanelLoadsAndSavesANewAvatar()
	{
		var viejo = Entrar(out string usuario, out string url);
		var metaverso = Game.Find<MetaversoController>();
		var panel = PanelDeCuenta();
		Assert.Equal(usuario, panel.NombreUsuario.text);
		Assert.Equal(url, panel.URLAvatar.text);
		string nueva = "https://models.readyplayer.me/" + Guid.NewGuid().ToString("N") + ".glb";
		panel.URLAvatar.text = nueva;
		panel.URLAvatar_Change();
		panel.LoadAvatar_click();
		Assert.True(Game.Until(() => metaverso.MiAvatarSyncController != null && metaverso.MiAvatarSyncController != viejo, 20));
		var nuevo = metaverso.MiAvatarSyncController;
		Assert.Equal(nueva, nuevo.AvatarURL);
		Assert.Same(nuevo, AvatarBaseController.MiAvatar);
		Assert.True(viejo == null);
		Assert.Same(nuevo.AvatarSyncPTWController, panel.PanelEmocionesAvatar.Avatar);
		Assert.True(panel.UpdateAvatar.interactable && panel.UpdateAvatar.gameObject.activeSelf);
		panel.UpdateAvatar_Click();
		Game.Find<ModalScreenController>().OK_Click();
		var cuenta = Game.Server.Estado.CuentaPorUsuario(usuario);
		Assert.True(Game.Until(() => cuenta.URLAvatar == nueva, 20));
		Assert.Equal(nueva, Ologin.URLAvatar);
	}

	// user-preferences-avatar-photo (the random avatar): "random" asks the server for an avatar URL another account saved (one made
	// first here), shows it and loads it as the user's avatar.
	[Fact]
	public void TheAccountPanelLoadsARandomAvatar()
	{
		Game.LogIn(avatarURL: "https://models.readyplayer.me/" + Guid.NewGuid().ToString("N") + ".glb");
		var viejo = Entrar(out string usuario, out string url);
		var metaverso = Game.Find<MetaversoController>();
		var panel = PanelDeCuenta();
		panel.RandomAvatar_Click();
		Assert.True(Game.Until(() => metaverso.MiAvatarSyncController != null && metaverso.MiAvatarSyncController != viejo, 20));
		string otra = metaverso.MiAvatarSyncController.AvatarURL;
		Assert.Equal(otra, panel.URLAvatar.text);
		Assert.NotEqual(url, otra);
		lock (Game.Server.Lock) Assert.Contains(Game.Server.Estado.Cuentas, c => c.URLAvatar == otra && c.NombrePublico != usuario);
	}

	// user-preferences-avatar-photo (the photo): the account panel routes the main camera into its render texture and hooks the
	// camera (RenderTextureCamera), whose OnRenderImage hands each rendered frame to the panel; Take photo keeps the latest frame
	// as the photo, Send posts it as a JPG and the server keeps it where the profiles fetch it (ProfileIconController:
	// /six/presentaciones/{id}/profile/profile_{b64(id)}.jpg). The stand-in's pictures are plain: the photo is blank.
	[Fact]
	public void TheAccountPanelTakesAndSendsAPhoto()
	{
		Entrar(out _, out _);
		var panel = PanelDeCuenta();
		var camara = HelperNetWork.MainCamera;
		Assert.NotNull(panel.RenderTexture);
		Assert.Same(panel.RenderTexture, camara.targetTexture);
		var gancho = camara.GetComponent<RenderTextureCamera>();
		Assert.True(gancho.enabled);
		int frames = 0;
		gancho.TexturaGrabada += t => frames++;
		EngineHost.Step();
		Assert.Equal(1, frames);
		panel.TakePhoto_Click();
		Assert.NotNull(panel.Foto);
		Assert.Same(panel.Foto, panel.FotoIcon.texture);
		Assert.True(panel.PanelOpcionesPhoto.activeSelf);
		panel.SendPhoto_Click();
		string ruta = ProgramServerStub.StubServer.RutaFotoPerfil(long.Parse(Ologin.IDUsuario));
		Assert.True(Game.Until(() => Game.Server.Estado.DameFichero(ruta) != null, 20));
		var recibida = new Texture2D(2, 2);
		Assert.True(recibida.LoadImage(Game.Server.Estado.DameFichero(ruta)));
		Assert.Equal(panel.Foto.width, recibida.width);
		Assert.Equal(panel.Foto.height, recibida.height);
	}

	// Frames of the program with the other player's client ticked (as the protocol test bench ticks its clients) until the
	// condition holds: the UDP sockets answer on their own threads, so at most 20 s of real time.
	internal static bool Esperar(Func<bool> condicion, NetCoreClientPTW otro)
	{
		var fin = DateTime.UtcNow.AddSeconds(20);
		while (!condicion())
		{
			if (DateTime.UtcNow > fin) return false;
			otro?.PreUpdatePTW();
			otro?.UpdatePTW();
			EngineHost.Step();
			otro?.LateUpdatePTW();
			System.Threading.Thread.Sleep(2);
		}
		return true;
	}

	// The user with an avatar makes a lobby (new experience > Make lobby > local host, this machine as the UPnP router:
	// PROGRAM_NAT=loopback) and another player, bea (user 77), joins it on the chat, voice and metaverse channels, as the
	// protocol test bench adds a client; the server tells the user's program to make bea's avatar, which Ready Player Me loads.
	// One process: bea's client marks her avatar as loading in the same (static) network controller her own program would
	// have, so that mark is taken out of the user's list when the server greets her (her program keeps its own).
	internal static MetaversoController LobbyConOtro(out NetCoreClientPTW otro, out AvatarBaseController suyo)
	{
		Entrar(out _, out _);
		var metaverso = Game.Find<MetaversoController>();
		Game.NewExperience();
		metaverso.MakeLobby_Click();
		Game.LocalHost(metaverso);
		var nc = metaverso.NetworkController;
		nc.NetHelloServerRecividoEvent += (c, canal, nhs) => { if (c.IDUsuario == 77) nc.AvataresCargandose.RemoveAll(x => x == 77); };
		var cli = new NetCoreClientPTW();
		int puerto = metaverso.LobbyManager.LobbyConexion.Puerto.ToINT();
		for (int i = 0; i < cli.Canales.Count; i++)
		{
			cli.Canales[i].Port = puerto + i;
			cli.Canales[i].IP = "127.0.0.1";
		}
		foreach (var canal in new[] { CanalComunicacion.Canal200, CanalComunicacion.CanalAudio, CanalComunicacion.Canal1300 })
			cli.InitClient(canal, 7, TipoNetCoreConexion.Cliente, "bea", 77);
		otro = cli;
		Assert.True(Esperar(() => metaverso.Avatares.Count == 1 && nc.Servidor.Canales[CanalComunicacion.Canal1300].Conexiones.Count == 2, cli));
		suyo = metaverso.Avatares[0];
		return metaverso;
	}

	// metaverse-session (the other player's avatar): made when the server announces her, loaded, registered as a remote copy
	// driven by the network (its sync motor), under her name.
	// avatar-chat-bubble: a chat line of the other player comes up over her avatar, typed out character by character.
	[Fact]
	public void TheOtherPlayersChatComesUpOverHerAvatar()
	{
		var metaverso = LobbyConOtro(out var otro, out var suyo);
		Assert.Equal("Avatar_bea", suyo.name);
		Assert.False(suyo.SoyYo);
		Assert.NotNull(suyo.TCPMotorPTWSync);
		Assert.Equal("bea", suyo.CanvasAvatar.Nombre.text);
		otro.SendMensaje(new NetMensajeChat(77, "hola"), CanalComunicacion.Canal200, TipoDatagrama.MandameAcusedeRecibo);
		var burbuja = suyo.CanvasAvatar.PanelChatAvatarPTW;
		Assert.True(Esperar(() => burbuja.Chat.text.Length > 0, otro));
		Assert.True(burbuja.gameObject.activeSelf);
		Assert.StartsWith("h", burbuja.Chat.text);
		Assert.True(Esperar(() => burbuja.Chat.text.StartsWith("hola"), otro));
	}

	// metaverse-session (avatar registration): a new avatar the user loads from the account panel while in a lobby is the user's
	// own, not taken for another player's: the network's list of other players' avatars still holds only bea's.
	[Fact]
	public void AnAvatarLoadedInALobbyIsNotTakenForAnotherPlayers()
	{
		var metaverso = LobbyConOtro(out var otro, out var suyo);
		var viejo = metaverso.MiAvatarSyncController;
		Game.Find<MenuPrincipalController>().Opciones_click();
		EngineHost.Run(2);
		var panel = Game.Find<PreferenciasUsuarioController>();
		panel.URLAvatar.text = "https://models.readyplayer.me/" + Guid.NewGuid().ToString("N") + ".glb";
		panel.URLAvatar_Change();
		panel.LoadAvatar_click();
		Assert.True(Esperar(() => metaverso.MiAvatarSyncController != null && metaverso.MiAvatarSyncController != viejo, otro));
		Assert.Equal(new[] { suyo.AvatarSyncPTWController }, metaverso.NetworkController.Avatares);
	}

	// avatar-controller (EnterPlayMode): the editor's Play (third person) plays the user's avatar: the third-person player follows
	// it (CintaMain.SetAvatar made it the editor's character when it loaded), the avatar is turned on (Preinit left it off), its
	// show/hide structure is built from its character and it takes the active audio listener.
	[Fact]
	public void PlayModePlaysTheUsersAvatar()
	{
		var avatar = Entrar(out _, out _);
		var editor = Game.NewExperience();
		Assert.Same(avatar.transform, editor.Players[0]);
		Assert.False(avatar.enabled);
		editor.Play_Click(false);
		EngineHost.Run(10);
		Assert.Equal(HelperCache.TipoModoSeleccion.PlayMode, editor.ModoSeleccionActiva);
		Assert.Same(avatar.AvatarObject.transform, Game.Find<PlayersControllersCam>().PlayerTPS.Target);
		Assert.True(avatar.enabled);
		Assert.NotNull(avatar.EstructuraAvatar);
		Assert.Same(avatar.AudioListener, AudioListenerExtensions.activeAudioListener);
		// Escape gives the editor back (the open network panels of earlier tests' scenes, a static list, are gone)
		HelperNetWork.PanelesNetworkActivos.RemoveAll(p => p == null);
		EngineHost.PressKey(KeyCode.Escape);
		EngineHost.Step();
		EngineHost.ReleaseKey(KeyCode.Escape);
		EngineHost.Run(10);
		Assert.NotEqual(HelperCache.TipoModoSeleccion.PlayMode, editor.ModoSeleccionActiva);
	}

	// remote-avatar-motion-sync (SyncToBytes/SyncFromBytes of avatar-controller): the motor state of an avatar, packed as the
	// local avatar sends it every frame (its pose message), moves the remote copy's sync motor the same way. The other player's
	// message is made from the user's own avatar's pose with her ID (AvatarSincronizacionMensaje's FakeUser, one process).
	[Fact]
	public void AnAvatarsMotorStateDrivesItsRemoteCopy()
	{
		var metaverso = LobbyConOtro(out var otro, out var suyo);
		var mio = metaverso.MiAvatarSyncController;
		// W held: the user's avatar walks forward (its TPC character puts the input into its motor)
		EngineHost.PressKey(KeyCode.W);
		var sync = mio.AvatarSyncPTWController;
		Assert.True(Esperar(() => sync.BytesTransformadasSerializar.Length > 4 && BitConverter.ToSingle(sync.BytesTransformadasSerializar, 0) == 1f, otro));
		otro.SendMensaje(new AvatarSincronizacionMensaje(sync, true, 77), CanalComunicacion.Canal200, TipoDatagrama.SyncForAll);
		EngineHost.ReleaseKey(KeyCode.W);
		Assert.True(Esperar(() => suyo.TCPMotorPTWSync.Vertical == 1f, otro));
		Assert.Equal(mio.TPCMotor.locomotionType, suyo.TCPMotorPTWSync.locomotionType);
	}

	// avatar-pose-and-voice-sync (the voice): the other player's voice, sent as her program's recorder sends it (AudioRECPTW.
	// EnviarMuestras: one sound message a datagram of the audio channel), comes through the server to her avatar, which plays it
	// positionally (its 3D AudioSource's clip holds the samples); only the user's own avatar listens.
	[Fact]
	public void TheOtherPlayersVoicePlaysFromHerAvatar()
	{
		LobbyConOtro(out var otro, out var suyo);
		var muestras = new float[100];
		for (int i = 0; i < muestras.Length; i++) muestras[i] = 0.45f * Mathf.Sin(2 * Mathf.PI * 440 * i / 16000f);
		var datagramas = new DatagramasPTW(CanalComunicacion.CanalAudio, TipoDatagrama.Sound, false);
		var datagrama = new DatagramaPTW(CanalComunicacion.CanalAudio, TipoDatagrama.Sound, 77, 77, 0);
		datagrama.AddDatos(new NetSoundData(muestras, 77).Bytes);
		datagramas.AddDatagrama(datagrama, CanalComunicacion.CanalAudio);
		var voz = suyo.AvatarSyncPTWController.AudioReader;
		otro.SendRecAudioToServer(datagramas);
		Assert.True(Esperar(() => voz.MuestrasRecibidas == muestras.Length, otro));
		Assert.Same(suyo.AvatarObject.GetComponent<AudioSource>(), voz.AudioSource);
		Assert.True(voz.AudioSource.isPlaying);
		Assert.Equal(1f, voz.AudioSource.spatialBlend);
		var sonando = new float[muestras.Length];
		voz.AudioSource.clip.GetData(sonando, 0);
		Assert.Equal(muestras, sonando);
		Assert.False(suyo.AudioListener.enabled);
	}

	// minigame-countdown-and-start (the guest's side): another player runs a minigame in the user's lobby: her "make minigame"
	// opens the user's minigame window as a guest, the user's player made from the user's avatar (MetaversoController:337-340);
	// her Start begins the user's countdown (6, 5 ...) and her match start cuts it short: the match runs, the user's avatar
	// shown.
	[Fact]
	public void AnotherPlayersMinigameCountsDownAndStartsForTheUser()
	{
		var metaverso = LobbyConOtro(out var otro, out _);
		// the scene's first minigame (its end rule Time), the one the window opens on
		var mg = metaverso.Minijuegos[0];

		var mio = metaverso.MiAvatarSyncController;
		otro.SendMensaje(new Minijuego_MensajeSinArgumentos(TipoMensajeMinijuego.SinArgumentos_CrearClick), CanalComunicacion.Canal1300, TipoDatagrama.SyncForAll_MandarAcuseRecibo);
		Assert.True(Esperar(() => MinijuegoBase.Yo != null && MinijuegoBase.Yo.IDJugador == mio.IDusuario, otro));
		Assert.False(MinijuegoBase.HagoYoelMinijuego);
		Assert.Equal(mio.NombreJugador, MinijuegoBase.Yo.Nombre);
		Assert.Contains(MinijuegoBase.Jugadores, j => j.IDJugador == 77);
		otro.SendMensaje(new Minijuego_MensajeSinArgumentos(TipoMensajeMinijuego.SinArgumentos_Startclick), CanalComunicacion.Canal1300, TipoDatagrama.SyncForAll_MandarAcuseRecibo);
		var cuenta = metaverso.MinijuegoController.MiniJuegoOptions.PanelLog;
		Assert.True(Esperar(() => cuenta.gameObject.activeSelf && cuenta.NumerosCuenta.gameObject.activeSelf && cuenta.NumerosCuenta.text == "5", otro));
		Assert.Same(MinijuegoBase.Yo, mio.Jugador);
		mio.Desactivar();
		otro.SendMensaje(new Minijuego_MensajeSinArgumentos(TipoMensajeMinijuego.SinArgumentos_PartidaIniciada), CanalComunicacion.Canal1300, TipoDatagrama.SyncForAll_MandarAcuseRecibo);
		Assert.True(Esperar(() => !cuenta.gameObject.activeSelf && MinijuegoBase.Activo != null, otro));
		Assert.Equal(mg.NombreMinijuego, MinijuegoBase.Activo.NombreMinijuego);
		Assert.True(MinijuegoBase.Activo.JugandoJuego);
		Assert.True(metaverso.MinijuegoController.CanvasPuntosMinijuegoPlayMode.gameObject.activeSelf);
		Assert.True(mio.AvatarObject.activeSelf);
	}

	// the meeting point (lobby window's button, GestionarMensajesMetaverso.ProcesarMensajeSIXPP): another player calls everyone to
	// her place; the user's avatar is moved there.
	[Fact]
	public void TheMeetingPointBringsTheUsersAvatar()
	{
		var metaverso = LobbyConOtro(out var otro, out _);
		var mio = metaverso.MiAvatarSyncController;
		var punto = new Vector3(20, 0, 5);
		otro.SendMensaje(new MeetingPoint_MSG(punto, Quaternion.Euler(0, 90, 0)), CanalComunicacion.Canal1300, TipoDatagrama.SyncForAll_MandarAcuseRecibo);
		Assert.True(Esperar(() => (mio.Position - punto).magnitude < 0.01f, otro));
		Assert.Same(mio.AvatarObject.transform, mio.TransformadaAvatar);
		Assert.Equal(90f, mio.eulerAngles.y, 2);
	}
}
