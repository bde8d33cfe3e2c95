/*
 * Advances a timer each frame at speed units per second, then passes timer and scale to the
 * material before blitting.
 */
using UnityEngine;

[AddComponentMenu("Colorful/Wiggle")]
public class CC_Wiggle : CC_Base
{
	public float speed = 1.0f;

	public float scale = 12.0f;

	public float timer;

	public bool autoTimer = true;

	private void Update()
	{
		// With autoTimer off, timer keeps whatever value it was given.
		if (autoTimer)
			timer += speed * Time.deltaTime;
	}

	private void OnRenderImage(RenderTexture source, RenderTexture destination)
	{
		material.SetFloat("_Timer", timer);
		material.SetFloat("_Scale", scale);

		Graphics.Blit(source, destination, material);
	}
}
