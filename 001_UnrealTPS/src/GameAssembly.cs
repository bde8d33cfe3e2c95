/*
 * Decodes the network messages this client receives and applies them to the metaverse scene, and
 * sends the local player's outgoing messages. Each raw message is parsed by
 * MensajeSIXBase.CargarMensaje into a header, a one-byte type and a payload. ProcesarMensaje then
 * switches on that type and rebuilds the payload as a typed message class to call the avatar,
 * minigame or presentation-editor controllers. Init must run before any message arrives, because
 * every handler goes through MetaversoController. Each typed message class writes its fields in
 * its build constructor and reads them back in FromBytes in the same order, so the two must change
 * together.
 */
using System;
using System.Collections.Generic;
using Es.InkPainter;
using Forge3D;
using PorralCore;
using UnityEngine;

/// <summary>
/// Routes incoming messages to handlers by type and forwards outgoing messages from the
/// third-person controller to the network client. Types it does not consume are raised through
/// ProcesarMensajeEvent.
/// </summary>
[Serializable]
public class GestionarMensajesMetaverso
{
	/// <summary>
	/// PlayerControllerThirdPerson must already be assigned, since it is dereferenced to subscribe.
	/// Calling Init twice adds a second subscription, so each outgoing message would then be sent
	/// twice.
	/// </summary>
	public void Init(NetworkControllerPTW NetworkController, MetaversoController MetaversoController)
	{
		this.NetworkController = NetworkController;
		this.MetaversoController = MetaversoController;
		this.PlayerControllerThirdPerson.MandarMensaje += new PlayerControllerThirdPersonPTW.MensajeSIXBaseDelegate(this.PlayerControllerThirdPerson_MandarMensaje);
	}

	/// <summary>
	/// Messages are handled in list order. The count is read once, so items added to the list
	/// during the loop are not processed. Each message has its own try/catch in ProcesarMensaje, so
	/// one failing message does not stop the rest.
	/// </summary>
	public void NetworkController_MensajesSIXRecibidosEvent(List<MensajeSIXRecibido> Mensajes)
	{
		int count = Mensajes.Count;
		for (int i = 0; i < count; i++)
		{
			this.ProcesarMensaje(Mensajes[i]);
		}
	}

	private void ProcesarMensaje(MensajeSIXRecibido MensajeSIXRecibido)
	{
		// Created before the try so the catch block can still name the type of a message whose
		// handler threw.
		MensajeSIXBase mensajeSIXBase = new MensajeSIXBase();
		try
		{
			byte[] bytes = MensajeSIXRecibido.NetMensajeBase.Bytes;
			mensajeSIXBase.CargarMensaje(bytes);
			// The sender is taken from IDSenderOriginal rather than from the parsed header. Every
			// "is this my own message" check below compares against this value.
			mensajeSIXBase.IDusuario = MensajeSIXRecibido.IDSenderOriginal;
			// Replaces the raw message on the received wrapper with the parsed one, so later
			// readers of that wrapper see the decoded type and payload.
			MensajeSIXRecibido.NetMensajeBase = mensajeSIXBase;
			switch (mensajeSIXBase.TipoMensajeSIXBase)
			{
			case TipoMensajeSIXBase.ScreenBytes:
			{
				Screenbytes_MSG screenbytes_MSG = new Screenbytes_MSG(mensajeSIXBase.BytesDatos, mensajeSIXBase.Cabecera);
				this.MetaversoController.ScreenBytesRecibidos(screenbytes_MSG.datos);
				return;
			}
			case TipoMensajeSIXBase.MensajeSIXPP:
				this.ProcesarMensajeSIXPP(mensajeSIXBase);
				return;
			case TipoMensajeSIXBase.SeleccionadaArma:
				if (mensajeSIXBase.IDusuario != HelperCache.IDUsuario)
				{
					this.ProcesarSeleccionandoArmas(mensajeSIXBase);
					return;
				}
				// A message of this type from the local user leaves the switch and is raised
				// through ProcesarMensajeEvent below. The same holds for Crawling and Fly.
				break;
			case TipoMensajeSIXBase.Crawling:
				if (mensajeSIXBase.IDusuario != HelperCache.IDUsuario)
				{
					this.ProcesarCrawling(mensajeSIXBase);
					return;
				}
				break;
			case TipoMensajeSIXBase.Fly:
				if (mensajeSIXBase.IDusuario != HelperCache.IDUsuario)
				{
					this.ProcesarFly(mensajeSIXBase);
					return;
				}
				break;
			case TipoMensajeSIXBase.DisparoOK:
				if (mensajeSIXBase.IDusuario != HelperCache.IDUsuario)
				{
					this.ProcesarDisparoOK(mensajeSIXBase);
				}
				// Unlike the visual effect, the life and score bookkeeping runs for every
				// DisparoOK, including the local user's own shots.
				this.ActualizarVidaJugadorRecibeelDisparo(mensajeSIXBase);
				return;
			case TipoMensajeSIXBase.Muerto:
				this.ProcesarMuerte(mensajeSIXBase);
				return;
			case TipoMensajeSIXBase.DisparoDecal:
				if (mensajeSIXBase.IDusuario != HelperCache.IDUsuario)
				{
					DisparoDecal_MSG disparoDecal_MSG = new DisparoDecal_MSG(mensajeSIXBase.BytesDatos, mensajeSIXBase.Cabecera);
					AvatarBaseController avatarBaseController = this.DameAvatar(disparoDecal_MSG.IDusuarioEjecutor);
					if (avatarBaseController != null)
					{
						avatarBaseController.PaintDecal_FromMensaje(disparoDecal_MSG);
						return;
					}
					Debug.LogError(string.Concat(new string[]
					{
						"DisparoDecal: Avatar no encontrado ",
						disparoDecal_MSG.IDusuario.ToString(),
						":: Clientes-> ",
						HelperNetWork.NumClientes.ToString(),
						" / AvatarColeccion -> ",
						this.MetaversoController.Avatares.Count.ToString(),
						" / Yo -> ",
						this.MetaversoController.Yo.IDJugador.ToString(),
						" /  "
					}));
				}
				return;
			case TipoMensajeSIXBase.MinijuegoCreando:
				this.ProcesarMensajesCrearMinijuego(mensajeSIXBase);
				return;
			}
			// Reached for types the switch does not handle and for the three own-message cases
			// that break. The handler is copied to a local first, so an unsubscribe between the
			// null check and the call cannot null it.
			GestionarMensajesMetaverso.MensajeSIXBaseoDelegado mensajeSIXOthersEvent = this.ProcesarMensajeEvent;
			if (mensajeSIXOthersEvent != null)
			{
				mensajeSIXOthersEvent(mensajeSIXBase);
			}
		}
		catch (Exception ex)
		{
			// Any exception from parsing or a handler, such as an invalid cast of the active
			// minigame options, ends here and is only logged.
			Debug.LogError("Error al procesar mensaje del tipo: " + mensajeSIXBase.TipoMensajeSIXBase.ToString() + " :: " + ex.Message);
		}
	}

