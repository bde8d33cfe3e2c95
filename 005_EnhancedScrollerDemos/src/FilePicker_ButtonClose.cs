/*
 * On click, tells the main camera to re-enable touch input, then sends the Mensaje message to
 * target.
 */
using UnityEngine;

public class FilePicker_ButtonClose : MonoBehaviour
{
    public string Mensaje;
    public GameObject target;
    void OnClick()
    {
        Camera.main.SendMessage("TouchScreenEnable", true);
        target.SendMessage(Mensaje);
    }

}
