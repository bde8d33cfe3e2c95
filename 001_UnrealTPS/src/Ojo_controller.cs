/*
 * Drags one eye's pupil with the mouse inside a rectangle of local coordinates and reports each
 * move to its Ojos_Controller.
 */
using UnityEngine;
public class Ojo_controller : MonoBehaviour
{
    public Vector2 LimiX = new Vector2(-35, 35);
    public Vector2 LimiY = new Vector2(-23, 23);
    public Transform Pupila;
    public Ojos_Controller Ojos_Controller;
    public Vector3 Valor
    {
        // Drops z, so the value lies in the pupil's local x-y plane.
        get
        { return new Vector3(Pupila.transform.localPosition.x, Pupila.transform.localPosition.y); }
        set
        { Pupila.transform.localPosition = value; }
    }
   
    public void Init(Ojos_Controller Ojos_Controller)
    {
        this.Ojos_Controller = Ojos_Controller;
     }
    public void Pupila_InitDrag()
    {
    }
    public void Pupila_Drag()
    {
        Pupila.transform.position = new Vector3(Input.mousePosition.x, Input.mousePosition.y);
        // Clamping is done in local space: with the default LimiX, a local x of 50 becomes 35.
        var X = Mathf.Clamp(Pupila.transform.localPosition.x, LimiX.x, LimiX.y);
        var Y = Mathf.Clamp(Pupila.transform.localPosition.y, LimiY.x, LimiY.y);

        Pupila.transform.localPosition = new Vector3(X, Y);

        Ojos_Controller.Tokey();
    }

}
