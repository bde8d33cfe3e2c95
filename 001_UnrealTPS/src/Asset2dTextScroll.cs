/*
 * Passes mouse-wheel events on this object to the ScrollRect given to Init. Until Init runs, they
 * are dropped.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Asset2dTextScroll : MonoBehaviour, IScrollHandler
{
    private ScrollRect scroll;

    public void Init(ScrollRect scroll)
    {
        this.scroll = scroll;
    }
    public void OnScroll(PointerEventData eventData)
    {
        if (scroll)
        {
            scroll.OnScroll(eventData);
        }
    }
}
