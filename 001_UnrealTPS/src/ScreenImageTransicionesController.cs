using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Assertions;

public class ScreenImageTransicionesController : MonoBehaviour
{
	/// <summary>
	/// Logs each time this component gets disabled.
	/// </summary>
	void OnDisable()
	{
		Debug.Log("Disabled!!");
	}
}
