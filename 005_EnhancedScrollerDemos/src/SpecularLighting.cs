/*
 * Each frame, including in edit mode, copies the specular light's forward direction into the
 * water's shared material as _WorldLightDir.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(WaterBase))]
public class SpecularLighting : MonoBehaviour 
{
	public Transform specularLight;
	private WaterBase waterBase;

	public void Start ()
	{
		waterBase = (WaterBase)gameObject.GetComponent(typeof(WaterBase));	
	}

	public void Update ()
	{
		// Looked up again when empty, so the copy still happens if Start has not set the field.
		if (!waterBase)
			waterBase = (WaterBase)gameObject.GetComponent(typeof(WaterBase));	

		if (specularLight && waterBase.sharedMaterial)
			waterBase.sharedMaterial.SetVector("_WorldLightDir", specularLight.transform.forward);
	}
}
