/*
 * Drives the client side of the transport. The constructor creates client channels and wires their
 * events to the base forwarders. InitClient stores the user identity and starts one channel. On
 * each UpdatePTW, every initialized channel is handled in turn: a disconnected one is
 * re-initialized, and any other is scheduled and has its pending network events drained. A channel
 * that is connected then syncs the avatar, processes received datagrams, sends its queue and
 * resends datagrams still waiting for an ACK. While no channel is connected, elapsed time builds
 * toward a TimeOut event.
 */
using System;
using PorralCore;
using Unity.Collections;
using Unity.Networking.Transport;
using Unity.Networking.Transport.Error;
using UnityEngine;

public class NetCoreClientPTW : NetCoreBasePTW
{
	public delegate void SinArgumentosDelegate();

	/// <summary>
	/// Static, so one limit in seconds is shared by all client cores; it is compared with
	/// DeltaTimeConection, which grows by Time.deltaTime.
	/// </summary>
	public static float TimeOutConection = 15f;

	public float UpdateSeconds = -1f;

	public float DeltaTimeConection;

	/// <summary>
	/// Set to true when a Connect event is popped in UpdateEvents; it is never cleared here.
	/// </summary>
	public bool m_Done;

	public bool EnvetosAsociados;

	public event Conexiondata DatosRecibidos;

	public event SinArgumentosDelegate TimeOut;

	public NetCoreClientPTW()
	{
		if (base.Canales == null)
		{
			base.Canales = new Canales();
		}
		base.Canales.CrearCanales(SoyCliente: true);
		// Subscription happens only while the collection reports AsociadosEventos as false; the
		// flag is not changed here.
		if (!base.Canales.AsociadosEventos)
		{
			base.Canales.ConexionCerrada += Canales_ConexionCerrada;
			base.Canales.ConexionAceptada += Canales_ConexionAceptada;
			base.Canales.AudioRecibido += Canales_AudioRecibido;
			base.Canales.ErrorPuerto += Canales_ErrorPuerto;
			base.Canales.ErrorSend += Canales_ErrorSend;
		}
	}

	public void ReInitClient(CanalComunicacion TipoCanal)
	{
		CanalCliente canalCliente = (CanalCliente)base.Canales[TipoCanal];
		// Re-initializes with the stored ClientID, user name and user ID, and reuses the ConectAs
		// of the channel's current connection.
		InitClient(TipoCanal, ClientID, canalCliente.ConexionCliente.ConectAs, NombreUsuario, IDUsuario);
	}

	public DatagramasPTW SendMensaje(NetMensajeBase Mensaje, CanalComunicacion Canal, TipoDatagrama Tipo, long IDclienteDestino = 0L)
	{
		// Queues the message on the channel, with IDUsuario as the sender; a destination of 0 is
		// the default when none is given.
		return base.Canales[Canal].ADDDataToSend(Mensaje, Tipo, IDclienteDestino, IDUsuario);
	}

	public void SendRecAudioToServer(DatagramasPTW Datagramas)
	{
		if (HelperNetWork.NetworkControllerPTW.DebugOptions.Logs.Audio)
		{
			HelperNetWork.Log("Enviando " + Datagramas.NumDatagramas + " Datagramas de audio al servidor...", CanalComunicacion.CanalAudio);
		}
		// Audio always goes on the audio channel's client connection, whatever channel the
		// datagrams were built for.
		NetworkConnectionPTW c = ((CanalCliente)base.Canales[CanalComunicacion.CanalAudio]).ConexionCliente;
		base.Canales[CanalComunicacion.CanalAudio].SendDatagramas(Datagramas, ref c);
	}

	public void InitClient(CanalComunicacion Canal, ushort ClientID, TipoNetCoreConexion ConectAs, string NombreUsuario, long IDUsuario)
	{
		// Restarts the timeout clock and recreates the client channels before the chosen channel
		// is initialized.
		DeltaTimeConection = 0f;
		base.Canales.CrearCanales(SoyCliente: true);
		this.NombreUsuario = NombreUsuario;
		this.IDUsuario = IDUsuario;
		((CanalCliente)base.Canales[Canal]).InitCliente(ClientID, ConectAs, NombreUsuario, IDUsuario);
	}

	public override void Dispose(CanalComunicacion Canal)
	{
		base.Dispose(Canal);
	}

