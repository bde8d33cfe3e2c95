/*
 * Passes a touch-down on a child object to the parent's mouse-up handler, which can make the
 * parent's asset active, and can also relay it as a message to another object.
 */
using UnityEngine;

public class AssetMoveryGenerarHijo : MonoBehaviour
{
    public AssetMoverYGenerarPath AssetMoverYGenerarPathPadre;
    public GameObject AvisarTouchDownA;
    public string Mensaje="OnTouchDown";

    void Start()
    {

    }
    public void OnTouchDown()
    {
        if (AssetMoverYGenerarPathPadre != null)
        {
            AssetMoverYGenerarPathPadre.OnMouseUp();
        }
        if (AvisarTouchDownA != null)
        {
            AvisarTouchDownA.SendMessage(Mensaje);
        }
    }

    void Update()
    {
    }

}
