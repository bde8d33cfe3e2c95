/*
 * Component holding an animation asset reference and an input field; its Start and Update do
 * nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class CargarAnimaciones_AnimacionesAnim3d_Controller : MonoBehaviour
{
    public AnimacionesAnim3d_Controller Asset;
    public InputField XML;


    void Start()
    {

    }

    void Update()
    {

    }
}
