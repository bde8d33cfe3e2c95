/*
 * Shows a list of Asset2D objects as a tree on a virtualizing tree view and keeps the tree and the
 * assets in step. ReloadJerarquia wraps each asset in a TreeViewAssetMeshDataNew2D, uses the
 * assets without a parent as roots, builds their children recursively and then numbers Zorder
 * depth-first. The toggle handlers copy one toggle value from the row that was pressed to every
 * selected item and its asset, with AplicandoMulti_Click blocking re-entry. The drag-and-drop
 * overrides drop invalid items before a drop and rewrite PadreAsset and Padre after it. The folder
 * commands create a folder item and move assets into it, then reload through the mesh editor and
 * reselect by asset ID.
 */
using Battlehub.UIControls;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using UnityEngine.UI;


public class VTreeView_LayersAssetMeshNew2D : VTreeViewPTWCore
{
    public VirtualizingTreeView VirtualizingTreeView;
    public SeleccionarTipoCarpeta SeleccionarTipoCarpeta;
    public PanelOpcionesLayerController PanelOpcionesLayer;
    /// <summary>Solo se ve el gizmo 3D de los elementos seleccionados (se pasa al panel de opciones de la fila).</summary>
    public bool VisibleGizmo3DSoloSeleccionado;
    /// <summary>
    /// Holds the list passed to OnPreguntarItemDelete until Eliminar_OK or Eliminar_Cancel runs;
    /// both call Clear on that same list object, not on a copy.
    /// </summary>
    List<Battlehub.UIControls.DataItemBase> SeleccionadosParaEliminar;
    /// <summary>
    /// While this is true, OnPreguntarItemDelete returns before both the base call and the
    /// confirmation prompt.
    /// </summary>
    public bool CancelPreguntarSiDestruir = false;



    /// <summary>
    /// The asset list given to the last ReloadJerarquia or FiltrarRootFilter call, which both sort
    /// it in place; ReloadJerarquia(), Refresh and AddElemento rebuild from it.
    /// </summary>
    List<Asset2D> Assets1 = new List<Asset2D>();

    /// <summary>
    /// Top-level items of the last rebuild; a new list is created on each rebuild.
    /// </summary>
    public List<TreeViewAssetMeshDataNew2D> ItemsData = new List<TreeViewAssetMeshDataNew2D>();
    /// <summary>
    /// Parent passed to OnAddElemento when there is no selection; each rebuild replaces it with a
    /// new item named "Meshes".
    /// </summary>
    TreeViewAssetMeshDataNew2D ItemRoot = new TreeViewAssetMeshDataNew2D("");
    /// <summary>
    /// Items captured by SeleccionarPadre_Click that are waiting for MeterPadre or
    /// CancelMeterPadre.
    /// </summary>
    public List<TreeViewAssetMeshDataNew2D> sel = new List<TreeViewAssetMeshDataNew2D>();
    public delegate void SeleccionadoDelegate(TreeViewAssetMeshDataNew2D item);

    public delegate void CancelDropObjetoSoloPadreDelegado();
    
    public event SeleccionadoDelegate VisiblePathChange_Event;
    /// <summary>
    /// Raised by OnItemBeginDrop once per drop when at least one dragged item was rejected.
    /// </summary>
    public event CancelDropObjetoSoloPadreDelegado CancelDropObjetoSoloenPadre;

    /// <summary>
    /// True only while OnSelectionChanged selects objects in the 2D editor; any
    /// SeleccionarenTreeview call made in that time does nothing.
    /// </summary>
    internal bool From_OnSelectionItemEvent = false;

    public Button CrearCarpeta;
    public Button CrearCarpetaYMeter;
    public Button PullOutElement;

    VTreeViewAssetsMeshItem2D ItemCarpetaColor;

    /// <summary>
    /// Sets the folder-type dropdown back to its first entry before the base reset runs.
    /// </summary>
    public override void FiltrarReset_Click()
    {
        PanelOpcionesLayer.TipoCarpetasDrop.value = 0;
        base.FiltrarReset_Click();
    }


    /// <summary>
    /// Builds 1000 test items, each with five children nested in a chain, and shows them.
    /// </summary>
    public void Crear_Click()
    {
        Battlehub.UIControls.DataItemBase ParentTmp = null;

        Battlehub.UIControls.DataItemBase ParentROOT = null;

        long NC = 0;
        m_dataItems = new List<Battlehub.UIControls.DataItemBase>();
        // IDs run in order: parent i gets 6i and its children 6i+1 to 6i+5, so parent 0 has ID 0
        // with children 1 to 5, and parent 1 has ID 6.
        for (int i = 0; i < 1000; ++i)
        {
            Battlehub.UIControls.DataItemBase parent = new Battlehub.UIControls.DataItemBase("DataItem " + i.ToString());
            parent.ID = NC;
            for (int j = 0; j < 5; ++j)
            {
                NC++;
                Battlehub.UIControls.DataItemBase Child = new Battlehub.UIControls.DataItemBase("DataItem" + i.ToString() + "_" + j.ToString());
                // The first child becomes the chain root and each later child is added under the
                // previous one; the parent itself receives only the chain root.
                if (ParentTmp != null)
                {
                    ParentTmp.ChildrenAdd(Child);
                    ParentTmp = Child;
                }
                else
                {
                    ParentROOT = Child;
                    ParentTmp = ParentROOT;
                }
                Child.ID = NC;
            }
            parent.ChildrenAdd(ParentROOT);


            parent.NoMostrar = NC % 2 == 0;


            // Cleared so that the next parent starts a new chain.
            ParentTmp = null;
            m_dataItems.Add(parent);

            NC++;
        }

        TreeViewItems = m_dataItems;
    }

