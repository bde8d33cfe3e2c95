// The author's own code, missing from the tree, written from its callers (MaterialesObjeto):
// MaterialVolumetricoPTW, one material of an object whose texture tiling follows the object's scale
// (MaterialesObjeto.AplicarTilling sets it on all of them).
using UnityEngine;

public class MaterialVolumetricoPTW
{
	public Material Material;

	/// <summary>El tiling de la textura principal.</summary>
	public void SetTiling(Vector2 Tiling)
	{
		if (Material != null)
			Material.mainTextureScale = Tiling;
	}
}
