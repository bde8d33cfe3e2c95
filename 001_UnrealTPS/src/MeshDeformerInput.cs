/*
 * Each frame, calls HandleInput while the left mouse button is held.
 */
using UnityEngine;
public class MeshDeformerInput : MonoBehaviour{
	void Update()
	{
		if (Input.GetMouseButton(0)) 
		{
			HandleInput();
		}
	}
	void HandleInput()
	{
	}

	public float force = 10f;
	public float forceOffset = 0.1f;
	

}
