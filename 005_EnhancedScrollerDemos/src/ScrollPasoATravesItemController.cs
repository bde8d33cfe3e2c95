/*
 * Passes scroll-wheel events from this item on to ScrollView, so scrolling over the item still
 * moves the list.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ScrollPasoATravesItemController : MonoBehaviour, IScrollHandler
{
    public ScrollRect ScrollView;

    public void OnScroll(PointerEventData data)
    {
        ScrollView.OnScroll(data);
    }
}
