// The author's own code, missing from the tree, written from its callers (TcController):
// tcBall_script, the ball of the turn coordinator of the flight panel (sibling of tcMark_script):
// it slides sideways with the yaw, up to maxRot degrees either way.
using UnityEngine;

public class tcBall_script : MonoBehaviour
{
	public static float rot;
	public static float maxRot = 20f;
	public float angleYaw;

	public void UpdatePTW()
	{
		rot = Mathf.Clamp(Mathf.DeltaAngle(0f, angleYaw), -maxRot, maxRot);
		var transformEulerAngles = transform.localEulerAngles;
		transformEulerAngles.z = rot;
		transform.localEulerAngles = transformEulerAngles;
	}
}
