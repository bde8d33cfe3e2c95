using UnityEngine;

	/// <summary>
	/// Reads the current angle and height from this object's transform but writes the position to
	/// Camera.main.
	/// </summary>
	public class SmoothFollowC : MonoBehaviour
	{
		public Transform target;
		public float distance = 10.0f;
		public float height = 5.0f;
		public float heightDamping = 2.0f;
		public float rotationDamping = 3.0f;
		public float OffSetX = 0;

		/// <summary>
		/// Static, so all instances share it. When a frame produces the same position as the last,
		/// the component disables itself and stops following until re-enabled.
		/// </summary>
		static private Vector3 PosicionAnterior = Vector3.zero;

		// Update is called once per frame
		void LateUpdate()
		{
			// Early out if we don't have a target
			if (!target)
				return;

			// Overrides the inspector height every frame.
			height = main.ScrollVertical;

			float wantedRotationAngle = target.eulerAngles.y;
			float wantedHeight = target.position.y + height;

			float currentRotationAngle = transform.eulerAngles.y;
			float currentHeight = transform.position.y;

			// Damp the rotation around the y-axis
			currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);

			// Damp the height
			currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping * Time.deltaTime);

			// Convert the angle into a rotation
			Quaternion currentRotation = Quaternion.Euler(0, currentRotationAngle, 0);

			// Set the position of the camera on the x-z plane to:
			// distance meters behind the target
			Camera.main.transform.position = target.position;
			// Subtracting Vector3.left * OffSetX moves the camera toward +x for positive values.
			Camera.main.transform.position -= currentRotation * Vector3.forward * distance + Vector3.left * OffSetX;

			// Set the height of the camera
			Vector3 pos = new Vector3((float)(decimal)Camera.main.transform.position.x, (float)(decimal)currentHeight, (float)(decimal)Camera.main.transform.position.z);
			Camera.main.transform.position = pos;

			if (PosicionAnterior == pos)
				enabled = false;
			else
				PosicionAnterior = pos;

			// Always look at the target
			Camera.main.transform.LookAt(target);
		}
	}
