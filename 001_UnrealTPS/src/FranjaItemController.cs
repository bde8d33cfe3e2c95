/*
 * Wraps a UI Image strip so callers can swap its sprite, switch between normal and control tint
 * colors, or show and hide its GameObject.
 */
using UnityEngine;
using UnityEngine.UI;
public class FranjaItemController:MonoBehaviour
{
    public Image Image;
    public Color ColorNormal=Color.white, ColorControl=Color.red;
    Sprite SpriteNormal = null;

    private void Awake()
    {
        // Caches the starting sprite so SetFranjaSprite(null) restores it; Image must be assigned
        // before Awake runs.
        SpriteNormal = Image.sprite;
    }
    public void SetFranjaSprite(Sprite sp)
    {
        Image.sprite = sp == null? SpriteNormal : sp;
    }

    internal void SetControlColor()
    {
        Image.color = ColorControl;
    }

    internal void SetNormalColor()
    {
        Image.color = ColorNormal;
    }

    internal void Hide()
    {
        gameObject.SetActive(false);
    }

    internal void Show()
    {
        gameObject.SetActive(true);
    }
}