	/// <summary>
	/// Victim and shooter are looked up by avatar. If the victim avatar is missing, nothing
	/// changes; if only the shooter is missing, the victim still loses life. Example with
	/// VidaQuitadaCadaDisparo 10, PuntosPorDisparoAcertado 5 and both steal options on: the shooter
	/// gets +5 points and +10 life through VidaAdd, the victim gets −5 points, and victim life goes
	/// from 100 to 90.
	/// </summary>
	private void ActualizarVidaJugadorRecibeelDisparo(MensajeSIXBase mensaje)
	{
		OpcionesPaintBall opcionesPaintBall = (OpcionesPaintBall)MinijuegoBase.Activo.OpcionesMinijuegoData;
		DisparoOK_MSG disparoOK_MSG = new DisparoOK_MSG(mensaje.BytesDatos, mensaje.Cabecera);
		JugadorBase jugadorBase = null;
		AvatarBaseController avatarBaseController = this.DameAvatar(disparoOK_MSG.IDUsuarioVictima);
		if (avatarBaseController != null)
		{
			jugadorBase = avatarBaseController.Jugador;
		}
		if (jugadorBase != null)
		{
			// The shooter is only looked up when one of the steal options is enabled.
			if (opcionesPaintBall.StolenLifeToVictim || opcionesPaintBall.StolenPointsToVictim)
			{
				AvatarBaseController avatarBaseController2 = this.DameAvatar(disparoOK_MSG.IDusuarioEjecutor);
				if (avatarBaseController2 != null)
				{
					JugadorBase jugador = avatarBaseController2.Jugador;
					if (opcionesPaintBall.StolenPointsToVictim)
					{
						MinijuegoBase.Activo.AddPuntos(jugador.IDJugador, opcionesPaintBall.PuntosPorDisparoAcertado, "");
						MinijuegoBase.Activo.AddPuntos(jugadorBase.IDJugador, -opcionesPaintBall.PuntosPorDisparoAcertado, "");
					}
					if (opcionesPaintBall.StolenLifeToVictim)
					{
						jugador.VidaAdd(opcionesPaintBall.VidaQuitadaCadaDisparo);
					}
				}
			}
			jugadorBase.Vida -= opcionesPaintBall.VidaQuitadaCadaDisparo;
		}
	}

