/*
 * Holds a RectTransform with an anchored position and size delta, and Apply writes both back onto
 * it.
 */
using UnityEngine;
public class RectAnchorChange
{
    public RectTransform rect;
    public Vector2 AnchoredPosition;
    public Vector2 SizeDelta;
    public RectAnchorChange(RectTransform rect, Vector2 AnchoredPosition, Vector2 SizeDelta)
    {
        this.rect=rect;
        this.AnchoredPosition=AnchoredPosition;
        this.SizeDelta=SizeDelta;
    }
    internal void Apply()
    {
        rect.anchoredPosition=AnchoredPosition;
        rect.sizeDelta=SizeDelta;
    }
}
