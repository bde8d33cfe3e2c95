/*
 * Keeps exactly one of the two water vertex displacement shader keywords on, matching this
 * component's enabled state.
 */
using UnityEngine;

[RequireComponent(typeof(WaterBase))]
[ExecuteInEditMode]
public class Displace : MonoBehaviour 
{
	public void Awake ()
	{
		// Awake applies the current state at once, setting OFF when the component starts disabled.
		if(enabled)
			OnEnable();
		else
			OnDisable();
	}
	
	public void OnEnable ()
	{
		Shader.EnableKeyword("WATER_VERTEX_DISPLACEMENT_ON");
		Shader.DisableKeyword("WATER_VERTEX_DISPLACEMENT_OFF");
	}
	
	public void OnDisable ()
	{
		Shader.EnableKeyword("WATER_VERTEX_DISPLACEMENT_OFF");
		Shader.DisableKeyword("WATER_VERTEX_DISPLACEMENT_ON");
	}
}
