/*
 * Turns the altimeter needle by 3.6 degrees per whole unit of Altura, which is one full turn per
 * 100 units. Example: 250.7 floors to 250, giving -900 degrees, or two and a half turns.
 */
using UnityEngine;

public class alt_script : MonoBehaviour
{
    public static float alt;
    public static float altFactor;
    public static float maxAlt = 100;

    public float Altitude;

    // Start is called before the first frame update
    private void Start()
    {
    }

    public void UpdatePTW(float Altura)
    {
        alt = Mathf.Floor(Altura / 1f);
        altFactor = alt * (360f / maxAlt);

        var transformEulerAngles = transform.rotation.eulerAngles;
        transformEulerAngles.z = -altFactor;
        transform.rotation = Quaternion.Euler(transformEulerAngles);
    }
}
