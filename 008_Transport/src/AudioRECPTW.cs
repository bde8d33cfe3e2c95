// The author's own code, missing from the tree, written from its callers (NetworkControllerPTW,
// NetworkCoreMIMENIX, CanalBase, AvatarSyncPTWController, PanelMicroController): AudioRECPTW, the
// microphone recorder of the network voice chat. StartRec opens a microphone (an empty name stops
// it; with no device it raises NoHayMicrofonos). Each frame, while its GrabandoAudio toggle is on
// (or when there is no toggle), the new samples are cut into NetSoundData messages of the user
// IDusuario_ClientID, one per datagram of the audio channel, and raised in RecMicroDatagrams.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AudioRECPTW : MonoBehaviour
{
	public delegate void DatagramasGrabados(DatagramasPTW Datagramas);
	public event DatagramasGrabados RecMicroDatagrams;
	public delegate void SinMicrofonos();
	public event SinMicrofonos NoHayMicrofonos;

	/// <summary>El interruptor de hablar: sin él, se manda todo lo grabado.</summary>
	public Toggle GrabandoAudio;
	/// <summary>El usuario (ClientID) en cuyo nombre van los mensajes de audio.</summary>
	public long IDusuario_ClientID;
	public AudioWriterPTW AudioWriter;
	/// <summary>El micrófono abierto ("" si no graba).</summary>
	public string Microfono = "";
	/// <summary>Segundos del búfer circular del micrófono.</summary>
	public int SegundosBuffer = 1;

	private AudioClip Clip;
	private int Posicion0;

	public bool Grabando
	{
		get { return Clip != null && Microfono != ""; }
	}

	private void Awake()
	{
		if (AudioWriter == null)
			AudioWriter = new AudioWriterPTW(this);
	}

	/// <summary>Empieza a grabar de ese micrófono ("" para parar) para el usuario ClientID.</summary>
	public void StartRec(string Microfono, long ClientID)
	{
		if (AudioWriter == null)
			AudioWriter = new AudioWriterPTW(this);
		IDusuario_ClientID = ClientID;
		StopRec();
		if (string.IsNullOrEmpty(Microfono))
			return;
		if (Microphone.devices.Length == 0)
		{
			if (NoHayMicrofonos != null)
				NoHayMicrofonos();
			return;
		}
		this.Microfono = Microfono;
		Clip = Microphone.Start(Microfono, true, SegundosBuffer, AudioRecConfig.frequency);
		Posicion0 = 0;
	}

	public void StopRec()
	{
		if (Microfono != "")
			Microphone.End(Microfono);
		Microfono = "";
		Clip = null;
		Posicion0 = 0;
	}

	private void Update()
	{
		if (!Grabando)
			return;
		int Posicion = Microphone.GetPosition(Microfono);
		int Total = Clip.samples * Clip.channels;
		if (Posicion == Posicion0 || Total <= 0)
			return;
		int n = Posicion > Posicion0 ? Posicion - Posicion0 : Total - Posicion0 + Posicion;
		float[] Muestras = new float[n];
		float[] Todo = new float[Total];
		Clip.GetData(Todo, 0);
		for (int i = 0; i < n; i++)
			Muestras[i] = Todo[(Posicion0 + i) % Total];
		Posicion0 = Posicion;
		if (GrabandoAudio == null || GrabandoAudio.isOn)
			EnviarMuestras(Muestras);
	}

	/// <summary>Cuántas muestras caben en un datagrama del canal de audio (cabeceras fuera).</summary>
	public int MuestrasPorDatagrama
	{
		get
		{
			int Datos = HelperNetWork.NetworkSyncManagerPTW.CanalesConfig.LogitudDatosDatagrama[(int)CanalComunicacion.CanalAudio];
			return Mathf.Max(1, (Datos - CabeceraMensaje.LongitudCabecera - 2) / 4);
		}
	}

	/// <summary>Parte las muestras en mensajes de audio, uno por datagrama, y los lanza en RecMicroDatagrams.</summary>
	internal void EnviarMuestras(float[] Muestras)
	{
		if (Muestras == null || Muestras.Length == 0 || RecMicroDatagrams == null)
			return;
		int PorDatagrama = MuestrasPorDatagrama;
		DatagramasPTW Datagramas = new DatagramasPTW(CanalComunicacion.CanalAudio, TipoDatagrama.Sound, false);
		for (int Inicio = 0; Inicio < Muestras.Length; Inicio += PorDatagrama)
		{
			int n = Mathf.Min(PorDatagrama, Muestras.Length - Inicio);
			float[] Trozo = new float[n];
			System.Array.Copy(Muestras, Inicio, Trozo, 0, n);
			NetSoundData Sonido = new NetSoundData(Trozo, IDusuario_ClientID);
			DatagramaPTW Datagrama = new DatagramaPTW(CanalComunicacion.CanalAudio, TipoDatagrama.Sound, IDusuario_ClientID, IDusuario_ClientID, 0);
			Datagrama.AddDatos(Sonido.Bytes);
			Datagramas.AddDatagrama(Datagrama, CanalComunicacion.CanalAudio);
		}
		RecMicroDatagrams(Datagramas);
	}

	private void OnDestroy()
	{
		StopRec();
	}

	/// <summary>Lo que escribe el micrófono: al cambiar la frecuencia se vuelve a abrir con la nueva.</summary>
	public class AudioWriterPTW
	{
		private readonly AudioRECPTW Grabador;

		public AudioWriterPTW(AudioRECPTW Grabador)
		{
			this.Grabador = Grabador;
		}

		public void UpdateFrecuencia()
		{
			if (Grabador != null && Grabador.Grabando)
				Grabador.StartRec(Grabador.Microfono, Grabador.IDusuario_ClientID);
		}
	}
}