    int m_counter;

    /// <summary>
    /// Set to true for the whole of ReloadJerarquia and FiltrarRootFilter.
    /// </summary>
    bool OnItemCollapsePTW_Cancel;

    /// <summary>
    /// Re-entry guard for the toggle handlers: if one of them is entered again before the running
    /// one finishes, it returns immediately.
    /// </summary>
    bool AplicandoMulti_Click;

    /// <summary>
    /// Stores the expanded state on the asset so that UpdateZorder can expand the item again after
    /// a rebuild.
    /// </summary>
    public override void OnItemExpanding(object sender, VirtualizingItemExpandingArgs e)
    {
        base.OnItemExpanding(sender, e);



        ((TreeViewAssetMeshDataNew2D)e.Item).Asset.IsExpandedinTreeView = true;
    }

    public override void OnItemCollapsed(object sender, VirtualizingItemCollapsedArgs e)
    {
        base.OnItemCollapsed(sender, e);

        ((TreeViewAssetMeshDataNew2D)e.Item).Asset.IsExpandedinTreeView = false;
    }

    /// <summary>
    /// Returns a new item named from the translated "New Folder" string; callers cast it to
    /// TreeViewAssetMeshDataNew2D.
    /// </summary>
    public override DataItemBase OnAddElemento(DataItemBase Padre, bool BuscarElementoCreado)
    {
        return new TreeViewAssetMeshDataNew2D(helperPTW.Traducir("New Folder"));

    }

    /// <summary>
    /// Takes a snapshot of the selection first, then goes through Itemslista and sets the asset
    /// flag on each selected item. A row toggle is set only if that row still shows the same item,
    /// because virtualized rows can be bound to a different item. An exception on one item is
    /// caught, so the remaining items are still updated.
    /// </summary>
    internal void EnabledToModify_Click(VTreeViewAssetsMeshItem2D Llamador)
    {
        if (AplicandoMulti_Click) return;
        List<TreeViewAssetMeshDataNew2D> SELXXX = this.Seleccionados.OfType<TreeViewAssetMeshDataNew2D>().ToList();
        AplicandoMulti_Click = true;
        {
            var Lista = Itemslista.OfType<TreeViewAssetMeshDataNew2D>().ToList();
            int count = Lista.Count;
            for (int i = 0; i < count; ++i)
            {
                try
                {
                    VTreeViewAssetsMeshItem2D hub = (VTreeViewAssetsMeshItem2D)Lista[i].TreeViewItem;

                    if (SELXXX.Contains(Lista[i]))
                    {
                        if (hub != null && hub.data == Lista[i])
                        {
                            hub.EnabledToModify.isOn = Llamador.EnabledToModify.isOn;
                        }
                        Lista[i].Asset.EnabledToModify = Llamador.EnabledToModify.isOn;
                    }
                }
                catch (System.Exception)
                {

                }
            }
        }
        AplicandoMulti_Click = false;
    }

    /// <summary>
    /// City2D assets go to Road_Edit and Building2D assets to City_Edit; any other type does
    /// nothing.
    /// </summary>
    internal void EditarRoad_Click(AssetBase Asset)
    {
        switch (Asset.TipoGameObject)
        {

            case TipoGameObject.City2D:
                helperPTW.CintaMain_MeshEditor.Road_Edit(Asset.DrawPoligonPTW_Controller, false);
                break;
            case TipoGameObject.Building2D:
                helperPTW.CintaMain_MeshEditor.City_Edit(Asset.DrawPoligonPTW_Controller, false);
                break;

        }

    }

    /// <summary>
    /// Works like EnabledToModify_Click, but copies the Link toggle and Asset.Link.
    /// </summary>
    internal void link_Click(VTreeViewAssetsMeshItem2D Llamador)
    {
        if (AplicandoMulti_Click) return;
        List<TreeViewAssetMeshDataNew2D> SELXXX = this.Seleccionados.OfType<TreeViewAssetMeshDataNew2D>().ToList();
        AplicandoMulti_Click = true;
        {
            var Lista = Itemslista.OfType<TreeViewAssetMeshDataNew2D>().ToList();
            int count = Lista.Count;
            for (int i = 0; i < count; ++i)
            {
                try
                {
                    VTreeViewAssetsMeshItem2D hub = (VTreeViewAssetsMeshItem2D)Lista[i].TreeViewItem;

                    if (SELXXX.Contains(Lista[i]))
                    {
                        if (hub != null && hub.data == Lista[i])
                        {
                            hub.Link.isOn = Llamador.Link.isOn;
                        }
                        Lista[i].Asset.Link = Llamador.Link.isOn;
                    }
                }
                catch (System.Exception)
                {

                }
            }
        }
        AplicandoMulti_Click = false;
    }

    public void Localizar_Click()
    {
        helperPTW.CintaMain_MeshEditor.EncontrarObjeto();
    }

