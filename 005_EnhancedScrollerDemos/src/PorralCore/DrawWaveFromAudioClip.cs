// The author's own code, missing from the tree, written from its callers: PorralCore.DrawWaveFromAudioClip,
// the waveform picture of an AudioClip (the asset-store sound preview): one column a slice of the clip,
// a vertical bar as tall as the loudest sample of the slice.
using UnityEngine;

namespace PorralCore
{
	public class DrawWaveFromAudioClip
	{
		/// <summary>La imagen de la onda (null hasta el primer Init).</summary>
		public Texture2D Texture2D;
		public Color ColorOnda = Color.white;
		public Color ColorFondo = new Color(0f, 0f, 0f, 0f);

		/// <summary>
		/// Dibuja la onda del clip en una textura del tamaño dado (en píxeles). FondoTransparente: el
		/// fondo sin alfa; si no, ColorFondo opaco.
		/// </summary>
		public void Init(AudioClip Clip, bool FondoTransparente, Vector2 Tamano)
		{
			int ancho = Mathf.Max(1, (int)Tamano.x);
			int alto = Mathf.Max(1, (int)Tamano.y);
			Texture2D = new Texture2D(ancho, alto, TextureFormat.RGBA32, false);
			Texture2D.name = Clip != null ? Clip.name + "_onda" : "onda";

			Color32 fondo = FondoTransparente ? new Color(ColorFondo.r, ColorFondo.g, ColorFondo.b, 0f) : new Color(ColorFondo.r, ColorFondo.g, ColorFondo.b, 1f);
			Color32 onda = ColorOnda;
			Color32[] pixeles = new Color32[ancho * alto];
			for (int i = 0; i < pixeles.Length; i++) pixeles[i] = fondo;

			float[] maximos = new float[ancho];
			if (Clip != null && Clip.samples > 0)
			{
				int canales = Mathf.Max(1, Clip.channels);
				float[] muestras = new float[Clip.samples * canales];
				Clip.GetData(muestras, 0);
				int porColumna = Mathf.Max(1, muestras.Length / ancho);
				for (int x = 0; x < ancho; x++)
				{
					int inicio = x * muestras.Length / ancho;
					int fin = Mathf.Min(muestras.Length, inicio + porColumna);
					float m = 0f;
					for (int i = inicio; i < fin; i++)
					{
						float v = Mathf.Abs(muestras[i]);
						if (v > m) m = v;
					}
					maximos[x] = Mathf.Clamp01(m);
				}
			}

			int centro = alto / 2;
			for (int x = 0; x < ancho; x++)
			{
				int media = Mathf.Max(0, (int)(maximos[x] * alto / 2f));
				for (int y = centro - media; y <= centro + media; y++)
				{
					if (y < 0 || y >= alto) continue;
					pixeles[y * ancho + x] = onda;
				}
			}
			Texture2D.SetPixels32(pixeles);
			Texture2D.Apply();
		}
	}
}
