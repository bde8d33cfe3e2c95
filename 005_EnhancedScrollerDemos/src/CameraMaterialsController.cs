/*
 * Shows a preview rig: Init activates this object and its camera, then puts the given material on
 * the sphere that the camera renders into its target texture.
 */
using UnityEngine;

public class CameraMaterialsController : MonoBehaviour
{
	public Camera Camara;

	public MeshRenderer Esfera;

	public RenderTexture TargetTexture => Camara.targetTexture;

	public void Show()
	{
		base.gameObject.SetActive(value: true);
		Camara.gameObject.SetActive(value: true);
		Camara.enabled = true;
	}

	public void Init(Material Material)
	{
		Show();
		Esfera.sharedMaterial = Material;
	}

	public void Hide()
	{
		base.gameObject.SetActive(value: false);
	}
}
