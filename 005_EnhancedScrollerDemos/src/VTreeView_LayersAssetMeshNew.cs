/*
 * Drives a virtualized layer tree for mesh assets: it rebuilds tree nodes from a list of AssetMesh
 * objects, ties each node to its asset, and writes edits made in the tree back to the assets and
 * the mesh editor. ReloadJerarquia and FiltrarRootFilter turn the stored asset list into
 * TreeViewAssetMeshDataNew nodes, and UpdateZorder then numbers those nodes and re-expands the
 * ones marked expanded. The drag-and-drop handlers first prune moves that are not allowed, then
 * reparent what is left. The folder commands create folders through the editor and then refresh
 * the layers. The row toggle handlers copy one row's toggle across the selection under the
 * AplicandoMulti_Click guard, and parent picking and deletion are two-step flows that keep their
 * state in sel and SeleccionadosParaEliminar between calls.
 */
using Battlehub.UIControls;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Members such as Seleccionados, Itemslista, Filtrar, CancelFiltrarChange and TreeViewBuscarPorID
/// are inherited from VTreeViewPTWCore; this class binds that tree to AssetMesh data and to the
/// mesh editor.
/// </summary>
public class VTreeView_LayersAssetMeshNew : VTreeViewPTWCore
{
	public VirtualizingTreeView VirtualizingTreeView;
	public List<TreeViewAssetMeshDataNew> ItemsData = new List<TreeViewAssetMeshDataNew>();
	
	/// <summary>
	/// Parent passed to OnAddElemento when a folder is made at top level. It starts with an empty
	/// name and is replaced by a new node named Meshes on every rebuild or filter pass.
	/// </summary>
	private TreeViewAssetMeshDataNew ItemRoot = new TreeViewAssetMeshDataNew("");
	public delegate void CancelDropObjetoSoloPadreDelegado();

	/// <summary>
	/// Raised from OnItemBeginDrop whenever at least one dragged item was removed from the drag
	/// because its move was not allowed.
	/// </summary>
	public event CancelDropObjetoSoloPadreDelegado CancelDropObjetoSoloenPadre;

	public SeleccionarTipoCarpeta SeleccionarTipoCarpeta;

	public PanelOpcionesLayerController PanelOpcionesLayer;
	/// <summary>
	/// Full asset list from the last rebuild or filter pass. ReloadJerarquia stores it before any
	/// folder filtering, so Refresh and an emptied filter rebuild from the unfiltered list.
	/// </summary>
	private List<AssetMesh> Assets1;
	public delegate void SeleccionadoDelegate(TreeViewAssetMeshDataNew item);
	public event SeleccionadoDelegate VisiblePathChange_Event;

	/// <summary>
	/// Puts the folder type dropdown back to its first entry before the base reset runs.
	/// </summary>
	public override void FiltrarReset_Click()
	{
		PanelOpcionesLayer.TipoCarpetasDrop.value = 0;
		base.FiltrarReset_Click();
	}

	private int m_counter;

	/// <summary>
	/// Held true while ReloadJerarquia and FiltrarRootFilter replace the tree's items.
	/// </summary>
	private bool OnItemCollapsePTW_Cancel;
	/// <summary>
	/// Re-entry guard for the multi-select toggle handlers. Writing isOn on a row's Unity Toggle
	/// raises its value-changed event, and while this flag is true any nested call returns at once.
	/// </summary>
	private bool AplicandoMulti_Click;
	/// <summary>
	/// Items waiting on the delete confirmation; set by OnPreguntarItemDelete and cleared by
	/// Eliminar_OK or Eliminar_Cancel.
	/// </summary>
	private List<DataItemBase> SeleccionadosParaEliminar;
	public bool CancelPreguntarSiDestruir;
	/// <summary>
	/// True only while OnSelectionChanged pushes a tree selection to the editor, so
	/// SeleccionarenTreeview ignores calls made during that time and does not select back into the
	/// tree.
	/// </summary>
	internal bool From_OnSelectionItemEvent;
	public Button CrearCarpeta;
	public Button CrearCarpetaYMeter;
	public Button PullOutElement;

	/// <summary>
	/// Fills the tree with 1000 generated top-level items, each holding a chain of five nested
	/// children rather than five siblings.
	/// </summary>
	public void Crear_Click()
	{
		DataItemBase ParentItem = null;
		DataItemBase FirstItem = null;

		long ID = 0;

		m_dataItems = new List<DataItemBase>();

		for (int i = 0; i < 1000; ++i)
		{
			DataItemBase dataItem = new DataItemBase("DataItem " + i.ToString());
			dataItem.ID = ID;

			for (int j = 0; j < 5; ++j)
			{
				ID++;
				DataItemBase childItem = new DataItemBase("DataItem" + i.ToString() + "_" + j.ToString());
				// After the first child, each new child is nested under the one before it, giving
				// the chain DataItem0_0 > DataItem0_1 > ... > DataItem0_4.
				if (ParentItem != null)
				{
					ParentItem.ChildrenAdd(childItem);
					ParentItem = childItem;
				}
				else
				{
					FirstItem = childItem;
					ParentItem = FirstItem;
				}

				childItem.ID = ID;
			}

			dataItem.ChildrenAdd(FirstItem);
			// ID here is the last child's ID, 6*i+5, which is odd, so NoMostrar comes out false;
			// for i = 0 it is 5 % 2 = 1.
			dataItem.NoMostrar = ID % 2 == 0;

			// Reset so that the next item's first child starts a new chain instead of nesting
			// under this one.
			ParentItem = null;
			m_dataItems.Add(dataItem);
			ID++;
		}

		TreeViewItems = m_dataItems;
	}

