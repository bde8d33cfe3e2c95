/*
 * Rotates the turn-coordinator mark to five thirds of the roll angle about z, because rotFactor is
 * -5/3 of the roll and is then negated. Example: a roll of 30 gives 50 degrees.
 */
using UnityEngine;

public class tcMark_script : MonoBehaviour
{
    public static float rot;
    public static float rotFactor;
    public static float maxRot = 90f;
    public float angleRoll;

    // Start is called before the first frame update
    private void Start()
    {
    }

    public void UpdatePTW()
    {
        rot = angleRoll;
        rotFactor = -rot * .6666667f - rot;
        var transformEulerAngles = transform.rotation.eulerAngles;
        transformEulerAngles.z = -rotFactor;
        transform.rotation = Quaternion.Euler(transformEulerAngles);
    }
}
