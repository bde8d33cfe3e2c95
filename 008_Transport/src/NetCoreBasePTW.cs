/*
 * Shared core for the transport layer. It holds the channel collection and the user identity, and
 * it re-raises channel events as its own events with itself as the sender. The Canales_* handlers
 * have the signatures of the channel collection's events, and the client core subscribes them in
 * its constructor. The *Raise methods let channel code fire the same events directly. PreUpdatePTW
 * and UpdatePTW do shared per-frame bookkeeping, and the other update hooks are left empty here
 * for subclasses. It also provides FNV-1a string hashes.
 */
using System;
using Unity.Collections;
using Unity.Networking.Transport;
using Unity.Networking.Transport.Error;
using UnityEngine;

public class NetCoreBasePTW
{
	public delegate void MensajeString(NetCoreBasePTW Core, CanalBase Canal, string mensaje);

	public delegate void MensajeStringErrorSend(NetCoreBasePTW Core, CanalBase Canal, string mensaje, StatusCode StatusCode);

	public delegate void Conexiondata(NetCoreBasePTW Core, CanalBase Canal, NetworkConnectionPTW c);

	public delegate void ConexiondataCerradaDelegado(NetCoreBasePTW Core, CanalBase Canal, NetworkConnectionPTW c, DisconnectReason DisconnectReason);

	public delegate void AudiosRecibidosDelegate(NetCoreBasePTW Core, NetworkConnectionPTW c);

	/// <summary>
	/// Per-core simulation flags; the client core sets each channel's own flags of the same names
	/// to false on every update and does not read these.
	/// </summary>
	public bool SimularErrorACKMandado;

	public bool SimularErrorACKRecibido;

	public Canales Canales;

	public ushort ClientID;

	/// <summary>
	/// Stays long.MaxValue until a user ID is assigned, for example by the client's InitClient.
	/// </summary>
	public long IDUsuario = long.MaxValue;

	public string NombreUsuario = "Nombre usuario ";

	/// <summary>
	/// The number of frames an unacknowledged datagram waits before it is resent; it is read from
	/// the sync settings on every access, so it is never cached.
	/// </summary>
	public long FotogramasReenvio => HelperNetWork.NetworkControllerPTW.NetworkSyncManagerPTW.Sincronizaciones.FotogramasParaReenviodeDatagramasSinRecibirAcusedeRecibo;

	public event MensajeString ErrorPuerto;

	public event MensajeStringErrorSend ErrorSend;

	public event MensajeString PuertoEscuchando;

	public event Conexiondata ConexionAceptada;

	public event ConexiondataCerradaDelegado ConexionCerrada;

	public event AudiosRecibidosDelegate AudioRecibido;

	public virtual void Canales_ErrorSend(CanalBase Canal, string mensaje, StatusCode StatusCode)
	{
		this.ErrorSend?.Invoke(this, Canal, mensaje, StatusCode);
	}

	/// <summary>
	/// The mensaje argument is not used; PuertoEscuchando is always raised with a fixed text.
	/// </summary>
	public void Canales_PuertoEscuchando(CanalBase Canal, string mensaje)
	{
		this.PuertoEscuchando?.Invoke(this, Canal, "Puerto Lissening");
	}

	public virtual void Canales_ErrorPuerto(CanalBase Canal, string mensaje)
	{
		this.ErrorPuerto?.Invoke(this, Canal, mensaje);
	}

	public virtual void Canales_AudioRecibido(NetworkConnectionPTW c)
	{
		this.AudioRecibido?.Invoke(this, c);
	}

	public virtual void Canales_ConexionAceptada(CanalBase Canal, NetworkConnectionPTW c)
	{
		this.ConexionAceptada?.Invoke(this, Canal, c);
	}

	public virtual void Canales_ConexionCerrada(CanalBase Canal, NetworkConnectionPTW c, DisconnectReason DisconnectReason)
	{
		this.ConexionCerrada?.Invoke(this, Canal, c, DisconnectReason);
	}

	public static int Hash32(string text)
	{
		return HashStringWithFNV1A32(text);
	}