	/// <summary>
	/// Copies the expanded state onto the asset, so UpdateZorder can re-expand the same rows after
	/// the tree is rebuilt.
	/// </summary>
	public override void OnItemExpanding(object sender, VirtualizingItemExpandingArgs e)
	{
		base.OnItemExpanding(sender, e);
		((TreeViewAssetMeshDataNew)e.Item).Asset.Asset.IsExpandedinTreeView = true;
	}
	/// <summary>
	/// Clears the asset's expanded flag, so the row stays collapsed across rebuilds.
	/// </summary>
	public override void OnItemCollapsed(object sender, VirtualizingItemCollapsedArgs e)
	{
		base.OnItemCollapsed(sender, e);
		((TreeViewAssetMeshDataNew)e.Item).Asset.Asset.IsExpandedinTreeView = false;
	}
	/// <summary>
	/// Creates a folder asset through the mesh editor under Padre, adds its tree node under the
	/// same parent and refreshes the layers; with BuscarElementoCreado set, the new node is also
	/// located by ID. Padre must be a TreeViewAssetMeshDataNew, because it is cast before
	/// AddCarpeta.
	/// </summary>
	public override DataItemBase OnAddElemento(DataItemBase Padre, bool BuscarElementoCreado)
	{
		TreeViewAssetMeshDataNew TV = new TreeViewAssetMeshDataNew(helperPTW.Traducir("New Folder"));
		TV.Nombre = helperPTW.Traducir("New Folder");
		TV.Padre = Padre;
        TreeViewAssetMeshDataNew Parent = (TreeViewAssetMeshDataNew)Padre;
		TV.Asset = helperPTW.CintaMain_MeshEditor.AddCarpeta(Parent);
		TreeViewAddChild(Padre, TV);
		helperPTW.CintaMain_MeshEditor.RefreshLayers();
		if (BuscarElementoCreado)
			TreeViewBuscarPorID(TV.ID);

		return TV;
	}
	/// <summary>
	/// Applies the calling row's EnabledToModify toggle to each selected item that is also in
	/// Itemslista, updating the asset and, when shown, the row's toggle.
	/// </summary>
	internal void EnabledToModify_Click(VTreeViewAssetsMeshItem Llamador)
	{
		if (AplicandoMulti_Click)
			return;

		List<TreeViewAssetMeshDataNew> SeleccionadosReal = Seleccionados.OfType<TreeViewAssetMeshDataNew>().ToList();

		AplicandoMulti_Click = true;

		List<TreeViewAssetMeshDataNew> AssetsVisibles = Itemslista.OfType<TreeViewAssetMeshDataNew>().ToList();
		int jj = AssetsVisibles.Count;
		for (int i = 0; i < jj; i++)
		{
			try
			{
				// Rows are reused by the virtualizing view, so a node's TreeViewItem may now show
				// another node. The toggle is written only when the row's data is still this node,
				// while the asset is written either way.
				VTreeViewAssetsMeshItem Item = (VTreeViewAssetsMeshItem)AssetsVisibles[i].TreeViewItem;
				if (SeleccionadosReal.Contains(AssetsVisibles[i]))
				{
					if (Item != null && Item.data == AssetsVisibles[i])
					{
						Item.EnabledToModify.isOn = Llamador.EnabledToModify.isOn;
					}
					AssetsVisibles[i].Asset.EnabledToModify = Llamador.EnabledToModify.isOn;
				}
			}
			catch (System.Exception e)
			{
			}
		}

		AplicandoMulti_Click = false;
	}
	/// <summary>
	/// Opens the road or city editor for the asset's controller; other TipoGameObject values do
	/// nothing.
	/// </summary>
	internal void EditarRoad_Click(AssetMesh Asset)
	{
		switch (Asset.TipoGameObject)
		{
			case TipoGameObject.Road:
				helperPTW.CintaMain_MeshEditor.Road_Edit(Asset.Controller, false);
				break;
			case TipoGameObject.City:
				helperPTW.CintaMain_MeshEditor.City_Edit(Asset.Controller, false);
				break;
		}
	}
	/// <summary>
	/// Same flow as EnabledToModify_Click, applied to the Link toggle and the asset's Link flag.
	/// </summary>
	internal void link_Click(VTreeViewAssetsMeshItem Llamador)
	{
		if (AplicandoMulti_Click)
			return;

		List<TreeViewAssetMeshDataNew> SeleccionadosReal = Seleccionados.OfType<TreeViewAssetMeshDataNew>().ToList();
		AplicandoMulti_Click = true;

		List<TreeViewAssetMeshDataNew> AssetsVisibles = Itemslista.OfType<TreeViewAssetMeshDataNew>().ToList();
		int jj = AssetsVisibles.Count;
		for (int i = 0; i < jj; i++)
		{
			try
			{
				VTreeViewAssetsMeshItem Item = (VTreeViewAssetsMeshItem)AssetsVisibles[i].TreeViewItem;
				if (SeleccionadosReal.Contains(AssetsVisibles[i]))
				{
					if (Item != null && Item.data == AssetsVisibles[i])
					{
						Item.Link.isOn = Llamador.Link.isOn;
					}
					AssetsVisibles[i].Asset.Link = Llamador.Link.isOn;
				}
			}
			catch (System.Exception e)
			{
			}
		}

		AplicandoMulti_Click = false;
	}
	/// <summary>
	/// Opens the folder type picker for this row and subscribes to its result. The OK and Cancel
	/// handlers both unsubscribe the pair, so each open is matched by one close.
	/// </summary>
	internal void Carpeta_click(VTreeViewAssetsMeshItem vTreeViewAssetsMeshItem)
	{
		ItemCarpetaColor = vTreeViewAssetsMeshItem;
		SeleccionarTipoCarpeta.Init(vTreeViewAssetsMeshItem.data);
		SeleccionarTipoCarpeta.Cancel += CarpetaColorPicker_CancelColor;
		SeleccionarTipoCarpeta.OK += CarpetaColorPicker_OKColor;
	}
	/// <summary>
	/// Row that opened the picker; the picker handlers write its folder type.
	/// </summary>
	VTreeViewAssetsMeshItem ItemCarpetaColor;
	private void CarpetaColorPicker_OKColor(int Index)
	{
		SeleccionarTipoCarpeta.Hide();
		ItemCarpetaColor.SetTipoCarpeta(Index);
		SeleccionarTipoCarpeta.Cancel -= CarpetaColorPicker_CancelColor;
		SeleccionarTipoCarpeta.OK -= CarpetaColorPicker_OKColor;
	}

	/// <summary>
	/// Restores the index that was active before the picker opened, then closes the picker.
	/// </summary>
	private void CarpetaColorPicker_CancelColor(int AntiguoIndex)
	{
		ItemCarpetaColor.SetTipoCarpeta(AntiguoIndex);
		SeleccionarTipoCarpeta.Hide();
		SeleccionarTipoCarpeta.Cancel -= CarpetaColorPicker_CancelColor;
		SeleccionarTipoCarpeta.OK -= CarpetaColorPicker_OKColor;
	}


