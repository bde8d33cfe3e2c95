/*
 * Presents AssetMesh objects as a layer tree and keeps the tree, the AssetMesh model and the
 * CintaMain_MeshEditor in step. TreeViewAssetMeshDataNew wraps one AssetMesh as a tree node and
 * stores its order (Zorder) on the asset itself. It also supports deep and name-filtered clones,
 * ordering by Zorder and merging children by IDAsset. LayersAssetMeshController works on
 * TreeViewAssetMeshData nodes and turns tree events (selection, rename, reparent, expand, delete,
 * binding) into model and editor updates. It rebuilds the tree either from a set of assets in
 * ReloadJerarquia or from XML through Init and FromXML. The panel slides in and out with
 * LeanTween, and MenuVisible flips only when each slide finishes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Battlehub.UIControlsPTW;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tree node backed by one AssetMesh. Zorder has no storage of its own and lives on the asset, so
/// every node sharing an asset shares its order.
/// </summary>
public class TreeViewAssetMeshDataNew : Battlehub.UIControls.DataItemBase,IComparable<TreeViewAssetMeshDataNew> , IEquatable<TreeViewAssetMeshDataNew>
{
    public  VirtualizingTreeViewItemPTW TreeViewItem;
    public AssetMesh _Asset;
    internal int TipoCarpeta
    {
        get
        {
            // Needs _Asset to be set, otherwise reading this throws.
            return  _Asset.Asset.TipoCarpeta;
        }
    }
    public AssetMesh Asset
    {
       
        get
        {
            return _Asset;
        }
        // Besides storing the asset, this copies IDAsset into the node's ID. The Zorder assignment
        // goes through the override below, which writes to the asset, so the node always reports
        // the asset's current order.
        set
        {
            _Asset = value;
            ID = _Asset.IDAsset;
            Zorder = _Asset.Zorder;

        }
    }
    public override int Zorder 
    { 

        get { return  _Asset.Zorder ; }
        set {  _Asset.Zorder = value; }
    }
    public bool TieneHijos
    {
        get
        {
            // Looks at the model asset's children, not at this node's child nodes.
            return Asset.Hijos.Count > 0;
        }
    }
    public bool TieneGizmo
    {
        get
        {
            return Asset.TieneGizmo;
        }
    }
  
    public bool TieneGizmo3D
    {
        get
        {
            return Asset.TieneGizmo3D;
        }
    }
    public bool VisibleGizmo
    {
        get
        {
            return Asset.VisibleGizmo;
        }
        set
        {
            Asset.VisibleGizmo = value;
        }
    }

    public bool VisibleGizmo3D
    {
        get
        {
            return Asset.VisibleGizmo3D;
        }
        set
        {
            Asset.VisibleGizmo3D = value;
        }
    }

    public bool EsCarpeta_OLD
    {
        get
        {
           
            if (Asset == null) return false;
            return Asset.EsCarpeta_OLD;
        }
    }
    public bool IsGameFolder
    {
        get
        {

            if (Asset == null) return false;
            return Asset.IsGameFolder;
        }
    }
    public bool ConfinadoalaFamilia
    {
        get
        {
            // Returns exactly what Esdesatado returns.
            return Esdesatado;

        }
    }
    public bool Esdesatado
    {
        get
        {
            // False when there is no asset or the asset has no Controller.
            if (Asset != null&&Asset.Controller!=null)
                return Asset.Controller.EsDesatado;
            return false;

        }
    }
    /// <summary>
    /// Deep copy of the node structure: each child is cloned recursively and re-added. The _Asset
    /// and TreeViewItem references are shared with the source, so the copy writes its Zorder onto
    /// the same asset. The cast requires every child to be a TreeViewAssetMeshDataNew.
    /// </summary>
    public override object clone()
    {
        TreeViewAssetMeshDataNew item = new TreeViewAssetMeshDataNew(Nombre);
        item.Nombre = Nombre;
        item.Padre = Padre;
        item.ID = ID;
        item.NoMostrar = NoMostrar;
        int n = ChildrenCount;
        if (n > 0)
        {
            for (int i = 0; i < n; ++i)
            {
                TreeViewAssetMeshDataNew child = (TreeViewAssetMeshDataNew)Hijos[i].clone();
                item.ChildrenAdd(child);
            }

        }
        item._Asset = _Asset;    
        item.Zorder = Zorder;       
        item.TreeViewItem = TreeViewItem;
        return item;
    }
    

    /// <summary>
    /// A node survives when its Nombre contains the filter in any case, or when
    /// ContineneAlgunhijoconNombre accepts it. For example, filter "ROAD" keeps a node named
    /// "RoadLeft". Children whose filtered clone returns null are dropped, and RootFiler is only
    /// passed down the tree.
    /// </summary>
    public override object clone(string filtro, bool RootFiler)
    {
        if (Nombre.IndexOf(filtro,StringComparison.InvariantCultureIgnoreCase) != -1 || ContineneAlgunhijoconNombre(filtro))
        {
            TreeViewAssetMeshDataNew item = new TreeViewAssetMeshDataNew(Nombre);
            item.Nombre = Nombre;
            item.Padre = Padre;
            item.ID = ID;
            item.NoMostrar = NoMostrar;
              int n = ChildrenCount;
            if (n > 0)
            {
                for (int i = 0; i < n; ++i)
                {
                     
                    TreeViewAssetMeshDataNew child = (TreeViewAssetMeshDataNew)Hijos[i].clone(filtro, RootFiler);
                    if (child != null) item.ChildrenAdd(child);
                }

            }
            item._Asset = _Asset;
            item.Zorder = Zorder;
            item.TreeViewItem = TreeViewItem;
            return item;
        }
        else
            return null;
    }
    #region IComparable
    /// <summary>
    /// Ascending by the asset's Zorder; for example, 3 against 5 gives -1. If either node has no
    /// asset, the result is 1.
    /// </summary>
    public int CompareTo(TreeViewAssetMeshDataNew that)
    {
        if (that == null || that.Asset == null) return 1;
        if (Asset == null) return 1;
        if (Asset.Zorder > that.Asset.Zorder) return 1;
        else if (Asset.Zorder < that.Asset.Zorder) return -1;
        return 0;
    }
    #endregion

    #region IEquatable
    public bool Equals(TreeViewAssetMeshDataNew other)
    {
        // Equality by asset ID only, so both nodes must have an asset.
        return Asset.IDAsset == other.Asset.IDAsset;
    }
    #endregion

    /// <summary>
    /// Wraps a model asset in a new child node and points the asset's Controller back at that node.
    /// It appends with no duplicate check, unlike the overload below, and needs Controller to be
    /// non-null.
    /// </summary>
    internal void AssetsAdd(AssetMesh AssetMesh)
    {
        var hijo = new TreeViewAssetMeshDataNew(AssetMesh.Nombre);
        hijo.Asset = AssetMesh;
        hijo.Nombre = AssetMesh.Nombre;
        hijo.Padre = this;
        hijo.Asset.Controller.TreeViewAssetMeshDataNew = hijo;
        ChildrenAdd(hijo);
        
    }

    public TreeViewAssetMeshDataNew(string name)
    {
        Nombre = name;
    }

    /// <summary>
    /// Adopts an existing node. A child with the same IDAsset is replaced in place, otherwise the
    /// node is appended. For example, with children A and B, adding a new B overwrites index 1 and
    /// the count stays 2. The append writes to Hijos directly rather than through ChildrenAdd.
    /// </summary>
    internal void AssetsAdd(TreeViewAssetMeshDataNew hijo)
    {
        hijo.Padre = this;
        hijo.Asset.Controller.TreeViewAssetMeshDataNew = hijo;
        int n = ChildrenCount;
        bool existe = false;
        for (int i = 0; i < n; ++i)
        {
            if (((TreeViewAssetMeshDataNew)Hijos[i]).Asset.IDAsset == hijo.Asset.IDAsset)
            {
                existe = true;
                Hijos[i] = hijo;
                break;
            }

        }
        if(!existe)
            Hijos.Add(hijo);
    }
}

/// <summary>
/// Layer panel controller: overrides of PanelTreeViewBase hooks that push tree changes into
/// AssetMesh objects and the mesh editor.
/// </summary>
public class LayersAssetMeshController : PanelTreeViewBase {

    public ScrollViewSmoothWhelMousePTWController ScrollViewSmoothWhelMousePTWController;
    public List<AssetMesh> SeleccionadosParaPropiedades = new List<AssetMesh>();
    public CintaMain_MeshEditor CintaMain_MeshEditor;
    public RectTransform RectTransform;
    /// <summary>
    /// Rebuilt on every OnSelectionItems call, holding only the selected nodes that have an asset.
    /// </summary>
    public List<TreeViewAssetMeshData> Seleccionados = new List<TreeViewAssetMeshData>();
    /// <summary>
    /// Slide duration in seconds for MostrarOcultarMenu.
    /// </summary>
    private float MenuSuperiorTiempoAnimacion = 0.5f;
    public LeanTweenType LeanTweenType = LeanTweenType.linear;
   
    /// <summary>
    /// Holds the list between the delete prompt and its Eliminar_OK or Eliminar_Cancel answer. It
    /// is the caller's own list, not a copy.
    /// </summary>
    public List<ItemDataTreeviewBase> SeleccionadosParaEliminar;
    private bool MenuVisible;
    /// <summary>
    /// When true, ReloadJerarquia returns without touching the tree.
    /// </summary>
    private bool CancelReload;

    /// <summary>
    /// 
    /// 
    /// 
    /// 
    /// Reimplementado desde Base
    /// 
    /// </summary>
    public override void Buscar_click()
    {
        base.Buscar_click();
      
       
    }

    public void Localizar_Click()
    {
        helperPTW.CintaMain_MeshEditor.EncontrarObjeto();
    }
    public void Eliminar_Click()
    {
        // Both branches ask the editor to confirm destruction.
        if(Treeview.SelectedItemsCount>0|| Treeview.SelectedItemsCountEnEscena > 0)
        CintaMain_MeshEditor.PreguntarSiDestruir();
        else
            CintaMain_MeshEditor.PreguntarSiDestruir();

    }
   /// <summary>
   /// Recursively copies each node's Zorder onto its asset, skipping nodes with Zorder -1, and
   /// still descends into every node's children. Afterwards it sorts the child list of the parent
   /// asset of the last updated item at this level, using AssetMesh's own ordering. For example,
   /// siblings with Zorder 2, 0, 1 under parent P give their assets those values, and then P.Hijos
   /// is sorted.
   /// </summary>
   public  void UpateZorders(List<ItemDataTreeviewBase> ItemsData)
    {

        AssetMesh padreactivo = null;
        for (int i = 0; i < ItemsData.Count; ++i)
        {
            AssetMesh item = ((TreeViewAssetMeshData)ItemsData[i]).Asset;
            if (item!=null&&ItemsData[i].Zorder != -1)
            {
                item.Zorder = ItemsData[i].Zorder;
                padreactivo= item.PadreAsset;
            }
            UpateZorders(ItemsData[i].Hijos);
        }
        if (padreactivo != null)
            padreactivo.Hijos.Sort();
        
        
    }


    internal void EditarRoad_Click(Treeview_AssetsMeshItemController treeview_AssetsMeshItemController)
    {
        CintaMain_MeshEditor.Road_Edit(treeview_AssetsMeshItemController.data.Asset.Controller, false);
    }
    internal void EditarRoad_Click(AssetMesh Asset)
    {
        CintaMain_MeshEditor.Road_Edit(Asset.Controller, false);
    }

    public override void OnItemExpanding(ItemDataTreeviewBase Data, TreeViewItem TreeViewItem)
    {
        base.OnItemExpanding(Data, TreeViewItem);
        // After expanding, the order of the newly shown children is pushed back into the model.
        UpateZorders(Data.Hijos);
    }

    public override void OnItemDataBinding(object sender, TreeViewItemDataBindingArgs e)
    {
        base.OnItemDataBinding(sender, e);
     

       TreeViewAssetMeshData item = e.Item as TreeViewAssetMeshData;
        // When a filter is active and the item is hidden, the presenter is left uninitialised.
        if (FiltroActivo&& !item.VisibleconFiltro) return;

        Treeview_AssetsMeshItemController itemPresenter = e.ItemPresenter.GetComponent<Treeview_AssetsMeshItemController>();
        itemPresenter.Init(item, PadreDeshabilitado, ItemsData, this);
        if(item.Asset!=null)
            itemPresenter.Dataitem.Zorder = item.Asset.Zorder;  
        e.HasChildren = item.Hijos.Count > 0;
    }
    public void UpdateScrollViewVisible()
    {
        if (ScrollViewSmoothWhelMousePTWController)
        {
            ScrollViewSmoothWhelMousePTWController.UpdateScrollViewVisible();
        }

    }
    public override void OnDesSelectionItems(List<ItemDataTreeviewBase> ElementosDesseleccionados)
    {
        base.OnDesSelectionItems(ElementosDesseleccionados);
    }

    /// <summary>
    /// The flattened removal list includes descendants. Folder nodes without an asset are skipped,
    /// and all the remaining assets go to the editor in a single call.
    /// </summary>
    public override void OnElementosEliminados(List<ItemDataTreeviewBase> Seleccionados, List<ItemDataTreeviewBase> EliminadosLinealIncluyeFamilia)
    {
        base.OnElementosEliminados(Seleccionados, EliminadosLinealIncluyeFamilia);
        
        List<AssetMesh> Borrar = new List<AssetMesh>();
        int n = EliminadosLinealIncluyeFamilia.Count;
        AssetMesh a;
        for (int i = 0; i < n; ++i)
        {
            a = ((TreeViewAssetMeshData)EliminadosLinealIncluyeFamilia[i]).Asset;
            if(a!=null)
            Borrar.Add(a);
            
        }
        
        CintaMain_MeshEditor.AssetsEliminados(Borrar);

    }
    /// <summary>
    /// Collects the asset of every item whose row is selected. An item that fails the casts or
    /// lacks a bound row throws, is caught, and is simply left out.
    /// </summary>
    public void PropiedadesObjeto_Click(Treeview_AssetsMeshItemController Llamador)
    {
        var Assets = Treeview.Itemslista;
        int n = Assets.Count;
        SeleccionadosParaPropiedades.Clear();
        for (int i = 0; i < n; ++i)
        {
            try
            {
                TreeViewAssetMeshData t = (TreeViewAssetMeshData)Assets[i];
                if (((Treeview_AssetsMeshItemController)t.TreeViewItem.ItemTreeViewBase).TreeViewItem.IsSelected)
                {
                    SeleccionadosParaPropiedades.Add(t._Asset);
                    
                }
            }
            catch (Exception)
            {

            }
        }
        
    }

    internal void Gravity_Click(Treeview_AssetsMeshItemController Llamador)
    {
        
    }

    /// <summary>
    /// Re-entry guard shared by the four propagation methods below. If a row's handler calls back
    /// into any of them while propagation runs, the nested call returns at once, so only the first
    /// caller's state is spread.
    /// </summary>
    bool AplicandoMulti_Click;
    internal void VisibleinSix_Click(Treeview_AssetsMeshItemController Llamador)
    {
        if (AplicandoMulti_Click)
            return;
        AplicandoMulti_Click = true;
        var Assets = Treeview.Itemslista;
        int n = Assets.Count;
        for (int i = 0; i < n; ++i)
        {
            try
            {
               Treeview_AssetsMeshItemController t = (Treeview_AssetsMeshItemController)((TreeViewAssetMeshData)Assets[i]).TreeViewItem.ItemTreeViewBase;
               // The caller is excluded, so its own handler is not run twice.
               if (t.TreeViewItem.IsSelected&&Llamador!=t)
                {
                        // Copies the caller's toggle value before running the row's handler. For
                        // example, switching one of three selected rows on sets the other two on.
                        t.VisibleinSix.isOn=Llamador.VisibleinSix.isOn       ;                        
                        t.VisibleinSix_Click();
                    
                }
            }
            catch (Exception)
            {

            }
        }
        // Per-item failures are caught inside the loop, so the guard is cleared once the loop
        // ends.
        AplicandoMulti_Click = false;
    }

    internal void Visible_click(Treeview_AssetsMeshItemController Llamador)
    {

        if (AplicandoMulti_Click)
            return;
        AplicandoMulti_Click = true;
        var Assets = Treeview.Itemslista;
        int n = Assets.Count;
        for (int i = 0; i < n; ++i)
        {
            try
            {
                Treeview_AssetsMeshItemController t = (Treeview_AssetsMeshItemController)((TreeViewAssetMeshData)Assets[i]).TreeViewItem.ItemTreeViewBase;
                if (t.TreeViewItem.IsSelected && Llamador != t)
                {
                    t.Visible.isOn = Llamador.Visible.isOn;
                    t.Visible_Click();
                }
            }
            catch (Exception)
            {

            }
        }
        AplicandoMulti_Click = false;
    }

    internal void EnabledToModify_Click(Treeview_AssetsMeshItemController Llamador)
    {
        if (AplicandoMulti_Click)
            return;
        AplicandoMulti_Click = true;
        var Assets = Treeview.Itemslista;
        int n = Assets.Count;
        for (int i = 0; i < n; ++i)
        {
            try
            {
                Treeview_AssetsMeshItemController t = (Treeview_AssetsMeshItemController)((TreeViewAssetMeshData)Assets[i]).TreeViewItem.ItemTreeViewBase;
                if (t.TreeViewItem.IsSelected && Llamador != t)
                {
                    t.EnabledToModify.isOn = Llamador.EnabledToModify.isOn;
                    t.EnabledToModify_Click();
                }
            }
            catch (Exception)
            {

            }
        }
        AplicandoMulti_Click = false;
    }

    internal void link_Click(Treeview_AssetsMeshItemController Llamador)
    {
        if (AplicandoMulti_Click)
            return;
        AplicandoMulti_Click = true;
        var Assets = Treeview.Itemslista;
        int n = Assets.Count;
        for (int i = 0; i < n; ++i)
        {
            try
            {
                Treeview_AssetsMeshItemController t = (Treeview_AssetsMeshItemController)((TreeViewAssetMeshData)Assets[i]).TreeViewItem.ItemTreeViewBase;
                if (t.TreeViewItem.IsSelected && Llamador != t)
                {
                    t.Link.isOn = Llamador.Link.isOn;
                    t.link_Click();
                }
            }
            catch (Exception)
            {

            }
        }
        AplicandoMulti_Click = false;
    }

    public override void OnAddElemento(ItemDataTreeviewBase Padre)
    {
        // New folder node: numeric key ID, translated default name, and a folder asset created by
        // the editor under the parent's asset.
        TreeViewAssetMeshData newItem = new TreeViewAssetMeshData();
        newItem.ID = helperPTW.DameKeyNumerica().ToString();
        newItem.Nombre = helperPTW.Traducir( "New Folder");
        newItem.Padre = Padre;
         TreeViewAssetMeshData Padre_TreeViewAssetMesh = (TreeViewAssetMeshData)Padre;
         newItem.Asset= CintaMain_MeshEditor.AddCarpeta(Padre_TreeViewAssetMesh);
        base.AddElemento(Padre, newItem); // llamada a la base
        // Selects the new node and starts renaming it without firing the selection event.
        SeleccionarItemEnTreeView(newItem, true, false, true);
    }
    public override void OnSelectionItems(List<ItemDataTreeviewBase> NuevosSeleccionados, bool DobleLlamada)
    {
        // Selection changes during a drag are ignored.
        if (ArrastrandoElemento) return;
        // While set, SeleccionarenTreeview returns at once, so the editor's selection calls below
        // don't loop back into the tree.
        From_OnSelectionItemEvent = true;
        base.OnSelectionItems(NuevosSeleccionados, DobleLlamada);
        CintaMain_MeshEditor.EscapeKey();
        Seleccionados.Clear();
        List<AssetMesh> AssetsGizmo = new List<AssetMesh>();
        int n = NuevosSeleccionados.Count;
        // The editor clears its selection first, then each selected node with an asset selects its
        // whole object.
        CintaMain_MeshEditor.DesseleccionarTodos(false, false);
        for (int i = 0; i < n; ++i)
        {           
            TreeViewAssetMeshData t = (TreeViewAssetMeshData)NuevosSeleccionados[i];

            if(t.Asset!=null)
            {
                t.Asset.Controller.SeleccionarObjetoEntero();
                Seleccionados.Add(t);
                AssetsGizmo.Add(t.Asset);
            }

         
           
        }
        // A single selected folder makes the editor select through that folder's controller and
        // places the gizmo on the folder for all selected assets. Otherwise a lone selected item
        // becomes the active polygon and the active folder is cleared.
        bool EsCarpeta = Seleccionados.Count == 1 && Seleccionados[0].EsCarpeta;
        if (EsCarpeta)
        {
           
            CintaMain_MeshEditor.SeleccionarObjetos( false, false, Seleccionados[0].Asset.Controller) ;
        }
        else
        {
           

             CintaMain_MeshEditor.SeleccionarObjetos(false,false);

        }
        if (EsCarpeta)
        {
            
            CintaMain_MeshEditor.EstablecerPosicionGizmo(Seleccionados[0].Asset, AssetsGizmo);
        }
        else
        {
            if (Seleccionados.Count == 1)
            {
                CintaMain_MeshEditor.DrawPoligonPTW_Activo = Seleccionados[0].Asset.Controller;
            }
            CintaMain_MeshEditor.Carpeta_DrawPoligonPTW_Activo = null;
        }


        From_OnSelectionItemEvent = false;
    }

    public override void OnRenameEnd(ItemDataTreeviewBase Data)
    {
        base.OnRenameEnd(Data);
        TreeViewAssetMeshData t = (TreeViewAssetMeshData)Data;
        // Copies the edited name into the model, so the node must have an asset.
        t.Asset.Nombre = t.Nombre;
    }

    public override void OnPadreCambiado(ItemDataTreeviewBase ItemPadreCambiado, ItemDataTreeviewBase PadreAntiguo)
    {

        // By this point itemTransf.Padre already points at the new parent and PadreAntiguo at the
        // old one.
        AssetMesh padreAntiguo = ((TreeViewAssetMeshData)PadreAntiguo).Asset;
        TreeViewAssetMeshData itemTransf = (TreeViewAssetMeshData)ItemPadreCambiado;
        AssetMesh esteasset = itemTransf.Asset;
        
        AssetMesh nuevopadre = ((TreeViewAssetMeshData)itemTransf.Padre).Asset;
        itemTransf.Asset.PadreAsset = nuevopadre;
        // Nodes without an asset, such as the "Meshes" root built in ReloadJerarquia, skip the
        // model update.
        if (padreAntiguo != null)
            padreAntiguo.DelHijo(esteasset);
        if (nuevopadre != null)
            nuevopadre.AddHijo(esteasset);        
        base.OnPadreCambiado(ItemPadreCambiado, PadreAntiguo);
        // Runs after the base call so that the new siblings' order is written to their assets.
        UpateZorders(ItemPadreCambiado.Padre.Hijos);
    }

    
    public override void OnPreguntarItemDelete(List<ItemDataTreeviewBase> Seleccionados)
    {
        if(CancelPreguntarSiDestruir)return;

        base.OnPreguntarItemDelete(Seleccionados);

        
        SeleccionadosParaEliminar = Seleccionados;

        bool EliminarEnArrayCarpeta = false;
        // With a non-empty selection a confirm box opens; its button strings match Eliminar_OK and
        // Eliminar_Cancel below, so renaming those methods means changing these strings. An empty
        // selection falls back to the editor's own confirmation.
        if (Seleccionados.Count!=0)
        {        

        if (!EliminarEnArrayCarpeta)
            {
                HelperCache.MsgBox_Iniciar(false, "", gameObject, "Eliminar Elemento", "¿Deseas eliminar el elementos seleccionados?", MsgboxIcon.Question, MsgboxButtons.OK_Cancel, "Eliminar_OK", "Eliminar_Cancel");
               
            }
        else
                {
                    HelperCache.MsgBox_Iniciar (false,"", gameObject, "Eliminar Elemento", "No se pueden eliminar Carpetas que tienen elementos", MsgboxIcon.Sin_icono, MsgboxButtons.OK, "", "");
                }
        }
        else
            CintaMain_MeshEditor.PreguntarSiDestruir();

    }
    public void Eliminar_OK()
    {
        // Removes the stored items from the tree, hides the gizmo, then lets the editor delete its
        // selection.
        base.RemoveItems(SeleccionadosParaEliminar);
        SeleccionadosParaEliminar.Clear();
        CintaMain_MeshEditor.EditorGizmoSystem.SetVisibleGizmo( false);
        CintaMain_MeshEditor.EliminarSeleccionados_FromLayerAssets();
    }
    public void Eliminar_Cancel()
    {
        SeleccionadosParaEliminar.Clear();
    }

    public override void Show()
    {
        // Show and Hide act only in the opposite state, because MostrarOcultarMenu toggles.
        if (!MenuVisible)
            MostrarOcultarMenu();
    }

    public void Init(string XMLAssetMesh, bool SeleccionarPirmerDirectorio)
    {
        gameObject.SetActive(true);

        // FromXML replaces ItemsData before any rows are cleared, and CargarDatos then loads them
        // in a coroutine.
        FromXML(XMLAssetMesh);
        if(Treeview.ItemsCount!=0)
            Treeview.Clear();
        StartCoroutine(CargarDatos(SeleccionarPirmerDirectorio));
        
    }
    string XMLAssetMesh;
    public void FromXML(string xml)
    {
        XMLAssetMesh = xml;
        this.ItemsData.Clear();
        PTW_XML p = new PTW_XML(xml);
        string XMLsc = p.Nodo("c", "", "0", true, false, false);
        // Every "c" node becomes a root item. Roots may receive folders but cannot be dragged,
        // removed, renamed or dropped on.
        while (!p.EOF)
        {
            TreeViewAssetMeshData scenedata = new TreeViewAssetMeshData();
            scenedata.FromXML(XMLsc, null);
            scenedata.CanDrag = false;
            scenedata.CanAddCarpeta = true;
            scenedata.CanRemove = false;
            scenedata.CanRename = false;
            scenedata.CanDropOver = false;
            this.ItemsData.Add(scenedata);
            XMLsc = p.Nodo("c", "", "0", true, false, false);
        }
    }


    /// <summary>
    /// Refreshes the presenter of each item container currently held by the tree view.
    /// </summary>
    public void Refresh()
    {
        int n = Treeview.m_itemContainers.Count;

        for (int i = 0; i < n; ++i)
        {
            ((Treeview_AssetsMeshItemController)Treeview.m_itemContainers[i].ItemTreeViewBase).Refresh();

        }

      
    }
    public string ToXML()
    {
        PTW_XML p = new PTW_XML();
        for (int a = 0; a < ItemsData.Count; ++a)
        {
            p.XML.Append(ItemsData[a].ToXML());
        }
        // Wraps the concatenated XML of each root inside one "cs" node.
        return p.CrearNodoFinal ("cs", p.XML).ToString()  ;
    }
    /// <summary>
    /// Slides the panel horizontally and keeps y. Hidden goes to x = 0; visible goes to x = -width,
    /// so a width of 300 ends at -300. MenuVisible is unchanged until the slide completes.
    /// </summary>
    public void MostrarOcultarMenu()
    {
        gameObject.SetActive(true);
        if (RectTransform == null) RectTransform = GetComponent<RectTransform>();
        Vector3 desde = Vector3.zero;
        Vector3 hasta = Vector3.zero;        
        if (!MenuVisible)
        {

            RectTransform.anchoredPosition = new Vector3(RectTransform.anchoredPosition.x, RectTransform.anchoredPosition.y, 0);
            desde = RectTransform.anchoredPosition;
            hasta = new Vector3(0, RectTransform.anchoredPosition.y, 0);

        }
        else
        {
            desde =RectTransform.anchoredPosition;
            hasta=new Vector3(-RectTransform.sizeDelta.x, RectTransform.anchoredPosition.y, 0);

        }
        // Cancelling also drops the pending completion callback, so a second call mid-slide
        // restarts the same direction from the current position.
        LeanTween.cancel(gameObject);
        LeanTween.value(this.gameObject,UpdateMenuSuperior, desde, hasta, MenuSuperiorTiempoAnimacion).setEase(LeanTweenType).setOnComplete(FinMostrarMenuSuperior);
    }
    void UpdateMenuSuperior(Vector3 Valor)
    {
        RectTransform.anchoredPosition = Valor;
    }

    void FinMostrarMenuSuperior()
    {
        // Flips state only here; a hidden panel is deactivated, and MostrarOcultarMenu reactivates
        // it first.
        MenuVisible = !MenuVisible;
        LeanTween.cancel(gameObject);
        if (!MenuVisible)
            gameObject.SetActive(false);
    }

    public void InstanciacionSimple_click()
    {
    }
    private void OnDisable()
    {
        DebugPTW.Log("Disabled");
    }
    internal void Hide()
    {
        if (MenuVisible)
            MostrarOcultarMenu();
    }
    /// <summary>
    /// Selection coming from the scene side. Saltar is passed as the mark-in-hierarchy flag, and
    /// the select event is fired.
    /// </summary>
    internal void SeleccionarenTreeview(AssetMesh asset,bool DeseleccionarAnteriores,bool Saltar)
    {
       if (From_OnSelectionItemEvent)
            return;
        if (DeseleccionarAnteriores)
        {
            DesseleccionarTodos();
            Treeview.SeleccionadosenEscena.Clear();
        }

        ItemDataTreeviewBase data = DameData(asset);

        if (data != null)
        {   
            SeleccionarItemEnTreeView(data, Saltar, true,false,false, DeseleccionarAnteriores);
            Treeview.SeleccionadosenEscena.Add(data);
        }
    }

    /// <summary>
    /// Rebuilds the flattened list on every call and compares by reference, so the cost grows with
    /// the whole tree. Returns null when the asset has no node.
    /// </summary>
    public ItemDataTreeviewBase DameData(AssetMesh asset)
    {
        ItemsDataLineal = DameItemsLineal();

        int count = ItemsDataLineal.Count;

        for (int i = 0; i < count; i++)
        {

            if (((TreeViewAssetMeshData)ItemsDataLineal[i]).Asset == asset)
            {
                return ItemsDataLineal[i];
            }

        }
        return null;
    }

    public override TreeViewItem SeleccionarItemEnTreeView(ItemDataTreeviewBase ItemData, bool MarcarenJerarquia = true, bool DispararEventoOnSelect = false, bool EditarNombre = false, bool deseleccionaranteriores=true)
    {
        return base.SeleccionarItemEnTreeView(ItemData, MarcarenJerarquia, DispararEventoOnSelect, EditarNombre, deseleccionaranteriores);
    }


    public void ReloadJerarquia(HashSet<AssetMesh> Assets1,bool DataBind=true)
    {

        List<AssetMesh> Assets = Assets1.ToList();
        if (CancelReload) return;
        // Held true for the whole rebuild and released at the end.
        OnItemCollapsePTW_Cancel = true;
        if(DataBind)
        ClearTreeView(true);
         Assets.Sort();
      
        // Synthetic "Meshes" root with no asset, which every top-level asset hangs under.
        TreeViewAssetMeshData directorioconhijos = new TreeViewAssetMeshData();
        directorioconhijos = new TreeViewAssetMeshData();
        directorioconhijos.Nombre = "Meshes";
        ItemsData.Add(directorioconhijos);

        List<TreeViewAssetMeshData> AssetsConhijos = new List<TreeViewAssetMeshData>();
        List<TreeViewAssetMeshData> AssetsSinHijos = new List<TreeViewAssetMeshData>();
        // First pass: one node per asset that has children, and top-level ones are attached to the
        // root right away.
        for (int i = 0; i < Assets.Count; i++)
        {
            if (Assets[i].Hijos.Count!=0)
            {
                  TreeViewAssetMeshData newassetConhijo = new TreeViewAssetMeshData();
                newassetConhijo.Nombre = Assets[i].Nombre;
                newassetConhijo.Asset = Assets[i];
                newassetConhijo.EsCarpeta = Assets[i].EsCarpeta_OLD;      
                  AssetsConhijos.Add(newassetConhijo);
                if (newassetConhijo.Asset.PadreAsset == null)
                        directorioconhijos.AssetsAdd(newassetConhijo);

            }
        }
        // Second pass: top-level childless assets get leaf nodes. Any asset with a parent is
        // attached to its parent's node, reusing that asset's own node when it has children. A
        // child whose parent is not in the set finds no parent node and is not added.
        for (int i = 0; i < Assets.Count; i++)
        {
            if(Assets[i].PadreAsset==null)
            {
                if (Assets[i].Hijos.Count==0)
                {
                    TreeViewAssetMeshData newasset = new TreeViewAssetMeshData();
                  
                    newasset.Asset = Assets[i];
                    newasset.EsCarpeta = Assets[i].EsCarpeta_OLD;
                    newasset.Nombre = Assets[i].Nombre;
                    newasset.Padre = directorioconhijos;
                    newasset.Asset.Controller.TreeViewAssetMeshData = newasset;
                    AssetsSinHijos.Add(newasset);
                }
            
            }
            else
            {
                AssetMesh AM = Assets[i].PadreAsset;
                TreeViewAssetMeshData t = AssetsConhijos.Find(e => e.Asset.IDAsset == AM.IDAsset);
                if (t != null)
                {
                    AssetMesh AM1 = Assets[i];
                    TreeViewAssetMeshData t1 = AssetsConhijos.Find(e => e.Asset.IDAsset == AM1.IDAsset);
                    if (t1 != null)
                        t.AssetsAdd(t1);
                    else
                        t.AssetsAdd(Assets[i]);
                }

            }
        }
        List<TreeViewAssetMeshData> AssetsConhijosyFinales = new List<TreeViewAssetMeshData>();
        AssetsConhijosyFinales.AddRange(AssetsConhijos);
        AssetsConhijosyFinales.AddRange(AssetsSinHijos);
        AssetsConhijosyFinales.Sort();
        {
            int n = AssetsConhijosyFinales.Count;
            for (int i = 0; i < n; ++i)
            {
                // Both halves need PadreAsset == null, so each top-level node, with or without
                // children, is attached to the root in sorted order.
                if ((AssetsConhijosyFinales[i].TieneHijos && AssetsConhijosyFinales[i].Asset.PadreAsset == null) || (!AssetsConhijosyFinales[i].TieneHijos && AssetsConhijosyFinales[i].Asset.PadreAsset == null))
                {
                    directorioconhijos.AssetsAdd(AssetsConhijosyFinales[i]);
                }
            }
        }
        
        // Drops empty folders one level below each root; --j re-checks the index that the removal
        // shifted. For example, children [emptyFolder, A] become [A].
        for (int c = ItemsData.Count, i = 0; i < c; ++i)
        {
            for (int j = 0; j < ItemsData[i].Hijos.Count; ++j)
            {
                if (ItemsData[i].Hijos[j].EsCarpeta && ItemsData[i].Hijos[j].Hijos.Count == 0)
                {
                    ItemsData[i].Hijos.Remove(ItemsData[i].Hijos[j]);
                    --j;
                }
            }

        }
        Treeview.Items = ItemsData;

        OnItemCollapsePTW_Cancel = false; 
    }

}
