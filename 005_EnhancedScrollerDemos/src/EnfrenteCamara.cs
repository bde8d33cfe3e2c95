/*
 * Turns this object one degree per frame about its local Y axis toward the camera's local Y angle,
 * until both round to the same whole degree. When the camera's angle is exactly zero, it cancels
 * its own Y angle in one step.
 */
using UnityEngine;

public class EnfrenteCamara : MonoBehaviour
{
    [SerializeField] private Camera camara;

    static Vector3 Euler1;
    void Start()
    {

    }

    void Update()
    {
        if (Mathf.Round(camara.transform.localEulerAngles.y) != Mathf.Round(transform.localEulerAngles.y))
        {
            int a = 1;
            // DeltaAngle gives the signed shortest turn; for example, from 350 to 10 it is +20, so
            // the object turns +1.
            if (Mathf.DeltaAngle(transform.localEulerAngles.y, camara.transform.localEulerAngles.y) < 0)
            {
                a = -1;
            }
            else
            {
                a = 1;
            }
            if (camara.transform.localEulerAngles.y == 0)
            {
                transform.Rotate(0, -(transform.localEulerAngles.y), 0);
            }
            else
            {
                transform.Rotate(0, a, 0);
            }
            Euler1 = camara.transform.localEulerAngles;
        }
    }
}
