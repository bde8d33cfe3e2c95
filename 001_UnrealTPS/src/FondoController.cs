/*
 * Clicking the background deselects everything by hiding all bounding boxes through
 * Canvas2DController.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class FondoController : MonoBehaviour, IPointerDownHandler
{
    public Canvas2DController Canvas2DController;
    public void OnPointerDown(PointerEventData eventData)
    {
        Canvas2DController.HideAllBounds(null);
    }
}
