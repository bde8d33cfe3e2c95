// The author's own code, missing from the tree, written from its callers: the pager bar of the scroll
// views (ScrollViewSmoothWhelMousePTWController.Paginador): its data (items per page, total, counting
// from the end), one button a page (Init / FromXML with the server's "Paginador" node), or used as a
// breadcrumb of folders (Push / Pop). A click on a button goes to the scroll view's Paginador_Click.
using System.Collections.Generic;
using PorralCore;
using UnityEngine;
using UnityEngine.UI;

/// <summary>Los datos del paginador (los manda el servidor en el nodo "Paginador").</summary>
public class PaginadorDataPTW
{
	public int ElementosPorPagina = 20;
	/// <summary>Cuántos elementos hay en total.</summary>
	public int NumeroElementos;
	/// <summary>Las páginas se cuentan desde el final (lo más nuevo primero).</summary>
	public bool DesdeElFinal;
}

public class PaginadorPTWController : MonoBehaviour
{
	public PaginadorDataPTW PaginadorDataPTW = new PaginadorDataPTW();
	/// <summary>La plantilla de los botones (si no la hay se crean botones vacíos).</summary>
	public PaginadorITEMPTW_Controller ItemPlantilla;
	public List<PaginadorITEMPTW_Controller> Items = new List<PaginadorITEMPTW_Controller>();
	public int IndexSeleccionado;
	private ScrollViewSmoothWhelMousePTWController ScrollView;

	/// <summary>Un botón por página, con el de IndexSeleccionado marcado.</summary>
	public void Init(int NumeroPaginas, ScrollViewSmoothWhelMousePTWController ScrollView, int IndexSeleccionado)
	{
		this.ScrollView = ScrollView;
		Clear();
		for (int i = 0; i < NumeroPaginas; i++)
		{
			CrearItem(i, (i + 1).ToString(), i.ToString());
		}
		Seleccionar(IndexSeleccionado);
	}

	/// <summary>Lee los datos del nodo "Paginador" y crea los botones de sus páginas.</summary>
	public void FromXML(string XML, ScrollViewSmoothWhelMousePTWController ScrollView, int IndexSeleccionado)
	{
		PaginadorDataPTW.FromXML(XML);
		int porPagina = Mathf.Max(1, PaginadorDataPTW.ElementosPorPagina);
		int paginas = Mathf.CeilToInt((float)PaginadorDataPTW.NumeroElementos / porPagina);
		Init(paginas, ScrollView, IndexSeleccionado);
	}

	/// <summary>Añade un botón al final (una carpeta de la ruta) y lo marca si Seleccionar.</summary>
	public void Push(bool Seleccionar, string Nombre, string ID)
	{
		PaginadorITEMPTW_Controller item = CrearItem(Items.Count, Nombre, ID);
		if (Seleccionar) this.Seleccionar(item.Index);
	}

	/// <summary>Quita el último botón.</summary>
	public void Pop()
	{
		if (Items.Count == 0) return;
		PaginadorITEMPTW_Controller item = Items[Items.Count - 1];
		Items.RemoveAt(Items.Count - 1);
		if (item != null) Destroy(item.gameObject);
		if (IndexSeleccionado >= Items.Count) Seleccionar(Items.Count - 1);
	}

	public void Clear()
	{
		for (int i = 0; i < Items.Count; i++)
		{
			if (Items[i] != null) Destroy(Items[i].gameObject);
		}
		Items.Clear();
	}

	public void Seleccionar(int Index)
	{
		IndexSeleccionado = Index;
		for (int i = 0; i < Items.Count; i++)
		{
			Items[i].Seleccionado = Items[i].Index == Index;
		}
	}

	/// <summary>Lo llama un botón al pulsarlo.</summary>
	public void ItemClick(PaginadorITEMPTW_Controller Item)
	{
		Seleccionar(Item.Index);
		if (ScrollView != null) ScrollView.Paginador_Click(Item);
	}

	private PaginadorITEMPTW_Controller CrearItem(int Index, string Nombre, string ID)
	{
		PaginadorITEMPTW_Controller item;
		if (ItemPlantilla != null)
		{
			item = Instantiate(ItemPlantilla, ItemPlantilla.transform.parent != null ? ItemPlantilla.transform.parent : transform);
		}
		else
		{
			GameObject go = new GameObject("Pagina_" + Index);
			go.transform.SetParent(transform, false);
			item = go.AddComponent<PaginadorITEMPTW_Controller>();
		}
		item.gameObject.SetActive(true);
		item.Init(this, Index, Nombre, ID);
		Items.Add(item);
		return item;
	}
}
