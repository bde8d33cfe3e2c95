using UnityEngine;

/// <summary>
/// Has no fields, and Start and Update are empty, so it does nothing at runtime.
/// </summary>
public class ResizeTexture : MonoBehaviour {
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