	public override void UpdatePTW()
	{
		base.UpdatePTW();
		int count = base.Canales.Count;
		bool ningunCanalConectado = true;
		// Each channel runs inside its own try block, so a failed cast or an error in one channel
		// is logged and the rest still update.
		for (int i = 0; i < count; i++)
		{
			try
			{
				CanalCliente canalCliente = (CanalCliente)base.Canales[i];
				canalCliente.SimularErrorACKMandado = false;
				canalCliente.SimularErrorACKRecibido = false;
				if (!canalCliente.Inicializado)
				{
					continue;
				}
				NetworkConnectionPTW connection = canalCliente.ConexionCliente;
				// A dropped channel is re-initialized and skips the rest of this frame's work.
				if (connection.state == NetworkConnection.State.Disconnected)
				{
					ReInitClient(canalCliente.TipoCanal);
					continue;
				}
				_ = canalCliente.TipoCanal;
				// Events are drained before the state check, so a channel that connects this frame
				// is served in the same frame.
				ScheduleUpdate(canalCliente);
				UpdateEvents(canalCliente);
				if (connection.state == NetworkConnection.State.Connected)
				{
					canalCliente.SincronizarAvatar();
					canalCliente.UpdateDataGramasRecibidos(ref connection, ClientID, false);
					canalCliente.SendDatagramasaEnviar(ref connection);
					ReEnviarDatagramasSinAcusedeReciboCliente(canalCliente);
					ningunCanalConectado = false;
				}
			}
			catch (Exception ex)
			{
				Debug.LogError("Error NetcoreCliente UpdatePTW: " + ex.Message);
			}
		}
		// DeltaTimeConection is reset only by InitClient. Once past the limit, TimeOut is raised
		// on every update that has no connected channel, and only when the controller connects as
		// ClienteTcp.
		if (ningunCanalConectado)
		{
			DeltaTimeConection += Time.deltaTime;
			if (DeltaTimeConection > TimeOutConection && HelperNetWork.NetworkControllerPTW.ConectAs == TipoNetCoreConexion.ClienteTcp)
			{
				this.TimeOut?.Invoke();
			}
		}
	}

	internal void ReEnviarDatagramasSinAcusedeReciboCliente(CanalCliente CanalBase)
	{
		// The base implementation is empty.
		base.ReEnviarDatagramasSinAcusedeRecibo(CanalBase);
		CanalComunicacion tipoCanal = CanalBase.TipoCanal;
		int count = CanalBase.ConexionCliente.ListaDatagramasSolicitantesAcuseRecibo.Count;
		for (int i = 0; i < count; i++)
		{
			DatagramasSolicitantesAcuseRecibo datagramasSolicitantesAcuseRecibo = CanalBase.ConexionCliente.ListaDatagramasSolicitantesAcuseRecibo[i];
			// Only entries of this channel whose frame is older than the resend threshold are
			// handled. For example, with Frame 100 and FotogramasReenvio 30, the entry is resent
			// from frame 131 on.
			if (HelperNetWork.NumFrame <= datagramasSolicitantesAcuseRecibo.Frame + FotogramasReenvio || datagramasSolicitantesAcuseRecibo.Canal != tipoCanal)
			{
				continue;
			}
			NetworkConnectionPTW conexion = datagramasSolicitantesAcuseRecibo.Conexion;
			datagramasSolicitantesAcuseRecibo.Datagrama = CanalBase.SendDatagrama(datagramasSolicitantesAcuseRecibo.Datagrama, ref conexion, true);
			datagramasSolicitantesAcuseRecibo.Reenvios++;
			// If the stored connection fails, the send is tried again on the channel's current
			// client connection, and that connection is kept for later resends.
			if (!datagramasSolicitantesAcuseRecibo.Datagrama.Enviado)
			{
				conexion = CanalBase.ConexionCliente;
				if (conexion != null)
				{
					datagramasSolicitantesAcuseRecibo.Datagrama = CanalBase.SendDatagrama(datagramasSolicitantesAcuseRecibo.Datagrama, ref conexion, true);
					datagramasSolicitantesAcuseRecibo.Conexion = conexion;
					if (!datagramasSolicitantesAcuseRecibo.Datagrama.Enviado)
					{
						HelperNetWork.Log($"{CanalBase.TipoCanalSTR(conexion).TostringWithColor(Color.white)}Cliente-> Datagrama {datagramasSolicitantesAcuseRecibo.Datagrama.NumeroDatagrama.TostringWithColor(Color.white)} no Reenviado!!! al servidor {datagramasSolicitantesAcuseRecibo.IDusuarioQueDebeMandarAcusedeRecibo}", CanalBase.TipoCanal, Color.red);
					}
				}
				else if (datagramasSolicitantesAcuseRecibo.Reenvios > 100)
				{
					if (HelperNetWork.NetworkControllerPTW.DebugOptions.Logs.LogReenvioDatagramas)
					{
						HelperNetWork.Log($"{CanalBase.TipoCanalSTR(conexion).TostringWithColor(Color.white)}:: -> Reenvio el Datagrama{datagramasSolicitantesAcuseRecibo.Datagrama.Cabecera.NumeroDatagrana} al servidor  del Cual no he recibido el ACK ", CanalBase.TipoCanal, new Color(1f, 0f, 1f));
					}
					CanalBase.ConexionCliente.ListaDatagramasSolicitantesAcuseRecibo.RemoveAt(i);
					count = CanalBase.ConexionCliente.ListaDatagramasSolicitantesAcuseRecibo.Count;
					i--;
					continue;
				}
			}
			else
			{
				datagramasSolicitantesAcuseRecibo.Conexion = conexion;
			}
			// Restamping the frame restarts the wait, so the next resend comes after another
			// FotogramasReenvio frames; the entry is then written back into the list.
			datagramasSolicitantesAcuseRecibo.Frame = HelperNetWork.NumFrame;
			CanalBase.ConexionCliente.ListaDatagramasSolicitantesAcuseRecibo[i] = datagramasSolicitantesAcuseRecibo;
			if (HelperNetWork.NetworkControllerPTW.DebugOptions.Logs.LogReenvioDatagramas)
			{
				HelperNetWork.Log($"{CanalBase.TipoCanalSTR(conexion)}:: -> Reenvio el Datagrama {datagramasSolicitantesAcuseRecibo.Datagrama.Cabecera.NumeroDatagrana.TostringWithColor(Color.white)} al Servidor del Cual no he recibido el ACK ", CanalBase.TipoCanal, new Color(1f, 0f, 1f));
			}
		}
	}

