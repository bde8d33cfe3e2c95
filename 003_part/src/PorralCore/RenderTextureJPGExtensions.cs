// The author's own code, missing from the tree, written from its callers (PreferenciasUsuarioController,
// the user's photo taken from a camera's render texture): PorralCore's RenderTexture.EncodeToJPG, the
// texture's pixels read into a Texture2D (through RenderTexture.active) and encoded as JPG.
using UnityEngine;

namespace PorralCore
{
	public static class RenderTextureJPGExtensions
	{
		/// <summary>
		/// Los píxeles de la textura como JPG (calidad 75, la de Texture2D.EncodeToJPG). RenderTexture.active
		/// queda como estaba.
		/// </summary>
		public static byte[] EncodeToJPG(this RenderTexture Textura, int Calidad = 75)
		{
			RenderTexture anterior = RenderTexture.active;
			Texture2D T2D = new Texture2D(Textura.width, Textura.height, TextureFormat.RGB24, false);
			RenderTexture.active = Textura;
			T2D.ReadPixels(new Rect(0, 0, Textura.width, Textura.height), 0, 0);
			T2D.Apply();
			RenderTexture.active = anterior;
			byte[] bytes = T2D.EncodeToJPG(Calidad);
			Object.Destroy(T2D);
			return bytes;
		}
	}
}
