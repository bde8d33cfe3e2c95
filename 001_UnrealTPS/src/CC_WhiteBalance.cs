/*
 * Blits the camera image through the material with the chosen white color, using mode as the pass
 * index.
 */
using UnityEngine;

[AddComponentMenu("Colorful/White Balance")]
public class CC_WhiteBalance : CC_Base
{
	public Color white = new Color(0.5f, 0.5f, 0.5f);
	public int mode = 1;

	private void Reset()
	{
		// Reset picks a default white to suit the color space: 0.72974 per channel when IsLinear()
		// is true, 0.5 otherwise.
		if (IsLinear())
			white = new Color(0.72974f, 0.72974f, 0.72974f);
		else
			white = new Color(0.5f, 0.5f, 0.5f);
	}

	// Called by camera to apply mage effects
	protected virtual void OnRenderImage(RenderTexture source, RenderTexture destination)
	{
		material.SetColor("_White", white);

		Graphics.Blit(source, destination, material, mode);
	}
}