    /// <summary>
    /// Calls OnAddElemento once for each selected item, or once with ItemRoot when nothing is
    /// selected.
    /// </summary>
    public void AddCarpeta_click()
    {
        if (SeleccionadosCount > 0)
        {
            var Lista = Seleccionados;
            var count = Lista.Count;
            for (int i = 0; i < count; ++i)
            {
                OnAddElemento(Lista[i], true);
            }
        }
        else
        {
            OnAddElemento(ItemRoot, true);
        }
    }

    public void PullOutElementos_click()
    {
        if (SeleccionadosCount > 0)
        {
            var Lista = Seleccionados;
            var count = Lista.Count;
            long ROOT = -1;
            for (int i = 0; i < count; ++i)
            {
                TreeViewAssetMeshDataNew2D TVITEM = ((TreeViewAssetMeshDataNew2D)Lista[i]);
                if (TVITEM.Asset.PadreAsset != null)
                {
                }
            }

            if (ROOT != -1)
            {
                helperPTW.CintaMain_MeshEditor.RefreshLayers();
                for (int i = 0; i < count; ++i)
                {
                    TreeViewAssetMeshDataNew2D TVITtem = ((TreeViewAssetMeshDataNew2D)Lista[i]);
                    TreeViewBuscarPorID(TVITtem.Asset.IDAsset, true, i == count - 1);
                }
            }
        }
    }

    /// <summary>
    /// Starts choosing a parent: it saves the current selection in sel, logs a prompt and switches
    /// to the selection cursor. MeterPadre finishes the step and CancelMeterPadre cancels it.
    /// </summary>
    public void SeleccionarPadre_Click()
    {
        helperPTW.CintaMain_MeshEditor.AddLog("Select a parent Object", TipodeLog.SinEspecificar);
        sel = this.Seleccionados.OfType<TreeViewAssetMeshDataNew2D>().ToList();
        helperPTW.SetCursor(CursoresType.Seleccion);
    }



    /// <summary>
    /// Does nothing when sel is empty. Otherwise it sets each saved asset's parent through
    /// SetParent and PadreAsset, clears the filter text, reloads the layers, selects the new parent
    /// by ID and expands it.
    /// </summary>
    public void MeterPadre(Asset2D PadreSel)
    {

        int count = sel.Count;
        if (count > 0)
        {
            for (int i = 0; i < count; ++i)
            {
                sel[i].Asset.SetParent(PadreSel);
                sel[i].Asset.PadreAsset = PadreSel;
            }

            CancelFiltrarChange = true;
            // CancelFiltrarChange is true only while the filter text is cleared.
            Filtrar.text = "";
            CancelFiltrarChange = false;
            sel.Clear();
            helperPTW.SetCursor(CursoresType.Normal);
            helperPTW.CintaMain_MeshEditor.RefreshLayers();
            TreeViewBuscarPorID(PadreSel.IDAsset, false, true);
            ExpandSelectedItems();
        }
    }


    /// <summary>
    /// Puts the selected items into a new folder, which takes over the former parent of the first
    /// selected item. If A and B are selected under P, the result is P &gt; new folder &gt; A, B.
    /// Items from other parents are moved in as well, and the folder still goes under the first
    /// item's parent.
    /// </summary>
    public void AddCarpetaandMeter_click()
    {
        var Lista = this.Seleccionados.OfType<TreeViewAssetMeshDataNew2D>().ToList();
        int count = Lista.Count;

        if (count > 0)
        {
            TreeViewAssetMeshDataNew2D Nuevacarpeta = (TreeViewAssetMeshDataNew2D)OnAddElemento(ItemRoot, false);
            // Read before the loop below changes the first item's PadreAsset to the new folder.
            Asset2D PadreNuevacarpeta = Lista[0].Asset.PadreAsset;

            for (int i = 0; i < count; ++i)
            {
                Lista[i].Asset.PadreAsset = Nuevacarpeta.Asset;
            }

            CancelFiltrarChange = true;
            Filtrar.text = "";
            CancelFiltrarChange = false;

            Nuevacarpeta.Asset.PadreAsset = PadreNuevacarpeta;


            
            helperPTW.CintaMain_MeshEditor.RefreshLayers();
            TreeViewBuscarPorID(Nuevacarpeta.Asset.IDAsset, false, true);
            ExpandSelectedItems();
        }
    }

    /// <summary>
    /// Same steps as AddCarpetaandMeter_click, but for a given asset list and folder name; the
    /// flags choose whether to reload, reselect and expand. Returns the folder's asset, or null
    /// without creating anything when the list is empty.
    /// </summary>
    public Asset2D AddCarpetayMeterAssets(string NombreNuevaCarpeta, List<Asset2D> Assets2D, bool RefreshLayer, bool Buscar, bool Abrir)
    {
        int count = Assets2D.Count;

        if (count > 0)
        {
            TreeViewAssetMeshDataNew2D Nuevacarpeta = (TreeViewAssetMeshDataNew2D)OnAddElemento(ItemRoot, false);
            Nuevacarpeta.Nombre = NombreNuevaCarpeta;
            Nuevacarpeta.Asset.Nombre = NombreNuevaCarpeta;
                        
            Asset2D PadreNuevacarpeta = Assets2D[0].PadreAsset;

            for (int i = 0; i < count; ++i)
            {
                Assets2D[i].PadreAsset = Nuevacarpeta.Asset;
            }

            CancelFiltrarChange = true;
            Filtrar.text = "";
            CancelFiltrarChange = false;
            Nuevacarpeta.Asset.PadreAsset = PadreNuevacarpeta;


            
            if (RefreshLayer)
            {
                helperPTW.CintaMain_MeshEditor.RefreshLayers();
            }
          
            if (Buscar)
            {
                TreeViewBuscarPorID(Nuevacarpeta.Asset.IDAsset, false, true);
            }

            if (Abrir)
            {
                ExpandSelectedItems();
            }
            return Nuevacarpeta.Asset;
        }
        return null;
    }


