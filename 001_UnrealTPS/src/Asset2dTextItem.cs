/*
 * Forwards pointer-down events on this object to the Rect2DAsset assigned to Asset.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Asset2dTextItem : MonoBehaviour, IPointerDownHandler
{
    public Rect2DAsset Asset;
    public void OnPointerDown(PointerEventData eventData)
    {
        Asset.OnPointerDown(eventData);
    }
}
