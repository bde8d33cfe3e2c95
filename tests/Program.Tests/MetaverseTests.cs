// Jobs of part 008 around a published metaverse (../shared/jobs/002-009.md: lobby-create-join, standalone-instance-server,
// metaverse-instance-data-xml), from the start: a user publishes her experience as a metaverse; an instance of it runs as the
// program's own server scene in a second run of the Player ("-serversix -IDInstancia= -puertobase=", as the instance manager
// starts one) and is reported to the web server's stand-in (StubServer.InstanciaArrancada, the manager's report); another user
// opens the metaverse from the recents window's public metaverses, and the program joins the instance on its own
// (the end of the load: MetaversoController.ContectarAlobby -> EntrarenMetaverso.aspx -> LobbyManagerMIMENIX.ConectarseaLobby).
using System;
using System.Collections.Generic;
using System.Linq;
using Unity.Networking.Transport;
using UnityEngine;
using Xunit;

public class MetaverseTests
{
	static int puertoSiguiente = 41000 + new System.Random().Next(0, 400) * 20;

	// A metaverse published by a developer: her new experience saved (File > Save) under a name unique to the test, then
	// published from the publish-metaverse panel of its recents row (the hosting quote, then Publish). Its name and id.
	static string MetaversoPublicado(out long idMetaverso) => MetaversoPublicado(out idMetaverso, out string _);

	static string MetaversoPublicado(out long idMetaverso, out string usuario)
	{
		usuario = Game.LogIn();
		var editor = Game.NewExperience();
		string nombre = "mundo" + Guid.NewGuid().ToString("N").Substring(0, 8);
		Ologin.RecienteItem_Data.NombreSixCaption = nombre;
		var datos = Game.Save(editor);
		string id = datos.NombreFicheroSIXGuardar;
		lock (Game.Server.Lock) Assert.Equal(nombre, Game.Server.Estado.Escenas[id].Nombre);
		var panel = Game.Find<PanelPublicarMetaversoController>();
		panel.gameObject.SetActive(false);
		panel.Init(new RecienteItem_Data { IDusuario = datos.IDusuario, IDSix1 = id });
		Assert.True(Game.Until(() => panel.gameObject.activeSelf));
		panel.Publicar_Click();
		string mv = null;
		Assert.True(Game.Until(() => { lock (Game.Server.Lock) return Game.Server.Estado.Metaversos.TryGetValue(id, out mv); }));
		idMetaverso = long.Parse(ProgramServerStub.Nodos.Leer(mv, "ID"));
		return nombre;
	}