    /// <summary>
    /// Same pattern as the other toggle handlers, but it only sets the visible row toggle and
    /// writes nothing to the asset.
    /// </summary>
    internal void VisibleinSix_Click(VTreeViewAssetsMeshItem2D Llamador)
    {
        if (AplicandoMulti_Click) return;
        List<TreeViewAssetMeshDataNew2D> SELXXX = this.Seleccionados.OfType<TreeViewAssetMeshDataNew2D>().ToList();
        AplicandoMulti_Click = true;
        {
            var Lista = Itemslista.OfType<TreeViewAssetMeshDataNew2D>().ToList();
            int count = Lista.Count;
            for (int i = 0; i < count; ++i)
            {
                try
                {
                    VTreeViewAssetsMeshItem2D hub = (VTreeViewAssetsMeshItem2D)Lista[i].TreeViewItem;

                    if (SELXXX.Contains(Lista[i]))
                    {
                        if (hub != null && hub.data == Lista[i])
                        {
                            hub.VisibleinSix.isOn = Llamador.VisibleinSix.isOn;
                        }
                    }
                }
                catch (System.Exception)
                {

                }
            }
        }
        AplicandoMulti_Click = false;
    }

    /// <summary>
    /// Works like EnabledToModify_Click for the 3D gizmo toggle and Asset.VisibleGizmo3D.
    /// </summary>
    internal void VisibleGizmo3D_click(VTreeViewAssetsMeshItem2D Llamador)
    {
        if (AplicandoMulti_Click) return;
        List<TreeViewAssetMeshDataNew2D> SELXXX = this.Seleccionados.OfType<TreeViewAssetMeshDataNew2D>().ToList();
        AplicandoMulti_Click = true;
        {
            var Lista = Itemslista.OfType<TreeViewAssetMeshDataNew2D>().ToList();
            int count = Lista.Count;
            for (int i = 0; i < count; ++i)
            {
                try
                {
                    VTreeViewAssetsMeshItem2D hub = (VTreeViewAssetsMeshItem2D)Lista[i].TreeViewItem;

                    if (SELXXX.Contains(Lista[i]))
                    {
                        if (hub != null && hub.data == Lista[i])
                        {
                            hub.VisibleGizmo3D.isOn = Llamador.VisibleGizmo3D.isOn;
                        }
                        Lista[i].Asset.VisibleGizmo3D = Llamador.VisibleGizmo3D.isOn;
                    }
                }
                catch (System.Exception)
                {

                }
            }
        }
        AplicandoMulti_Click = false;
    }

    /// <summary>
    /// Works like EnabledToModify_Click for the gizmo toggle and Asset.VisibleGizmo.
    /// </summary>
    internal void VisibleGizmo_click(VTreeViewAssetsMeshItem2D Llamador)
    {
        if (AplicandoMulti_Click) return;
        List<TreeViewAssetMeshDataNew2D> SELXXX = this.Seleccionados.OfType<TreeViewAssetMeshDataNew2D>().ToList();
        AplicandoMulti_Click = true;
        {
            var Lista = Itemslista.OfType<TreeViewAssetMeshDataNew2D>().ToList();
            int count = Lista.Count;
            for (int i = 0; i < count; ++i)
            {
                try
                {
                    VTreeViewAssetsMeshItem2D hub = (VTreeViewAssetsMeshItem2D)Lista[i].TreeViewItem;

                    if (SELXXX.Contains(Lista[i]))
                    {
                        if (hub != null && hub.data == Lista[i])
                        {
                            hub.VisibleGizmo.isOn = Llamador.VisibleGizmo.isOn;
                        }
                        Lista[i].Asset.VisibleGizmo = Llamador.VisibleGizmo.isOn;
                    }
                }
                catch (System.Exception)
                {

                }
            }
        }
        AplicandoMulti_Click = false;
    }

    /// <summary>
    /// Works like EnabledToModify_Click for the visibility toggle and Asset.Visible.
    /// </summary>
    internal void Visible_click(VTreeViewAssetsMeshItem2D Llamador)
    {
        if (AplicandoMulti_Click) return;
        List<TreeViewAssetMeshDataNew2D> SELXXX = this.Seleccionados.OfType<TreeViewAssetMeshDataNew2D>().ToList();
        AplicandoMulti_Click = true;
        {
            var Lista = Itemslista.OfType<TreeViewAssetMeshDataNew2D>().ToList();
            int count = Lista.Count;
            for (int i = 0; i < count; ++i)
            {
                try
                {
                    VTreeViewAssetsMeshItem2D hub = (VTreeViewAssetsMeshItem2D)Lista[i].TreeViewItem;

                    if (SELXXX.Contains(Lista[i]))
                    {
                        if (hub != null && hub.data == Lista[i])
                        {
                            hub.Visible.isOn = Llamador.Visible.isOn;
                        }
                        Lista[i].Asset.Visible = Llamador.Visible.isOn;
                    }
                }
                catch (System.Exception)
                {

                }
            }
        }
        AplicandoMulti_Click = false;
    }

