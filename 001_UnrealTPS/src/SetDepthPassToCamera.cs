/*
 * Sets the attached camera's depth texture mode to the chosen value once at Start, in edit mode as
 * well as in play.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
[ExecuteInEditMode]
public class SetDepthPassToCamera : MonoBehaviour {

	public DepthTextureMode mode;

	void Start()
	{
		GetComponent<Camera>().depthTextureMode = mode;
	}

}