	private void ProcesarMensajeSIXPP(MensajeSIXBase Mensaje)
	{
		// Presentation-editor messages sent by the local user are ignored entirely.
		if (Mensaje.IDusuario != HelperCache.IDUsuario)
		{
			switch (SIXPPMensajes.TipoMensaje(Mensaje.BytesDatos))
			{
			default:
				return;
			case TipoMensajesSIXPP.MeetingPoint:
			{
				MeetingPoint_MSG meetingPoint_MSG = new MeetingPoint_MSG(Mensaje.BytesDatos, Mensaje.Cabecera);
				// The local avatar is only moved when it is more than 5 units from the meeting
				// point. At 3 units it stays put; at 8 units it is placed there, the camera parent
				// yaw is matched to the avatar, and the camera is restarted and forced to update
				// this frame.
				if (Vector3.Distance(this.MetaversoController.MiAvatarSyncController.transform.position, meetingPoint_MSG.Posicion) > 5f)
				{
					this.MetaversoController.MiAvatarSyncController.SetPositionAndRotation(meetingPoint_MSG.Posicion, meetingPoint_MSG.Rotacion);
					HelperNetWork.MainCameraPadre.transform.eulerAngles = new Vector3(0f, this.MetaversoController.MiAvatarSyncController.eulerAngles.y, 0f);
					HelperCache.TPCamera.Start();
					HelperCache.ObliagarCameraMovementEsteFotograma = true;
					return;
				}
				return;
			}
			case TipoMensajesSIXPP.SIXPPSync:
			{
				SIXPPSync_MSG sixppsync_MSG = new SIXPPSync_MSG(Mensaje.BytesDatos, Mensaje.Cabecera);
				this.MetaversoController.SIXPPEditorController.SincronizarSIXPP(sixppsync_MSG.SyncData);
				return;
			}
			case TipoMensajesSIXPP.AbrirSIXPPModoAlumno:
				this.MetaversoController.SIXPPEditorController.Init(false, true);
				return;
			case TipoMensajesSIXPP.CerrarSIXPP:
				this.MetaversoController.SIXPPEditorController.Cerrar();
				return;
			case TipoMensajesSIXPP.CargarPDF:
			{
				CargarPDF_MSG cargarPDF_MSG = new CargarPDF_MSG(Mensaje.BytesDatos, Mensaje.Cabecera);
				this.MetaversoController.SIXPPEditorController.DescargarPDF(cargarPDF_MSG.IDUsuarioPropietarioPDF, cargarPDF_MSG.IDPDF);
				return;
			}
			case TipoMensajesSIXPP.CompartirEscritorioAbrir:
				this.MetaversoController.SIXPPEditorController.CompartiendoEscritorio(true);
				return;
			case TipoMensajesSIXPP.CompartirEscritorioSalir:
				this.MetaversoController.SIXPPEditorController.CompartiendoEscritorio(false);
				return;
			}
		}
	}

