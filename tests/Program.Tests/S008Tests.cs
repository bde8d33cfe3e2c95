// Jobs of parts 008 (networking), 002, 003, 004, 006, 007 and 009 (../shared/jobs/002-009.md), each from
// the start: the Player's scenes are loaded (the editor, or the server scene as the preloader loads it with
// -serversix), and the job's code is used on the objects of the running program. Network tests talk real UDP on
// loopback: the server scene's NetworkControllerPTW and clients made as the protocol test bench makes them.
using System;
using System.Collections.Generic;
using System.Linq;
using Unity.Networking.Transport;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class S008Tests
{
	// Base ports for each test's server (4 consecutive UDP ports each), spread so parallel runs rarely meet.
	static int puertoSiguiente = 10000 + new System.Random().Next(0, 900) * 20;

	// The standalone server, as the preloader starts it with "-serversix -puertobase=P": scene "ServerAloneNew".
	static NetworkControllerPTW Servidor(out int puerto)
	{
		Game.Start(5);
		puerto = puertoSiguiente;
		puertoSiguiente += 20;
		Assert.True(ServerArgumentos.CargarArgumentos(new[] { "-serversix", "-puertobase=" + puerto }));
		SceneManager.LoadScene("ServerAloneNew");
		EngineHost.Run(5);
		var prueba = Game.Find<PruebaServidor>();
		Assert.NotNull(prueba);
		Assert.NotNull(prueba.NetworkControllerPTW.Servidor);
		Assert.True(PorralCore.PorralCore.ServerMode);
		Assert.Equal(puerto, ServerArgumentos.PuertoBase);
		// the test process goes on as an editor would: the server flags of this run are put back
		ServerArgumentos.Server = false;
		PorralCore.PorralCore.ServerMode = false;
		LogtoServer.Server = false;
		return prueba.NetworkControllerPTW;
	}

	// A client on channel Canal200, as the protocol test bench adds one (PanelClietePruebasItemController.Init).
	internal static NetCoreClientPTW Cliente(int puerto, ushort id, string nombre, long idUsuario)
	{
		var cli = new NetCoreClientPTW();
		for (int i = 0; i < cli.Canales.Count; i++)
		{
			cli.Canales[i].Port = puerto + i;
			cli.Canales[i].IP = "127.0.0.1";
		}
		cli.InitClient(CanalComunicacion.Canal200, id, TipoNetCoreConexion.Cliente, nombre, idUsuario);
		return cli;
	}

	// Frames (with the extra clients ticked) until the condition holds: the web server and the UDP sockets answer
	// on their own threads, so at most 20 s of real time.
	internal static bool Esperar(Func<bool> condicion, params NetCoreClientPTW[] clientes)
	{
		var fin = DateTime.UtcNow.AddSeconds(20);
		while (!condicion())
		{
			if (DateTime.UtcNow > fin) return false;
			Frames(1, clientes);
			System.Threading.Thread.Sleep(2);
		}
		return true;
	}

	// Frames of the program with the extra clients ticked as PanelClientesPruebaProtocolo ticks them.
	static void Frames(int n, params NetCoreClientPTW[] clientes)
	{
		for (int f = 0; f < n; f++)
		{
			foreach (var c in clientes) { c.PreUpdatePTW(); c.UpdatePTW(); }
			EngineHost.Step();
			foreach (var c in clientes) c.LateUpdatePTW();
		}
	}

	// standalone-instance-server + udp-channel-transport: the server scene listens on the base port; a client
	// connects, says hello, and the server's connection takes the client's user ID.
	[Fact]
	public void ServidorAceptaClienteYHello()
	{
		var nc = Servidor(out int puerto);
		var cli = Cliente(puerto, 1, "ana", 5);
		int aceptadas = 0;
		cli.ConexionAceptada += (core, canal, c) => aceptadas++;
		var conexiones = nc.Servidor.Canales[CanalComunicacion.Canal200].Conexiones;
		Assert.True(Esperar(() => conexiones.Count == 1 && conexiones[0].IDUsuario == 5, cli));
		Frames(30, cli);
		Assert.Equal(1, aceptadas);
		Assert.Single(conexiones);
	}

	// reliable-datagram-protocol + net-message-codecs + network-session-controller: a chat line sent by one
	// client with acknowledgement is relayed by the server to the other client, which hands it to the
	// controller's MensajeRecibido (destination 0: every client, the sender too, gets it once).
	[Fact]
	public void ChatSeReenviaAlOtroCliente()
	{
		var nc = Servidor(out int puerto);
		var a = Cliente(puerto, 1, "ana", 5);
		var b = Cliente(puerto, 2, "bea", 6);
		var conexiones = nc.Servidor.Canales[CanalComunicacion.Canal200].Conexiones;
		Assert.True(Esperar(() => conexiones.Count == 2 && conexiones.All(c => c.IDUsuario == 5 || c.IDUsuario == 6), a, b));
		var recibidos = new List<NetMensajeChat>();
		nc.MensajeRecibido += (m, d, canal) => { if (m is NetMensajeChat chat && canal == b.Canales[CanalComunicacion.Canal200]) recibidos.Add(chat); };
		a.SendMensaje(new NetMensajeChat(5, "hola"), CanalComunicacion.Canal200, TipoDatagrama.MandameAcusedeRecibo);
		Assert.True(Esperar(() => recibidos.Count > 0, a, b));
		Frames(30, a, b);
		var chatRecibido = Assert.Single(recibidos);
		Assert.Equal("hola", chatRecibido.MensajeTexto);
		Assert.Equal(5, chatRecibido.IDusuario);
	}

	// reliable-datagram-protocol: two players chat in the same frame; the server's acknowledgements and relays of
	// both go out, and each player gets both lines.
	[Fact]
	public void DosChatsEnElMismoFrameLleganAmbos()
	{
		var nc = Servidor(out int puerto);
		var a = Cliente(puerto, 1, "ana", 5);
		var b = Cliente(puerto, 2, "bea", 6);
		var conexiones = nc.Servidor.Canales[CanalComunicacion.Canal200].Conexiones;
		Assert.True(Esperar(() => conexiones.Count == 2 && conexiones.All(c => c.IDUsuario == 5 || c.IDUsuario == 6), a, b));
		var recibidos = new List<string>();
		nc.MensajeRecibido += (m, d, canal) => { if (m is NetMensajeChat chat) recibidos.Add((canal == a.Canales[CanalComunicacion.Canal200] ? "a:" : "b:") + chat.MensajeTexto); };
		a.SendMensaje(new NetMensajeChat(5, "hola"), CanalComunicacion.Canal200, TipoDatagrama.MandameAcusedeRecibo);
		b.SendMensaje(new NetMensajeChat(6, "adios"), CanalComunicacion.Canal200, TipoDatagrama.MandameAcusedeRecibo);
		Assert.True(Esperar(() => recibidos.Count >= 4, a, b));
		Frames(30, a, b);
		Assert.Equal(new[] { "a:adios", "a:hola", "b:adios", "b:hola" }, recibidos.OrderBy(r => r));
	}

	// net-message-codecs: a chat message's bytes (11-byte header, then the text) read back.
	[Fact]
	public void MensajeChatIdaYVuelta()
	{
		Servidor(out _);
		var m = new NetMensajeChat(7, "hola");
		var h = new CabeceraMensaje();
		Assert.True(h.CabezaMensajeFromBytes(m.Bytes.Take(11).ToArray()));
		var m2 = new NetMensajeChat(m.Bytes.Skip(11).ToArray(), h);
		Assert.Equal("hola", m2.MensajeTexto);
		Assert.Equal(7, h.IDusuario_IDRed);
		Assert.Equal(TipoMensajeNetworkPTW.NetMensajeChat, h.Tipo);
	}

	// byte-conversions: UTF-8 strings with a 4-byte length, the shared cursor, one bit of a byte.
	[Fact]
	public void ConversionesDeBytes()
	{
		Game.Start(5);
		int i = 0;
		byte[] b = BitConverterPTW.GetBytes("é").Concat(BitConverterPTW.GetBytes(300)).ToArray();
		Assert.Equal("é", BitConverterPTW.ToString(b, ref i));
		Assert.Equal(6, i);
		Assert.Equal(300, BitConverterPTW.ToInt(b, ref i));
		Assert.Equal(1, BitConverterPTW.GetBit(6, 1));
		Assert.Equal(0, BitConverterPTW.GetBit(6, 0));
	}

	// lobby-create-join: the readable lobby code (hex, dashes every 4, C/F/B as T/G/U) and back; the lobby
	// XML the server answers is read back.
	[Fact]
	public void CodigoDeLobbyYXml()
	{
		Game.Start(5);
		Assert.Equal("1234-AUTD", LobbyConexion.IDLobbyToHEX("305441741"));
		Assert.Equal("305441741", LobbyConexion.FromIDLobbyHEXToDecimalString("1234-AUTD"));
		var l = new LobbyConexion { IP = "10.0.0.7", Puerto = "7000", IDLobby_IDInstancia = "42" };
		var l2 = new LobbyConexion();
		l2.FromXML(l.ToXML().ToString());
		Assert.Equal("10.0.0.7", l2.IP);
		Assert.Equal("7000", l2.Puerto);
	}

	// metaverse-instance-data-xml: servers needed = ceil(total / per instance), and the XML round trip.
	[Fact]
	public void DatosMetaversoServidoresYXml()
	{
		Game.Start(5);
		var d = new MeetusVerseData { UsuariosMaximosTotales = 120, IDMetaverso = 77 };
		d.UsuariosMaximosporInstancia = 50;
		Assert.Equal(3, d.ServidoresNecesarios);
		var d2 = new MeetusVerseData();
		d2.FromXML(d.ToXML().ToString());
		Assert.Equal(77, d2.IDMetaverso);
		Assert.Equal(120, d2.UsuariosMaximosTotales);
	}

	// share-link-arguments: the encrypted "C=..." link is read back; a damaged one is refused and cleared.
	[Fact]
	public void EnlaceCompartido()
	{
		Game.Start(5);
		var a = new ArgumentosSIXShareLink { IDusuario = "1", IDSix1 = "2" };
		string t = a.Texto;
		Assert.StartsWith("C=", t);
		var b = new ArgumentosSIXShareLink();
		Assert.True(b.CargarArgumentos(t.Substring(2)));
		Assert.Equal("1", b.IDusuario);
		Assert.Equal("2", b.IDSix1);
		Assert.False(new ArgumentosSIXShareLink().CargarArgumentos("no es un enlace"));
	}

	// login-session-state: the presentation's creation date (d/m/y) and SaveAs giving a new ID.
	[Fact]
	public void DatosPresentacionFechaYGuardarComo()
	{
		Game.Start(5);
		var r = new RecienteItem_Data();
		r.FechaCreacion = "7/3/2024 10:15";
		Assert.Equal(new DateTime(2024, 3, 7), r.FechaCreacionDateTime.Date);
		r.IDSix1 = "55";
		r.SaveAs = true;
		Assert.Equal("55", r.IDSix1_Old);
		Assert.NotEqual("55", r.IDSix1);
	}

	// The metaverse's minigame window, opened as a logged-in guest player opens it (MetaversoController.ShowMinijuegoOpciones_Click):
	// the scene's options panel gets the property form of the minigame's type and the Time panel of the end-rule
	// editor (the prefabs Unity's inspector would hold). The minigame is the scene's PaintBall one (the metaverse turns it into
	// its MinijuegoPaintBall) or its base one, whose end rules start with Time and Points.
	static MinijuegoBase AbrirMinijuegos(TipoMinijuego tipo = TipoMinijuego.Nodefinido)
	{
		var metaverso = Entrar();
		// the user's player, as the user's avatar gives it (MetaversoController:337); the avatar itself is not made here
		// (its prefab ObjetosObligatoriosAvatarsSIX.AvatarItemPrefab is not in the scene description yet)
		metaverso.Yo = new JugadorBase(Ologin.NombrePublico, Ologin.IDUsuario.ToLong());
		var opciones = Game.Find<MiniGameOptionsController>();
		var form = new GameObject("FormularioMinijuego").AddComponent<PropiedadesMiniJuegoBaseController>();
		form.Tipo = tipo;
		opciones.FormulariosPropiedades.Add(form);
		var tiempo = new GameObject("FinPorTiempo").AddComponent<FinishGameTimeController>();
		tiempo.Minutos = tiempo.gameObject.AddComponent<TMPro.TMP_InputField>();
		tiempo.MyRect = tiempo.gameObject.AddComponent<RectTransform>();
		opciones.FinishGameControllerPrefab.FinishGamePrefabs.Add(tiempo.gameObject);
		metaverso.ShowMinijuegoOpciones_Click(false);
		EngineHost.Run(2);
		// the scene's minigame of that type, chosen in the window's minigame list (its change handler) unless it is the first
		int i = metaverso.Minijuegos.FindIndex(m => m.Tipo == tipo);
		if (i != 0)
		{
			opciones.MiniGameDrop.value = i;
			opciones.MinijuegoDrop_Change();
		}
		return MinijuegoBase.Activo;
	}

	// minigame-options-panel: the window shows the PaintBall minigame chosen in its list: it is the active one with an end
	// rule (the end-rule list, filled once, keeps the first minigame's: FinishGameController.CargarComboFinishGame 003:91), its
	// form is made under the panel, and I (the local player) am in the player list.
	[Fact]
	public void VentanaMinijuegos()
	{
		var mg = AbrirMinijuegos(TipoMinijuego.PaintBall);
		Assert.IsType<MinijuegoPaintBall>(mg);
		Assert.Equal(FinishGameTipo.Time, mg.FinishGameData.Tipo);
		var opciones = Game.Find<MiniGameOptionsController>();
		Assert.Same(mg, MinijuegoBase.Activo);
		Assert.True(opciones.gameObject.activeInHierarchy);
		Assert.NotNull(opciones.FormularioActivo);
		Assert.Contains(MinijuegoBase.Yo, MinijuegoBase.Jugadores);
		// Start without teams: the red message instead of the countdown.
		opciones.Start_click();
		Assert.False(mg.SepuedeIniciar);
	}

	// minigame-end-condition-editor: the first allowed rule (Time) is taken, its panel shows minutes; typing 2
	// stores 120 seconds.
	[Fact]
	public void EditorFinPorTiempo()
	{
		var mg = AbrirMinijuegos();
		var fin = Game.Find<MiniGameOptionsController>().FinishGameController;
		var panel = Assert.IsType<FinishGameTimeController>(fin.PanelFinishActivo);
		Assert.Equal(FinishGameTipo.Time, mg.FinishGameData.Tipo);
		Assert.Equal("6", panel.Minutos.text);
		panel.Minutos.text = "2";
		panel.ToData();
		Assert.Equal(120f, ((FinishGameTime)mg.FinishGameData).Time);
	}

	// minigame-core-and-scoring: points per player, team totals normalized against the best team, the champion.
	[Fact]
	public void PuntuacionesYEquipoCampeon()
	{
		var mg = AbrirMinijuegos();
		var a = new JugadorBase("a", 1);
		var b = new JugadorBase("b", 2);
		MinijuegoBase.AddJugadorBase(a);
		MinijuegoBase.AddJugadorBase(b);
		var e0 = new EquipoBase(0, "rojo");
		var e1 = new EquipoBase(1, "azul");
		mg.Equipos.Add(e0);
		mg.Equipos.Add(e1);
		e0.AddJugador(a);
		e1.AddJugador(b);
		Assert.Equal(10, mg.AddPuntos(1, 10));
		Assert.Equal(15, mg.AddPuntos(1, 5));
		mg.AddPuntos(2, 5);
		mg.CalculaPuntuaciones(true);
		Assert.Same(e0, mg.EquipoCampeon);
		Assert.Equal(1f, e0.PuntacionTotalNormalizada);
		Assert.Equal(1f / 3f, e1.PuntacionTotalNormalizada, 3);
	}

	// minigame-end-conditions-binary: the end rules as bytes (type byte first) and back.
	[Fact]
	public void FinDeJuegoEnBytes()
	{
		Game.Start(5);
		var t = new FinishGameTime { Time = 90 };
		byte[] b = t.ToBytes();
		Assert.Equal(0, b[0]);
		var u = new FinishGameTime();
		u.FromBytes(b);
		Assert.Equal(90f, u.Time);
		var tp = new FinisGameTimeorPoints();
		tp.FinishTime.Time = 30;
		tp.FinishPuntos.PuntosObjetivo = 7;
		var tp2 = new FinisGameTimeorPoints();
		tp2.FromBytes(tp.ToBytes(), 0);
		Assert.Equal(30f, tp2.FinishTime.Time);
		Assert.Equal(7, tp2.FinishPuntos.PuntosObjetivo);
		// the finish-line rule's type byte picks its class again on the receiving side
		var meta = MinijuegoBase.CrearFinishObject(FinishGameTipo.Meta);
		Assert.IsType<FinishMeta>(MinijuegoBase.CrearFinishObject((FinishGameTipo)meta.ToBytes()[0]));
	}

	// minigame-ingame-hud + flip-board-text: the MM:SS flip clock (125.7 s shows 0,2,0,5) and a flip sentence
	// (cut or padded to its cells, upper case).
	[Fact]
	public void RelojYFrasesDeTablillas()
	{
		Game.Start(5);
		var reloj = new GameObject("Temporizador").AddComponent<TemporizadorMinijuego>();
		var celdas = new FlipBase[4];
		for (int i = 0; i < 4; i++) celdas[i] = new GameObject("Celda" + i).AddComponent<FlipBase>();
		reloj.minuteHigh = celdas[0]; reloj.minuteLow = celdas[1]; reloj.secondHigh = celdas[2]; reloj.secondLow = celdas[3];
		reloj.UpdateTime(125.7f);
		EngineHost.Run(120);
		Assert.Equal("0205", string.Concat(celdas.Select(c => c.GetCurrentText())));
		var frase = new GameObject("Frase").AddComponent<FlipSentence>();
		frase.countText = celdas.Take(3).ToArray();
		frase.SetText("ab");
		EngineHost.Run(120);
		Assert.Equal("AB ", string.Concat(frase.countText.Select(c => c.GetCurrentText())));
	}

	// occlusion-culling-toggle-panel: the editor's occlusion panel (CintaMain_MeshEditor calls its UpdatePTW each frame
	// in the orthographic camera mode): F1 turns culling on and off with the panel; Stop (on Escape) turns it off.
	[Fact]
	public void OcclusionCullingConF1()
	{
		Game.Start(30);
		var panel = Game.Find<CintaMain_MeshEditor>().PanelOcclusionCulling;
		bool antes = panel.Activo;
		EngineHost.PressKey(KeyCode.F1); EngineHost.Run(1);
		// the editor calls it in the orthographic camera mode; otherwise as its owner would, in the same frame's input
		if (panel.Activo == antes) panel.UpdatePTW();
		EngineHost.ReleaseKey(KeyCode.F1);
		Assert.Equal(!antes, panel.Activo);
		Assert.Equal(panel.Activo, panel.GDOC.enabled);
		Assert.Equal(panel.Activo, panel.gameObject.activeSelf);
		panel.Stop_click();
		Assert.False(panel.GDOC.enableOcclusionCulling);
		Assert.False(panel.gameObject.activeSelf);
	}

	// avatar-emotion-gestures: an avatar of the lobby (as the avatar prefab holds it: an Animator and the sync
	// controller; the prefab itself is not described yet) shows one emotion at a time and the happy range.
	[Fact]
	public void EmocionesDelAvatar()
	{
		Servidor(out _);
		var go = new GameObject("Avatar");
		go.AddComponent<Animator>();
		var avatar = go.AddComponent<AvatarSyncPTWController>();
		avatar.Animator = go.GetComponent<Animator>();
		avatar.SetEmocion(TipoEmocion.Enfadado);
		avatar.SetEmocion(TipoEmocion.Beso);
		avatar.SetHappy(200);
		Assert.True(avatar.Animator.GetBool("Beso"));
		Assert.False(avatar.Animator.GetBool("Enfadado"));
		Assert.Equal(200f, avatar.Animator.GetFloat("HappyRange"));
		avatar.SetEmocion(TipoEmocion.Neutra);
		Assert.False(avatar.Animator.GetBool("Beso"));
	}

	// avatar-pose-and-voice-sync (the pose part): the local avatar's synced bones (those its Animator resolves) go out as
	// their local angles and a remote avatar puts them on its own bones.
	[Fact]
	public void PoseDelAvatar()
	{
		Servidor(out _);
		var huesos = new List<HumanbodySync>
		{
			new HumanbodySync { HumanBodyBones = HumanBodyBones.Head, Sincronizar = true },
			new HumanbodySync { HumanBodyBones = HumanBodyBones.Spine, Sincronizar = true },
			new HumanbodySync { HumanBodyBones = HumanBodyBones.LeftFoot, Sincronizar = true },
		};
		AvatarSyncPTWController Avatar(string nombre)
		{
			var go = new GameObject(nombre);
			var animator = go.AddComponent<Animator>();
			new GameObject("Spine").transform.SetParent(go.transform);
			new GameObject("Head").transform.SetParent(go.transform.Find("Spine"));
			var a = go.AddComponent<AvatarSyncPTWController>();
			a.CargarTransformadasaSincronizar(animator, huesos);
			return a;
		}
		var local = Avatar("Local");
		var remoto = Avatar("Remoto");
		Assert.Equal(2, local.TransformadasAvatar.Count);
		local.transform.Find("Spine/Head").localEulerAngles = new Vector3(10, 20, 30);
		remoto.TransformadasFromBytes(local.TransformadasToBytes());
		Assert.Equal(new Vector3(10, 20, 30), remoto.transform.Find("Spine/Head").localEulerAngles);
	}

	// spawn-point-grid-generation: a 3x2 rectangle of hex spawn points, ordered from the first, with neighbours.
	[Fact]
	public void RejillaDePuntosDeSpawn()
	{
		Game.Start(5);
		var g = GridMono.GenRectShape(3, 2, 1f, HexOrientation.Flat, GridPivotEnum.SuperiorDerecha, Vector2.zero, 1);
		Assert.Equal(6, g.Count);
		g.OrdenarIndicesDesde(0);
		Assert.Equal(Vector3.zero, g.DameItem(0).Coord);
		Assert.Contains(1, g.VecinosIndex(0));
	}

	// debug-log-facade + publication-stage-codes: the author's Debug facade swallows everything (an exception with
	// its message too); the publication stages keep their stored numbers.
	[Fact]
	public void DebugPTWYEtapasDePublicacion()
	{
		Game.Start(5);
		DebugPTW.LogError("x", new Exception("y"));
		DebugPTW.logError("x");
		Assert.Throws<NullReferenceException>(() => DebugPTW.LogError(null, (Exception)null));
		Assert.Equal(2, (int)TipoPublicacion.Beta);
		Assert.Equal(3, (int)TipoPublicacion.Release);
	}

	// minigame-teams-panel: a guest's team panel follows the host's messages (user 8) as the metaverse hands them
	// on: two teams added (each with its own free colour and a row), the first renamed, the second removed.
	[Fact]
	public void EquiposDelMinijuego()
	{
		var mg = AbrirMinijuegos();
		var metaverso = Game.Find<MetaversoController>();
		var equipos = metaverso.MinijuegoController.TeamsPanel;
		Action<Minijuego_MensajesEquipos> recibir = m => metaverso.GestionarMensajesMetaverso.NetworkController_MensajesSIXRecibidosEvent(
			new List<MensajeSIXRecibido> { new MensajeSIXRecibido(m, 8) });
		recibir(new Minijuego_MensajesEquipos(TipoMensajeMinijuego.Equipo_Add, 0, 8, 0, ""));
		recibir(new Minijuego_MensajesEquipos(TipoMensajeMinijuego.Equipo_Add, 1, 8, 0, ""));
		Assert.Equal(2, mg.Equipos.Count);
		Assert.Equal(2, equipos.TeamsItems.Count);
		Assert.NotEqual(mg.Equipos[0].ColorEquipo.id, mg.Equipos[1].ColorEquipo.id);
		recibir(new Minijuego_MensajesEquipos(TipoMensajeMinijuego.Equipo_CambiarNombre, 0, 8, 0, "Rojos"));
		Assert.Equal("Rojos", mg.Equipos[0].Nombre);
		recibir(new Minijuego_MensajesEquipos(TipoMensajeMinijuego.Equipo_Remove, 1, 8, 0, ""));
		Assert.Single(mg.Equipos);
		Assert.Single(equipos.TeamsItems);
	}

	// account-create-recover: the SIX3D account form of the editor: user name and e-mail checked free on the server,
	// passwords that differ refused (no request), then the account created on the server.
	[Fact]
	public void CrearCuenta()
	{
		Game.Start(30);
		var panel = Game.Find<PanelCuentasSixController>();
		panel.ShowCrearCuenta();
		var form = Game.Find<CrearUsuarioController>();
		string usuario = "pepe" + Guid.NewGuid().ToString("N").Substring(0, 6);
		form.Usuario.text = usuario;
		form.UserName.text = "Pepe";
		form.Email.text = form.Email1.text = usuario + "@correo.es";
		form.User_EndEdit();
		form.Email_EndEdit();
		Assert.True(Esperar(() => form.UserFree && form.EmailFree));
		form.Pass.text = "secreto1";
		form.Pass1.text = "secreto2";
		form.CrearUsuario_click();
		Assert.Equal("", form.Pass.text);
		form.Pass.text = form.Pass1.text = "secreto1";
		form.CrearUsuario_click();
		Assert.True(Esperar(() => { lock (Game.Server.Lock) return Game.Server.Estado.CuentaPorUsuario(usuario) != null; }));
		lock (Game.Server.Lock) Assert.Equal(usuario + "@correo.es", Game.Server.Estado.CuentaPorUsuario(usuario).Email);
	}

	// notifications-center: the editor's notice badge shows the pending count, and hides at zero.
	[Fact]
	public void BolaDeAvisos()
	{
		Game.Start(30);
		var bola = Game.Find<BolaAvisosController>();
		bola.Init(3);
		EngineHost.Run(5);
		Assert.Equal("3", bola.Avisos.text);
		Assert.True(bola.gameObject.activeSelf);
		bola.Init(0);
		EngineHost.Run(60);
		Assert.False(bola.gameObject.activeSelf);
	}

	// A creature as an asset bundle brings it: an Animator with the typed-animation controller, Idle and Attack clips.
	static AnimacionesPTWController Criatura(out AnimationClip idle, out AnimationClip ataque)
	{
		Game.Start(5);
		var go = new GameObject("Criatura");
		go.SetActive(false);
		go.AddComponent<Animator>();
		var c = go.AddComponent<AnimacionesPTWController>();
		idle = new AnimationClip { name = "idle" };
		ataque = new AnimationClip { name = "ataque" };
		c.Animations = new AnimationsPTW();
		c.Animations.Animaciones.Add(new AnimationClassPTW { Tipo = TipoAnimacion.Idle, Clips = { new AnimationClipPTWNew { Clip = idle } } });
		c.Animations.Animaciones.Add(new AnimationClassPTW { Tipo = TipoAnimacion.Attack, Clips = { new AnimationClipPTWNew { Clip = ataque, Puntos = 25 } } });
		go.SetActive(true);
		return c;
	}

	// typed-animation-playback: clips played by gameplay type, the "Fin" end event added to each clip, the previous
	// type played back; a type without clips plays nothing.
	[Fact]
	public void AnimacionesPorTipo()
	{
		var c = Criatura(out var idle, out var ataque);
		Assert.Contains(idle.events, e => e.functionName == "Fin" && e.intParameter == 0);
		Assert.Contains(ataque.events, e => e.functionName == "Fin" && e.intParameter == 1);
		Assert.True(c.CrossFadeInFixedTime(TipoAnimacion.Idle, 0.1f));
		Assert.True(c.CrossFadeInFixedTime(TipoAnimacion.Attack, 0.1f));
		Assert.Same(ataque, c.ClipActivo.Clip);
		Assert.True(c.EjecutarAnimacionAnterior());
		Assert.Equal(TipoAnimacion.Idle, c.TipoAnimacionActiva);
		Assert.False(c.CrossFadeInFixedTime(TipoAnimacion.Fly, 0.1f));
		Assert.NotNull(c.GetComponent<BoxCollider>());
	}

	// animation-set-xml-merge: saved settings merged into the same classes by ID; the clip reference stays.
	[Fact]
	public void AnimacionesDesdeXml()
	{
		var c = Criatura(out var idle, out var ataque);
		string xml = PorralCore.objectExtensions.ToXML(c.Animations).ToString().Replace("<Puntos>25</Puntos>", "<Puntos>40</Puntos>");
		Assert.Contains("<Puntos>40</Puntos>", xml);
		c.Animations.FromXMLINT(xml);
		c.UpdateVariablesClips();
		var clipAtaque = c.Animations.Animaciones[1].Clips[0];
		Assert.Equal(40f, clipAtaque.Puntos);
		Assert.Same(ataque, clipAtaque.Clip);
	}

	// spawner-xml-save-load: a spawner's patrols saved and read back keep their speed ranges and animation points.
	[Fact]
	public void PatrullasDesdeXml()
	{
		var c = Criatura(out _, out _);
		var patrulla = c.gameObject.AddComponent<Ground_PatrollingBase>();
		var spawn = new GameObject("Spawn").AddComponent<FIMSpace.Basics.Spawn>();
		spawn.Patrolling.Add(patrulla);
		patrulla.MonoData.SpeedGeneralRange = new Vector2(2, 3);
		patrulla.MonoData.ToMono();
		string xml = spawn.Patrollings_ToXML().ToString();
		patrulla.MonoData.SpeedGeneralRange = new Vector2(5, 5);
		patrulla.MonoData.ToMono();
		c.Animations.Animaciones[1].Clips[0].Puntos = 40;
		spawn.Patrollings_FromXML(xml);
		Assert.Equal(new Vector2(2, 3), patrulla.SpeedGeneralRange);
		Assert.Equal(25f, c.Animations.Animaciones[1].Clips[0].Puntos);
	}

	// transform-net-sync: on the running server an object's moved transform is serialized with its change mask, and
	// another object applies the bytes as a client does.
	[Fact]
	public void SincronizacionDeTransformadas()
	{
		Servidor(out _);
		var a = new GameObject("CuboA").AddComponent<TransformNetSyncPTW>();
		var b = new GameObject("CuboB").AddComponent<TransformNetSyncPTW>();
		a.Init("c");
		b.Init("c");
		Assert.NotEqual(a.IDRed, b.IDRed);
		a.transform.localPosition = new Vector3(3, 0, -2);
		a.UpdatePTW();
		var cabecera = new CabeceraMensaje();
		Assert.True(cabecera.CabezaMensajeFromBytes(a.Bytes.Take(11).ToArray()));
		b.FromData(new TransformNetSyncPTW_Data(a.Bytes.Skip(11).ToArray(), cabecera));
		Assert.Equal(new Vector3(3, 0, -2), b.transform.localPosition);
	}

	// msmq-server-messaging: the standalone server tells the instance manager's queue about a client's hello and, every
	// few seconds, how many are connected; the messages travel as the author's XML and are read back typed.
	[Fact]
	public void ColaDeMensajesDelServidor()
	{
		var nc = Servidor(out int puerto);
		var previos = MensajesMSQM.MensajesPendientesServidor;
		var cli = Cliente(puerto, 1, "ana", 5);
		// the audio channel's hello is the one that announces the player (CanalBase: HelloServer on CanalAudio)
		cli.InitClient(CanalComunicacion.CanalAudio, 1, TipoNetCoreConexion.Cliente, "ana", 5);
		var mensajes = new List<MensajeColaBase>();
		Assert.True(Esperar(() => { mensajes.AddRange(MensajesMSQM.MensajesPendientesServidor); return mensajes.Any(m => m is MensajeCola_HelloServer); }, cli));
		Frames((int)(ServerArgumentos.repeatRateStadicticas * 60) + 90, cli);
		mensajes.AddRange(MensajesMSQM.MensajesPendientesServidor);
		Assert.Contains(mensajes, m => m.Tipo == TipoMensajesCola.Six3dServerInformacion);
		// the hello names the player, who is counted once among the server's active users
		Assert.Contains(mensajes, m => m is MensajeCola_HelloServer h && h.IDUsuario == 5);
		Assert.Equal(1, Game.Find<PruebaServidor>().UsuariosActivos.Count);
		var hola = new MensajeCola_HelloServer(3, 1, "p", 0, TipoMensajesCola.HelloServer);
		var leido = Assert.IsType<MensajeCola_HelloServer>(new MensajeColaBase(0, 0).FromXML(hola.ToXML().ToString()));
		Assert.Equal(1, leido.IDUsuario);
	}

	// social-profile-card: the editor's profile icon asks the server for a user's photo; a user without one gets the
	// placeholder, kept in the profile-icon cache for the next icon of that user.
	[Fact]
	public void FotoDePerfil()
	{
		Game.Start(30);
		var icono = Game.Find<ProfileIconController>();
		string id = "9" + Environment.TickCount % 100000;
		icono.CargarFoto(new ProfileIconData { IDusuario = id });
		Assert.True(Esperar(() => HelperNetWork.ProfileIcon_GET(id) != null));
		Assert.Same(icono.NOPhoto, icono.FotoIcon.texture);
		Assert.Same(icono.NOPhoto, HelperNetWork.ProfileIcon_GET(id).Textura);
	}

	// social-user-search-lists: the editor's users panel searches the server's users by name on the Users tab; the
	// first page fills the list.
	[Fact]
	public void BuscarUsuarios()
	{
		Game.Start(30);
		string marca = "zq" + Guid.NewGuid().ToString("N").Substring(0, 5);
		foreach (var u in new[] { marca + "ana", marca + "bea", "otro" + marca.Substring(2) })
			Game.Server.Responder(ProgramServerStub.Peticion.Crear("/formularios/account/adduser/crearcuenta.aspx",
				new Dictionary<string, string> { { "user", u }, { "pass", "x" }, { "email", u + "@c.es" }, { "Nombrepublico", u } }));
		var panel = Game.Find<PanelCentroUsuariosController>();
		panel.Init(PanelUsuarioTab.Usuarios, "0");
		panel.BuscarUsuarios.text = marca;
		panel.BuscarUsuarios_Change();
		Assert.True(Esperar(() => panel.Usuarios.Count == 2));
		Assert.Same(panel.Usuarios, panel.CentroUsuarios.Usuarios);
	}

	// The editor with a user logged in (an account on the server stand-in, the login form filled and sent): the login
	// starts the metaverse's network manager (MetaversoController.AwakeINT).
	static MetaversoController Entrar(bool desarrollador = false)
	{
		Game.LogIn(desarrollador);
		var metaverso = Game.Find<MetaversoController>();
		Assert.NotNull(metaverso.NetworkController);
		return metaverso;
	}

	// The lobby window ("Make lobby"), opened from inside an experience: a new one (a developer account may make it); the
	// loading screen gives the main camera back when the experience is open.
	static MetaversoController VentanaDeLobby()
	{
		var metaverso = Entrar(true);
		Game.Find<RecientesController>().CrearNuevo_Click();
		Assert.True(Esperar(() => Camera.main != null));
		metaverso.MakeLobby_Click();
		return metaverso;
	}

	// "Make lobby" > "local host" in the editor, inside a new experience: the router step (this machine as the UPnP router, PROGRAM_NAT=loopback),
	// the lobby registered on the web server, then the host's server and its own client on loopback.
	internal static MetaversoController CrearLobbyLocal()
	{
		var metaverso = VentanaDeLobby();
		Game.LocalHost(metaverso);
		return metaverso;
	}

	// voice-chat-settings-panels: the lobby window's microphone panel lists "No Microphone" first (no device on this
	// machine; none is selected) and keeps the recording limit chosen on its slider.
	[Fact]
	public void AjustesDeMicrofono()
	{
		var metaverso = Entrar();
		metaverso.MakeLobby_Click();
		var micro = metaverso.LobbyManager.PanelMicro;
		Assert.Equal("No Microphone", micro.Microfonos.options[0].text);
		Assert.Equal("", micro.MicrofonoSeleccionado);
		Assert.False(micro.MicrofonoActivo);
		micro.LimiteGrabacion.value = micro.LimiteGrabacion.maxValue;
		micro.LimiteGrabacion_Change();
		Assert.Equal(micro.LimiteGrabacion.maxValue, HelperNetWork.limiteGrabacion);
	}

	// lobby-create-join + network-session-controller: "Make lobby" while the web server can't be reached says so; asked
	// again once it can, the host's lobby gets its readable code from the web server, and a second player joins at the
	// lobby's port.
	[Fact]
	public void CrearLobbyYUnirse()
	{
		var metaverso = VentanaDeLobby();
		var lobby = metaverso.LobbyManager;
		Environment.SetEnvironmentVariable("PROGRAM_NAT", "loopback");
		UnityEngine.Networking.ProgramServer.Override = "http://127.0.0.1:1";
		try
		{
			lobby.MakeLocalHost();
			Assert.True(Esperar(() => lobby.PanelCheckRouterText.text.StartsWith("Can´t connect")));
		}
		finally
		{
			UnityEngine.Networking.ProgramServer.Override = null;
			Environment.SetEnvironmentVariable("PROGRAM_NAT", null);
		}
		Game.LocalHost(metaverso);
		Assert.Equal(lobby.LobbyConexion.IDLobby_IDInstancia, lobby.LobbyIDClient.text);
		Assert.Equal(lobby.LobbyConexion.IDLobby_IDInstancia, LobbyConexion.IDLobbyToHEX(LobbyConexion.FromIDLobbyHEXToDecimalString(lobby.LobbyIDClient.text)));
		var otro = Cliente(lobby.LobbyConexion.Puerto.ToINT(), 7, "bea", 77);
		var conexiones = metaverso.NetworkController.Servidor.Canales[CanalComunicacion.Canal200].Conexiones;
		Assert.True(Esperar(() => conexiones.Count == 2 && conexiones.Any(c => c.IDUsuario == 77), otro));
	}

	// network-text-chat-panel: the host's chat panel sends a line (kept in its history) that reaches the other player;
	// an empty line is not sent.
	[Fact]
	public void PanelDeChat()
	{
		var metaverso = CrearLobbyLocal();
		var nc = metaverso.NetworkController;
		var otro = Cliente(metaverso.LobbyManager.LobbyConexion.Puerto.ToINT(), 7, "bea", 77);
		Assert.True(Esperar(() => nc.Servidor.Canales[CanalComunicacion.Canal200].Conexiones.Count == 2, otro));
		var recibidos = new List<string>();
		nc.MensajeRecibido += (m, d, canal) => { if (m is NetMensajeChat chat && canal == otro.Canales[CanalComunicacion.Canal200]) recibidos.Add(chat.MensajeTexto); };
		var chat = metaverso.LobbyManager.ChatController;
		chat.Show();
		chat.Texto.text = "";
		chat.SendText_Click();
		chat.Texto.text = "hola";
		chat.SendText_Click();
		Assert.EndsWith("hola" + Environment.NewLine, chat.Historial.text);
		Assert.True(Esperar(() => recibidos.Count > 0, otro));
		Frames(30, otro);
		Assert.Equal(new[] { "hola" }, recibidos);
	}

	// server-sync-monitor-panel: the host's connection options list the connections, and a new sync rate chosen on
	// the slider is broadcast to the clients (settings message with ACK on Canal200), which apply it.
	[Fact]
	public void OpcionesDeConexionDelServidor()
	{
		var metaverso = CrearLobbyLocal();
		var nc = metaverso.NetworkController;
		var otro = Cliente(metaverso.LobbyManager.LobbyConexion.Puerto.ToINT(), 7, "bea", 77);
		Assert.True(Esperar(() => nc.Servidor.Canales[CanalComunicacion.Canal200].Conexiones.Count == 2, otro));
		metaverso.LobbyManager.LobbyConnectOptionsButton_Click();
		var opciones = metaverso.LobbyManager.LobbyConnectOptions;
		Assert.True(opciones.gameObject.activeSelf);
		var activas = Game.Find<ActiveConnectionsController>();
		Assert.Equal(nc.Servidor.Canales[CanalComunicacion.CanalSincAvatar].Conexiones.Count, activas.Clientes.Count);
		activas.UpdateSeconds.value = activas.UpdateSeconds.maxValue;
		activas.ToData();
		float elegido = 1f / activas.UpdateSeconds.maxValue;
		Assert.Equal(elegido, HelperNetWork.Sincronizaciones.UpdateSeconds0, 4);
		// the clients apply it when it arrives (one process: the same settings object, so it is changed back first)
		HelperNetWork.Sincronizaciones.UpdateSeconds0 = 123f;
		Assert.True(Esperar(() => Math.Abs(HelperNetWork.Sincronizaciones.UpdateSeconds0 - elegido) < 1e-4, otro));
	}

	// A second player at the host's lobby, on the chat/sync channel and on the voice channel, connected on both.
	static NetCoreClientPTW OtroJugadorConVoz(MetaversoController metaverso)
	{
		var nc = metaverso.NetworkController;
		var otro = Cliente(metaverso.LobbyManager.LobbyConexion.Puerto.ToINT(), 7, "bea", 77);
		otro.InitClient(CanalComunicacion.CanalAudio, 7, TipoNetCoreConexion.Cliente, "bea", 77);
		Assert.True(Esperar(() => nc.Servidor.Canales[CanalComunicacion.Canal200].Conexiones.Count == 2
			&& nc.Servidor.Canales[CanalComunicacion.CanalAudio].Conexiones.Count(c => c.IDUsuario == 77) == 1
			&& ((CanalCliente)otro.Canales[CanalComunicacion.CanalAudio]).ConexionCliente.state == NetworkConnection.State.Connected, otro));
		return otro;
	}

	// voice-chat-settings-panels (Rec, the panel's own playback) + network-session-controller (the voice relay): on a machine
	// with a microphone (the stand-in's device, PROGRAM_MIC), the host picks it in the lobby's microphone panel, records and
	// talks; the panel plays the recording back (its bandwidth counter runs) and the server relays the voice to the other player.
	[Fact]
	public void VozDelHostAlOtroJugador()
	{
		Environment.SetEnvironmentVariable("PROGRAM_MIC", "Micro de prueba");
		try
		{
			var metaverso = CrearLobbyLocal();
			var nc = metaverso.NetworkController;
			var otro = OtroJugadorConVoz(metaverso);
			var oido = new List<float>();
			otro.AudioRecibido += (core, c) => { foreach (var d in c.DatagramasRecibidos.Datagramas) foreach (var s in d.NetSoundsData) oido.AddRange(s.samples); };
			var micro = metaverso.LobbyManager.PanelMicro;
			micro.Refrehs_Click();
			Assert.Equal(new[] { "No Microphone", "Micro de prueba" }, micro.Microfonos.options.Select(o => o.text));
			micro.Microfonos.value = 1;
			micro.MicroCambiado_Event();
			micro.Rec_Click();
			Assert.True(nc.ActivarMicrofono);
			nc.GrabandoAudio.isOn = true;
			Assert.True(Esperar(() => oido.Count > 1000 && micro.AnchoBandaAudio > 0, otro));
			Assert.True(micro.AudioReaderPruebaMicro.MuestrasRecibidas > 0);
			Assert.InRange(oido.Max(), 0.4f, 0.5f);
		}
		finally
		{
			Environment.SetEnvironmentVariable("PROGRAM_MIC", null);
		}
	}

	// voice-chat-settings-panels + network-session-controller: the microphone picked in the lobby window before "local host"
	// records once the host's lobby is up, and a refresh of the device list keeps it picked and recording.
	[Fact]
	public void MicrofonoElegidoAntesDelLobby()
	{
		Environment.SetEnvironmentVariable("PROGRAM_MIC", "Micro de prueba");
		try
		{
			var metaverso = VentanaDeLobby();
			var micro = metaverso.LobbyManager.PanelMicro;
			micro.Microfonos.value = 1;
			micro.MicroCambiado_Event();
			Game.LocalHost(metaverso);
			var nc = metaverso.NetworkController;
			Assert.True(nc.ActivarMicrofono);
			micro.Refrehs_Click();
			Assert.Equal("Micro de prueba", micro.MicrofonoSeleccionado);
			Assert.Equal("Micro de prueba", nc.AudioRECPTW.Microfono);
		}
		finally
		{
			Environment.SetEnvironmentVariable("PROGRAM_MIC", null);
		}
	}

	// voice-chat-settings-panels ("my voice", the mixer): the lobby's voice panel sends the hearing distances of the user's
	// voice (with ACK), which the server relays to the other player; the effects set on the microphone's effects panel go to
	// the group of the chosen mixer.
	[Fact]
	public void MiVozYMezclador()
	{
		var metaverso = CrearLobbyLocal();
		var nc = metaverso.NetworkController;
		var otro = OtroJugadorConVoz(metaverso);
		var recibidos = new List<NetAudioConfig>();
		nc.MensajeRecibido += (m, d, canal) => { if (m is NetAudioConfig a && canal == otro.Canales[CanalComunicacion.Canal200]) recibidos.Add(a); };
		var voz = metaverso.LobbyManager.GetComponentInChildren<PanelSoundAvatarController>(true);
		voz.Show();
		voz.MinDistance.value = 0.25f;
		voz.MaxDistance.value = 0.75f;
		voz.ToData();
		Assert.True(Esperar(() => recibidos.Count > 0, otro));
		Assert.Equal((0.25f, 0.75f), (recibidos[0].MinDistance, recibidos[0].MaxDistance));
		Assert.Equal("My voice Max. Distance 0.75 meters", voz.MaxText.text);
		var efectos = metaverso.LobbyManager.PanelMicro.PanelAudioMicro;
		efectos.Show();
		efectos.AudioMixerActivo.value = 0;
		efectos.Audiomixer_Change();
		efectos.Pitch.value = 0.5f;
		efectos.ToData();
		Assert.Same(nc.AudioMixers[0], efectos.AudioMixerGroup.audioMixer);
		Assert.True(efectos.AudioMixerGroup.audioMixer.GetFloat("Pitch", out float pitch));
		Assert.Equal(0.5f, pitch);
	}

	// lobby-create-join (Disconnect) + network-session-controller (CloseLobby): the host closes the lobby after the
	// confirmation box: the farewell goes out, the channels are closed and the web server is told the user left the lobby;
	// nothing is sent on the closed channels in the seconds after (no exception is logged).
	[Fact]
	public void CerrarElLobby()
	{
		var metaverso = CrearLobbyLocal();
		var nc = metaverso.NetworkController;
		var otro = Cliente(metaverso.LobbyManager.LobbyConexion.Puerto.ToINT(), 7, "bea", 77);
		Assert.True(Esperar(() => nc.Servidor.Canales[CanalComunicacion.Canal200].Conexiones.Count == 2, otro));
		bool cerrado = false, avisado = false;
		Unity.Networking.Transport.Error.DisconnectReason? razon = null;
		otro.ConexionCerrada += (core, canal, c, r) => razon = r;
		nc.ClosedLobbyEvent += () => cerrado = true;
		HelperNetWork.SinArgumentosDelegate salida = () => avisado = true;
		HelperNetWork.ExitLobbyOK += salida;
		try
		{
			metaverso.LobbyManager.Disconnect_Click();
			Game.Find<ModalScreenController>().OK_Click();
			Assert.True(Esperar(() => cerrado && avisado, otro));
			// the other player's client is told the host closed the connection
			Assert.True(Esperar(() => razon != null, otro));
			Assert.Equal(Unity.Networking.Transport.Error.DisconnectReason.ClosedByRemote, razon);
			Assert.False(HelperNetWork.ConectadoaLobby_o_Metaverso);
			Assert.Equal(TipoNetCoreConexion.Nodefinido, nc.ConectAs);
			Assert.Empty(Game.Excepciones(() => Frames(180)));
		}
		finally
		{
			HelperNetWork.ExitLobbyOK -= salida;
		}
	}

	// lobby-create-join (no router): on a machine whose router maps no ports (no UPnP answer: PROGRAM_NAT unset), "local host"
	// shows the router help with the ports to forward by hand, and no host is started.
	[Fact]
	public void LobbySinRouter()
	{
		var metaverso = VentanaDeLobby();
		var lobby = metaverso.LobbyManager;
		int puerto = puertoSiguiente;
		puertoSiguiente += 20;
		lobby.PortManualServer.text = puerto.ToString();
		lobby.MakeLocalHost();
		// the router's answer is awaited 10 s of the program's time (OpenPorts.EsperarPuertos), counted in frames here
		for (int f = 0; f < 60 * 20 && !lobby.ChekRouter.activeSelf; f++) EngineHost.Step();
		Assert.True(lobby.ChekRouter.activeSelf);
		Assert.Contains(puerto + ":" + (puerto + 3), lobby.TextLog.text);
		Assert.Equal(TipoNetCoreConexion.Nodefinido, metaverso.NetworkController.ConectAs);
	}

	// lobby-create-join (join by code), two runs of the Player: another user's lobby is a standalone server in a second run
	// of the Player (-serversix -puertobase=P), registered on the web server as that user's host registers it; the user types
	// the lobby's code in the lobby window, joins, and the program connects to the other run as a client.
	[Fact]
	public void UnirseAUnLobbyDeOtroPrograma()
	{
		int puerto = puertoSiguiente;
		puertoSiguiente += 20;
		var psi = new System.Diagnostics.ProcessStartInfo("dotnet", "\"" + System.IO.Path.Combine(AppContext.BaseDirectory, "Player.dll") + "\" -serversix -puertobase=" + puerto)
		{
			RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false,
		};
		psi.Environment["PROGRAM_DATA"] = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "program-tests", Guid.NewGuid().ToString("N"));
		psi.Environment["PROGRAM_QUIET"] = "1";
		using var otroPrograma = System.Diagnostics.Process.Start(psi);
		try
		{
			otroPrograma.OutputDataReceived += (s, e) => { };
			otroPrograma.ErrorDataReceived += (s, e) => { };
			otroPrograma.BeginOutputReadLine();
			otroPrograma.BeginErrorReadLine();
			var metaverso = VentanaDeLobby();
			// the other user, and its lobby at the other run's address (CrearLobby.aspx, as LobbyManagerMIMENIX.CrearLobby sends it)
			string otro = "hos" + Guid.NewGuid().ToString("N").Substring(0, 6);
			Game.Server.Responder(ProgramServerStub.Peticion.Crear("/formularios/account/adduser/crearcuenta.aspx", new Dictionary<string, string>
				{ { "user", otro }, { "pass", "x" }, { "email", otro + "@c.es" }, { "Nombrepublico", otro } }));
			long idOtro;
			lock (Game.Server.Lock) idOtro = Game.Server.Estado.Cuentas.Find(c => c.Usuario == otro).Id;
			Game.Server.Responder(ProgramServerStub.Peticion.Crear("/formularios/account/lobby/crearlobby.aspx", new Dictionary<string, string>
				{ { "ID0", "1" }, { "ID1", idOtro.ToString() }, { "IDrUsuarioHost", idOtro.ToString() }, { "IP", "127.0.0.1" }, { "Puerto", puerto.ToString() } }));
			string codigo;
			lock (Game.Server.Lock) codigo = LobbyConexion.IDLobbyToHEX(Game.Server.Estado.CuentaPorId(idOtro).Lobby.Id.ToString());
			// the other run listens once its server scene is up (its four UDP ports are taken)
			var fin = DateTime.UtcNow.AddSeconds(60);
			while (!PuertoOcupado(puerto + 3) && DateTime.UtcNow < fin) System.Threading.Thread.Sleep(100);
			Assert.True(PuertoOcupado(puerto + 3));
			var lobby = metaverso.LobbyManager;
			lobby.LobbyIDClient.text = codigo;
			lobby.UnirsePrivateLobby_Click();
			var nc = metaverso.NetworkController;
			Assert.True(Esperar(() => HelperNetWork.ConectadoaLobby_o_Metaverso && nc.ConectAs == TipoNetCoreConexion.Cliente
				&& ((CanalCliente)nc.Cliente.Canales[CanalComunicacion.Canal200]).ConexionCliente.state == NetworkConnection.State.Connected));
			Assert.Equal(puerto.ToString(), lobby.LobbyConexion.Puerto);
		}
		finally
		{
			otroPrograma.Kill();
		}
	}

	static bool PuertoOcupado(int puerto)
	{
		try
		{
			using (var u = new System.Net.Sockets.UdpClient(new System.Net.IPEndPoint(System.Net.IPAddress.Loopback, puerto))) return false;
		}
		catch (System.Net.Sockets.SocketException)
		{
			return true;
		}
	}
}
