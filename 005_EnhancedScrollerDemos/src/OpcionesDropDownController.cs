/*
 * Edits which enumeration a drop-down asset uses, with the same Init, ToForm and ToPath pattern
 * and Cancel guard as the button options controller. Awake hooks the EnumeradosController's
 * select, modify and delete events: selecting or modifying an enum writes the choice back through
 * ToPath, and deleting is vetoed for the item the asset has selected.
 */
using System;
using UnityEngine;

/// <summary>
/// Este control es otro prefab ligado aparte que sirve para contolar el pediglree del UI de propiedades del asset2d
/// </summary>
public class OpcionesDropDownController : MonoBehaviour
{


	public Rect2dPropiedades rect2DPropiedades;
	public delegate void AssetCambiadoDelegado(Asset2dDropDown Asset);

	public event AssetCambiadoDelegado AssetCambiado;

	public bool Cancel = false;
	Asset2dDropDown Asset2d = null;
	public EnumeradosController EnumeradosSix; //Estos son los items del dropDown

	private void Awake()
	{
		EnumeradosSix.SelectEnumerado += EnumeradosSix_ChangeEnumerado;
		EnumeradosSix.ModifyEnumerado += EnumeradosSix_ModifyEnumerado;
		EnumeradosSix.BeforeEliminado += EnumeradosSix_BeforeEliminado;
	}

	/// <summary>
	/// Sets Cancel only when both the enum ID and the item ID match the asset's stored selection;
	/// Init must have run first.
	/// </summary>
	private void EnumeradosSix_BeforeEliminado(EnumSix enumerado, EnumSixItem Item, ref bool Cancel)
	{
		Cancel = Asset2d.Asset2dDropDownData.idEnumSix == enumerado.ID && Asset2d.Asset2dDropDownData.IdEnumItemSeleccionado == Item.ID;
	}

	private void EnumeradosSix_ModifyEnumerado(EnumSix enumerado)
	{
		ToPath();
	}

	private void EnumeradosSix_ChangeEnumerado(EnumSix enumerado)
	{
		ToPath();
	}

	/// <summary>
	/// Reloads the enum list before ToForm so the asset's enum can be found and selected.
	/// </summary>
	public void Init(Asset2dDropDown Asset)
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
			CargarEnumerados();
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
		ToForm((Asset2dDropDown)Rect2DAsset);
	}

	public void EnumSIXCombo_Change()
	{
		if (Cancel == false)
		{
			ToPath();
		}
	}

	public void CargarEnumerados()
	{
		EnumeradosSix.CargarEnumerados();
	}

	public void ToForm()
	{
		ToForm(Asset2d);
	}
	/// <summary>
	/// Looks up the asset's enum by ID in EnumeradosSIX and selects it in the list; if that raises
	/// SelectEnumerado during the call, Cancel stops ToPath.
	/// </summary>
	public void ToForm(Asset2dDropDown Asset2d)
	{
		Cancel = true;
		try
		{
			EnumSix NowDT = EnumeradosSIX.DameEnum(Asset2d.Asset2dDropDownData.idEnumSix);
			EnumeradosSix.SeleccionarEnumerado(NowDT);
		}
		catch (Exception e)
		{

		}
		Cancel = false;
	}

	public void CopyBlockColor_Click()
	{

		ToForm();
	}

	public void PasteBlockColor_Click()
	{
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
	/// Stores the selected enum's ID, copies the asset's own IdEnumItemSeleccionado into its data,
	/// applies it, and raises AssetCambiado before PropiedadCambiadaInt, the reverse of the button
	/// controller's order.
	/// </summary>
	public void ToPath()
	{
		if (Cancel == false)
		{
			Cancel = true;
			Asset2d.Asset2dDropDownData.idEnumSix = EnumeradosSix.Seleccionado.ID;
			Asset2d.Asset2dDropDownData.IdEnumItemSeleccionado = Asset2d.IdEnumItemSeleccionado;
			Asset2d.ToControl();
			AssetCambiado?.Invoke(Asset2d);
			Asset2d.PropiedadCambiadaInt();
			Cancel = false;
		}
	}
}
