/*
 * Orbits its GameObject around target in LateUpdate. Mouse movement turns the yaw and pitch, and
 * the scroll wheel zooms within set limits. A linecast pulls the camera in when geometry blocks
 * the view of the target.
 */
using UnityEngine;
using UnityEngine.EventSystems;

[AddComponentMenu("Camera-Control/Mouse Orbit with zoom")]
public class MouseOrbitImproved : MonoBehaviour {
	public Transform target;
	public float distance = 5.0f;
	public float xSpeed = 120.0f;
	public float ySpeed = 120.0f;

	public float yMinLimit = -20f;
	public float yMaxLimit = 80f;

	public float distanceMin = .5f;
	public float distanceMax = 15f;

	private Rigidbody rigidbody;

	float x = 0.0f;
	float y = 0.0f;

	// Use this for initialization
	void Start () {
		Vector3 angles = transform.eulerAngles;
		// Yaw starts from the Y euler angle and pitch from the X euler angle, so the first frame
		// continues from the current view.
		x = angles.y;
		y = angles.x;

		rigidbody = GetComponent<Rigidbody>();

		// Make the rigid body not change rotation
		if (rigidbody != null)
		{
			rigidbody.freezeRotation = true;
		}
	}

	void LateUpdate ()
	{
		if (target)
		{
			// Horizontal turning scales with distance. With the defaults, one unit of mouse
			// movement turns 1 * 120 * 5 * 0.02 = 12 degrees across, but only 120 * 0.02 = 2.4
			// degrees up or down.
			x += InputPTW.Mouse_X * xSpeed * distance * 0.02f;
			y -= InputPTW.Mouse_Y * ySpeed * 0.02f;

			y = ClampAngle(y, yMinLimit, yMaxLimit);

			Quaternion rotation = Quaternion.Euler(y, x, 0);


			// Each scroll unit changes the distance by 5, and the result is clamped to the range
			// 0.5 to 15.
			distance = Mathf.Clamp(distance - Input.GetAxis("Mouse ScrollWheel") * 5, distanceMin, distanceMax);

			RaycastHit hit;
			// Pulls the camera in to the hit point when geometry lies between the target and
			// the camera's previous position.
			if (Physics.Linecast(target.position, transform.position, out hit))
			{
				distance = hit.distance;
			}
			Vector3 negDistance = new Vector3(0.0f, 0.0f, -distance);
			Vector3 position = rotation * negDistance + target.position;

			transform.rotation = rotation;
			transform.position = position;
		}
	}

	/// <summary>
	/// Wraps the angle by at most one turn and then clamps it. For example, 370 becomes 10 and
	/// stays 10 within the limits -20 to 80, while 100 is clamped to 80.
	/// </summary>
	public static float ClampAngle(float angle, float min, float max)
	{
		if (angle < -360F)
			angle += 360F;
		if (angle > 360F)
			angle -= 360F;
		return Mathf.Clamp(angle, min, max);
	}
}