	/// <summary>
	/// Applies an index to the row while the picker stays open.
	/// </summary>
	private void CarpetaColorPicker_ColorChange(int NuevoIndex)
	{
		ItemCarpetaColor.SetTipoCarpeta(NuevoIndex);
	}
	
	public void Localizar_Click()
	{
		helperPTW.CintaMain_MeshEditor.EncontrarObjeto();
	}

	/// <summary>
	/// With a selection, adds one new folder under each selected item and locates each one as it is
	/// made. With no selection, adds one folder at top level under ItemRoot.
	/// </summary>
	public void AddCarpeta_click()
	{
		if (SeleccionadosCount > 0)
		{
			List<DataItemBase> Seleccionados1 = Seleccionados;
			int jj = Seleccionados1.Count;
			for (int i = 0; i < jj; i++)
			{
				OnAddElemento(Seleccionados1[i],true);
			}
		}
		else
		{
			OnAddElemento(ItemRoot,true);
		}
	}
	
	/// <summary>
	/// Moves each selected asset up one level, to its parent's parent, or to top level when that is
	/// null. Assets that have no parent are left as they are.
	/// </summary>
	public void PullOutElementos_click()
	{
		if (SeleccionadosCount > 0)
		{
			List<DataItemBase> Seleccionados1 = Seleccionados;
			int jj = Seleccionados1.Count;
			long IDCarpetaaBuscar = -1;
			for (int i = 0; i < jj; i++)
			{
				TreeViewAssetMeshDataNew TV = (TreeViewAssetMeshDataNew)Seleccionados1[i];
					
				if (TV.Asset.PadreAsset != null)
				{
					AssetMesh NuevoPadre = TV.Asset.PadreAsset.PadreAsset;
					// Both sides of this test reduce to the controller not being EsDesatado, so
					// that flag alone decides. When it is set, an error log is shown and the asset
					// stays where it is.
					if ((NuevoPadre != null && !TV.Asset.Controller.EsDesatado) || (NuevoPadre == null && !TV.Asset.Controller.EsDesatado))
					{
						TV.Asset.PadreAsset = NuevoPadre;
						// Only the first moved asset's ID is kept, and it only shows whether
						// anything moved; -1 means nothing did.
						if (IDCarpetaaBuscar == -1)
							IDCarpetaaBuscar = TV.Asset.IDAsset;
					}
					else
					{
                        if (TV.Asset.Controller.EsDesatado)
							helperPTW.CintaMain_MeshEditor.DebugLogScreenPTW.AddLog(helperPTW.Traducir("You can't get it out"),helperPTW.Traducir("You can't get it out the object outside his parent!!!"),TipodeLog.Error,5);
                           
					}
				}
			}

			// After the refresh, every selected item is found again by ID and added to the
			// selection; only the last call passes true for Saltar.
			if (IDCarpetaaBuscar != -1)
			{
				helperPTW.CintaMain_MeshEditor.RefreshLayers();

				for (int i = 0; i < jj; i++)
				{
					TreeViewAssetMeshDataNew TV = (TreeViewAssetMeshDataNew)Seleccionados1[i];
					TreeViewBuscarPorID(TV.Asset.IDAsset, true, i == (jj - 1));
				}
			}
		}
	}


	/// <summary>
	/// First step of parent picking: copies the selection into sel and switches the cursor.
	/// MeterPadre finishes the move, and CancelMeterPadre abandons it.
	/// </summary>
	public void SeleccionarPadre_Click()
	{
		helperPTW.CintaMain_MeshEditor.AddLog("Select a parent Object", TipodeLog.Question);
		sel = Seleccionados.OfType<TreeViewAssetMeshDataNew>().ToList();
		helperPTW.SetCursor(CursoresType.Seleccion);
	}
	/// <summary>
	/// Second step of parent picking: gives every asset saved in sel the picked parent, on both its
	/// controller and its asset record. When sel is empty nothing happens, so a call made without
	/// SeleccionarPadre_Click first is ignored.
	/// </summary>
	public void MeterPadre(Asset PadreSel)
	{
		int jj = sel.Count;
		if (jj > 0)
		{
			for (int i = 0; i < jj; i++)
			{
				sel[i].Asset.Controller.SetParent(PadreSel);
				sel[i].Asset.PadreAsset = PadreSel.AssetMesh;
			}
			
			// The filter box is emptied with CancelFiltrarChange raised only around that
			// assignment, before the layers are refreshed.
			CancelFiltrarChange = true;
			Filtrar.text = "";
			CancelFiltrarChange = false;
			
			sel.Clear();
			helperPTW.SetCursor(CursoresType.Normal);
			helperPTW.CintaMain_MeshEditor.RefreshLayers();
			
			// The new parent is selected, replacing the current selection, and expanded so its new
			// children show.
			TreeViewBuscarPorID(PadreSel.AssetMesh.IDAsset, false, true);
			ExpandSelectedItems();
		}
	}
	/// <summary>
	/// Creates a top-level folder, moves every selected asset into it, then places the folder under
	/// the first selected asset's former parent. Example: A and B under folder F become children of
	/// a new folder N, and N becomes a child of F; if B had another parent, it still ends up in N.
	/// </summary>
	public void AddCarpetaandMeter_click()
	{
		List<TreeViewAssetMeshDataNew> Seleccionados1 = Seleccionados.OfType<TreeViewAssetMeshDataNew>().ToList();
		int jj = Seleccionados1.Count;
		if (jj > 0)
		{
			TreeViewAssetMeshDataNew TV = (TreeViewAssetMeshDataNew)OnAddElemento(ItemRoot,false);
			// Read before the loop, because the loop overwrites PadreAsset.
			AssetMesh PadreOriginal = Seleccionados1[0].Asset.PadreAsset;
			for (int i = 0; i < jj; i++)
			{
				Seleccionados1[i].Asset.PadreAsset = TV.Asset;
			}

			CancelFiltrarChange = true;
			Filtrar.text = "";
			CancelFiltrarChange = false;
			
			TV.Asset.PadreAsset = PadreOriginal;
			TV.Asset.Controller.SetPivotToCenterofMass(AlingType.Center);
			helperPTW.CintaMain_MeshEditor.RefreshLayers();
			TreeViewBuscarPorID(TV.Asset.IDAsset, false, true);
			ExpandSelectedItems();
		}
	}
    
    
	/// <summary>
	/// Does the same as AddCarpetaandMeter_click for a given asset list: names the folder, moves
	/// the assets in and puts the folder under the first asset's former parent. Refresh, search and
	/// expand are left to the flags. Returns the new folder asset, or null for an empty list, in
	/// which case no folder is created.
	/// </summary>
	public AssetMesh AddCarpetayMeterAssets(string NombreNuevaCarpeta, List<AssetMesh> Assets, bool RefreshLayer, bool Buscar, bool Abrir)
	{
		int jj = Assets.Count;
		if (jj > 0)
		{
			
			
			// The folder is made at top level with no search, and is placed under PadreOriginal
			// only after the assets have been moved.
			TreeViewAssetMeshDataNew TV = (TreeViewAssetMeshDataNew)OnAddElemento(ItemRoot,false);
			TV.Nombre = NombreNuevaCarpeta;
			TV.Asset.Nombre = NombreNuevaCarpeta;
			AssetMesh PadreOriginal = Assets[0].PadreAsset;
			for (int i = 0; i < jj; i++)
			{
				Assets[i].PadreAsset = TV.Asset;
			}

			CancelFiltrarChange = true;
			Filtrar.text = "";
			CancelFiltrarChange = false;
			TV.Asset.PadreAsset = PadreOriginal;
			if (RefreshLayer)
			{
				helperPTW.CintaMain_MeshEditor.RefreshLayers();
			}

			if (Buscar)
				TreeViewBuscarPorID(TV.Asset.IDAsset, false, true);
			if (Abrir)
				ExpandSelectedItems();

			return TV.Asset;
		}

		return null;
	}

