/*
 * Turns the slower altimeter needle. It subtracts the whole-thousands count from Altura, divides
 * by 100 and turns 36 degrees per unit. Example: 2500 gives (2500 - 2) / 100 = 24.98, which is
 * -899.28 degrees.
 */
using UnityEngine;

public class alt2_script : MonoBehaviour
{
    public static float alt;
    public static float altFactor;
    public static float maxAlt = 10;

    // Start is called before the first frame update
    private void Start()
    {
    }

    public void UpdatePTW(float Altura)
    {
        alt = (Altura - Mathf.Floor(Altura / 1000f)) / 100;
        altFactor = alt * (360f / maxAlt);


        var transformEulerAngles = transform.rotation.eulerAngles;
        transformEulerAngles.z = -altFactor;
        transform.rotation = Quaternion.Euler(transformEulerAngles);
    }
}
