// The author's own code, missing from the tree, written from its callers: TextureExtensions.Destruir,
// freeing a texture made at run time (a RenderTexture is released first).
using UnityEngine;

public static class TextureExtensions
{
	public static void Destruir(Texture Textura)
	{
		if (Textura == null) return;
		RenderTexture rt = Textura as RenderTexture;
		if (rt != null) rt.Release();
		Object.Destroy(Textura);
	}
}
