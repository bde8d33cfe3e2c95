/*
 * Blits the camera image through a threshold material, using pass 1 when useNoise is set and pass
 * 0 otherwise.
 */
using UnityEngine;

[AddComponentMenu("Colorful/Threshold")]
public class CC_Threshold : CC_Base
{
	[Range(1.0f, 255.0f)]
	public float threshold = 128.0f;

	[Range(0.0f, 128.0f)]
	public float noiseRange = 48.0f;
	public bool useNoise;

	private void OnRenderImage(RenderTexture source, RenderTexture destination)
	{
		// Both sliders are scaled from 0–255 to 0–1, so 128 gives about 0.502.
		material.SetFloat("_Threshold", threshold / 255.0f);
		material.SetFloat("_Range", noiseRange / 255.0f);

		Graphics.Blit(source, destination, material, useNoise ? 1 : 0);
	}
}