	/// <summary>
	/// Sets the selected rows' VisibleinSix toggles to the caller's state; unlike the sibling
	/// handlers, it writes no asset field.
	/// </summary>
	internal void VisibleinSix_Click(VTreeViewAssetsMeshItem Llamador)
	{
		if (AplicandoMulti_Click)
			return;
		List<TreeViewAssetMeshDataNew> SeleccionadosReal = Seleccionados.OfType<TreeViewAssetMeshDataNew>().ToList();
		AplicandoMulti_Click = true;
		List<TreeViewAssetMeshDataNew> AssetsVisibles = Itemslista.OfType<TreeViewAssetMeshDataNew>().ToList();
		int jj = AssetsVisibles.Count;
		
		for (int i = 0; i < jj; i++)
		{
			try
			{
				VTreeViewAssetsMeshItem Item = (VTreeViewAssetsMeshItem)AssetsVisibles[i].TreeViewItem;
				if (SeleccionadosReal.Contains(AssetsVisibles[i]))
				{
					if(Item != null &&Item.data == AssetsVisibles[i])
					{
						Item.VisibleinSix.isOn = Llamador.VisibleinSix.isOn;
					}
				}
			}
			catch (System.Exception e)
			{
			}
		}

		AplicandoMulti_Click = false;
	}

	/// <summary>
	/// Same flow as EnabledToModify_Click, for the VisibleGizmo3D toggle and asset flag.
	/// </summary>
	internal void VisibleGizmo3D_click(VTreeViewAssetsMeshItem Llamador)
	{
		if (AplicandoMulti_Click)
			return;
		List<TreeViewAssetMeshDataNew> SeleccionadosReal = Seleccionados.OfType<TreeViewAssetMeshDataNew>().ToList();
		AplicandoMulti_Click = true;
		List<TreeViewAssetMeshDataNew> AssetsVisibles = Itemslista.OfType<TreeViewAssetMeshDataNew>().ToList();
		int jj = AssetsVisibles.Count;
		for (int i = 0; i < jj; i++)
		{
			try
			{
				VTreeViewAssetsMeshItem Item = (VTreeViewAssetsMeshItem)AssetsVisibles[i].TreeViewItem;
				if (SeleccionadosReal.Contains(AssetsVisibles[i]))
				{
					if (Item != null && Item.data == AssetsVisibles[i])
					{
						Item.VisibleGizmo3D.isOn = Llamador.VisibleGizmo3D.isOn;
					}
					AssetsVisibles[i].Asset.VisibleGizmo3D = Llamador.VisibleGizmo3D.isOn;
				}
			}
			catch (System.Exception e)
			{
			}
		}

		AplicandoMulti_Click = false;
	}

	/// <summary>
	/// Same flow, for the VisibleGizmo toggle and asset flag.
	/// </summary>
	internal void VisibleGizmo_click(VTreeViewAssetsMeshItem Llamador)
	{
		if (AplicandoMulti_Click)
			return;
		List<TreeViewAssetMeshDataNew> SeleccionadosReal = Seleccionados.OfType<TreeViewAssetMeshDataNew>().ToList();
		AplicandoMulti_Click = true;
		List<TreeViewAssetMeshDataNew> AssetsVisibles = Itemslista.OfType<TreeViewAssetMeshDataNew>().ToList();
		int jj = AssetsVisibles.Count;
		for (int i = 0; i < jj; i++)
		{
			try
			{
				VTreeViewAssetsMeshItem Item = (VTreeViewAssetsMeshItem)AssetsVisibles[i].TreeViewItem;
				if (SeleccionadosReal.Contains(AssetsVisibles[i]))
				{
					if (Item != null && Item.data == AssetsVisibles[i])
					{
						Item.VisibleGizmo.isOn = Llamador.VisibleGizmo.isOn;
					}
					AssetsVisibles[i].Asset.VisibleGizmo = Llamador.VisibleGizmo.isOn;
				}
			}
			catch(System.Exception e)
			{
			}
		}

		AplicandoMulti_Click = false;
	}