    public override void Start()
    {
        base.Start();
    }

    /// <summary>
    /// Subscribes to the tree's events. The mode-change handler is attached only if
    /// CintaMain_MeshEditor already exists when Awake runs.
    /// </summary>
    public override void Awake()
    {
        base.Awake();

        FiltrarPor += VirtualizingTreeViewDemo_DataItems_FiltrarPor;
        NombreModificado += VirtualizingTreeViewDemo_DataItems_NombreModificado;
        BeginDragButNotCanDrag += VTreeView_LayersAssetMeshNew_BeginDragButNotCanDrag;
        VirtualizingTreeView.ItemEndDrag += VirtualizingTreeView_ItemEndDrag;
        if (helperPTW.CintaMain_MeshEditor != null)
        {
            helperPTW.CintaMain_MeshEditor.EntrandoModoSIX += CintaMain_MeshEditor_EntrandoModoSIX;
        }
    }

    /// <summary>
    /// Rebuilds the tree from the loaded asset list.
    /// </summary>
    void Canvas2D_Assets2DCargadosFromXML(List<Asset2D> Assets2D)
    {
        ReloadJerarquia(Assets2D);
    }


    private void VTreeView_LayersAssetMeshNew_BeginDragButNotCanDrag(object sender, ItemArgs e)
    {
    }

    private void VirtualizingTreeView_ItemEndDrag(object sender, ItemArgs e)
    {
    }

    /// <summary>
    /// When SIX mode starts, dragging, multi-selection and the three folder buttons are turned off;
    /// leaving the mode turns all of them back on.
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
    /// Writes the edited name into the item's asset.
    /// </summary>
    private void VirtualizingTreeViewDemo_DataItems_NombreModificado(string nombrenuevo, DataItemBase DataItem)
    {
        ((TreeViewAssetMeshDataNew2D)DataItem).Asset.Nombre = nombrenuevo;
    }

    private void VirtualizingTreeViewDemo_DataItems_FiltrarPor(string Texto)
    {

    }

