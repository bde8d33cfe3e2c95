/*
 * Rotates the previewed material object by dragging. When a drag starts, the pointer position is
 * stored, and each drag event subtracts the scaled difference from that start point from the
 * object's Euler angles. Mouse Y drives the X rotation axis and mouse X drives the Y axis.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ScreenMaterialController : MonoBehaviour, IBeginDragHandler, IEventSystemHandler,IDragHandler, IEndDragHandler
{
    public Transform ObjetoMaterialActivo;
    public Vector2 velocidadRotacion = new Vector2(-25,  25);
    public Vector2 PosInicial;

    public void OnBeginDrag(PointerEventData eventData)
    {
        PosInicial = new Vector2(InputPTW.Mouse_Y, InputPTW.Mouse_X);
    }

    public void OnDrag(PointerEventData eventData)
    {
        Vector3 Posicion = PosInicial - new Vector2(InputPTW.Mouse_Y, InputPTW.Mouse_X);
        Posicion = new Vector3(Posicion.x* velocidadRotacion.x, Posicion.y* velocidadRotacion.y,0);
        ObjetoMaterialActivo.eulerAngles -= Posicion;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        
    }

    void Update()
    {

    }

    void Start()
    {
        
    }
}