	public static long Hash64(string text)
	{
		return HashStringWithFNV1A64(text);
	}

	/// <summary>
	/// This is FNV-1a over the UTF-16 code units, with each char fed as two bytes, low byte first.
	/// For 'A' (0x0041), 0x41 is mixed in and then 0x00. The uint result is reinterpreted as int,
	/// so negative hashes are normal.
	/// </summary>
	private static int HashStringWithFNV1A32(string text)
	{
		uint hash = 2166136261u;
		int length = text.Length;
		for (int i = 0; i < length; i++)
		{
			char c = text[i];
			hash = 16777619 * (hash ^ (byte)(c & 0xFFu));
			hash = 16777619 * (hash ^ (byte)(c >> 8));
		}
		return (int)hash;
	}

	/// <summary>
	/// This uses the same two-bytes-per-char FNV-1a scheme with the 64-bit offset basis and prime.
	/// The ulong multiplication wraps, and the result is reinterpreted as long.
	/// </summary>
	private static long HashStringWithFNV1A64(string text)
	{
		ulong hash = 14695981039346656037uL;
		int length = text.Length;
		for (int i = 0; i < length; i++)
		{
			char c = text[i];
			hash = 1099511628211uL * (hash ^ (byte)(c & 255));
			hash = 1099511628211uL * (hash ^ (byte)(c >> 8));
		}
		return (long)hash;
	}

	public virtual void LateUpdatePTW()
	{
	}

	public virtual void PreUpdatePTW()
	{
		// Dirty flags are cleared before the channels' own pre-update runs, so that step sees a
		// fresh frame.
		this.Canales.ClearDirtys();
		this.Canales.PreUpdatePTW();
	}

	public virtual void UpdateHombreVivo(CanalBase TipoCanal)
	{
	}

	public virtual void DisposeAllChannels()
	{
		// The count is read once, so every channel present at the start is disposed, by index.
		int count = this.Canales.Count;
		for (int i = 0; i < count; i++)
		{
			this.Canales[i].Dispose();
		}
	}

	public virtual void Dispose(CanalComunicacion Canal)
	{
		try
		{
			// Any exception from disposing the channel is swallowed, and only a fixed message is
			// logged.
			this.Canales.Dispose(Canal);
		}
		catch (Exception)
		{
			Debug.Log("Error NetCoreBasePTW Dispose");
		}
	}

	public void ConexionAceptadaRaise(CanalBase Canal, ref NetworkConnectionPTW c, StatusCode StatusCode)
	{
		// Handlers run before the state becomes Connected, so they observe the earlier state; ref
		// makes the change land in the caller's variable.
		this.ConexionAceptada?.Invoke(this, Canal, c);
		c.state = NetworkConnection.State.Connected;
	}

	public void ConexionRaise(CanalBase Canal, NetworkConnectionPTW c, StatusCode StatusCode)
	{
		// Raises the same event as ConexionAceptadaRaise but leaves the connection state alone;
		// StatusCode is not used.
		this.ConexionAceptada?.Invoke(this, Canal, c);
	}

	public void ConexionCerradaRaise(CanalBase Canal, NetworkConnectionPTW c, DisconnectReason RazonDesconexion)
	{
		this.ConexionCerrada?.Invoke(this, Canal, c, RazonDesconexion);
	}

	public void ErrorSendRaise(CanalBase Canal, string tmp, StatusCode status)
	{
		this.ErrorSend?.Invoke(this, Canal, tmp, status);
	}

	public virtual void UpdatePTW()
	{
		// Zeroes the per-second processed-bytes statistic at the start of every update.
		HelperNetWork.NetworkSyncManagerPTW.Estadisticas.BytesProcesadosClientePorSegundo = 0f;
	}

	protected virtual void ScheduleUpdate(CanalBase Canal)
	{
	}

	protected virtual void UpdateEvents(CanalBase Canal)
	{
	}

	internal virtual void ReEnviarDatagramasSinAcusedeRecibo(CanalBase CanalBase)
	{
	}
}
