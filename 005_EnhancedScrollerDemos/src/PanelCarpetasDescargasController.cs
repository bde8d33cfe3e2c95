/*
 * Tree of download folders built from the XML in Ologin.XML_dirdescargas, which slides in and out
 * horizontally with LeanTween. Single selections are reported to AssetStore. Renames, moves and
 * confirmed deletes each start AssetStore.UpdateDirectoriosXMLenServidor to push the folder XML.
 * Deletion goes through a message box whose buttons call Eliminar_OK or Eliminar_Cancel by name.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Linq;

public class PanelCarpetasDescargasController : PanelTreeViewBase
{
	public AssetStoreController AssetStore;
	/// <summary>
	/// Rebuilt on each selection; every selected item is cast to CarpetaDescargasItemData, which
	/// throws for any other type.
	/// </summary>
	public List<CarpetaDescargasItemData> Seleccionados = new List<CarpetaDescargasItemData>();
	public List<ItemDataTreeviewBase> SeleccionadosParaEliminar;

	public float MenuSuperiorTiempoAnimacion = 0.5f;
	public LeanTweenType LeanTweenType = LeanTweenType.easeOutBounce;
	public bool MenuVisible;
	public RectTransform RectTransform;

	/// <summary>
	/// XML last loaded; Init reloads the tree only when Ologin's XML differs from it.
	/// </summary>
	private string XML_dirdescargas = "";

	public override void Buscar_click()
	{
		base.Buscar_click();
	}
	public override void OnItemExpanding(ItemDataTreeviewBase Data, Battlehub.UIControlsPTW.TreeViewItem TreeViewItem)
	{
		base.OnItemExpanding(Data, TreeViewItem);
	}
	public override void OnItemDataBinding(object sender, Battlehub.UIControlsPTW.TreeViewItemDataBindingArgs e)
	{
		base.OnItemDataBinding(sender, e);


		CarpetaDescargasItemData Carpeta = e.Item as CarpetaDescargasItemData;


		// With a filter active, hidden folders skip presenter setup and HasChildren is left unset.
		if (FiltroActivo)
		{
			if (!Carpeta.VisibleconFiltro) return;
		}

		e.ItemPresenter.GetComponent<TreeView_DirectoriosItem>().Init(Carpeta, PadreDeshabilitado, ItemsData, this);
		e.HasChildren = Carpeta.Hijos.Count > 0;



	}
	public override void OnDesSelectionItems(List<ItemDataTreeviewBase> ElementosDesseleccionados)
	{
		base.OnDesSelectionItems(ElementosDesseleccionados);

		DebugPTW.Log("DesSeleccinado :: " + ElementosDesseleccionados[0].Nombre);

	}
	/// <summary>
	/// The new folder gets a numeric key as ID and a translated default name, then is selected
	/// right away.
	/// </summary>
	public override void OnAddElemento(ItemDataTreeviewBase Padre)
	{

		CarpetaDescargasItemData Dir = new CarpetaDescargasItemData();
		Dir.ID = helperPTW.DameKeyNumerica().ToString();
		Dir.Nombre = helperPTW.Traducir("New Folder");
		Dir.Padre = Padre;

		base.AddElemento(Padre, Dir);

		SeleccionarItemEnTreeView(Dir, true, false, true, true);
	}
	public override void OnSelectionItems(List<ItemDataTreeviewBase> NuevosSeleccionados, bool DobleLlamada)
	{
		base.OnSelectionItems(NuevosSeleccionados, DobleLlamada);
		Seleccionados.Clear();
		for (int i = 0; i < NuevosSeleccionados.Count; i++)
		{

			Seleccionados.Add((CarpetaDescargasItemData)NuevosSeleccionados[i]);

		}

		string Ruta = "";
		// NuevosSeleccionados[0] is read every time, so the list must not be empty. AssetStore
		// hears only about single selections.
		List<ItemDataTreeviewBase> Ruta1 = Treeview.DameRuta(NuevosSeleccionados[0]);

		if (NuevosSeleccionados.Count == 1) AssetStore.SeleccionadaCarpeta(AntiguosSeleccionados, Ruta1, false);
	}
	public override void OnRenameEnd(ItemDataTreeviewBase Data)
	{
		base.OnRenameEnd(Data);
		StartCoroutine(AssetStore.UpdateDirectoriosXMLenServidor());
	}
	public override void OnPadreCambiado(ItemDataTreeviewBase ItemPadreCambiado, ItemDataTreeviewBase PadreAntiguo)
	{

		base.OnPadreCambiado(ItemPadreCambiado, PadreAntiguo);
		StartCoroutine(AssetStore.UpdateDirectoriosXMLenServidor());
	}

	public override void OnPreguntarItemDelete(List<ItemDataTreeviewBase> Seleccionados)
	{
		base.OnPreguntarItemDelete(Seleccionados);



		// Keeps the caller's list itself, and both Eliminar_OK and Eliminar_Cancel clear that same
		// list.
		SeleccionadosParaEliminar = Seleccionados;



		bool HayElementos = false;

		// Deletion is allowed only when AssetStore.Tiles is empty and no selected folder has
		// children; otherwise an error box is shown.
		if (AssetStore.Tiles.Count == 0)
		{
			for (int i = 0; i < Seleccionados.Count; i++)
			{
				if (Seleccionados[i].Hijos != null && Seleccionados[i].Hijos.Count > 0)
				{
					HayElementos = true;
					break;
				}
			}
		}
		else
		{
			HayElementos = true;
		}

		if (!HayElementos)
		{
			HelperCache.MsgBox_Iniciar(false, "", gameObject, "Eliminar Elemento", "¿Deseas eliminar las carpetas seleccionadas?", MsgboxIcon.Question, MsgboxButtons.Yes_No, "Eliminar_OK", "Eliminar_Cancel");
		}
		else
		{
			HelperCache.MsgBox_Iniciar(false, "", gameObject, "Eliminar Elemento", "No se pueden eliminar Carpetas que tienen elementos", MsgboxIcon.Error, MsgboxButtons.OK, "MSGBox_Ok_Msg");

		}




	}

	public void Eliminar_OK()
	{

		base.RemoveItems(SeleccionadosParaEliminar);
		SeleccionadosParaEliminar.Clear();
		StartCoroutine(AssetStore.UpdateDirectoriosXMLenServidor());

	}
	public void Eliminar_Cancel()
	{
		SeleccionadosParaEliminar.Clear();
	}


	public override void Show()
	{
		if (MenuVisible == false) MostrarOcultarMenu();
	}

	/// <summary>
	/// When the XML is unchanged, nothing happens and SeleccionarPirmerDirectorio has no effect.
	/// </summary>
	public void Init(bool SeleccionarPirmerDirectorio)
	{

		if (this.XML_dirdescargas != Ologin.XML_dirdescargas)
		{



			this.gameObject.SetActive(true);

			FromXML(Ologin.XML_dirdescargas);

			if (this.Treeview.ItemsCount != 0)
			{
				this.Treeview.Clear();
			}
			StartCoroutine(CargarDatos(SeleccionarPirmerDirectorio));
		}


	}


	/// <summary>
	/// Reads successive "c" nodes until EOF, each becoming a top-level folder. Folders here may get
	/// subfolders added but cannot be dragged, removed, renamed or dropped onto.
	/// </summary>
	public void FromXML(string xml)
	{
		this.XML_dirdescargas = xml;

		this.ItemsData.Clear();


		PTW_XML xml1 = new PTW_XML(xml);
		string nodo = xml1.Nodo("c");
		while (!xml1.EOF)
		{

			CarpetaDescargasItemData Dir = new CarpetaDescargasItemData();
			Dir.FromXML(nodo, null);
			Dir.CanDrag = false;
			Dir.CanAddCarpeta = true;
			Dir.CanRemove = false;
			Dir.CanRename = false;
			Dir.CanDropOver = false;
			this.ItemsData.Add(Dir);
			nodo = xml1.Nodo("c");
		}

	}
	public string ToXML()
	{
		PTW_XML RootXML = new PTW_XML();

		for (int i = 0; i < ItemsData.Count; i++)
		{
			RootXML.XML.Append(ItemsData[i].ToXML());
		}

		// Wraps every item's XML in a "cs" node.
		return RootXML.CrearNodoFinal("cs", RootXML.XML).ToString();
	}
	/// <summary>
	/// A hidden menu slides to x = 0 and a visible one to x = -width: width 300 goes from 0 to
	/// -300. MenuVisible flips only when the tween finishes, so a call mid-animation restarts in
	/// the same direction from the current spot.
	/// </summary>
	public void MostrarOcultarMenu()
	{


		this.gameObject.SetActive(true);

		if (RectTransform == null)
		{
			RectTransform = GetComponent<RectTransform>();
		}

		Vector3 StarValue = Vector3.zero;
		Vector3 EndValue = Vector3.zero;

		if (!MenuVisible)
		{
			RectTransform.anchoredPosition = new Vector3(RectTransform.anchoredPosition.x, RectTransform.anchoredPosition.y, 0);
			StarValue = RectTransform.anchoredPosition;
			EndValue = new Vector3(0, RectTransform.anchoredPosition.y, 0);
		}
		else
		{
			StarValue = RectTransform.anchoredPosition;
			EndValue = new Vector3(-RectTransform.sizeDelta.x, RectTransform.anchoredPosition.y, 0);
		}

		LeanTween.cancel(gameObject);
		LeanTween.value(gameObject, new Action<Vector3>(this.UpdateMenuSuperior), StarValue, EndValue, MenuSuperiorTiempoAnimacion).setEase(LeanTweenType).setOnComplete(this.FinMostrarMenuSuperior);


	}
	void UpdateMenuSuperior(Vector3 Valor)
	{
		RectTransform.anchoredPosition = Valor;

	}

	/// <summary>
	/// The object is deactivated only after a hide animation completes.
	/// </summary>
	void FinMostrarMenuSuperior()
	{
		MenuVisible = !MenuVisible;
		LeanTween.cancel(gameObject);
		if (!MenuVisible) this.gameObject.SetActive(false);

	}
	public void InstanciacionSimple_click()
	{

	}

	internal void Hide()
	{
		if (MenuVisible) MostrarOcultarMenu();

	}
}
