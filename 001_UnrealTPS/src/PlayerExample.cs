/*
 * Moves the object each frame along its own right and forward axes at moveSpeed; normalising makes
 * any nonzero input full speed.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerExample : MonoBehaviour
{
	public float moveSpeed;
	public Joystick joystick;
	void Update()
	{
		Vector3 direction = transform.right * joystick.Horizontal + transform.forward * joystick.Vertical;
		transform.Translate(direction.normalized * moveSpeed * Time.deltaTime);
	}
}