	/// <summary>
	/// Same flow, for the Visible toggle, but the value goes to the asset's controller rather than
	/// to the asset itself.
	/// </summary>
	internal void Visible_click(VTreeViewAssetsMeshItem Llamador)
	{
		if (AplicandoMulti_Click)
			return;
		List<TreeViewAssetMeshDataNew> SeleccionadosReal = Seleccionados.OfType<TreeViewAssetMeshDataNew>().ToList();
		AplicandoMulti_Click = true;
		List<TreeViewAssetMeshDataNew> AssetsVisibles = Itemslista.OfType<TreeViewAssetMeshDataNew>().ToList();
		int jj = AssetsVisibles.Count;
		for (int i = 0; i < jj; i++)
		{
			try
			{
				VTreeViewAssetsMeshItem Item = (VTreeViewAssetsMeshItem)AssetsVisibles[i].TreeViewItem;
				if (SeleccionadosReal.Contains(AssetsVisibles[i]))
				{
					if (Item != null && Item.data == AssetsVisibles[i])
					{
						Item.Visible.isOn = Llamador.Visible.isOn;
					}
					AssetsVisibles[i].Asset.Controller.Visible = Llamador.Visible.isOn;
				}
			}
			catch (System.Exception e)
			{
			}
		}

		AplicandoMulti_Click = false;
	}
	

	public override void Start()
	{
		base.Start();
	}

	
	// Use this for initialization
	public override void Awake()
	{
		// The base Awake runs first and the handlers are wired after it; EntrandoModoSIX switches
		// editing features whenever the editor enters or leaves that mode.
		base.Awake();
		FiltrarPor += VirtualizingTreeViewDemo_DataItems_FiltrarPor;
		NombreModificado += VirtualizingTreeViewDemo_DataItems_NombreModificado;
		BeginDragButNotCanDrag += VTreeView_LayersAssetMeshNew_BeginDragButNotCanDrag;
		VirtualizingTreeView.ItemEndDrag += VirtualizingTreeView_ItemEndDrag;
		helperPTW.CintaMain_MeshEditor.EntrandoModoSIX += CintaMain_MeshEditor_EntrandoModoSIX;
	}

	/// <summary>
	/// Reports why a drag did not start for a row whose controller is EsDesatado; other rows get no
	/// message.
	/// </summary>
	private void VTreeView_LayersAssetMeshNew_BeginDragButNotCanDrag(object sender, ItemArgs e)
	{
		if (((VTreeViewAssetsMeshItem)sender).data.Asset.Controller.EsDesatado)
		{
			helperPTW.CintaMain_MeshEditor.AddLog(helperPTW.Traducir("Cant't drag & drop this type of object"), TipodeLog.Error);
		}
	}

	private void VirtualizingTreeView_ItemEndDrag(object sender, ItemArgs e)
	{
	}

