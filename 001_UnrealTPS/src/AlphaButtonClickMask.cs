using UnityEngine;
using UnityEngine.UI;

public class AlphaButtonClickMask : MonoBehaviour, ICanvasRaycastFilter
{
    // Reference to the Image component
    protected Image _image;

    // Start is called before the first frame update
    public void Start()
    {
        // Save the image component
        this._image = this.GetComponent<Image>();

        // Get the sprite texture
        Texture2D tex = this._image.sprite.texture;

        // Check if readable
        bool readable = false;

        if (tex != null)
        {
            try
            {
                // GetPixels32 throws UnityException when Read/Write is disabled on the texture
                // import. The pixels themselves are discarded.
                tex.GetPixels32();
            }
            catch (UnityException e)
            {
                DebugPTW.LogError(e.Message);

                readable = true;
            }
        }
        else
        {
            readable = true;
        }
        // If not readable
        if (readable)
        {
            // Print error
            DebugPTW.LogError("This script need an Image with a readbale Texture2D to work.");
        }
    }

    /// Function called when a check must be done on the raycast
    public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
    {
        Vector2 localPos;

        RectTransformUtility.ScreenPointToLocalPointInRectangle(this._image.rectTransform, sp, eventCamera, out localPos);

        var pivot = _image.rectTransform.pivot;
        // Maps the hit into sprite space, assuming the sprite fills the whole rect. With pivot
        // 0.5, localPos.x 25 and width 100, this gives 0.75.
        Vector2 normalizePosition = new Vector2(pivot.x + localPos.x / _image.rectTransform.rect.width, pivot.y + localPos.y / _image.rectTransform.rect.height);
        // Example: sprite rect x 64 and width 128 give 64 + 0.75 * 128 = 160.
        Vector2 texturePosition = new Vector2(_image.sprite.rect.x + normalizePosition.x * _image.sprite.rect.width, _image.sprite.rect.y + normalizePosition.y * _image.sprite.rect.height);

        // Converts to UV: 160 / 256 = 0.625 on a 256-wide texture.
        texturePosition.x /= _image.sprite.texture.width;
        texturePosition.y /= _image.sprite.texture.height;

        Color tempColor = _image.sprite.texture.GetPixelBilinear(texturePosition.x, texturePosition.y);

		// Pixels with alpha of 0.1 or less let the click pass through.
		return tempColor.a > 0.1f;
    }
}