    /// <summary>
    /// A non-empty filter uses the base filtering when RootFilter is on, and a flat list of matches
    /// when it is off. An empty filter rebuilds the whole tree.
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
                FiltrarRootFilter(Assets1, filtro);
            }
        }
        else
        {
            // The selection is saved before the rebuild because ReloadJerarquia replaces every
            // item.
            List<DataItemBase> listasel = TreeViewSelectedItems != null ? TreeViewSelectedItems.OfType<DataItemBase>().ToList() : null; ;
            if (listasel != null)
            {
                ReloadJerarquia();
                if (listasel != null)
                {
                    int count = listasel.Count;
                    for (int i = 0; i < count; ++i)
                    {
                        // Each saved item is found by ID; the second argument is the one
                        // SeleccionarenTreeview passes as AddToSelecction.
                        TreeViewBuscarPorID(listasel[i].ID, true, true);
                    }
                }

            }
            else
            {
                ReloadJerarquia();
                // ReloadJerarquia has just set m_dataItems from ItemsData.
                TreeViewItems = m_dataItems;
            }

        }
    }

    /// <summary>
    /// Returns early while dragging or while CancelSelecctionChange is set. Otherwise it clears the
    /// 2D editor selection, selects the whole object of each new item with an asset, and updates
    /// the folder buttons.
    /// </summary>
    public override void OnSelectionChanged(object sender, SelectionChangedArgs e)
    {
        base.OnSelectionChanged(sender, e);
        if (ArrastrandoElemento || CancelSelecctionChange)
        {
            return;
        }
        From_OnSelectionItemEvent = true;
        var NewItem = e.NewItems.OfType<TreeViewAssetMeshDataNew2D>().ToList();
        helperPTW.SIX2D_EditorController.DesseleccionarTodos(false, false);

        int count = NewItem.Count;
        for (int i = 0; i < count; ++i)
        {
            TreeViewAssetMeshDataNew2D TVAM2D = NewItem[i];
            if (TVAM2D.Asset != null)
            {
                TVAM2D.Asset.SeleccionarObjetoEntero(false);
            }
        }      

        UpdatePanelOpciones();
        From_OnSelectionItemEvent = false;
    }

 

    public override void OnItemDataBinding(object sender, VirtualizingTreeViewItemDataBindingArgs e)
    {
        base.OnItemDataBinding(sender, e);
        // Gets the row component from the presenter and initializes it with the bound item and the
        // binding args.
        e.ItemPresenter.GetComponent<VTreeViewAssetsMeshItem2D>().Init((DataItemBase)e.Item, e);
    }

    public override void OnItemsRemoved(object sender, ItemsRemovedArgs e)
    {
        base.OnItemsRemoved(sender, e);
    }

    /// <summary>
    /// Saves the items to delete and asks the mesh editor to show its confirmation; the answer
    /// arrives through Eliminar_OK or Eliminar_Cancel.
    /// </summary>
    public override void OnPreguntarItemDelete(List<DataItemBase> Seleccionados)
    {
        if (CancelPreguntarSiDestruir) return;
        base.OnPreguntarItemDelete(Seleccionados);

        SeleccionadosParaEliminar = Seleccionados;
        helperPTW.CintaMain_MeshEditor.PreguntarSiDestruir();
    }

    public void Eliminar_OK()
    {
        SeleccionadosParaEliminar.Clear();
        // The gizmo is hidden before the editor deletes the selected objects.
        helperPTW.CintaMain_MeshEditor.EditorGizmoSystem.SetVisibleGizmo(false);
        helperPTW.CintaMain_MeshEditor.EliminarSeleccionados_FromLayerAssets();
    }

    public void Eliminar_Cancel()
    {
        SeleccionadosParaEliminar.Clear();
    }

    /// <summary>
    /// When the drop target is the last child of its parent, each dragged item that has a parent is
    /// detached from both the asset and the item. This happens for None, SetLastChild,
    /// SetPrevSibling and SetNextSibling.
    /// </summary>
    public override void OnItemDropCanceladoPorelControl(object sender, ItemDropArgs args)
    {
        base.OnItemDropCanceladoPorelControl(sender, args);

        TreeViewAssetMeshDataNew2D Target = (TreeViewAssetMeshDataNew2D)args.DropTarget;
        if (Target.Asset.PadreAsset != null && Target.Asset.PadreAsset.UltimoHijo == Target.Asset)
        {
            foreach (TreeViewAssetMeshDataNew2D elem in args.DragItems)
            {
                switch (args.Action)
                {
                    case ItemDropAction.None:
                    case ItemDropAction.SetLastChild:
                    case ItemDropAction.SetPrevSibling:
                    case ItemDropAction.SetNextSibling:
                        if (elem.Asset.PadreAsset != null)
                        {
                            elem._Asset.PadreAsset = null;
                            elem.Padre = null;
                        }
                        break;

                }
            }
        }
       

    }

    /// <summary>
    /// Removes dragged items that may not be dropped and cancels the drop if none are left.
    /// </summary>
    public override void OnItemBeginDrop(object sender, ItemDropCancelArgs args)
    {
        bool Cancelado = false;
        TreeViewAssetMeshDataNew2D Target = (TreeViewAssetMeshDataNew2D)args.DropTarget;
      
        List<object> BORRAR = new List<object>(args.DragItems);
        int count = BORRAR.Count;

      
        // After a removal, i is set to -1 so that the loop's ++i restarts the scan at 0 over the
        // shifted list. For example, with A, B, C and B rejected, the scan runs again over A and
        // C, and DragItems becomes [A, C].
        for (int i = 0; i < BORRAR.Count; ++i)
        {
            TreeViewAssetMeshDataNew2D itemArrastrado = (TreeViewAssetMeshDataNew2D)BORRAR[i];


            // Rule one: for SetLastChild or SetNextSibling, the item is rejected when
            // Target.Asset.EsDescendiente returns true for the dragged asset.
            if ((args.Action == ItemDropAction.SetLastChild || args.Action == ItemDropAction.SetNextSibling) &&
                (Target.Asset.EsDescendiente(itemArrastrado.Asset) ))
            {
                BORRAR.Remove(itemArrastrado);
                Cancelado = true;
                if (BORRAR.Count == 0) break;
                else i = -1;
            }
            else
            {
                // Rule two: an item with ConfinadoalaFamilia set is rejected when the target's
                // asset is not of its family.
                if (itemArrastrado.ConfinadoalaFamilia && !itemArrastrado.Asset.EsdeMiFamilia(Target.Asset))
                {
                    BORRAR.Remove(itemArrastrado);
                    Cancelado = true;
                    if (BORRAR.Count == 0) break;
                    else i = -1;
                }
                else
                {
                    // Rule three: an item dropped onto itself is rejected.
                    if (itemArrastrado == Target && itemArrastrado.Asset.EsdeMiFamilia(Target.Asset))
                    {
                        
                        BORRAR.Remove(itemArrastrado);
                        Cancelado = true;
                        if (BORRAR.Count == 0) break;
                        else i = -1;
                    }
                }
            }
        }


        if (Cancelado)
        {
            // Raised at most once per drop, even when several items were rejected.
            CancelDropObjetoSoloenPadre?.Invoke();
        }

        args.DragItems = BORRAR.ToArray();
        args.Cancel = BORRAR.Count == 0;

        base.OnItemBeginDrop(sender, args);

    }



    /// <summary>
    /// Updates parent links before the base drop runs. SetLastChild makes the target the parent;
    /// SetPrevSibling and SetNextSibling give the item the target's parent. Other actions leave the
    /// links as they are. Afterwards every row is bound again.
    /// </summary>
    public override void OnItemDrop(object sender, ItemDropArgs args)
    {

        TreeViewAssetMeshDataNew2D Target = (TreeViewAssetMeshDataNew2D)args.DropTarget;
       
        var ITEMSDRAG= new List<object>(args.DragItems);
        int count = ITEMSDRAG.Count;

        for (int i = 0; i < count; ++i)

        {
            TreeViewAssetMeshDataNew2D elem = (TreeViewAssetMeshDataNew2D)ITEMSDRAG[i];
            switch (args.Action)
            {
     
                case ItemDropAction.SetLastChild:
                    elem._Asset.PadreAsset = Target._Asset;
                    elem.Padre = Target;
                    break;
                case ItemDropAction.SetPrevSibling:
                case ItemDropAction.SetNextSibling:
                    elem._Asset.PadreAsset = Target._Asset.PadreAsset;
                    elem.Padre = Target.Padre;
                    break;

            }
        }

        base.OnItemDrop(sender, args);

        RefreshVisibleItems();

    }

    /// <summary>
    /// Calls Init again on each active row under this object, with its current item and null args.
    /// </summary>
    public void RefreshVisibleItems()
    {
        VirtualizingTreeViewItemPTW[] objetosVisibles = gameObject.GetComponentsInChildren<VirtualizingTreeViewItemPTW>();
        int count = objetosVisibles.Length;
        for (int j = 0; j < count; ++j)
        {
            objetosVisibles[j].Init((DataItemBase)objetosVisibles[j].Item, null);
        }
    }

    /// <summary>
    /// Marks each top-level item with -1 so that the overload below numbers it, starting at 1.
    /// </summary>
    public override void UpdateZorder(List<DataItemBase> elementos)
    {
        int Index = 0;

        int count = elementos.Count;
        for (int i = 0; i < count; ++i)
        {
            elementos[i].Zorder = -1;
        }

      
        UpdateZorder(elementos, Index);
    }

    /// <summary>
    /// Numbers items marked -1 in list order and copies each number to the asset. Children are
    /// numbered from 1 in their own list, because index is passed by value. Roots R1, R2 with
    /// children C1, C2 under R1 (also marked -1) give R1=1, C1=1, C2=2, R2=2.
    /// </summary>
    public override void UpdateZorder(List<DataItemBase> elementos, int index)
    {
        int count = elementos.Count;
        for (int i = 0; i < count; ++i)
        {
            if (elementos[i].Zorder == -1)
            {
                index++;
                elementos[i].Zorder = index;

                try
                {
                    TreeViewAssetMeshDataNew2D hubasset = (TreeViewAssetMeshDataNew2D)elementos[i];
                    if (hubasset != null)
                    {
                        hubasset.Asset.Zorder = elementos[i].Zorder;
                        if (hubasset.Asset.IsExpandedinTreeView)
                        {
                            // Items whose asset was expanded before the rebuild are expanded
                            // again.
                            TreeViewExpand(elementos[i]);
                        }
                    }
                }
                catch (System.Exception)
                {

                }

                if (elementos[i].Hijos.Count > 0)
                {
                    UpdateZorder(elementos[i].Hijos, 0);
                }
            }
        }
    }

    public void ReloadJerarquia()
    {
        ReloadJerarquia(Assets1);
    }

    /// <summary>
    /// Builds a flat list with no hierarchy: each root asset whose name contains the filter,
    /// ignoring case, and each of its Descendencia that matches. "road" matches both "Main Road"
    /// and "ROAD-2". Dragging is turned off, and m_dataItems is left unchanged.
    /// </summary>
    public void FiltrarRootFilter(List<Asset2D> Assets1, string filter)
    {
        int SelTmp = helperPTW.TipoCarpetas.Seleccionada;

      


        this.Assets1 = Assets1;

        CanDrag = false;

        OnItemCollapsePTW_Cancel = true;

        Assets1.Sort();

        ItemsData = new List<TreeViewAssetMeshDataNew2D>();
        ItemRoot = new TreeViewAssetMeshDataNew2D("Meshes");

        List<TreeViewAssetMeshDataNew2D> DatosSel = new List<TreeViewAssetMeshDataNew2D>();

        // Only root assets (IDPadre 0 and no PadreAsset) are visited; their descendants are
        // reached through Descendencia.
        for (int i = 0; i < Assets1.Count; i++)
        {
            if (Assets1[i].IDPadre != 0 || Assets1[i].PadreAsset != null) continue;

            TreeViewAssetMeshDataNew2D Carpeta;
            if (Assets1[i].Nombre.IndexOf(filter, System.StringComparison.OrdinalIgnoreCase) != -1)
            {
                Carpeta = new TreeViewAssetMeshDataNew2D(Assets1[i].Nombre);
                Carpeta.Nombre = Assets1[i].Nombre;

                Carpeta.Asset = Assets1[i];
                ItemsData.Add(Carpeta);
            }
            List<Asset2D> hijos = Assets1[i].Descendencia;
            if (hijos != null)
            {
                int count = hijos.Count;
                for (int j = 0; j < count; ++j)
                {
                    if (hijos[j].Nombre.IndexOf(filter, System.StringComparison.OrdinalIgnoreCase) != -1)
                    {
                        Carpeta = new TreeViewAssetMeshDataNew2D(hijos[j].Nombre);
                        Carpeta.Nombre = hijos[j].Nombre;

                        Carpeta.Asset = hijos[j];
                        ItemsData.Add(Carpeta);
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


    public void AddElemento(Asset2D NuevoElemento)
    {
        Assets1.Add(NuevoElemento);
        ReloadJerarquia(Assets1);
    }

    
    
    /// <summary>
    /// Resets the drag and selection flags, stores the list and sorts it in place with Asset2D's
    /// default ordering. Then it builds the items, shows them and numbers Zorder.
    /// </summary>
    public void ReloadJerarquia(List<Asset2D> Assets1)
    {

        ArrastrandoElemento = false;
        CancelSelecctionChange = false;

        bool FiltrarPorCarpeta = false;

        this.Assets1 = Assets1;
        if (FiltrarPorCarpeta)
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

        ItemsData = new List<TreeViewAssetMeshDataNew2D>();

        ItemRoot = new TreeViewAssetMeshDataNew2D("Meshes");

        List<TreeViewAssetMeshDataNew2D> DatosSel = new List<TreeViewAssetMeshDataNew2D>();

        // Every asset gets a wrapper and a subtree, but only parentless ones go into ItemsData. A
        // child appears in the tree through its parent's CrearHijos.
        for (int i = 0; i < Assets1.Count; i++)
        {
            TreeViewAssetMeshDataNew2D Carpeta = new TreeViewAssetMeshDataNew2D(Assets1[i].Nombre);

            Carpeta.Nombre = Assets1[i].Nombre;

            Carpeta.Asset = Assets1[i];


            if (!FiltrarPorCarpeta)
            {
                if (Assets1[i].IDPadre == 0 && Carpeta.Asset.PadreAsset == null)
                {
                   ItemsData.Add(Carpeta);
                }
            }
            else
            {
                ItemsData.Add(Carpeta);
            }



            CrearHijos(Carpeta);
        }
        m_dataItems = ItemsData.ToList<DataItemBase>();

        TreeViewItems = ItemsData;


        UpdateZorder(m_dataItems);
        


        OnItemCollapsePTW_Cancel = false;
    }

    private List<Asset2D> SeleccionarCarpetas(List<Asset2D> assets1, int seleccionada)
    {
        List<Asset2D> AA = new List<Asset2D>();

        int count = assets1.Count;
        for (int i = 0; i < count; ++i)
        {
          
        }


        return AA;
    }

    /// <summary>
    /// Sorts the asset's Hijos in place and wraps each child. It recurses before adding the child,
    /// so each subtree is complete when it is attached. Assets with no children return at once.
    /// </summary>
    void CrearHijos(TreeViewAssetMeshDataNew2D q1)
    {
        if (q1.Asset.Hijos == null || q1.Asset.Hijos.Count == 0)
        {
            return;
        }

        q1.Asset.Hijos.Sort();

        int count = q1.Asset.Hijos.Count;
        for (int i = 0; i < count; ++i)
        {
            TreeViewAssetMeshDataNew2D subcarpeta = new TreeViewAssetMeshDataNew2D(q1.Asset.Hijos[i].Nombre);

            subcarpeta.Padre = q1;
            subcarpeta.Asset = q1.Asset.Hijos[i];
            if (subcarpeta.Asset.Hijos != null && subcarpeta.Asset.Hijos.Count > 0)
            {
                CrearHijos(subcarpeta);
            }
            

            q1.ChildrenAdd(subcarpeta);
        }



    }

    /// <summary>
    /// Does nothing while OnSelectionChanged is running. Otherwise it sets the
    /// CancelSelecctionChange field from the argument just for the search, puts back the old value
    /// and updates the folder buttons.
    /// </summary>
    internal void SeleccionarenTreeview(Asset2D assetMesh, bool AddToSelecction, bool Saltar, bool CancelSelecctionChange)
    {
        if (!From_OnSelectionItemEvent)
        {
            bool CancelAx = this.CancelSelecctionChange;

            this.CancelSelecctionChange = CancelSelecctionChange;

            TreeViewBuscarPorID(assetMesh.IDAsset, AddToSelecction, Saltar);

            this.CancelSelecctionChange = CancelAx;


            UpdatePanelOpciones();
        }

    }

    /// <summary>
    /// Uses the same save and restore of CancelSelecctionChange as SeleccionarenTreeview, but
    /// without the From_OnSelectionItemEvent check.
    /// </summary>
    public void DeseleccionarEnTreeview(Asset2D assetMesh, bool CancelSelecctionChange)
    {
        bool CancelAx = this.CancelSelecctionChange;

        this.CancelSelecctionChange = CancelSelecctionChange;

        BuscarPorID_y_QuitarSeleccion(assetMesh.IDAsset);

        this.CancelSelecctionChange = CancelAx;

        UpdatePanelOpciones();

    }

    /// <summary>
    /// With two items selected, CrearCarpeta is off and CrearCarpetaYMeter is on; with none
    /// selected, only CrearCarpeta is on.
    /// </summary>
    public void UpdatePanelOpciones()
    {
        CrearCarpeta.interactable = SeleccionadosCount <= 1;
        CrearCarpetaYMeter.interactable = SeleccionadosCount > 0;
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
    /// Logs and resets the cursor only when a parent choice was pending.
    /// </summary>
    internal void CancelMeterPadre()
    {
        if (sel != null)
        {
            if (sel.Count > 0)
            {
                sel.Clear();
                helperPTW.CintaMain_MeshEditor.AddLog(helperPTW.Traducir("Cancel select parent"), TipodeLog.Normal);
                helperPTW.SetCursor(CursoresType.Normal);
            }
        }

    }

    internal void Show()
    {
        gameObject.SetActive(true);
        
    }

    internal void Hide()
    {
        gameObject.SetActive(false);
    }
}
