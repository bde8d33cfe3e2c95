/*
 * Rotates the vertical-speed needle from speed and pitch. It takes 1.01288 times speed times
 * sin(pitch), turns 8.6 degrees per unit and negates the result. Example: speed 100 at pitch 30
 * gives about -435.5 degrees.
 */
using UnityEngine;

public class vsi_script : MonoBehaviour
{
    public static float vSpeed;
    public static float speedFactor;
    public static float maxV = 20;

    // Start is called before the first frame update
    private void Start()
    {
    }

    public void UpdatePTW(float AnglePitch, float Velocidad)
    {
        vSpeed = 101.2880f * Velocidad * Mathf.Sin(AnglePitch * Mathf.Deg2Rad) / 100;
        speedFactor = vSpeed * 8.6f;

        var transformEulerAngles = transform.rotation.eulerAngles;
        transformEulerAngles.z = -speedFactor;
        transform.rotation = Quaternion.Euler(transformEulerAngles);
    }
}