	private void ProcesarMensajesCrearMinijuego(MensajeSIXBase Mensaje)
	{
		// The sub-type is read before the sender check because the local-user branch below also
		// needs it.
		TipoMensajeMinijuego tipoMensajeMinijuego = MinijuegosMensajes.TipoMensaje(Mensaje.BytesDatos);
		if (Mensaje.IDusuario != HelperCache.IDUsuario)
		{
			switch (tipoMensajeMinijuego)
			{
			case TipoMensajeMinijuego.MinijuegoTerminado:
			{
				MinijuegoTerminado_MSG minijuegoTerminado_MSG = new MinijuegoTerminado_MSG(Mensaje.BytesDatos, Mensaje.Cabecera);
				this.MetaversoController.MinijuegoTerminado(minijuegoTerminado_MSG);
				return;
			}
			case TipoMensajeMinijuego.CambiadoFIN:
				// BytesDatosFrom(1) drops the first payload byte, the one TipoSubMensajeByte
				// exposes, before handing the rest to MinijuegoBase.
				MinijuegoBase.ProcesarMensaje_MinijuegoCambiadoFin(Mensaje.BytesDatosFrom(1));
				return;
			case TipoMensajeMinijuego.SinArgumentos_CrearClick:
				this.MetaversoController.LobbyManager.MakeMiniGameClick(false);
				return;
			case TipoMensajeMinijuego.CambiadasPropiedades:
				MinijuegoBase.ProcesarMensaje_Minijuego_CambiadasPropiedades(Mensaje.BytesDatosFrom(1));
				return;
			case TipoMensajeMinijuego.SinArgumentos_Close:
				this.MetaversoController.MinijuegoClose();
				return;
			case TipoMensajeMinijuego.SinArgumentos_Startclick:
				// The team is copied from Yo, and the local avatar is re-bound to
				// MinijuegoBase.Yo, before StartGame runs.
				HelperCache.MiEquipo = this.MetaversoController.Yo.MiEquipo;
				{
					AvatarBaseController avatarBaseController = this.DameAvatar(MinijuegoBase.Yo.IDJugador);
					if (avatarBaseController != null)
					{
						avatarBaseController.Jugador = MinijuegoBase.Yo;
					}
				}
				this.MetaversoController.MinijuegoController.MiniJuegoOptions.StartGame();
				return;
			case TipoMensajeMinijuego.SinArgumentos_PartidaIniciada:
				// Here the team is instead looked up from the minigame's player data, and the
				// local avatar is reactivated afterward.
				HelperCache.MiEquipo = MinijuegoBase.DamEquipodeJugador(HelperCache.IDUsuario);
				this.MetaversoController.MinijuegoController.MiniJuegoOptions.PanelLog.IniciarPartidaPorMensaje();
				HelperCache.MiAvatar.Activar();
				return;
			case TipoMensajeMinijuego.SinArgumentos_CloseGame:
				this.MetaversoController.MinijuegoClose();
				HelperCache.MiAvatar.Activar();
				return;
			case TipoMensajeMinijuego.SinArgumentos_Replay:
				this.MetaversoController.PreReplayMinijuego(MinijuegoBase.Activo);
				this.MetaversoController.MinijuegoController.Winner.Replay();
				HelperCache.MiAvatar.Activar();
				return;
			case TipoMensajeMinijuego.SinArgumentos_ExitMinigame:
				this.MetaversoController.MinijuegoController.Winner.ExitMinijuegos();
				HelperCache.MiAvatar.Activar();
				return;
			case TipoMensajeMinijuego.SinArgumentos_PartidaTerminda:
				this.MetaversoController.MostraPuntuaciones(MinijuegoBase.Activo);
				this.MetaversoController.ActivarAvatares();
				return;
			case TipoMensajeMinijuego.SinArgumentos_CancelCountDown:
				this.MetaversoController.MinijuegoController.MiniJuegoOptions.PanelLog.CancelCountDown(false);
				return;
			case TipoMensajeMinijuego.CambiarSolapa:
			{
				Minijuego_MensajeIntegers minijuego_MensajeIntegers = new Minijuego_MensajeIntegers(Mensaje.BytesDatos, Mensaje.Cabecera);
				this.MetaversoController.CambiarSolapa(minijuego_MensajeIntegers.int0);
				return;
			}
			case TipoMensajeMinijuego.CargadosTodoslosAvatares:
			{
				Minijuego_MensajeIntegers minijuego_MensajeIntegers2 = new Minijuego_MensajeIntegers(Mensaje.BytesDatos, Mensaje.Cabecera);
				// The player ID comes from the header's IDusuario_IDRed, not from the sender ID
				// set in ProcesarMensaje.
				this.MetaversoController.ActualizarEstadodeAvatar(Mensaje.Cabecera.IDusuario_IDRed, minijuego_MensajeIntegers2.int0);
				return;
			}
			case TipoMensajeMinijuego.SinArgumentos_TienesCargadosTodoslosAvatares:
				this.MetaversoController.UpdateTodoslosAvataresCargados();
				return;
			case TipoMensajeMinijuego.Equipo_Add:
				new Minijuego_MensajesEquipos(Mensaje.BytesDatos, Mensaje.Cabecera);
				this.MetaversoController.MinijuegoController.AddEquipo_FromMensaje();
				return;
			case TipoMensajeMinijuego.Equipo_Remove:
			{
				Minijuego_MensajesEquipos minijuego_MensajesEquipos = new Minijuego_MensajesEquipos(Mensaje.BytesDatos, Mensaje.Cabecera);
				this.MetaversoController.MinijuegoController.RemoveEquipo_FromMensaje((int)minijuego_MensajesEquipos.IDEquipo);
				return;
			}
			case TipoMensajeMinijuego.Equipo_CambiarColor:
			{
				Minijuego_MensajesEquipos minijuego_MensajesEquipos2 = new Minijuego_MensajesEquipos(Mensaje.BytesDatos, Mensaje.Cabecera);
				this.MetaversoController.MinijuegoController.CambiarColorEquipo_FromMensaje(minijuego_MensajesEquipos2.IDEquipo, minijuego_MensajesEquipos2.ColorEquipoID);
				return;
			}
			case TipoMensajeMinijuego.Equipo_CambiarNombre:
			{
				Minijuego_MensajesEquipos minijuego_MensajesEquipos3 = new Minijuego_MensajesEquipos(Mensaje.BytesDatos, Mensaje.Cabecera);
				this.MetaversoController.MinijuegoController.CambiarNombreEquipo_FromMensaje(minijuego_MensajesEquipos3.IDEquipo, minijuego_MensajesEquipos3.NombreEquipo);
				return;
			}
			case TipoMensajeMinijuego.Equipo_Seleccionado:
			{
				Minijuego_MensajesEquipos minijuego_MensajesEquipos4 = new Minijuego_MensajesEquipos(Mensaje.BytesDatos, Mensaje.Cabecera);
				this.MetaversoController.MinijuegoController.SeleccionarEquipo_FromMensaje(minijuego_MensajesEquipos4.IDEquipo, minijuego_MensajesEquipos4.IDJugador);
				return;
			}
			case TipoMensajeMinijuego.SinArgumentos_AdiosChicos:
				this.MetaversoController.UsuarioSaledelMetaverso(Mensaje.IDusuario);
				return;
			default:
				return;
			}
		}
		else if (tipoMensajeMinijuego == TipoMensajeMinijuego.SinArgumentos_AdiosChicos)
		{
			if (Mensaje.IDusuario != HelperCache.IDUsuario)
			{
				this.MetaversoController.UsuarioSaledelMetaverso(Mensaje.IDusuario);
				return;
			}
			this.MetaversoController.YaPuedesAbandonarelMetaverso();
		}
	}

	/// <summary>
	/// Only plays the attack particles of the shooter's selected weapon. A shooter without a
	/// selected weapon gets no effect.
	/// </summary>
	public void EjecutarEfectoDisparo(long IDusuarioEjecutor)
	{
		AvatarBaseController avatarBaseController = this.DameAvatar(IDusuarioEjecutor);
		if (avatarBaseController.ArmaSeleccionada != null)
		{
			avatarBaseController.ArmaSeleccionada.AttackParticleEffect();
		}
	}

