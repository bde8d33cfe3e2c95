/*
 * Button control. Awake builds its Asset2dBotonData bound to this button and registers it as the
 * Rect2DAssetData. ToControl and FromControl run the base rect step first, then the button data
 * step. A click goes to OnMouseDownPTW before listeners of OnClickBoton are raised.
 */
using Michsky.UI.ModernUIPack;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Asset2dBoton : Rect2DAsset
{
    public Button Boton;
    public TextMeshProUGUI Label;


    public Asset2dBotonData Asset2dBotonData;
    public override void Init(TipoRect2DAsset Tipo, string nombre, Canvas2DController Canvas2D)
    {

        base.Init(Tipo, nombre, Canvas2D);
    }

    Sprite SpriteDefault;
    public override void Awake()
    {
        base.Awake();
        Asset2dBotonData = new Asset2dBotonData(this);
        // Builds a new Sprite from the button image's current texture, rect and pivot. This
        // requires the image to have a sprite at Awake.
        SpriteDefault = Sprite.Create(Boton.image.sprite.texture, Boton.image.sprite.rect, Boton.image.sprite.pivot);
        Rect2DAssetData = Asset2dBotonData;
    }

    public override void ToControl()
    {
        base.ToControl();
        Asset2dBotonData.ToControl(this);
    }

    public override void FromControl()
    {
        base.FromControl();
        Asset2dBotonData.FromControl(this);
    }

    public delegate void OnClickBotonDelegado(Asset2dBoton asset);
    public event OnClickBotonDelegado OnClickBoton;
    public void OnClick()
    {
        OnMouseDownPTW(null);
        // The null check avoids raising the event when nothing has subscribed.
        if (OnClickBoton != null) OnClickBoton(this);
    }
}
