// The author's own code, missing from the tree, written from its callers (PanelAvionController,
// PanelHelicopteroController): hsi_script, the horizontal situation indicator of the flight panel,
// sibling of vsi_script and asi_script. Its dial turns to the course of the horizontal velocity
// (degrees from north, +Z, clockwise); with no horizontal speed it keeps the last course.
using UnityEngine;

public class hsi_script : MonoBehaviour
{
	public static float Rumbo;

	public void UpdatePTW(Vector3 Velocidad, float AngleRoll)
	{
		Vector2 horizontal = new Vector2(Velocidad.x, Velocidad.z);
		if (horizontal.sqrMagnitude > 0.0001f)
			Rumbo = Mathf.Atan2(Velocidad.x, Velocidad.z) * Mathf.Rad2Deg;

		var transformEulerAngles = transform.rotation.eulerAngles;
		transformEulerAngles.z = Rumbo;
		transform.rotation = Quaternion.Euler(transformEulerAngles);
	}
}