	public override void UpdateHombreVivo(CanalBase TipoCanal)
	{
		((CanalCliente)TipoCanal).UpdateHombreVivo();
	}

	protected override void ScheduleUpdate(CanalBase TipoCanal)
	{
		((CanalCliente)TipoCanal).ScheduleUpdate();
	}

	internal void SenDatagramasSyncFromClienteHost(DatagramasPTW datagramas)
	{
		// Each datagram's raw bytes go straight out on the avatar-sync channel's connection,
		// without the send queue.
		int count = datagramas.Datagramas.Count;
		for (int i = 0; i < count; i++)
		{
			CanalCliente canalCliente = (CanalCliente)base.Canales[CanalComunicacion.CanalSincAvatar];
			NetworkConnectionPTW c = canalCliente.ConexionCliente;
			canalCliente.SendData(datagramas.Datagramas[i].Datos, ref c);
		}
	}

	public override void LateUpdatePTW()
	{
		base.LateUpdatePTW();
		base.Canales.LateUpdatePTW();
		// The processed-bytes statistic is zeroed again after the channels' late update.
		HelperNetWork.NetworkSyncManagerPTW.Estadisticas.BytesProcesadosClientePorSegundo = 0f;
	}

	public override void PreUpdatePTW()
	{
		base.PreUpdatePTW();
	}

	protected override void UpdateEvents(CanalBase CanalBase)
	{
		bool hayDatosRecibidos = false;
		CanalCliente canalCliente = (CanalCliente)CanalBase;
		NetworkConnectionPTW networkConnectionPTW = canalCliente.ConexionCliente;
		NetworkEvent.Type type;
		// Pops every event pending on this connection until Empty is returned, so all events
		// queued for the frame are handled in one call.
		while ((type = networkConnectionPTW.m_connection.PopEvent(canalCliente.m_driver, out var stream)) != NetworkEvent.Type.Empty)
		{
			if (type == NetworkEvent.Type.Connect)
			{
				ConexionAceptadaRaise(canalCliente, ref networkConnectionPTW, StatusCode.Success);
				m_Done = true;
				continue;
			}
			if (type == NetworkEvent.Type.Data)
			{
				// A temporary buffer of the channel's full datagram length is read; if the stream
				// fails, the data is logged and dropped.
				NativeArray<byte> nativeArray = new NativeArray<byte>(HelperNetWork.NetworkSyncManagerPTW.LongitudTotalDatagrama(CanalBase.TipoCanal), Allocator.Temp, HelperNetWork.NativeArrayOptions);
				stream.ReadBytes(nativeArray);
				if (!stream.HasFailedReads)
				{
					// AddDataToBuffer returns the connection to use afterward, so the local
					// variable is replaced with it.
					networkConnectionPTW = networkConnectionPTW.AddDataToBuffer(nativeArray, ClientSide: true, canalCliente);
					hayDatosRecibidos = true;
				}
				else
				{
					Debug.LogError("Error en stream.ReadByte()!!!");
				}
				continue;
			}
			if (type == NetworkEvent.Type.Disconnect)
			{
				DisconnectReason disconnectReason = DisconnectReason.Default;
				try
				{
					// The reason is read from the first byte of the event stream; any failure
					// leaves Default.
					disconnectReason = (DisconnectReason)stream.ReadByte();
				}
				catch (Exception)
				{
				}
				ConexionCerradaRaise(canalCliente, networkConnectionPTW, disconnectReason);
				// After the close event is raised, the connection is reset to its defaults.
				networkConnectionPTW = networkConnectionPTW.SetDefault();
			}
		}
		if (hayDatosRecibidos)
		{
			// DatosRecibidos fires once per call after draining, not once per data event, and only
			// if at least one read succeeded.
			this.DatosRecibidos?.Invoke(this, canalCliente, networkConnectionPTW);
		}
	}
}
