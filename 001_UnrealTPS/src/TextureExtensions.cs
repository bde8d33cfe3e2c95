// The author's own code, missing from the tree, written from its callers: TextureExtensions.Destruir,
// freeing a texture made at run time (a RenderTexture is released first), and the texture helpers of the
// file picker, the save dialog and the shop photos: a readable Texture2D copy of any texture
// (ToTexture2D), a resized copy (ResizePTW), copying pixels into another texture (CopyTo, FromTexture),
// saving to a PNG/JPG file (SaveToFile) and telling the program's own textures (EsDelSistema).
using System.IO;
using UnityEngine;

public static class TextureExtensions
{
	public static void Destruir(this Texture Textura)
	{
		if (Textura == null) return;
		RenderTexture rt = Textura as RenderTexture;
		if (rt != null) rt.Release();
		Object.Destroy(Textura);
	}

	/// <summary>
	/// Una Texture2D legible con los píxeles de la textura: la misma si ya es Texture2D; una
	/// RenderTexture se lee píxel a píxel; de otra textura sale una del mismo tamaño.
	/// </summary>
	public static Texture2D ToTexture2D(this Texture Textura)
	{
		if (Textura == null) return null;
		Texture2D T2D = Textura as Texture2D;
		if (T2D != null) return T2D;
		Texture2D Nueva = new Texture2D(Mathf.Max(1, Textura.width), Mathf.Max(1, Textura.height));
		Nueva.name = Textura.name;
		RenderTexture rt = Textura as RenderTexture;
		if (rt != null)
		{
			RenderTexture Anterior = RenderTexture.active;
			RenderTexture.active = rt;
			Nueva.ReadPixels(new Rect(0, 0, Nueva.width, Nueva.height), 0, 0);
			Nueva.Apply();
			RenderTexture.active = Anterior;
		}
		return Nueva;
	}

	/// <summary>Una copia de la textura con otro tamaño (muestreo bilineal).</summary>
	public static Texture2D ResizePTW(this Texture2D Textura, int Ancho, int Alto)
	{
		Ancho = Mathf.Max(1, Ancho);
		Alto = Mathf.Max(1, Alto);
		Texture2D Nueva = new Texture2D(Ancho, Alto);
		Nueva.name = Textura.name;
		Color[] Pixeles = new Color[Ancho * Alto];
		for (int y = 0; y < Alto; y++)
		{
			for (int x = 0; x < Ancho; x++)
			{
				Pixeles[y * Ancho + x] = Textura.GetPixelBilinear((x + 0.5f) / Ancho, (y + 0.5f) / Alto);
			}
		}
		Nueva.SetPixels(Pixeles);
		Nueva.Apply();
		return Nueva;
	}

	/// <summary>Una copia escalada por Escala (0.25: la cuarta parte de ancho y de alto).</summary>
	public static Texture2D ResizePTW(this Texture2D Textura, float Escala)
	{
		return Textura.ResizePTW(Mathf.RoundToInt(Textura.width * Escala), Mathf.RoundToInt(Textura.height * Escala));
	}

	/// <summary>Copia tamaño, nombre y píxeles en Destino (si el tamaño cambia, Destino es una textura nueva).</summary>
	public static void CopyTo(this Texture2D Origen, ref Texture2D Destino)
	{
		if (Origen == null) return;
		if (Destino == null || Destino.width != Origen.width || Destino.height != Origen.height)
		{
			string Nombre = Destino != null ? Destino.name : Origen.name;
			Destino = new Texture2D(Mathf.Max(1, Origen.width), Mathf.Max(1, Origen.height));
			Destino.name = Nombre;
		}
		Destino.SetPixels(Origen.GetPixels());
		Destino.Apply();
	}

	/// <summary>Pone en esta textura los píxeles de otra (escalada a su tamaño si es distinto).</summary>
	public static void FromTexture(this Texture2D Destino, Texture2D Origen)
	{
		if (Destino == null || Origen == null) return;
		if (Origen.width == Destino.width && Origen.height == Destino.height)
		{
			Destino.SetPixels(Origen.GetPixels());
		}
		else
		{
			Destino.SetPixels(Origen.ResizePTW(Destino.width, Destino.height).GetPixels());
		}
		Destino.Apply();
	}

	/// <summary>Guarda la textura en un fichero PNG o JPG (Calidad para JPG). Crear crea la carpeta si no existe.</summary>
	public static bool SaveToFile(this Texture Textura, string Fichero, bool Crear, TexureFormatPTW Formato, int Calidad)
	{
		Texture2D T2D = Textura.ToTexture2D();
		if (T2D == null) return false;
		byte[] bytes = Formato == TexureFormatPTW.JPG ? T2D.EncodeToJPG(Calidad) : T2D.EncodeToPNG();
		string Carpeta = Path.GetDirectoryName(Fichero);
		if (Crear && !string.IsNullOrEmpty(Carpeta) && !Directory.Exists(Carpeta)) Directory.CreateDirectory(Carpeta);
		File.WriteAllBytes(Fichero, bytes);
		return true;
	}

	/// <summary>
	/// True si la textura es de las del programa (no hecha en tiempo de ejecución): las que no se
	/// descargan ni se guardan con la escena; esas no se liberan al soltar una miniatura.
	/// </summary>
	public static bool EsDelSistema(this Texture Textura)
	{
		if (Textura == null) return false;
		return (Textura.hideFlags & (HideFlags.DontUnloadUnusedAsset | HideFlags.DontSave)) != 0;
	}

	/// <summary>
	/// Una copia girada Angulo grados (en sentido antihorario) alrededor del centro, del mismo
	/// tamaño; lo que queda fuera de la imagen original sale transparente.
	/// </summary>
	public static Texture2D rotateTexture(this Texture2D Textura, float Angulo)
	{
		int w = Textura.width, h = Textura.height;
		Texture2D Nueva = new Texture2D(Mathf.Max(1, w), Mathf.Max(1, h));
		Nueva.name = Textura.name;
		float rad = Angulo * Mathf.Deg2Rad;
		float cos = Mathf.Cos(rad), sin = Mathf.Sin(rad);
		float cx = (w - 1) * 0.5f, cy = (h - 1) * 0.5f;
		Color[] origen = Textura.GetPixels();
		Color[] salida = new Color[w * h];
		for (int y = 0; y < h; y++)
		{
			for (int x = 0; x < w; x++)
			{
				// El píxel de destino toma el de origen girado al revés.
				float dx = x - cx, dy = y - cy;
				int sx = Mathf.RoundToInt(cos * dx + sin * dy + cx);
				int sy = Mathf.RoundToInt(-sin * dx + cos * dy + cy);
				salida[y * w + x] = (sx >= 0 && sx < w && sy >= 0 && sy < h) ? origen[sy * w + sx] : Color.clear;
			}
		}
		Nueva.SetPixels(salida);
		Nueva.Apply();
		return Nueva;
	}
}