	// An instance of the metaverse: a second run of the Player in the server scene on four free ports of this machine, reported
	// to the web server once it listens. The process (the caller kills it) and the base port.
	static System.Diagnostics.Process Instancia(long idMetaverso, out int puerto, out long idInstancia)
	{
		while (Enumerable.Range(puertoSiguiente, 4).Any(PuertoOcupado)) puertoSiguiente += 20;
		puerto = puertoSiguiente;
		puertoSiguiente += 20;
		var psi = new System.Diagnostics.ProcessStartInfo("dotnet", "\"" + System.IO.Path.Combine(AppContext.BaseDirectory, "Player.dll") + "\" -serversix -IDInstancia=1 -SlotIndex=0 -puertobase=" + puerto)
		{
			RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false,
		};
		psi.Environment["PROGRAM_DATA"] = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "program-tests", Guid.NewGuid().ToString("N"));
		psi.Environment["PROGRAM_QUIET"] = "1";
		var proceso = System.Diagnostics.Process.Start(psi);
		proceso.OutputDataReceived += (s, e) => { };
		proceso.ErrorDataReceived += (s, e) => { };
		proceso.BeginOutputReadLine();
		proceso.BeginErrorReadLine();
		var fin = DateTime.UtcNow.AddSeconds(120);
		while (!PuertoOcupado(puerto + 3) && DateTime.UtcNow < fin) System.Threading.Thread.Sleep(100);
		Assert.True(PuertoOcupado(puerto + 3));
		idInstancia = Game.Server.InstanciaArrancada(idMetaverso, System.Net.IPAddress.Loopback.ToString(), puerto);
		Assert.True(idInstancia > 0);
		return proceso;
	}

	// Another user opens the metaverse: the recents window lists the public metaverses matching the name typed, she opens its
	// row; the program loads the scene and, at the end of the load, asks the web server for an instance and joins it.
	static MetaversoController Abrir(string nombre)
	{
		Game.LogIn(false, "https://models.readyplayer.me/" + Guid.NewGuid().ToString("N") + ".glb");
		var recientes = Game.Find<RecientesController>();
		Assert.True(recientes.PanelMetaversesToggleController.MetaversosPublicos);
		recientes.NombreSIX.text = nombre;
		recientes.BuscarPresentacion(false, false, false);
		RecienteItemController fila = null;
		Assert.True(Game.Until(() => (fila = recientes.Recientes.FirstOrDefault(x => x.gameObject.activeSelf && x.RecienteItem_Data?.NombreSixCaption == nombre)) != null));
		Assert.NotEqual(0, fila.RecienteItem_Data.IDMetaverso);
		fila.CargarSIX_Click();
		return Game.Find<MetaversoController>();
	}

	static bool Conectado(MetaversoController metaverso, int puerto)
	{
		var nc = metaverso.NetworkController;
		return nc != null && nc.ConectAs == TipoNetCoreConexion.Cliente && nc.Cliente != null
			&& ((CanalCliente)nc.Cliente.Canales[CanalComunicacion.Canal200]).ConexionCliente.state == NetworkConnection.State.Connected
			&& nc.Cliente.Canales[CanalComunicacion.CanalSincAvatar].Port == puerto;
	}

	// lobby-create-join (join a metaverse instance) + standalone-instance-server + metaverse-instance-data-xml: opening a
	// published metaverse joins its running instance as a client, at the address and port the web server gave.
	[Fact]
	public void OpeningAPublishedMetaverseJoinsItsRunningInstance()
	{
		string nombre = MetaversoPublicado(out long idMetaverso);
		using var instancia = Instancia(idMetaverso, out int puerto, out long idInstancia);
		try
		{
			var metaverso = Abrir(nombre);
			// the scene has its terrain (shown): the load's end joins once the terrain's rebuild is done (CintaMain .VistasYEscena:579-584,
			// FinalizadoEnviroment), and the terrain editor knows the load is over (VoxelandController :1334)
			Assert.False(helperPTW.CintaMain_MeshEditor.OcultarEnviroment.isOn);
			Assert.True(Game.Until(() => Conectado(metaverso, puerto), 120));
			Assert.True(HelperNetWork.FromMetaverse);
			Assert.True(HelperNetWork.ConectadoaLobby_o_Metaverso);
			Assert.False(helperPTW.CreandoEnviromentInicial);
			Assert.False((bool)typeof(VoxelandController).GetField("CargandoyCreandoEnviroment", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
				.GetValue(Game.Find<VoxelandController>()));
		}
		finally
		{
			instancia.Kill();
			Game.Server.InstanciaParada(idInstancia);
		}
	}

	// lobby-create-join (the connection-timeout prompt, a metaverse's reconnect): the instance the user is in stops answering
	// (its process ends; the instance manager reports it gone); the transport times the connection out, the program closes its
	// channels and asks whether to reconnect; "Yes" asks the web server again and joins the metaverse's other running instance.
	[Fact]
	public void ALostInstanceAsksToReconnectAndJoinsAnother()
	{
		string nombre = MetaversoPublicado(out long idMetaverso);
		var instancia = Instancia(idMetaverso, out int puerto, out long idInstancia);
		System.Diagnostics.Process otra = null;
		try
		{
			var metaverso = Abrir(nombre);
			Assert.True(Game.Until(() => Conectado(metaverso, puerto), 120));
			instancia.Kill();
			instancia.WaitForExit();
			Game.Server.InstanciaParada(idInstancia);
			var caja = Game.Find<ModalScreenController>();
			Assert.True(Game.Until(() => caja.isActiveAndEnabled && caja.Msgbox_Mensaje.text.StartsWith("Connection TimeOut"), 120));
			Assert.Equal(TipoNetCoreConexion.Nodefinido, metaverso.NetworkController.ConectAs);
			otra = Instancia(idMetaverso, out int otroPuerto, out long _);
			caja.OK_Click();
			Assert.True(Game.Until(() => Conectado(metaverso, otroPuerto), 120));
		}
		finally
		{
			if (!instancia.HasExited) instancia.Kill();
			instancia.Dispose();
			otra?.Kill();
			otra?.Dispose();
		}
	}

	// social-profile-card (another user's card: add friend, follow) + notifications-center (the request listed and accepted): the
	// user opens the card of the metaverse's creator from its recents row (the row's profile icon, hovered: its options panel);
	// "Add friend" and "Follow" reach the web server.
	[Fact]
	public void TheCreatorsProfileCardSendsAFriendRequestSheAcceptsInHerNotificationCentre()
	{
		string nombre = MetaversoPublicado(out long _, out string creadora);
		string usuario = Game.LogIn(false);
		var recientes = Game.Find<RecientesController>();
		recientes.NombreSIX.text = nombre;
		var fila = Fila(recientes, nombre);
		var tarjeta = Tarjeta(fila);
		Assert.True(Game.Until(() => tarjeta.gameObject.activeSelf));
		Assert.Equal("No Friend", tarjeta.EstadoAmistad.text);
		Assert.True(tarjeta.AddFriend_Otros.gameObject.activeSelf);
		long a, b;
		lock (Game.Server.Lock)
		{
			a = Game.Server.Estado.CuentaPorUsuario(creadora).Id;
			b = Game.Server.Estado.CuentaPorUsuario(usuario).Id;
		}
		tarjeta.AddFriend_Otros_Click();
		Assert.True(Game.Until(() => tarjeta.EstadoAmistad.text == "Await Response"));
		lock (Game.Server.Lock) Assert.Contains(Game.Server.Estado.Invitaciones, i => i.De == b && i.Para == a && i.Estado == 1);
		Assert.False(tarjeta.AddFriend_Otros.gameObject.activeSelf);
		tarjeta.Follow_Click();
		Assert.True(Game.Until(() => tarjeta.FollowText.text == "Following"));
		lock (Game.Server.Lock) Assert.Contains(a, Game.Server.Estado.CuentaPorId(b).Siguiendo);
		// a message sent while the web server can't be reached: the error box has its OK button, which closes it
		var caja = Game.Find<ModalScreenController>();
		tarjeta.ShowEnviarMensajePanel_click();
		tarjeta.Mensaje.text = "hola";
		UnityEngine.Networking.ProgramServer.Override = "http://127.0.0.1:1";
		try
		{
			tarjeta.EnviarMensaje_click();
			Assert.True(Game.Until(() => caja.Msgbox_Mensaje.text.Contains("Error")));
		}
		finally
		{
			UnityEngine.Networking.ProgramServer.Override = null;
		}
		Assert.True(caja.BotonOKYes.gameObject.activeInHierarchy);
		caja.OK_Click();
		Assert.False(caja.isActiveAndEnabled);

		// notifications-center: the creator logs in; her own card counts the pending notices, her notification centre lists the
		// request and she accepts it: friends on the web server, the request gone from the list (the new follower's stays).
		Game.Start(30);
		var login = Game.Find<Controller_Login_UI>();
		Game.LoginField(login, "Usuario").text = creadora;
		Game.LoginField(login, "PassWordLabel").text = "secreto1";
		login.loguin();
		Assert.True(Game.Until(() => !login.isActiveAndEnabled));
		// her own card, from her experience's row (the scene description gives every row and the loading screen the one icon and
		// card of the scene, which shows the last user an icon loaded: the row's, hovered)
		recientes = Game.Find<RecientesController>();
		recientes.NombreSIX.text = nombre;
		fila = Fila(recientes, nombre);
		var suya = Tarjeta(fila);
		// two notices: the friend request and the new follower
		Assert.True(Game.Until(() => Tarjeta(fila).ProfileIconData.SoyYo && suya.BolaAvisos.gameObject.activeSelf && suya.BolaAvisos.Avisos.text == "2"));
		var centro = HelperNetWork.PanelCentronotificaciones.CentroNotificaciones;
		// opened while the web server can't be reached, the centre takes its cover off again
		UnityEngine.Networking.ProgramServer.Override = "http://127.0.0.1:1";
		try
		{
			suya.ShowCentroNotificaciones_Click();
			Assert.True(centro.TaparTodo.activeSelf);
			Assert.True(Game.Until(() => !centro.TaparTodo.activeSelf, 20));
		}
		finally
		{
			UnityEngine.Networking.ProgramServer.Override = null;
		}
		suya.ShowCentroNotificaciones_Click();
		// the list shows a page, the next one comes as its last row shows; the user scrolls down to the request
		Assert.True(Game.Until(() => centro.AvisosServidor != null && centro.AvisosServidor.Count == 2));
		Assert.NotNull(centro.EnhancedScroller._scrollbar);
		centro.EnhancedScroller._scrollbar.value = 0;
		NotificacionItemController aviso = null;
		Assert.True(Game.Until(() => (aviso = UnityEngine.Object.FindObjectsOfType<NotificacionItemController>().FirstOrDefault(n => n.gameObject.activeInHierarchy && n.avisoServidor != null && n.avisoServidor.Tipo == TipoAvisoServidor.InviatacionRecibida)) != null));
		aviso.Aceptar_Click();
		Assert.True(Game.Until(() => { lock (Game.Server.Lock) return Game.Server.Estado.CuentaPorId(a).Amigos.Contains(b); }));
		Assert.Equal(1, centro.AvisosServidor.Count);
		Assert.Equal(TipoAvisoServidor.FollowerAdicional, centro.AvisosServidor[0].Tipo);
	}


	// The card of the row's user: the row's profile icon shows its user's photo and, hovered, the card. The one icon and card of the
	// scene show whichever user an icon loaded last, so the row's user is loaded again when another's is shown.
	static PanelOpcionesProfileController Tarjeta(RecienteItemController fila)
	{
		var tarjeta = fila.ProfileIcon.PanlOpciones;
		bool otro = tarjeta.ProfileIconData == null || tarjeta.ProfileIconData.IDusuario != fila.RecienteItem_Data.ProfileIconData.IDusuario;
		if (otro) fila.CargarFotoProfile();
		if (otro || !tarjeta.gameObject.activeSelf) fila.ProfileIcon.OnPointerEnter(null);
		return tarjeta;
	}

	// The recents window's row of that experience (the name typed in the window's search), once the search has loaded its
	// thumbnails and its rows' profile photos (RecientesController :217-230, the loading sign hidden).
	static RecienteItemController Fila(RecientesController recientes, string nombre)
	{
		recientes.BuscarPresentacion(false, false, false);
		RecienteItemController fila = null;
		Assert.True(Game.Until(() => !recientes.ConectandoServidor.gameObject.activeSelf
			&& (fila = recientes.Recientes.FirstOrDefault(x => x.gameObject.activeSelf && x.RecienteItem_Data?.NombreSixCaption == nombre)) != null));
		return fila;
	}


	// account-create-recover (password recovery): "Forgot password" on the login screen opens the recovery form; the user's e-mail
	// sent, the web server mails the account's owner and the program shows its answer.
	[Fact]
	public void AForgottenPasswordIsMailedFromTheLoginScreen()
	{
		Game.Start(30);
		string usuario = "rec" + Guid.NewGuid().ToString("N").Substring(0, 8);
		Game.Server.Responder(ProgramServerStub.Peticion.Crear("/formularios/account/adduser/crearcuenta.aspx", new Dictionary<string, string>
			{ { "user", usuario }, { "pass", "x" }, { "email", usuario + "@c.es" }, { "Nombrepublico", usuario } }));
		Game.Find<Controller_Login_UI>().RecuperarContraseña_Click();
		var form = Game.Find<RecuperarPasswordController>();
		Assert.True(form.gameObject.activeInHierarchy);
		form.email.text = usuario + "@c.es";
		form.RecuperarContraseña();
		var caja = Game.Find<ModalScreenController>();
		Assert.True(Game.Until(() => caja.Msgbox_Mensaje.text.Contains("change the password of " + usuario)));
		lock (Game.Server.Lock) Assert.Contains(Game.Server.Correos, c => c.Para == usuario + "@c.es" && c.Cuerpo.Contains(usuario));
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
}
