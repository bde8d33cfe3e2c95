/*
 * OnClick turns Camara +10 degrees about Y when its rotation quaternion's y component is exactly
 * zero, and −10 degrees otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class angulocamara : MonoBehaviour {


    public Camera Camara;
    // Use this for initialization
    void Start()
    {

    }


    void OnClick()
    {
        if (Camara.transform.localRotation.y == 0)
        {
            Camara.transform.Rotate(0, 10, 0);
        }
        else
        {
            Camara.transform.Rotate(0, -(10), 0);
        }
    }
    void Update()
    {


    }
}
