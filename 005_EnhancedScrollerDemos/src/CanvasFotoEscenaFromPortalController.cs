/*
 * Shows a scene photo in the raw image and, when an avatar transform is given, moves that avatar
 * onto the pivot's world position.
 */
using UnityEngine;
using UnityEngine.UI;

public class CanvasFotoEscenaFromPortalController : MonoBehaviour
{


    public RawImage RawImage;
    public Transform PivotAvatar;

    public void Init(Texture FotoSIX, Transform Miavatar)
    {
        RawImage.texture = FotoSIX;

        if (Miavatar != null)
            Miavatar.transform.position = PivotAvatar.position;

    }

    internal void Show()
    {
        gameObject.SetActive(true);
    }
}