	/// <summary>
	/// The death particles are created outside the inner try, so an exception there propagates to
	/// ProcesarMensaje's catch. The score and avatar steps log their own errors instead.
	/// </summary>
	private void ProcesarMuerte(MensajeSIXBase mensaje)
	{
		Muerto_MSG muerto_MSG = new Muerto_MSG(mensaje.BytesDatos, mensaje.Cabecera);
		MinijuegoBase.Activo.MinijuegoCanvasPlayMode.CrearSistemaParticulasMuerte(muerto_MSG.PosicionMuerto);
		try
		{
			MinijuegoBase.UpdatePuntuacionEjecutor(muerto_MSG.IDEjecutor, global::MetaversoController.CanvasPaintBall.Opciones.PuntosPorMatar);
			// Avatar handling for a death is skipped when the dead player is the local
			// MinijuegoBase.Yo.
			if (muerto_MSG.IDMuerto != MinijuegoBase.Yo.IDJugador)
			{
				AvatarBaseController avatarBaseController = this.DameAvatar(muerto_MSG.IDMuerto);
				OpcionesPaintBall opcionesPaintBall = (OpcionesPaintBall)MinijuegoBase.Activo.OpcionesMinijuegoData;
				// With EliminateAndReplay on, the player respawns, is marked as waiting to restart
				// and gets a 5-second force field. With it off, the player is marked eliminated,
				// the avatar is deactivated and its life reset.
				if (opcionesPaintBall.EliminateAndReplay)
				{
					avatarBaseController.Jugador.ReplayAfterDead(opcionesPaintBall.ReplayWithPointsofLossPlayer);
					MinijuegoBase.SetEstadoJugador(muerto_MSG.IDMuerto, EstadoJugador.MuertoyEsperandoaVolveraEmpezar);
					this.AplicarFieldForce(avatarBaseController, 5f);
				}
				else
				{
					MinijuegoBase.SetEstadoJugador(muerto_MSG.IDMuerto, EstadoJugador.EliminadoModoDios);
					avatarBaseController.Desactivar();
					avatarBaseController.Jugador.ResetVida();
				}
			}
		}
		catch (Exception ex)
		{
			DebugPTW.logError("Error en ProcesarMuerte: " + ex.StackTrace, null);
		}
	}

	/// <summary>
	/// Runs the field effect as a coroutine through TimingPTW, so the call returns at once and the
	/// timer advances over later frames.
	/// </summary>
	public void AplicarFieldForce(AvatarBaseController AvatarBaseController, float TiempoFieldForce)
	{
		TimingPTW.RunCoroutine(this.AplicarFieldForceaAvatar(AvatarBaseController, TiempoFieldForce));
	}

	/// <summary>
	/// Teleports the avatar to the scene start, then attaches a force field 1 unit above the avatar
	/// root. The loop yields once per frame and subtracts Time.deltaTime until the time reaches 0,
	/// so 5f keeps the field for about five seconds before it is destroyed.
	/// </summary>
	private IEnumerator<float> AplicarFieldForceaAvatar(AvatarBaseController AvatarBaseController, float TiempoFieldForce)
	{
		AvatarBaseController.AvatarObject.transform.SetPositionAndRotation(HelperNetWork.InicioEscenaTransform.position, HelperNetWork.InicioEscenaTransform.rotation);
		Forcefield CampoFuerza = this.MetaversoController.DameFieldForce();
		CampoFuerza.gameObject.transform.SetParent(AvatarBaseController.AvatarObject.transform);
		CampoFuerza.transform.localPosition = new Vector3(0f, 1f, 0f);
		while (TiempoFieldForce > 0f)
		{
			yield return 0f;
			TiempoFieldForce -= Time.deltaTime;
		}
		UnityEngine.Object.Destroy(CampoFuerza.gameObject);
		yield break;
	}

	private void ProcesarDisparoOK(MensajeSIXBase mensaje)
	{
		try
		{
			DisparoOK_MSG disparoOK_MSG = new DisparoOK_MSG(mensaje.BytesDatos, mensaje.Cabecera);
			this.EjecutarEfectoDisparo(disparoOK_MSG.IDusuarioEjecutor);
			OpcionesPaintBall opcionesPaintBall = (OpcionesPaintBall)MinijuegoBase.Activo.OpcionesMinijuegoData;
			// Damage feedback, the received-shot counter and the last-shooter record are only
			// updated when the local user is the victim.
			if (disparoOK_MSG.IDUsuarioVictima == HelperNetWork.IDUsuario)
			{
				PlayerDamageManagerPTW.Item.CrearDamage(disparoOK_MSG.ColorDisparo);
				opcionesPaintBall.DisparosRecibidos++;
				opcionesPaintBall.UltimoDisparoEjecutor = disparoOK_MSG.IDusuarioEjecutor;
			}
			global::MetaversoController.CanvasPaintBall.SetPointsJugador(disparoOK_MSG.IDusuarioEjecutor, disparoOK_MSG.PuntosTotales);
			// A victim ID of −1 skips mesh painting. The hit particles at the end are still
			// spawned.
			if (disparoOK_MSG.IDUsuarioVictima != -1L)
			{
				AvatarBaseController avatarBaseController = this.DameAvatar(disparoOK_MSG.IDUsuarioVictima);
				if (avatarBaseController != null)
				{
					InkCanvas inkCanvas = avatarBaseController.INKCanvasPTW.DamePaintObject(disparoOK_MSG.IdInkCanvas);
					if (inkCanvas != null)
					{
						// brushItemParaMensajes is a single static brush shared by all received
						// shots, so its colour and erase flag must be set right before each
						// PaintFromVectors call.
						INKCanvasPTW.brushItemParaMensajes.Color = disparoOK_MSG.ColorDisparo;
						INKCanvasPTW.brushItemParaMensajes.erase = disparoOK_MSG.Erase;
						avatarBaseController.INKCanvasPTW.PaintFromVectors(inkCanvas, disparoOK_MSG.HitInfoPosition, disparoOK_MSG.HitInfoUV, INKCanvasPTW.brushItemParaMensajes, UseMethodType.directSetPixels);
					}
					else
					{
						DebugPTW.logError(string.Concat(new string[]
						{
							"PaintObject ",
							disparoOK_MSG.IdInkCanvas.ToString(),
							" no encontrado en el Avatar ",
							avatarBaseController.name,
							". No se pintará el disparo en ninguna malla del Avatar"
						}), null);
					}
				}
			}
			INKCanvasPTW.PaintParticlesColorconHDR(disparoOK_MSG.ColorDisparo, disparoOK_MSG.HitInfoPosition);
		}
		catch (Exception ex)
		{
			DebugPTW.logError("Error en ProcesarDisparoOK:" + ex.Message, null);
		}
	}

