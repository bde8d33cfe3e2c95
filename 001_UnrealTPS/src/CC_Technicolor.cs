/*
 * Passes exposure, balance and amount to the material, then blits the camera image through it.
 */
using UnityEngine;

[AddComponentMenu("Colorful/Technicolor")]
public class CC_Technicolor : CC_Base
{
	[Range(0, 8.0f)]
	public float exposure = 4.0f;
	public Vector3 balance = new Vector3(0.25f, 0.25f, 0.25f);
	[Range(0.0f, 1.0f)]
	public float amount = 0.5f;

	// Called by camera to apply mage effects
	protected virtual void OnRenderImage(RenderTexture source, RenderTexture destination)
	{
		// Sent inverted: exposure 6 becomes 8-6=2, and a balance of 0.25 per channel becomes 0.75.
		material.SetFloat("_Exposure", 8 - this.exposure);
		material.SetVector("_Balance", Vector3.one - this.balance);
		material.SetFloat("_Amount", this.amount);

		Graphics.Blit(source, destination, material);
	}
}
