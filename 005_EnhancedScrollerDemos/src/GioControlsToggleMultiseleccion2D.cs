/*
 * Wraps Asset2D objects as nodes of a virtualized tree view, and drives the row widget that shows
 * each asset in the mesh layer tree. TreeViewAssetMeshDataNew2D passes its z-order and gizmo flags
 * through to its asset, and it can make deep copies of its subtree, copies filtered by name, and
 * child inserts that merge on asset ID. Treeview_AssetsMeshItemController binds one row to a
 * TreeViewAssetMeshData. Init links the row and the asset both ways, and OnDisable breaks that
 * link. Its click handlers write toggle states into the asset's controller, and they notify
 * LayersAssetMeshController only when the row is selected.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using Battlehub.UIControls;
using Battlehub.UIControlsPTW;

using TMPro;
using PorralCore;

public class TreeViewAssetMeshDataNew2D:DataItemBase, IComparable<TreeViewAssetMeshDataNew2D>, IEquatable<TreeViewAssetMeshDataNew2D>
{

    public VirtualizingTreeViewItemPTW TreeViewItem;
    public Asset2D _Asset;
    /// <summary>
    /// Setting an asset also copies its IDAsset into the node's ID, so the two always match; a null
    /// asset throws here.
    /// </summary>
    public Asset2D Asset {
        get
        {
            return _Asset;
        }
        set
        {
            _Asset = value;
            ID = _Asset.IDAsset;
        }
    }
    /// <summary>
    /// Z-order is stored on the asset, not the node, so reading or writing it needs a non-null
    /// _Asset.
    /// </summary>
    public override int Zorder {
        get
        {
            return _Asset.Zorder;
        }
        set
        {
            _Asset.Zorder = value;
        }
    }
    /// <summary>
    /// This counts the asset's own Hijos, not the tree node's children.
    /// </summary>
    public bool TieneHijos {
        get
        {
            return Asset.Hijos.Count > 0;
        }
    }
    public bool TieneGizmo {
        get
        {
            return Asset.TieneGizmo;
        }
    }
    public bool TieneGizmo3D {
        get
        {
            return Asset.TieneGizmo3D;
        }
    }
    public bool VisibleGizmo {
        get {
            return Asset.VisibleGizmo;
        }
        set {
            Asset.VisibleGizmo = value;
        }
    }
    public bool VisibleGizmo3D {
        get {
            return Asset.VisibleGizmo3D;
        }
        set {
            Asset.VisibleGizmo3D = value;
        }
    }
    public bool ConfinadoalaFamilia {
        get { return false; }
    }

    /// <summary>
    /// Rebuilds the whole subtree recursively, but each copy shares the same _Asset and
    /// TreeViewItem references as its source.
    /// </summary>
    public override object clone() {
        TreeViewAssetMeshDataNew2D item = new TreeViewAssetMeshDataNew2D(Nombre);
        item.Nombre = Nombre;
        item.Padre = Padre;
        item.ID = ID;
        item.NoMostrar = NoMostrar;

        int count = ChildrenCount;
        if (count > 0) {
            for (int i = 0; i < count; i++) {
                TreeViewAssetMeshDataNew2D child = (TreeViewAssetMeshDataNew2D)Hijos[i].clone();
                item.ChildrenAdd(child);
            }
        }

        // _Asset is assigned before Zorder because the Zorder setter writes through to _Asset.
        item._Asset = _Asset;
        item.Zorder = Zorder;
        item.TreeViewItem = TreeViewItem;

        return item;
    }

    public override object clone(string filtro,bool RootFiler)
    {
        // A node survives the filter if its name contains filtro, ignoring case, or if
        // ContineneAlgunhijoconNombre(filtro) is true. Otherwise the whole branch is dropped by
        // returning null.
        if (Nombre.IndexOf(filtro, StringComparison.OrdinalIgnoreCase) != -1 || ContineneAlgunhijoconNombre(filtro) ) {
            TreeViewAssetMeshDataNew2D item = new TreeViewAssetMeshDataNew2D(Nombre);
            item.Nombre = Nombre;
            item.Padre = Padre;
            item.ID = ID;
            item.NoMostrar = NoMostrar;

            int count = ChildrenCount;
            if (count > 0)
            {
                for (int i = 0; i < count; i++)
                {
                    TreeViewAssetMeshDataNew2D child = (TreeViewAssetMeshDataNew2D)Hijos[i].clone(filtro, RootFiler);
                    // Children that fail the filter come back null and are skipped, so only
                    // matching branches are rebuilt.
                    if (child != null)
                    {
                        item.ChildrenAdd(child);
                    }
                }
            }

            item._Asset = _Asset;
            item.Zorder = Zorder;
            item.TreeViewItem = TreeViewItem;

            return item;
        }
        return null;
    }



    /// <summary>
    /// Sorts by ascending asset Zorder. If this asset or the other one is missing, the result is
    /// always 1, so such items sort after the others. Example: Zorder 2 against 5 returns -1.
    /// </summary>
    public int CompareTo(TreeViewAssetMeshDataNew2D that)
    {
        if (that == null || that.Asset == null) {
            return 1;
        }
        if (Asset == null) {
            return 1;
        }
        if (Asset.Zorder > that.Asset.Zorder)
        {
            return 1;
        }
        else if (Asset.Zorder < that.Asset.Zorder)
        {
            return -1;
        }
        return 0;

    }

    /// <summary>
    /// Equality is by asset ID only; names and positions in the tree are ignored.
    /// </summary>
    public bool Equals(TreeViewAssetMeshDataNew2D other)
    {
        return (Asset.IDAsset == other.Asset.IDAsset);
    }

    internal void AssetsAdd(Asset2D Asset2D)
    {
        // Wraps a bare asset in a new node named after it and attaches it under this node.
        TreeViewAssetMeshDataNew2D data = new TreeViewAssetMeshDataNew2D(Asset2D.Nombre);
        data.Asset = Asset2D;
        data.Nombre = Asset2D.Nombre;
        data.Padre = this;

        ChildrenAdd(data);
    }

    public TreeViewAssetMeshDataNew2D(string name)
    {
        Nombre = name;
    }

    /// <summary>
    /// Adds a node as a child, replacing any child with the same IDAsset in its current slot.
    /// Example: with children of IDs 3 and 7, adding ID 7 replaces the second child, while ID 9 is
    /// appended. This path writes Hijos directly, not through ChildrenAdd.
    /// </summary>
    internal void AssetsAdd(TreeViewAssetMeshDataNew2D hijo)
    {
        hijo.Padre = this;

        int count = ChildrenCount;
        bool encontrado = false;
        for (int i = 0; i < count; i++) {
            if(((TreeViewAssetMeshDataNew2D)Hijos[i]).Asset.IDAsset==hijo.Asset.IDAsset) {
                encontrado=true;
                Hijos[i]=hijo;
                break;
            }
        }
        if(!encontrado) {
            Hijos.Add(hijo);
        }
    }
}


public class Treeview_AssetsMeshItemController : ItemTreeViewBase
{
    public LayersAssetMeshController Layers;
    public Toggle EnabledToModify;
    public Toggle Visible;
    public Toggle VisibleinSix;
    public Toggle Zbrush;
    public Button EditarRoad;
    public Toggle Link;
    public Button CarpetaIcon;


    /// <summary>
    /// The dataItem given to Init is cast to this type, so Init throws if it gets any other
    /// ItemDataTreeviewBase.
    /// </summary>
    internal TreeViewAssetMeshData data;

    private void OnDisable()
    {
        // Clears the back-reference set in Init so the asset does not keep pointing at a row that
        // is no longer shown.
        if (data!=null && data.Asset!=null) {
            data.Asset.Treeview_AssetsMeshItemController=null;
        }
    }
    public void Refresh()
    {

        try {
            if(data!=null && data.Asset!=null) {
                // Only 3D layers change these buttons. GOModel shows the Zbrush toggle, which is
                // on when the asset has a mesh, and hides EditarRoad. Road does the reverse, and
                // GOModelMM leaves both as they are.
                if(data.Asset.TipoLayer==TipoTreeViewLayerMesh._3D) {
                    switch(data.Asset.TipoGameObject) {
                        case TipoGameObject.GOModelMM:
                            break;
                        case TipoGameObject.GOModel:
                            if(!Zbrush.IsActive()) {
                                Zbrush.gameObject.SetActive(true);
                            }
                            Zbrush.isOn=data.Asset.MeshPTWData.m_Mesh!=null;
                            Zbrush.GetComponentInChildren<ToolTipBlack>().TextoToolTip=Zbrush.isOn?helperPTW.Traducir("Editable Object"):helperPTW.Traducir("Not editable object");
                            if(EditarRoad.IsActive()) {
                                EditarRoad.gameObject.SetActive(false);
                            }
                            break;
                        case TipoGameObject.Road:
                            if(Zbrush.IsActive()) {
                                Zbrush.gameObject.SetActive(false);
                            }
                            if(!EditarRoad.IsActive()) {
                                EditarRoad.gameObject.SetActive(true);
                            }
                            break;
                    }
                }
            }
        } catch(Exception) {
            DebugPTW.LogError("Error Refresh Treeview_AssetsMeshItemContainer");
        }
    }

    public void EditarRoad_Click()
    {
        Layers.EditarRoad_Click(this);
    }

    public override void Init(ItemDataTreeviewBase dataItem, GameObject PadreDeshabilitado, List<ItemDataTreeviewBase> ItemsDataRoot, PanelTreeViewBase PanelTreeViewBase)
    {

        data=(TreeViewAssetMeshData)dataItem;
        if(data.Asset!=null) {
            // Registers this row on the asset; OnDisable removes it again.
            data.Asset.Treeview_AssetsMeshItemController=this;
            EnabledToModify.gameObject.SetActive(true);
            Visible.gameObject.SetActive(true);
            VisibleinSix.gameObject.SetActive(true);

            EnabledToModify.isOn=data.Asset.EnabledToModify;
            Visible.isOn=data.Asset.Visible;
            Link.isOn=data.Asset.Link;
            VisibleinSix.isOn=data.Asset.TienePaths;
            UpdateToolTips();

            // Folders show the folder icon and Link toggle and never the editing buttons. Plain
            // assets hide those and let Refresh choose by object type.
            if(data.EsCarpeta) {

                CarpetaIcon.gameObject.SetActive(true);
                Link.gameObject.SetActive(true);
                Zbrush.gameObject.SetActive(false);
                EditarRoad.gameObject.SetActive(false);
            } else {
                CarpetaIcon.gameObject.SetActive(false);
                Link.gameObject.SetActive(false);
                Refresh();
            }
        } else {
            EditarRoad.gameObject.SetActive(false);
            Link.gameObject.SetActive(false);
            Visible.gameObject.SetActive(false);
            EnabledToModify.gameObject.SetActive(false);
            Zbrush.gameObject.SetActive(false);
            CarpetaIcon.gameObject.SetActive(false);
        }
        

        // The base class is initialised only after the toggles are set; the label is written
        // afterwards from the item's name.
        base.Init(dataItem, PadreDeshabilitado, ItemsDataRoot, PanelTreeViewBase);
        Nombre.text=dataItem.Nombre;
    }

    private void UpdateToolTips()
    {

        EnabledToModify.GetComponentInChildren<ToolTipBlack>(true).TextoToolTip=EnabledToModify.isOn?helperPTW.Traducir("Enabled to modify"):helperPTW.Traducir("Disabled to modify");
        VisibleinSix.GetComponentInChildren<ToolTipBlack>(true).TextoToolTip=VisibleinSix.isOn?helperPTW.Traducir("Visible in Six3D hierarchy"):helperPTW.Traducir("Hide in Six3D hierarchy");
        Visible.GetComponentInChildren<ToolTipBlack>(true).TextoToolTip=Visible.isOn?helperPTW.Traducir("Visible in Scene"):helperPTW.Traducir("Hidden in Scene");
        Zbrush.GetComponentInChildren<ToolTipBlack>(true).TextoToolTip=Zbrush.isOn?helperPTW.Traducir("Editable Object"):helperPTW.Traducir("Not editable object");
    }

    public override void AddCarpeta_click()
    {
        return;
    }

    public void EnabledToModify_Click()
    {
        data.Asset.Controller.EnabledToModify=EnabledToModify.isOn;
        // The asset's controller is always updated, but the layer panel is told only when this row
        // is the selected one.
        if(data.TreeViewItem.IsSelected) {
            Layers.EnabledToModify_Click(this);
        }
        UpdateToolTips();
    }

    public void Visible_Click()
    {
        data.Asset.Controller.Visible=Visible.isOn;
        if(data.TreeViewItem.IsSelected) {
            Layers.Visible_click(this);
        }
        UpdateToolTips();
    }

    public void VisibleinSix_Click()
    {
        // The toggle is forced back to the asset's TienePaths, so clicking it cannot change its
        // shown state by itself.
        VisibleinSix.isOn=data.Asset.TienePaths;
        if(data.TreeViewItem.IsSelected) {
            Layers.VisibleinSix_Click(this);
        }
        UpdateToolTips();
    }

    public void PropiedadesObjeto_Click()
    {
        Layers.PropiedadesObjeto_Click(this);
    }

    public void link_Click()
    {

        data.Asset.Controller.Link=Link.isOn;
        if(data.TreeViewItem.IsSelected) {
            Layers.link_Click(this);
        }
        UpdateToolTips();
    }

    public void ZBrush_Click()
    {
        UpdateToolTips();
    }
}