	/// <summary>
	/// Entering the mode turns off dragging, multi-selection and the three folder buttons, and
	/// leaving turns them back on. Each call sets the full state, so entries and exits need not be
	/// paired.
	/// </summary>
	private void CintaMain_MeshEditor_EntrandoModoSIX(bool Entrando)
	{
		if (Entrando)
		{
			VirtualizingTreeView.CanDrag = false;
			VirtualizingTreeView.InputProvider.Multiseleccion = false;
			
			CrearCarpeta.gameObject.SetActive(false);
			CrearCarpetaYMeter.gameObject.SetActive(false);
			PullOutElement.gameObject.SetActive(false);
		}
		else
		{
			VirtualizingTreeView.CanDrag = true;
			VirtualizingTreeView.InputProvider.Multiseleccion = true;
			
			CrearCarpeta.gameObject.SetActive(true);
			CrearCarpetaYMeter.gameObject.SetActive(true);
			PullOutElement.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Keeps the asset's name in step with a rename made in the tree.
	/// </summary>
	private void VirtualizingTreeViewDemo_DataItems_NombreModificado(string nombrenuevo, DataItemBase DataItem)
	{
		((TreeViewAssetMeshDataNew)DataItem).Asset.Nombre = nombrenuevo;
	}

	private void VirtualizingTreeViewDemo_DataItems_FiltrarPor(string Texto)
	{
		
	}

	/// <summary>
	/// A non-empty filter goes either to the base filter, when RootFilter is on, or to
	/// FiltrarRootFilter, which lists the matches flat. An empty filter rebuilds the hierarchy and,
	/// when there was a selection, finds each selected item again by its ID.
	/// </summary>
	public override void FiltroChange(string filtro)
	{
	
		if (filtro != "")
		{
			if (RootFilter.isOn)
			{
				
				base.FiltroChange(filtro);
			}
			else
			{
				FiltrarRootFilter(Assets1,filtro);
			}
		}
		else
		{
			// The selection is copied before ReloadJerarquia replaces every node; each old node's
			// ID is then used to search the new tree.
			List<DataItemBase> TreeViewItemsSeleccionado = TreeViewSelectedItems != null ? TreeViewSelectedItems.OfType<DataItemBase>().ToList() : null; 
			if(TreeViewItemsSeleccionado != null)
			{
				ReloadJerarquia();
				if (TreeViewItemsSeleccionado != null)
				{
					int jj = TreeViewItemsSeleccionado.Count;
					for (int i = 0; i < jj; i++)
					{
						TreeViewBuscarPorID(TreeViewItemsSeleccionado[i].ID,true,true);
						
					}
				}
			}
			else
			{

				// ReloadJerarquia already assigns m_dataItems, and the next line hands those same
				// items to the view again.
				ReloadJerarquia();
				TreeViewItems = m_dataItems;
			}
		}
	}

	

	/// <summary>
	/// Pushes a tree selection to the editor: clears the editor's selection, selects each chosen
	/// asset whole, then sets either the gizmo for a single folder or the active polygon to the
	/// last chosen item. Skipped while dragging or while CancelSelecctionChange is set, so
	/// selections made from code do not echo back.
	/// </summary>
	public override void OnSelectionChanged(System.Object sender, SelectionChangedArgs e)
	{
		base.OnSelectionChanged(sender, e);
		if (!ArrastrandoElemento && !CancelSelecctionChange)
		{
			From_OnSelectionItemEvent = true;
			
			List<TreeViewAssetMeshDataNew> Objetos = e.NewItems.OfType<TreeViewAssetMeshDataNew>().ToList();
			List<AssetMesh> SeleccionadosAsset = new List<AssetMesh>();
			helperPTW.CintaMain_MeshEditor.DesseleccionarTodos(false, false);
			{
				int jj = Objetos.Count;
				for (int i = 0; i < jj; i++)
				{
					TreeViewAssetMeshDataNew TV = Objetos[i];

					// Nodes without an asset are skipped, so they count in Objetos but not in
					// SeleccionadosAsset.
					if(TV.Asset != null)
					{
						TV.Asset.Controller.SeleccionarObjetoEntero(false);
						SeleccionadosAsset.Add(TV.Asset);
					}
				}
			}


			if (Objetos.Count == 1 && Objetos[0].EsCarpeta_OLD)
			{


				helperPTW.CintaMain_MeshEditor.EstablecerPosicionGizmo(Objetos[0].Asset, SeleccionadosAsset);
			}
			else
			{
				// With several items, the last one in e.NewItems becomes the active polygon; with
				// none, only the folder polygon is cleared.
				if(Objetos.Count>0)
				helperPTW.CintaMain_MeshEditor.DrawPoligonPTW_Activo = Objetos[Objetos.Count - 1].Asset.Controller;

                helperPTW.CintaMain_MeshEditor.Carpeta_DrawPoligonPTW_Activo = null;

			}
			UpdatePanelOpciones();
			helperPTW.CintaMain_MeshEditor.UpdateRotacionGizmo();
			
			
			From_OnSelectionItemEvent = false;
		}
	}
	
	/// <summary>
	/// Each row presenter is reused for many nodes, so its VTreeViewAssetsMeshItem is
	/// re-initialised with the node it is being bound to.
	/// </summary>
	public override void OnItemDataBinding(object sender, VirtualizingTreeViewItemDataBindingArgs e)
	{
		base.OnItemDataBinding(sender, e);

		e.ItemPresenter.GetComponent<VTreeViewAssetsMeshItem>().Init((DataItemBase)e.Item, e);
	}

	public override void OnItemsRemoved(object sender, ItemsRemovedArgs e)
	{
		base.OnItemsRemoved(sender, e);
	}

	/// <summary>
	/// First step of deletion: stores the items and asks the editor to confirm, and the answer
	/// arrives through Eliminar_OK or Eliminar_Cancel. With CancelPreguntarSiDestruir set, neither
	/// the base nor the prompt runs.
	/// </summary>
	public override void OnPreguntarItemDelete(List<DataItemBase> Seleccionados)
	{
		if (CancelPreguntarSiDestruir)
			return;
		
		base.OnPreguntarItemDelete(Seleccionados);
        
		SeleccionadosParaEliminar = Seleccionados;
		helperPTW.CintaMain_MeshEditor.PreguntarSiDestruir();
	}

	/// <summary>
	/// Call only after OnPreguntarItemDelete has set the list. It clears the list first, then hides
	/// the gizmo and has the editor delete its selected objects.
	/// </summary>
	public void Eliminar_OK()
	{
		SeleccionadosParaEliminar.Clear();
		helperPTW.CintaMain_MeshEditor.EditorGizmoSystem.SetVisibleGizmo(false);
		
		helperPTW.CintaMain_MeshEditor.EliminarSeleccionados_FromLayerAssets();
	}

	public void Eliminar_Cancel()
	{
		SeleccionadosParaEliminar.Clear();
	}

	/// <summary>
	/// When the view refused a drop onto the last child of a parent, the dragged items that have a
	/// parent are detached to top level, on both the asset and the node, and the layers are
	/// rebuilt. Example: with target Z as the last child of folder F, a dragged X inside any folder
	/// ends with no parent.
	/// </summary>
	public override void OnItemDropCanceladoPorelControl(object sender, ItemDropArgs args)
	{
		base.OnItemDropCanceladoPorelControl(sender,args);
		TreeViewAssetMeshDataNew Target = (TreeViewAssetMeshDataNew)args.DropTarget;
		if (Target.Asset.PadreAsset != null)
		{
			if (Target.Asset.PadreAsset.UltimoHijo == Target.Asset)
			{
				object[] objetos = args.DragItems;
				int jj = objetos.Length;
				for (int i = 0; i < jj; i++)
				{
					TreeViewAssetMeshDataNew Item = (TreeViewAssetMeshDataNew)objetos[i];
					switch (args.Action)
					{
						case ItemDropAction.None:
						case ItemDropAction.SetLastChild:
						case ItemDropAction.SetNextSibling:
						case ItemDropAction.SetPrevSibling:
							if (Item.Asset.PadreAsset != null)
							{
								Item._Asset.PadreAsset = null;
								Item.Padre = null;
							}
							break;
					}
				}
			}
		}
		
		helperPTW.CintaMain_MeshEditor.RefreshLayers();
	}

	/// <summary>
	/// Prunes the drag before the base handles it. An item is removed when, for SetLastChild or
	/// SetNextSibling, the target's EsDescendiente check against the item holds; when it is
	/// ConfinadoalaFamilia and the target is not of its family; or when it is the target itself.
	/// The drop is cancelled when nothing is left.
	/// </summary>
	public override void OnItemBeginDrop(object sender, ItemDropCancelArgs args)
	{
		bool Usado = false;
		TreeViewAssetMeshDataNew Target = (TreeViewAssetMeshDataNew)args.DropTarget;
		List<object> SeleccionadosOrigen = new List<object>(args.DragItems);
		int cantidad = SeleccionadosOrigen.Count;
		
		for (int i = 0; i < cantidad; i++)
		{
			TreeViewAssetMeshDataNew Item = (TreeViewAssetMeshDataNew)SeleccionadosOrigen[i];
			if (((args.Action == ItemDropAction.SetLastChild || args.Action== ItemDropAction.SetNextSibling) &&
			    Target.Asset.EsDescendiente(Item.Asset))
			    || (Item.ConfinadoalaFamilia && !Item.Asset.EsdeMiFamilia(Target.Asset)) // Soltarlo fuera del padre
			    || (Item == Target && Item.Asset.EsdeMiFamilia(Target.Asset)))  // Intentar Soltarlo en el mismo lugar siendo su padre
			{
					
				// After a removal the scan starts over: i = -1 becomes 0 on the next pass.
				// Example: [A, B, C] with B removed gives [A, C], and A is checked again.
				SeleccionadosOrigen.Remove(Item);
				Usado = true;
				if (SeleccionadosOrigen.Count == 0)
					break;
				else
				{
					cantidad = SeleccionadosOrigen.Count;
					i = -1;
				}
			}
		}
		if (Usado)
			CancelDropObjetoSoloenPadre?.Invoke();
		
		// The pruned list replaces the original, so the base and the later drop see only the
		// allowed items.
		args.DragItems = SeleccionadosOrigen.ToArray();

		args.Cancel = SeleccionadosOrigen.Count == 0;
		
		base.OnItemBeginDrop(sender,args);
	}

	/// <summary>
	/// Writes the drop into the data before the base moves the rows. SetLastChild makes the target
	/// the parent, the sibling actions give the item the target's parent, and None changes nothing.
	/// The asset and the node are both updated so they agree.
	/// </summary>
	public override void OnItemDrop(object sender, ItemDropArgs args)
	{
		TreeViewAssetMeshDataNew Target = (TreeViewAssetMeshDataNew)args.DropTarget;
		List<object> SeleccionadosOrigen = new List<object>(args.DragItems);
		int cantidad = SeleccionadosOrigen.Count;
		
		for (int i = 0; i < cantidad; i++)
		{
			TreeViewAssetMeshDataNew Item = (TreeViewAssetMeshDataNew)SeleccionadosOrigen[i];

			switch (args.Action)
			{
				case ItemDropAction.None:
					break;
				case ItemDropAction.SetLastChild:
					Item._Asset.PadreAsset = Target._Asset;
					Item.Padre = Target;
					break;
				case ItemDropAction.SetNextSibling:
				case ItemDropAction.SetPrevSibling:
					Item._Asset.PadreAsset = Target._Asset.PadreAsset;
					Item.Padre = Target.Padre;
					break;
			}
		}
		
		base.OnItemDrop(sender,args);

		// Rows are re-bound afterwards so their displayed state matches the moved data.
		RefreshVisibleItems();
	}
    
	/// <summary>
	/// Re-initialises every row presenter under this object with the item it currently holds,
	/// passing no binding arguments.
	/// </summary>
	public void RefreshVisibleItems()
    {
		VirtualizingTreeViewItemPTW[] Hijos = gameObject.GetComponentsInChildren<VirtualizingTreeViewItemPTW>();
		int jj = Hijos.Length;
		for (int i = 0; i < jj; i++)
			Hijos[i].Init((DataItemBase)Hijos[i].Item, null);

	}
	/// <summary>
	/// Numbers the list starting from 1.
	/// </summary>
	public override void UpdateZorder(List<DataItemBase> elementos)
	{
		int index = 0;
		UpdateZorder(elementos, index);
	}
	/// <summary>
	/// Gives each element its 1-based place among its siblings, counting on from index, copies that
	/// number to the asset and re-expands nodes whose asset is marked expanded. Children always
	/// restart from 0, so Zorder is per level: roots [A, B], with A holding [A1, A2], give A = 1,
	/// A1 = 1, A2 = 2, B = 2.
	/// </summary>
	public override void UpdateZorder(List<DataItemBase> elementos, int index)
	{
		int cantidad = elementos.Count;
		for (int i = 0; i < cantidad; i++)
		{
			index++;
			elementos[i].Zorder = index;
			try
			{
				TreeViewAssetMeshDataNew datosItem= (TreeViewAssetMeshDataNew)elementos[i];
				if (datosItem != null)
				{
					datosItem.Asset.Zorder = elementos[i].Zorder;
				}
				
				if (datosItem != null && datosItem.Asset.Asset.IsExpandedinTreeView)
					TreeViewExpand(elementos[i]);
				
			}
			catch (System.Exception e)
			{
			}
			
			if (elementos[i].Hijos.Count > 0)
				UpdateZorder(elementos[i].Hijos,0);
		}
	}

	/// <summary>
	/// Rebuilds from the stored asset list.
	/// </summary>
	public void ReloadJerarquia()
	{
		ReloadJerarquia(Assets1);

	}

	/// <summary>
	/// Lists, flat and without nesting, every asset in Assets1, and in each one's Descendencia,
	/// whose name contains filter, ignoring case; for filter "road", a name such as "Main Road"
	/// matches. The HashSet keeps an asset that is found both directly and as a descendant from
	/// appearing twice. Dragging is turned off for the result, and Assets1 is sorted in place.
	/// </summary>
	public void FiltrarRootFilter(List<AssetMesh> Assets1, string filter)
	{
		bool FiltroCarpetasEncendido = helperPTW.TipoCarpetas.Seleccionada != 0;

		this.Assets1 = Assets1;
	
		
		CanDrag = false;
		OnItemCollapsePTW_Cancel = true;
		Assets1.Sort();
		ItemsData = new List<TreeViewAssetMeshDataNew>();
		ItemRoot = new TreeViewAssetMeshDataNew("Meshes");
		List<TreeViewAssetMeshDataNew> ItemsData2 = new List<TreeViewAssetMeshDataNew>();

		HashSet<AssetMesh> Listados = new HashSet<AssetMesh>();
		int cantidad = Assets1.Count;
		for (int i = 0; i < cantidad; i++)
		{
			int retorno = Assets1[i].Nombre.IndexOf(filter, System.StringComparison.OrdinalIgnoreCase);
			TreeViewAssetMeshDataNew TV;
			if (retorno != -1 && Listados.Add(Assets1[i]))
			{
				TV = new TreeViewAssetMeshDataNew(Assets1[i].Nombre);
				TV.Nombre = Assets1[i].Nombre;
				TV.Asset = Assets1[i];
				ItemsData.Add(TV);
			}

			List<AssetMesh> Descendencia = Assets1[i].Descendencia;
			if (Descendencia != null)
			{
				
				int jj =  Descendencia.Count;
				for (int k = 0; k < jj; k++)
				{
					
					int retorno2 = Descendencia[k].Nombre.IndexOf(filter, System.StringComparison.OrdinalIgnoreCase);
					if (retorno2 != -1 && Listados.Add(Descendencia[k]))
					{
						TV = new TreeViewAssetMeshDataNew(Descendencia[k].Nombre);
						TV.Nombre = Descendencia[k].Nombre;
						TV.Asset = Descendencia[k];
						
						ItemsData.Add(TV);
					}
				}
			}
		}

		TreeViewItems = ItemsData;
		OnItemCollapsePTW_Cancel = false;
	}

	public void CollapseAll_Click()
	{
		CollapseAll();
	}

	/// <summary>
	/// Turns the asset list into tree nodes. Without a folder type filter, only assets with IDPadre
	/// 0 and no PadreAsset become roots; with one, every matching folder from SeleccionarCarpetas
	/// becomes a root and dragging is off. Children are then built from each asset's Hijos, and
	/// UpdateZorder numbers the nodes.
	/// </summary>
	public void ReloadJerarquia(List<AssetMesh> Assets1)
	{
		ArrastrandoElemento = false;
		


		CancelSelecctionChange = false;
		bool FiltroCarpetasEncendido = helperPTW.TipoCarpetas.Seleccionada != 0;

		// Stored before the filter replaces the local list, so later rebuilds start from every
		// asset.
		this.Assets1 = Assets1;
		if (FiltroCarpetasEncendido)
		{
		
			CanDrag = false;
			Assets1 = SeleccionarCarpetas(Assets1, helperPTW.TipoCarpetas.Seleccionada);
		}
		else
		{
			CanDrag = true;
		}
		OnItemCollapsePTW_Cancel = true;
		Assets1.Sort();
		ItemsData = new List<TreeViewAssetMeshDataNew>();
		ItemRoot = new TreeViewAssetMeshDataNew("Meshes");
		List<TreeViewAssetMeshDataNew> ItemsData2 = new List<TreeViewAssetMeshDataNew>();




		int cantidad = Assets1.Count;
		for (int i = 0; i < cantidad; i++)
		{
			TreeViewAssetMeshDataNew TV = new TreeViewAssetMeshDataNew(Assets1[i].Nombre);
			
			TV.Nombre = Assets1[i].Nombre;
			TV.Asset = Assets1[i];

			if (!FiltroCarpetasEncendido)
			{
				if (Assets1[i].IDPadre==0 && TV.Asset.PadreAsset == null)
				{
					ItemsData.Add(TV);
				}
			}
			else
			{
				ItemsData.Add(TV);
			}
			// Children are built even for assets that are not kept as roots, but those nodes are
			// not added to the view.
			CrearHijos(TV);
		}

		m_dataItems = ItemsData.ToList<DataItemBase>();
		TreeViewItems = ItemsData;
		UpdateZorder(m_dataItems);
		OnItemCollapsePTW_Cancel = false;
	}

	/// <summary>
	/// Walks the tree depth first and collects every asset that IsGameFolder with TipoCarpeta equal
	/// to seleccionada, at any depth and each at most once; a parent comes before the matches
	/// beneath it.
	/// </summary>
	private List<AssetMesh> SeleccionarCarpetas(List<AssetMesh> assets1, int seleccionada)
	{
		List<AssetMesh> ToReturn = new List<AssetMesh>();
		int cantidad = assets1.Count;

		for (int i = 0; i < cantidad; i++)
		{
			if (assets1[i].IsGameFolder && assets1[i].TipoCarpeta == seleccionada && !ToReturn.Contains(assets1[i]))
			{
				ToReturn.Add(assets1[i]);
			}

			if (assets1[i].Hijos != null)
			{
				List<AssetMesh> NewReturn = SeleccionarCarpetas(assets1[i].Hijos, seleccionada);
				ToReturn.AddRange(NewReturn.Where(a => !ToReturn.Contains(a)).ToList());
			}
		}

		return ToReturn;
	}

	/// <summary>
	/// Builds child nodes for q1 from its asset's Hijos, recursing into each child before adding
	/// it, so the whole subtree hangs off q1. The asset's Hijos list is sorted in place.
	/// </summary>
	private void CrearHijos(TreeViewAssetMeshDataNew q1)
	{

		if (q1.Asset.Hijos == null || q1.Asset.Hijos.Count == 0)
			return;

		q1.Asset.Hijos.Sort();

		int cantidad = q1.Asset.Hijos.Count;

		for (int i = 0; i < cantidad; i++)
		{
			TreeViewAssetMeshDataNew Hijo = new TreeViewAssetMeshDataNew(q1.Asset.Hijos[i].Nombre);
			Hijo.Padre = q1;
			Hijo.Asset = q1.Asset.Hijos[i];
			if (Hijo.Asset.Hijos != null && Hijo.Asset.Hijos.Count > 0)
			{
				CrearHijos(Hijo);
			}

			q1.ChildrenAdd(Hijo);
		}
	}

	/// <summary>
	/// Selects the asset's node from code, setting CancelSelecctionChange to the given value only
	/// for the search and then restoring it. Calls that come from OnSelectionChanged are ignored,
	/// which stops the tree and the editor from selecting each other in a loop.
	/// </summary>
	internal void SeleccionarenTreeview(AssetMesh assetMesh, bool AddToSelecction, bool Saltar, bool CancelSelecctionChange)
	{
		if (!From_OnSelectionItemEvent)
		{
			bool antes = this.CancelSelecctionChange;
			this.CancelSelecctionChange = CancelSelecctionChange;
			TreeViewBuscarPorID(assetMesh.IDAsset, AddToSelecction, Saltar);
			this.CancelSelecctionChange = antes;
			UpdatePanelOpciones();
		}
	}

	/// <summary>
	/// CrearCarpeta is enabled with zero or one item selected; CrearCarpetaYMeter needs at least
	/// one.
	/// </summary>
	public void UpdatePanelOpciones()
	{
		CrearCarpeta.interactable = SeleccionadosCount <= 1 ? true : false;
		CrearCarpetaYMeter.interactable = SeleccionadosCount > 0 ? true : false;
	}


	public override void DesseleccionarTodos(bool CancelSelecctionChange)
	{
		base.DesseleccionarTodos(CancelSelecctionChange);
	}

	internal void Refresh()
	{
		ReloadJerarquia(Assets1);
	}

	public override void UpdateIconos()
	{
		base.UpdateIconos();
	}
	
	/// <summary>
	/// Abandons parent picking started by SeleccionarPadre_Click; nothing happens when no picking
	/// is pending.
	/// </summary>
	internal void CancelMeterPadre()
	{
		if (sel != null && sel.Count > 0)
		{
			sel.Clear();
			helperPTW.CintaMain_MeshEditor.AddLog(helperPTW.Traducir("Cancel select parent"), TipodeLog.Normal);
			helperPTW.SetCursor(CursoresType.Normal);
		}
	}

	internal void Show()
	{
		this.gameObject.SetActive(true);
	}

	internal void Hide()
	{
		this.gameObject.SetActive(false);
	}
	/// <summary>
	/// Assets waiting for a parent between SeleccionarPadre_Click and either MeterPadre or
	/// CancelMeterPadre.
	/// </summary>
	public List<TreeViewAssetMeshDataNew> sel = new List<TreeViewAssetMeshDataNew>();
}
