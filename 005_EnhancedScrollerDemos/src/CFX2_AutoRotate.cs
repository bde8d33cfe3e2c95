/*
 * Spins its object every frame by the per-axis speed, scaled by frame time so the rate is per
 * second.
 */
using UnityEngine;

public class CFX2_AutoRotate : MonoBehaviour
{    
    public Vector3 speed = new Vector3(0, 40, 0);

    void Update()
	{
		transform.Rotate(speed * Time.deltaTime);
	}
}
