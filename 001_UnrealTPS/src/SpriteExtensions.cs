/*
 * Returns a texture with only a sprite's pixels. A sprite whose rect differs from its texture's
 * size gets a new texture copied from its texture rect, and GetPixels needs that source texture to
 * be readable. A sprite that fills its whole texture returns that same texture object, so edits to
 * the result change the sprite too.
 */
using UnityEngine;
[SerializeField]
public static class SpriteExtensions
{
    public static Texture2D ToTexture2D(this Sprite sprite)
    {
        if (sprite.rect.width != sprite.texture.width || sprite.rect.height != sprite.texture.height)
        {
            Texture2D newText = new Texture2D((int)sprite.textureRect.width, (int)sprite.textureRect.height);
            Color[] newColors = sprite.texture.GetPixels((int)sprite.textureRect.x,
                                                         (int)sprite.textureRect.y,
                                                         (int)sprite.textureRect.width,
                                                         (int)sprite.textureRect.height);

            newText.SetPixels(newColors);
            newText.Apply();
            return newText;
        }
        else
            return sprite.texture;
    }
}