	/// <summary>
	/// Thin wrapper so handlers resolve avatars through the MetaversoController lookup.
	/// </summary>
	public AvatarBaseController DameAvatar(long idusuario)
	{
		return this.MetaversoController.DameAvatar(idusuario);
	}

	public void ProcesarCrawling(MensajeSIXBase MensajeSIX)
	{
		Crawling_MSG crawling_MSG = new Crawling_MSG(MensajeSIX.BytesDatos, MensajeSIX.Cabecera);
		AvatarBaseController avatarBaseController = this.MetaversoController.DameAvatar(MensajeSIX.IDusuario);
		// The SoyYo check keeps remote crawl state from being written onto the local avatar.
		if (avatarBaseController != null && !avatarBaseController.SoyYo)
		{
			avatarBaseController.TCPMotorPTWSync.isCrawling = crawling_MSG.IsCrawling;
		}
	}

	public void ProcesarFly(MensajeSIXBase MensajeSIX)
	{
		Fly_MSG fly_MSG = new Fly_MSG(MensajeSIX.BytesDatos, MensajeSIX.Cabecera);
		AvatarBaseController avatarBaseController = this.MetaversoController.DameAvatar(MensajeSIX.IDusuario);
		if (avatarBaseController != null && !avatarBaseController.SoyYo)
		{
			avatarBaseController.TCPMotorPTWSync.InputPTW_Fly = fly_MSG.InputPTW_Fly;
			avatarBaseController.TCPMotorPTWSync.FlyCharacterPTW_fly = fly_MSG.FlyCharacterPTW_fly;
		}
	}

	public void ProcesarSeleccionandoArmas(MensajeSIXBase MensajeSIX)
	{
		SeleccionadaArma_MSG seleccionadaArma_MSG = new SeleccionadaArma_MSG(MensajeSIX.BytesDatos, MensajeSIX.Cabecera);
		AvatarBaseController avatarBaseController = this.DameAvatar(MensajeSIX.IDusuario);
		if (avatarBaseController != null && !avatarBaseController.SoyYo)
		{
			// An armaID of 255 is the value the code treats as "no weapon": the active weapon is
			// deactivated and the selection cleared.
			if (seleccionadaArma_MSG.armaID == 255)
			{
				avatarBaseController.CharacterInventory.DeactivateActiveWeapon();
				avatarBaseController.ArmaSeleccionada = null;
				return;
			}
			// Any other ID is used as an index into the local controller's ArmasPerson list, so
			// sender and receiver must share that list's order. An out-of-range ID throws.
			UnrealTPS.Weapon weapon = this.PlayerControllerThirdPerson.ArmasPerson[(int)seleccionadaArma_MSG.armaID].WeaponID.Weapon;
			avatarBaseController.CharacterInventory.SelectWeapon(weapon, null, avatarBaseController);
		}
	}

	public void PlayerControllerThirdPerson_MandarMensaje(MensajeSIXBase Mensaje)
	{
		// Every message raised by the third-person controller goes out on Canal1300 as SyncForAll,
		// with destination 0.
		this.SendMensaje(Mensaje, CanalComunicacion.Canal1300, TipoDatagrama.SyncForAll, 0L);
	}

	/// <summary>
	/// Messages are silently dropped until the network controller reports Inicializado.
	/// </summary>
	public void SendMensaje(MensajeSIXBase Mensaje, CanalComunicacion Canal, TipoDatagrama Tipo, long IDclienteDestino = 0L)
	{
		if (this.NetworkController.Inicializado)
		{
			// Destination 0 is the value the code treats as having no single target. For it,
			// ordered datagram types are downgraded to their unordered forms, and other types pass
			// through unchanged.
			if (IDclienteDestino == 0L)
			{
				switch (Tipo)
				{
				case TipoDatagrama.NoSecuencializadoOrdenado:
					Tipo = TipoDatagrama.NoSecuencializado;
					break;
				case TipoDatagrama.SecuencializadoOrdenado:
					Tipo = TipoDatagrama.Secuencializado;
					break;
				}
			}
			bool logSendMensajes = global::MetaversoController.LogSendMensajes;
			this.NetworkController.Cliente.SendMensaje(Mensaje, Canal, Tipo, IDclienteDestino);
		}
	}

	[HideInInspector]
	public NetworkControllerPTW NetworkController;

	[Tooltip("Tiene que ser la mainCamera, que es la que tiene el PlayerControllerThirdPerson ")]
	public PlayerControllerThirdPersonPTW PlayerControllerThirdPerson;

	/// <summary>
	/// Set only by Init. Every handler dereferences it.
	/// </summary>
	private MetaversoController MetaversoController;

	/// <summary>
	/// Receives message types ProcesarMensaje does not consume, plus the local user's own
	/// SeleccionadaArma, Crawling and Fly messages.
	/// </summary>
	public event GestionarMensajesMetaverso.MensajeSIXBaseoDelegado ProcesarMensajeEvent;

