// The author's own code, missing from the tree, written from its caller (HttpwebrequestPTW: thumbnails):
// TextureScale.Bilinear resizes a readable texture in place with bilinear sampling.
using UnityEngine;

public static class TextureScale
{
	public static void Bilinear(Texture2D Textura, int NuevoAncho, int NuevoAlto)
	{
		NuevoAncho = Mathf.Max(1, NuevoAncho);
		NuevoAlto = Mathf.Max(1, NuevoAlto);
		Color[] Nuevos = new Color[NuevoAncho * NuevoAlto];
		for (int y = 0; y < NuevoAlto; y++)
		{
			for (int x = 0; x < NuevoAncho; x++)
			{
				Nuevos[y * NuevoAncho + x] = Textura.GetPixelBilinear((x + 0.5f) / NuevoAncho, (y + 0.5f) / NuevoAlto);
			}
		}
		Textura.Reinitialize(NuevoAncho, NuevoAlto);
		Textura.SetPixels(Nuevos);
		Textura.Apply();
	}
}
