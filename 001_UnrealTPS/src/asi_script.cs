/*
 * Rotates the airspeed needle by -1.26875 degrees per unit of the value passed in and replaces
 * only the z angle. Example: 100 gives -126.875 degrees.
 */
using UnityEngine;

public class asi_script : MonoBehaviour
{
    public static float speed;
    public static float speedFactor;
    public static float maxSpeed = 240;

    // Start is called before the first frame update
    private void Start()
    {
    }

    public void UpdatePTW(float velocity)
    {
        speed = velocity;
        speedFactor = speed * 1.26875f;

        var transformEulerAngles = transform.rotation.eulerAngles;
        transformEulerAngles.z = -speedFactor;
        transform.rotation = Quaternion.Euler(transformEulerAngles);
    }
}