	public delegate void MensajeSIXBaseoDelegado(MensajeSIXBase Mensaje);
}

/// <summary>
/// Wire layout shared by all messages: a header of CabeceraMensaje.LongitudCabecera bytes, one type
/// byte, then the payload. Subclasses add typed fields on top.
/// </summary>
public class MensajeSIXBase : NetMensajeBase
{
	/// <summary>
	/// First byte of the payload. It throws when the payload is empty.
	/// </summary>
	public byte TipoSubMensajeByte
	{
		get
		{
			return this.BytesDatos[0];
		}
	}

	public virtual string TipoSubMensaje
	{
		get
		{
			return "";
		}
	}

	/// <summary>
	/// Copies the payload without its first n bytes. A 10-byte payload with n = 1 gives 9 bytes,
	/// starting at index 1. An n larger than the payload gives a negative array size and throws.
	/// </summary>
	public byte[] BytesDatosFrom(int bytesInicialesaQuitar)
	{
		byte[] array = new byte[this.BytesDatos.Length - bytesInicialesaQuitar];
		Buffer.BlockCopy(this.BytesDatos, bytesInicialesaQuitar, array, 0, array.Length);
		return array;
	}

	/// <summary>
	/// Writes the type byte before any payload field, which matches the header–type–payload read
	/// order in CargarMensaje.
	/// </summary>
	public void CrearCabecera(long IDusuario_IDRed, TipoMensajeSIXBase TipoMensajeSIXBase)
	{
		this.TipoMensajeSIXBase = TipoMensajeSIXBase;
		this.Cabecera = new CabeceraMensaje(TipoMensajeNetworkPTW.MensajesSIX, IDusuario_IDRed);
		this.writer.WriteBytes((byte)TipoMensajeSIXBase);
	}

	public MensajeSIXBase()
	{
	}

	/// <summary>
	/// Reads the fixed-length header, then the type byte, and takes everything left as BytesDatos.
	/// The reader is disposed afterward, so later decoding reloads the payload into a reader.
	/// </summary>
	public void CargarMensaje(byte[] datos)
	{
		this.reader.Load(datos);
		this.Cabecera.CabezaMensajeFromBytes(this.reader.Bytes_Read((int)CabeceraMensaje.LongitudCabecera));
		this.TipoMensajeSIXBase = (TipoMensajeSIXBase)this.reader.Byte_Read();
		this.BytesDatos = this.reader.Bytes_ReadToEnd();
		this.reader.Dispose();
	}

	public TipoMensajeSIXBase TipoMensajeSIXBase;

	public byte[] BytesDatos;
}

public class Muerto_MSG : MensajeSIXBase
{
	/// <summary>
	/// Sender and dead player are the same ID, written both into the header and as IDMuerto.
	/// </summary>
	public Muerto_MSG(Vector3 AvatarPosition, EstadoJugador EstadoJugador, long IDusuario, long IDEjecutor)
	{
		this.CrearCabecera(IDusuario, TipoMensajeSIXBase.Muerto);
		this.PosicionMuerto = AvatarPosition;
		this.EstadoJugador = EstadoJugador;
		this.IDMuerto = IDusuario;
		this.IDEjecutor = IDEjecutor;
		this.writer.WriteBytes(this.PosicionMuerto);
		this.writer.WriteBytes((byte)this.EstadoJugador);
		this.writer.WriteBytes(this.IDMuerto);
		this.writer.WriteBytes(this.IDEjecutor);
		// The build constructor writes position, state byte, victim and executor. FromBytes below
		// must read them in exactly this order.
		this.writer.EndWriteAndInsertCabecera(this.Cabecera);
	}

	public Muerto_MSG(byte[] datos, CabeceraMensaje CabezaMensaje)
	{
		this.FromBytes(datos, CabezaMensaje);
	}

	/// <summary>
	/// The payload passed here is BytesDatos, so reading starts at the first field rather than at
	/// the header. The reads mirror the write order: Vector3, byte, long, long.
	/// </summary>
	public override void FromBytes(byte[] BytesDatos, CabeceraMensaje CabezaMensaje)
	{
		base.FromBytes(BytesDatos, CabezaMensaje);
		this.reader.Load(BytesDatos);
		this.PosicionMuerto = this.reader.Vector3_Read();
		this.EstadoJugador = (EstadoJugador)this.reader.Byte_Read();
		this.IDMuerto = this.reader.Long_Read();
		this.IDEjecutor = this.reader.Long_Read();
	}

	public Vector3 PosicionMuerto;

	public EstadoJugador EstadoJugador;

	public long IDMuerto;

	public long IDEjecutor;
}

public class Crawling_MSG : MensajeSIXBase
{
	public Crawling_MSG(bool IsCrawling, long IDusuario)
	{
		this.CrearCabecera(IDusuario, TipoMensajeSIXBase.Crawling);
		this.IsCrawling = IsCrawling;
		this.writer.WriteBytes(this.IsCrawling);
		this.writer.EndWriteAndInsertCabecera(this.Cabecera);
	}

	public Crawling_MSG(byte[] datos, CabeceraMensaje CabezaMensaje)
	{
		this.FromBytes(datos, CabezaMensaje);
	}

