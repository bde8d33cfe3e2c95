/*
 * Binds a button asset's text colour, five state colours and label to form controls in both
 * directions. ToForm copies asset values into the controls, and ToPath copies them back, applies
 * them with ToControl and raises AssetCambiado. The Cancel flag is set while Init or ToForm runs,
 * which makes ToPath do nothing, so filling the form never writes back to the asset. The asset's
 * ToFormEvent keeps the form in sync, and the colour block can be copied as XML and pasted onto
 * the current asset.
 */
using System;
using GPUInstancer;
using UnityEngine;
using UnityEngine.UI;
using PorralCore;
/// <summary>
/// Este control es otro prefab ligado aparte que sirve para contolar el pediglree del UI de propiedades del asset2d
/// </summary>
public class OpcionesBoton2dController : MonoBehaviour
{


	public Rect2dPropiedades rect2DPropiedades;
	public delegate void AssetCambiadoDelegado(Asset2dBoton Asset);

	public event AssetCambiadoDelegado AssetCambiado;
	public Button PasteColors;
	public bool Cancel = false;
	Asset2dBoton Asset2d = null;
	//Valores de propiedades bloques
	public ColorPicker Textcolor;
	public ColorPicker normalColor;

	public ColorPicker highlightedColor;
	public ColorPicker pressedColor;
	public ColorPicker selectedColor;
	public ColorPicker disabledColor;
	public InputField LabelText;
	private string XMLBlockColorCopy;

	/// <summary>
	/// Unsubscribes from the previous asset before subscribing to the new one, so only one asset's
	/// ToFormEvent reaches this form.
	/// </summary>
	public void Init(Asset2dBoton Asset)
	{
		//Inicializaciones
		try
		{
			rect2DPropiedades.Init(Asset);
			if (Asset2d != null)
			{
				Asset2d.ToFormEvent -= Asset2d_ToFormEvent;
			}
			Cancel = true;
			Asset2d = Asset;
			Asset2d.ToFormEvent += Asset2d_ToFormEvent;
			Show();
			ToForm();
		}
		catch (Exception e)
		{

		}
		Cancel = false;
	}

	private void Asset2d_ToFormEvent(Rect2DAsset Rect2DAsset)
	{
		ToForm((Asset2dBoton)Rect2DAsset);
	}

	public void ToForm()
	{
		ToForm(Asset2d);
	}
	/// <summary>
	/// Fills the controls from the given asset, which may differ from the stored one; Paste stays
	/// disabled until a colour block has been copied.
	/// </summary>
	public void ToForm(Asset2dBoton Asset2d)
	{
		Cancel = true;
		try
		{
			Textcolor.Color = Asset2d.Asset2dBotonData.TextColor;
			normalColor.Color = Asset2d.Asset2dBotonData.Colors.normalColor;
			highlightedColor.Color = Asset2d.Asset2dBotonData.Colors.highlightedColor;
			pressedColor.Color = Asset2d.Asset2dBotonData.Colors.pressedColor;
			selectedColor.Color = Asset2d.Asset2dBotonData.Colors.selectedColor;
			disabledColor.Color = Asset2d.Asset2dBotonData.Colors.disabledColor;
			LabelText.text = Asset2d.Asset2dBotonData.Texto;
			PasteColors.interactable = !string.IsNullOrEmpty(XMLBlockColorCopy);
		}
		catch (Exception e)
		{

		}
		Cancel = false;
	}

	/// <summary>
	/// Keeps the colour block as XML in this controller only, then refreshes the form so Paste
	/// becomes clickable.
	/// </summary>
	public void CopyBlockColor_Click()
	{
		XMLBlockColorCopy = Asset2d.Asset2dBotonData.Colors.ToXML().ToString();
		ToForm();
	}

	/// <summary>
	/// Loads the saved block into the asset, refreshes the form from it, then runs ToPath so the
	/// asset is applied again and listeners are told.
	/// </summary>
	public void PasteBlockColor_Click()
	{
		Asset2d.Asset2dBotonData.Colors.FromXML(XMLBlockColorCopy);
		ToForm();
		ToPath();
	}
	public void Show()
	{
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
		rect2DPropiedades.Hide();
	}

	/// <summary>
	/// Hides the properties panel whenever this object is disabled, not only through Hide.
	/// </summary>
	private void OnDisable()
	{
		rect2DPropiedades.Hide();
	}

	/// <summary>
	/// Holds Cancel while writing so that any event raised by ToControl or by listeners cannot call
	/// back into ToPath; ToControl runs before PropiedadCambiadaInt and AssetCambiado.
	/// </summary>
	public void ToPath()
	{
		if (Cancel == false)
		{
			Cancel = true;
			Asset2d.Asset2dBotonData.TextColor = Textcolor.Color;
			Asset2d.Asset2dBotonData.Colors.normalColor = normalColor.Color;
			Asset2d.Asset2dBotonData.Colors.highlightedColor = highlightedColor.Color;
			Asset2d.Asset2dBotonData.Colors.pressedColor = pressedColor.Color;
			Asset2d.Asset2dBotonData.Colors.selectedColor = selectedColor.Color;
			Asset2d.Asset2dBotonData.Colors.disabledColor = disabledColor.Color;
			Asset2d.Asset2dBotonData.Texto = LabelText.text;
			Asset2d.ToControl();
			Asset2d.PropiedadCambiadaInt();
			AssetCambiado?.Invoke(Asset2d);
			Cancel = false;
		}
	}
}
