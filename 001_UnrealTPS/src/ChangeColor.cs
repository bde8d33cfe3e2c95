/*
 * Each frame copies the color from the linked ColorPickerUnityUI onto this object's Light if it
 * has one, otherwise onto its Renderer material unless it has a Camera; Start caches both checks,
 * and a missing picker logs a warning every frame.
 */
using UnityEngine;

public class ChangeColor : MonoBehaviour
{
	public ColorPickerUnityUI ColorPickerToUse;

	private bool isCamera;

	private bool isLight;

	private void Start()
	{
		if ((bool)base.gameObject.GetComponent<Camera>())
		{
			isCamera = true;
		}
		else
		{
			isCamera = false;
		}
		if ((bool)base.gameObject.GetComponent<Light>())
		{
			isLight = true;
		}
		else
		{
			isLight = false;
		}
	}

	private void Update()
	{
		if ((bool)ColorPickerToUse)
		{
			if (!isCamera && !isLight && (bool)base.gameObject.GetComponent<Renderer>().material)
			{
				base.gameObject.GetComponent<Renderer>().material.color = ColorPickerToUse.value;
			}
			if (isLight)
			{
				base.gameObject.GetComponent<Light>().color = ColorPickerToUse.value;
			}
		}
		else
		{
			Debug.LogWarning("No 'ColorPickerToUse' was found.");
		}
	}
}
