// The author's own code, missing from the tree, written from its callers (AvatarSyncPTWController,
// PanelMicroController): AudioStreamReaderPTW, the player of the voice that arrives by network. Init
// gives its AudioSource a looping clip used as a ring buffer (SegundosBuffer seconds at
// AudioRecConfig.frequency); every NetSoundData of the datagrams received is written into the ring
// after the last one. SetAudio3D/GetAudio3D are the hearing distances of the source.
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class AudioStreamReaderPTW
{
	public AudioSource AudioSource;
	public int SegundosBuffer = 2;
	/// <summary>Muestras escritas desde Init.</summary>
	public long MuestrasRecibidas;

	[NonSerialized]
	private AudioClip Clip;
	private int PosicionEscritura;

	public bool Inicializado
	{
		get { return Clip != null; }
	}

	/// <summary>Prepara el búfer circular y lo pone a sonar en el AudioSource.</summary>
	public void Init()
	{
		int Frecuencia = Mathf.Max(1, AudioRecConfig.frequency);
		Clip = AudioClip.Create("AudioStreamReaderPTW", Frecuencia * Mathf.Max(1, SegundosBuffer), 1, Frecuencia, false);
		PosicionEscritura = 0;
		MuestrasRecibidas = 0;
		if (AudioSource != null)
		{
			AudioSource.clip = Clip;
			AudioSource.loop = true;
			AudioSource.Play();
		}
	}

	public void Dispose()
	{
		if (AudioSource != null)
		{
			AudioSource.Stop();
			AudioSource.clip = null;
		}
		Clip = null;
		PosicionEscritura = 0;
	}

	/// <summary>Escribe en el búfer los sonidos de un datagrama recibido.</summary>
	public void FromDatagrama(DatagramaPTW Datagrama)
	{
		if (Datagrama.NetSoundsData == null)
			return;
		for (int i = 0; i < Datagrama.NetSoundsData.Count; i++)
			Escribir(Datagrama.NetSoundsData[i].samples);
	}

	public void FromDatagramas(DatagramasPTW Datagramas)
	{
		if (Datagramas.Datagramas == null)
			return;
		AddDatagramas(Datagramas.Datagramas);
	}

	public void AddDatagramas(List<DatagramaPTW> Datagramas)
	{
		if (Datagramas == null)
			return;
		for (int i = 0; i < Datagramas.Count; i++)
			FromDatagrama(Datagramas[i]);
	}

	private void Escribir(float[] Muestras)
	{
		if (Muestras == null || Muestras.Length == 0)
			return;
		if (Clip == null)
			Init();
		int Total = Clip.samples;
		int Escritas = 0;
		while (Escritas < Muestras.Length)
		{
			int n = Mathf.Min(Muestras.Length - Escritas, Total - PosicionEscritura);
			float[] Trozo = new float[n];
			Array.Copy(Muestras, Escritas, Trozo, 0, n);
			Clip.SetData(Trozo, PosicionEscritura);
			PosicionEscritura = (PosicionEscritura + n) % Total;
			Escritas += n;
		}
		MuestrasRecibidas += Muestras.Length;
	}

	public void SetAudio3D(float minDistance, float maxDistance)
	{
		if (AudioSource == null)
			return;
		AudioSource.minDistance = minDistance;
		AudioSource.maxDistance = maxDistance;
	}

	public void GetAudio3D(ref float minDistance, ref float maxDistance)
	{
		if (AudioSource == null)
			return;
		minDistance = AudioSource.minDistance;
		maxDistance = AudioSource.maxDistance;
	}
}
