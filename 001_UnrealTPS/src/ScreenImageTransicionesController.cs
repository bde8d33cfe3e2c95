/*
 * Writes a message to the Unity console whenever this component is disabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScreenImageTransicionesController : MonoBehaviour
{
	void OnDisable()
	{
		Debug.Log("Disabled!!");
	}
}
