using UnityEngine;
using UnityEngine.EventSystems;
/// <summary>
/// Receives Unity UI drag events on this handle and forwards each one to a BoundingBox2D, picking
/// which of its drag methods to call from Tipo.
/// </summary>
public class MoverHandle : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler {
    public BoundingBox2D Bounding;
    public HandleType Tipo;
    public void OnBeginDrag (PointerEventData eventData) {
        // Unity's object bool check skips forwarding when Bounding is unassigned or destroyed.
        if (Bounding) {
            // A Tipo value other than these three matches no case, so the event is ignored.
            switch (Tipo) {
                case HandleType.Mover: Bounding.OnBeginDrag(eventData); break;
                case HandleType.Rotar: Bounding.OnBeginDragAngle(eventData); break;
                case HandleType.Pivot: Bounding.OnBeginDragPivot(eventData); break;


            }
        }
    }
    public void OnDrag (PointerEventData eventData) {
        if (Bounding) {
            switch (Tipo) {
                case HandleType.Mover: Bounding.OnDrag(eventData); break;
                case HandleType.Rotar: Bounding.OnDragAngle(eventData); break;
                case HandleType.Pivot: Bounding.OnDragPivot(eventData); break;
            }
        }
    }
    /// <summary>
    /// If Tipo changes during a drag, the end event goes to a different method set than the begin
    /// event did.
    /// </summary>
    public void OnEndDrag (PointerEventData eventData) {
        if (Bounding) {
            switch (Tipo) {
                case HandleType.Mover: Bounding.OnEndDrag(eventData); break;
                case HandleType.Rotar: Bounding.OnEndDragAngle(eventData); break;
                case HandleType.Pivot: Bounding.OnEndDragPivot(eventData); break;
            }
        }
    }
}
