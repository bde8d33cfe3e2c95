// The author's own code, missing from the tree, written from its callers
// (ItemTemplateComboboxPTW_Controller): ComboBoxPTW, the combo box whose items can be renamed and
// deleted from their own row. Its rows tell it when an item was renamed (NombreCambiado) or its delete
// button was clicked (BorrarElementoBoton_Click): the item leaves Items and the events go out.
using System.Collections.Generic;
using UnityEngine;

public class ComboBoxPTW : MonoBehaviour
{
	public delegate void ItemDelegado(ComboItemData Item);
	public delegate void NombreDelegado(ComboItemData Item, string NuevoNombre);
	public event NombreDelegado NombreCambiadoEvent;
	public event ItemDelegado ElementoBorradoEvent;

	public List<ComboItemData> Items = new List<ComboItemData>();

	public void NombreCambiado(ComboItemData Item, string NuevoNombre)
	{
		NombreCambiadoEvent?.Invoke(Item, NuevoNombre);
	}

	public void BorrarElementoBoton_Click(ComboItemData Item)
	{
		Items.Remove(Item);
		ElementoBorradoEvent?.Invoke(Item);
	}
}
