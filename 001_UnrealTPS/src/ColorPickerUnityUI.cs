/*
 * Moves a thumb image toward the mouse, clamped to a distance set by the palette's circle or box
 * collider, then samples the palette texture under the thumb to set value. OnPress and OnDrag both
 * run this update and then send value to the AvisarA object by message.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColorPickerUnityUI : MonoBehaviour
{
	public string Mensaje = "ColorCambiado_MSG";

	public bool circular;

	public Color value = Color.white;

	public Image thumb;

	public Image colorPalette;

	public GameObject AvisarA;

	public float test;

	public void OnPress()
	{
		UpdateThumbPosition();
		if ((bool)AvisarA)
		{
			AvisarA.SendMessage("ColorCambiado_MSG", value);
		}
	}

	public void OnDrag()
	{
		UpdateThumbPosition();
		if ((bool)AvisarA)
		{
			AvisarA.SendMessage("ColorCambiado_MSG", value);
		}
	}

	private Color GetColor()
	{
		Vector2 palettePosition = colorPalette.transform.position;
		Vector2 thumbPosition = thumb.transform.position;
		Vector2 paletteSize = new Vector2(colorPalette.GetComponent<RectTransform>().rect.width, colorPalette.GetComponent<RectTransform>().rect.height);
		// Shifts the origin from the palette's center to its lower-left corner, for example a
		// palette 200 wide centered at x 300 with the thumb at 350 gives 350 - 300 + 100 = 150.
		Vector2 thumbInPalette = thumbPosition - palettePosition + paletteSize * 0.5f;
		Texture2D paletteTexture = ((Graphic)colorPalette).mainTexture as Texture2D;
		if (circular)
		{
			thumbInPalette = new Vector2(thumbInPalette.x / (colorPalette.GetComponent<RectTransform>().rect.width * colorPalette.transform.localScale.y), thumbInPalette.y / (colorPalette.GetComponent<RectTransform>().rect.height * colorPalette.transform.localScale.y));
		}
		else
		{
			// Divides by the palette size to get texture coordinates in the 0 to 1 range, so 150 /
			// 200 becomes 0.75.
			thumbInPalette = new Vector2(thumbInPalette.x / colorPalette.GetComponent<RectTransform>().rect.width, thumbInPalette.y / colorPalette.GetComponent<RectTransform>().rect.height);
		}
		Color pixelBilinear = paletteTexture.GetPixelBilinear(thumbInPalette.x, thumbInPalette.y);
		// Forces the sampled color fully opaque whatever the texture's alpha.
		pixelBilinear.a = 1f;
		return pixelBilinear;
	}

	private void UpdateThumbPosition()
	{
		// A circular picker with no CircleCollider2D falls through to the box branch.
		if (circular && (bool)colorPalette.GetComponent<CircleCollider2D>())
		{
			Vector3 position = base.transform.position;
			// The offset from this object to the mouse is capped at the collider size plus test,
			// keeping the thumb near the palette.
			Vector3 thumbOffset = Vector3.ClampMagnitude(Input.mousePosition - position, colorPalette.GetComponent<CircleCollider2D>().radius + test);
			Vector3 newThumbPosition = position + thumbOffset;
			// The color is resampled only when the thumb actually moves.
			if (thumb.transform.position != newThumbPosition)
			{
				thumb.transform.position = newThumbPosition;
				value = GetColor();
			}
		}
		else
		{
			// With neither collider present, neither the thumb nor value changes.
			if (!colorPalette.GetComponent<BoxCollider2D>())
			{
				return;
			}
			Vector3 position2 = base.transform.position;
			Vector3 thumbOffset = Vector3.ClampMagnitude(Input.mousePosition - position2, colorPalette.GetComponent<BoxCollider2D>().size.x + test);
			Vector3 newThumbPosition = position2 + thumbOffset;
			if (thumb.transform.position != newThumbPosition)
			{
				thumb.transform.position = newThumbPosition;
				value = GetColor();
			}
		}
	}
}
