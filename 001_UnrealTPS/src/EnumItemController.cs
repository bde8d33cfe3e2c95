// The author's own code, missing from the tree, written from its callers (EnumeradosController):
// EnumItemController, the row of one item of a user enum (EnumSixItem) in the enum editor: its name
// and tag fields and its delete button. Editing a field changes the item and raises
// EnumItemModificado; deleting asks BeforeDeleteItem (a listener may cancel), marks the item
// Eliminado and raises EnumEliminado. Dispose lets the row go before it is reused for another item.
using UnityEngine;
using UnityEngine.UI;

public class EnumItemController : MonoBehaviour
{
	public delegate void EnumItemDelegado(EnumSixItem Item);
	public delegate void BeforeDeleteItemDelegado(EnumSixItem Item, ref bool Cancel);
	public event EnumItemDelegado EnumItemModificado;
	public event BeforeDeleteItemDelegado BeforeDeleteItem;
	public event EnumItemDelegado EnumEliminado;

	public InputField Nombre;
	public InputField Tag;
	public Button Eliminar;
	public EnumSixItem Item;

	private bool Cargando;

	private void Awake()
	{
		if (Nombre != null)
			Nombre.onEndEdit.AddListener(Nombre_Change);
		if (Tag != null)
			Tag.onEndEdit.AddListener(Tag_Change);
		if (Eliminar != null)
			Eliminar.onClick.AddListener(Eliminar_Click);
	}

	/// <summary>Enseña el item en la fila.</summary>
	public void Init(EnumSixItem Item)
	{
		this.Item = Item;
		Cargando = true;
		if (Nombre != null)
			Nombre.text = Item.itemName;
		if (Tag != null)
			Tag.text = Item.Tag;
		Cargando = false;
		gameObject.SetActive(true);
	}

	public void Nombre_Change(string valor)
	{
		if (Cargando || Item == null || Item.itemName == valor)
			return;
		Item.itemName = valor;
		EnumItemModificado?.Invoke(Item);
	}

	public void Tag_Change(string valor)
	{
		if (Cargando || Item == null || Item.Tag == valor)
			return;
		Item.Tag = valor;
		EnumItemModificado?.Invoke(Item);
	}

	public void Eliminar_Click()
	{
		if (Item == null)
			return;
		bool Cancel = false;
		BeforeDeleteItem?.Invoke(Item, ref Cancel);
		if (Cancel)
			return;
		Item.Eliminado = true;
		EnumEliminado?.Invoke(Item);
	}

	/// <summary>Suelta el item y oculta la fila.</summary>
	public void Dispose()
	{
		Item = null;
		gameObject.SetActive(false);
	}
}
