/*
 * Panel for a Rect2DAsset: Init stores the asset, passes it to the anchor preset controller and
 * shows the panel, while Show and Hide toggle its GameObject.
 */
using UnityEngine;
using UnityEngine.UI;
using PorralCore;

public class Rect2dPropiedades : MonoBehaviour
{
    public Rect2DAsset RectAsset;
    public AnchorsPresetsController AnchorPreset;
    public void Init(Rect2DAsset rect)
    {
        RectAsset = rect;
        AnchorPreset.Init(RectAsset);
        Show();
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void ToForm()
    {

    }
    public void ToPath()
    {

    }
}
