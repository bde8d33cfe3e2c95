/*
 * Tilts the horizon's bank image about z to twice the roll angle and keeps the x and y angles, so
 * a roll of 15 gives 30 degrees.
 */
using UnityEngine;

public class adi_bank_script : MonoBehaviour
{
    public static float turn;
    public static float maxAngle = 360;
    public float angleRoll;

    // Start is called before the first frame update
    private void Start()
    {
    }

    public void UpdatePTW()
    {
        turn = angleRoll;
        var transformEulerAngles = transform.rotation.eulerAngles;
        transformEulerAngles.z = 2 * turn;
        transform.rotation = Quaternion.Euler(transformEulerAngles);
    }
}