	public override void FromBytes(byte[] BytesDatos, CabeceraMensaje CabezaMensaje)
	{
		base.FromBytes(BytesDatos, CabezaMensaje);
		this.reader.Load(BytesDatos);
		this.IsCrawling = this.reader.Boolean_Read();
	}

	/// <summary>
	/// A single boolean payload. ProcesarCrawling copies it to the remote avatar's sync component.
	/// </summary>
	public bool IsCrawling;
}

public class Fly_MSG : MensajeSIXBase
{
	public Fly_MSG(bool InputPTW_Fly, bool FlyCharacterPTW_fly, long IDusuario)
	{
		this.CrearCabecera(IDusuario, TipoMensajeSIXBase.Fly);
		this.InputPTW_Fly = InputPTW_Fly;
		this.FlyCharacterPTW_fly = FlyCharacterPTW_fly;
		this.writer.WriteBytes(this.InputPTW_Fly);
		this.writer.WriteBytes(this.FlyCharacterPTW_fly);
		this.writer.EndWriteAndInsertCabecera(this.Cabecera);
	}

	public Fly_MSG(byte[] datos, CabeceraMensaje CabezaMensaje)
	{
		this.FromBytes(datos, CabezaMensaje);
	}

	public override void FromBytes(byte[] BytesDatos, CabeceraMensaje CabezaMensaje)
	{
		base.FromBytes(BytesDatos, CabezaMensaje);
		this.reader.Load(BytesDatos);
		this.InputPTW_Fly = this.reader.Boolean_Read();
		this.FlyCharacterPTW_fly = this.reader.Boolean_Read();
	}

	/// <summary>
	/// Both flags are written and read in this order, the input flag first.
	/// </summary>
	public bool InputPTW_Fly;

	public bool FlyCharacterPTW_fly;
}

public class SeleccionadaArma_MSG : MensajeSIXBase
{
	public SeleccionadaArma_MSG(byte armaID, long IDusuario)
	{
		this.CrearCabecera(IDusuario, TipoMensajeSIXBase.SeleccionadaArma);
		this.armaID = armaID;
		this.writer.WriteBytes(this.armaID);
		this.writer.EndWriteAndInsertCabecera(this.Cabecera);
	}

	public SeleccionadaArma_MSG(byte[] datos, CabeceraMensaje CabezaMensaje)
	{
		this.FromBytes(datos, CabezaMensaje);
	}

	public override void FromBytes(byte[] BytesDatos, CabeceraMensaje CabezaMensaje)
	{
		base.FromBytes(BytesDatos, CabezaMensaje);
		this.reader.Load(BytesDatos);
		this.armaID = this.reader.Byte_Read();
	}

	/// <summary>
	/// Index into ArmasPerson, with 255 meaning no weapon, as handled by
	/// ProcesarSeleccionandoArmas.
	/// </summary>
	public byte armaID;
}

public class DisparoDecal_MSG : MensajeSIXBase
{
	/// <summary>
	/// The header sender and IDusuarioEjecutor are both taken from HelperNetWork.IDUsuario, so the
	/// shooter is always the local user when this message is built.
	/// </summary>
	public DisparoDecal_MSG(byte armaID, Vector3 attackPointposition, Vector3 direction, float attackRange, Color brushItemColor, float brushItemHDR)
	{
		this.CrearCabecera(HelperNetWork.IDUsuario, TipoMensajeSIXBase.DisparoDecal);
		this.armaID = armaID;
		this.IDusuarioEjecutor = HelperNetWork.IDUsuario;
		this.attackPointposition = attackPointposition;
		this.direction = direction;
		this.attackRange = attackRange;
		this.brushItemColor = brushItemColor;
		this.brushItemHDR = brushItemHDR;
		this.writer.WriteBytes(this.armaID);
		this.writer.WriteBytes(this.IDusuarioEjecutor);
		this.writer.WriteBytes(this.attackPointposition);
		this.writer.WriteBytes(this.direction);
		this.writer.WriteBytes(this.attackRange);
		this.writer.WriteBytes(this.brushItemColor);
		this.writer.WriteBytes(this.brushItemHDR);
		this.writer.EndWriteAndInsertCabecera(this.Cabecera);
	}

	public DisparoDecal_MSG(byte[] datos, CabeceraMensaje CabezaMensaje)
	{
		this.FromBytes(datos, CabezaMensaje);
	}

	/// <summary>
	/// Reads byte, long, Vector3, Vector3, float, Color, float, the same order as the build
	/// constructor. Adding a field means changing both places.
	/// </summary>
	public override void FromBytes(byte[] BytesDatos, CabeceraMensaje CabezaMensaje)
	{
		base.FromBytes(BytesDatos, CabezaMensaje);
		this.reader.Load(BytesDatos);
		this.armaID = this.reader.Byte_Read();
		this.IDusuarioEjecutor = this.reader.Long_Read();
		this.attackPointposition = this.reader.Vector3_Read();
		this.direction = this.reader.Vector3_Read();
		this.attackRange = this.reader.Float_Read();
		this.brushItemColor = this.reader.Color_Read();
		this.brushItemHDR = this.reader.Float_Read();
	}

	public byte armaID;

	/// <summary>
	/// The receiver uses this ID, not the header sender, to find the avatar that paints the decal.
	/// </summary>
	public long IDusuarioEjecutor;

	public Vector3 attackPointposition;

	public Vector3 direction;

	public float attackRange;

	public Color brushItemColor;

	public float brushItemHDR;
}
