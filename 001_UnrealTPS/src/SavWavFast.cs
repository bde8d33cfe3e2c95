// The author's own code, missing from the tree, written from its callers (GrabarSonido_Controller):
// SavWavFast, which saves an AudioClip as a 16-bit PCM WAV file named <name>.wav in
// Application.persistentDataPath (where the recorder then looks for "Sonido_1.wav").
using System;
using System.IO;
using System.Text;
using UnityEngine;

public static class SavWavFast
{
	/// <summary>Guarda el clip como WAV y devuelve la ruta del fichero (null si no hay clip).</summary>
	public static string Save(string Nombre, AudioClip Clip)
	{
		if (Clip == null)
			return null;
		if (!Nombre.EndsWith(".wav", StringComparison.OrdinalIgnoreCase))
			Nombre += ".wav";
		string Ruta = Path.Combine(Application.persistentDataPath, Nombre);
		Directory.CreateDirectory(Path.GetDirectoryName(Ruta));
		int canales = Mathf.Max(1, Clip.channels);
		float[] Muestras = new float[Clip.samples * canales];
		Clip.GetData(Muestras, 0);
		File.WriteAllBytes(Ruta, ToWav(Muestras, canales, Clip.frequency));
		return Ruta;
	}

	/// <summary>Las muestras (-1 a 1) como fichero WAV PCM de 16 bits.</summary>
	public static byte[] ToWav(float[] Muestras, int Canales, int Frecuencia)
	{
		int datos = Muestras.Length * 2;
		using (MemoryStream ms = new MemoryStream(44 + datos))
		using (BinaryWriter w = new BinaryWriter(ms))
		{
			w.Write(Encoding.ASCII.GetBytes("RIFF"));
			w.Write(36 + datos);
			w.Write(Encoding.ASCII.GetBytes("WAVE"));
			w.Write(Encoding.ASCII.GetBytes("fmt "));
			w.Write(16);
			w.Write((short)1);
			w.Write((short)Canales);
			w.Write(Frecuencia);
			w.Write(Frecuencia * Canales * 2);
			w.Write((short)(Canales * 2));
			w.Write((short)16);
			w.Write(Encoding.ASCII.GetBytes("data"));
			w.Write(datos);
			for (int i = 0; i < Muestras.Length; i++)
				w.Write((short)Mathf.Clamp(Mathf.RoundToInt(Muestras[i] * 32767f), -32768, 32767));
			w.Flush();
			return ms.ToArray();
		}
	}
}
