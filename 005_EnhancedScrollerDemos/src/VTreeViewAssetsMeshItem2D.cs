/*
 * Row view for the 2D layers tree. Init binds a TreeViewAssetMeshDataNew2D and links the data and
 * its asset back to this row. It then copies the asset's flags into the toggles and shows or hides
 * controls depending on whether the row has an asset. Each click handler writes its toggle's state
 * to the asset and calls the matching method on the tree view only when this row is selected.
 * Afterwards it refreshes the tooltips. Reinit rebinds the stored data.
 */
using System;
using System.Xml.Serialization;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using MovementEffects;
using System.IO;
using SolvotoCore;
using Battlehub.UIControls;

/// <summary>
/// Header exclusivo para la ventana de treeview de jerarquias de objetos (assetsmesh)
/// </summary>
public partial class VTreeViewAssetsMeshItem2D : VirtualizingTreeViewItemPTW
{
    public GameObject Expander;
    public TMP_Dropdown SeleccionarTipoCarpeta;
    public VTreeView_LayersAssetMeshNew2D TreeView;
    public TipoGameObjectIcon TipoGameObjectIcon;

    public Toggle EnabledToModify;
    public Toggle Visible;
    public Toggle VisibleinSix;    
    public Toggle Zbrush;    
    public Toggle VisibleGizmo;
    public Toggle VisibleGizmo3D;
    public Button EditarRoad;
    public Button Desatado;
    public Toggle Link;
    public Button CarpetaIcon;

    public Toggle CamIcon;

    /// <summary>
    /// Data perteneciente al item
    /// </summary>
    internal TreeViewAssetMeshDataNew2D data;
    public void Refresh()
    {
        // Any exception while refreshing is logged and swallowed, so a bad row does not stop the
        // rest of the tree.
        try
        {
            if (data != null && data.Asset != null)
            {
                Desatado.gameObject.SetActive(false);
                Desatado.ColorNormal(Color.white);

                // The Zbrush toggle is shown only for Model3dZbrush assets, and its on-state
                // equals that test.
                Zbrush.isOn = data.Asset.TipoGameObject == TipoGameObject.Model3dZbrush;
                Zbrush.gameObject.SetActive(Zbrush.isOn);                
                CamIcon.gameObject.SetActive(false);
            }
        }
        catch (Exception e)
        {
            DebugPTW.LogError("Error Refresh Treeview_AssetsMeshItemContainer");
            return;
        }
    }

    public override void Reinit()
    {
        base.Reinit();
        Init(data, null);
    }

    public override void Init(DataItemBase dataItem, VirtualizingTreeViewItemDataBindingArgs e, GameObject TreeView2D)
    {
        base.Init(dataItem, e);
        // Throws InvalidCastException if the item is not a TreeViewAssetMeshDataNew2D.
        data = (TreeViewAssetMeshDataNew2D)dataItem;
        data.TreeViewItem = this;

        if (data.Asset != null)
        {
            Desatado.gameObject.SetActive(false);
            Desatado.ColorNormal(Color.white);
            // The tree view is looked up under the TreeView2D object passed in, and the click
            // handlers depend on it.
            TreeView = TreeView2D.GetComponentInChildren<VTreeView_LayersAssetMeshNew2D>();
            data.Asset.VTreeViewAssetsMeshItem = this;
            EnabledToModify.gameObject.SetActive(true);
            Visible.gameObject.SetActive(true);
            VisibleinSix.gameObject.SetActive(true);            
            CamIcon.gameObject.SetActive(false);
            EnabledToModify.isOn = data.Asset.EnabledToModify;
            Visible.isOn = data.Asset.Visible;
            Link.isOn = data.Asset.Link;

            TipoGameObjectIcon.Init(data.Asset.TipoGameObject);
            // The path toggle always starts off, whatever the asset holds.
            VisibleinSix.isOn = false;
            CanDrag = true;
            if (e != null)
            {
                // The drag permission is copied to the binding args only when args are given.
                e.CanDrag = CanDrag;
            }

            UpdateToolTips();

            VisibleGizmo.gameObject.SetActive(data.TieneGizmo);
            VisibleGizmo.isOn = data.VisibleGizmo;
            VisibleGizmo3D.gameObject.SetActive(data.TieneGizmo3D);
            VisibleGizmo3D.isOn = data.VisibleGizmo3D;            
            CarpetaIcon.gameObject.SetActive(false);
           
            // Link is offered only on nodes that have children.
            Link.gameObject.SetActive(data.Hijos.Count > 0);
            // Refresh runs last, so its Zbrush and CamIcon settings win over anything set above.
            Refresh();
        }
        else
        {
            EditarRoad.gameObject.SetActive(false);
            Link.gameObject.SetActive(false);
            Visible.gameObject.SetActive(false);
            EnabledToModify.gameObject.SetActive(false);
            Zbrush.gameObject.SetActive(false);
            CarpetaIcon.gameObject.SetActive(false);
            
        }
        // The label is set in both branches, from the item passed in.
        Nombre.text = dataItem.Nombre;
    }

    private void UpdateToolTips()
    {
        // Each toggle needs a ToolTipBlack among its children, otherwise this throws. (true): a recycled row may come
        // with its gizmo toggles hidden by the previous binding (Init hides them after this call).
        EnabledToModify.GetComponentInChildren<ToolTipBlack>(true).TextoToolTip = EnabledToModify.isOn ? helperPTW.Traducir("Enabled to modify") : helperPTW.Traducir("Disabled to modify");
        VisibleinSix.GetComponentInChildren<ToolTipBlack>(true).TextoToolTip = VisibleinSix.isOn ? helperPTW.Traducir("with animation Path Six3D") : helperPTW.Traducir("whitout animation Path");
        Visible.GetComponentInChildren<ToolTipBlack>(true).TextoToolTip = Visible.isOn ? helperPTW.Traducir("Visible in Scene") : helperPTW.Traducir("Hidden in Scene");

        VisibleGizmo.GetComponentInChildren<ToolTipBlack>(true).TextoToolTip = VisibleGizmo.isOn ? helperPTW.Traducir("Visible Gizmo in Scene") : helperPTW.Traducir("Hidden Gizmo in Scene");
        VisibleGizmo3D.GetComponentInChildren<ToolTipBlack>(true).TextoToolTip = VisibleGizmo3D.isOn ? helperPTW.Traducir("Visible Gizmo 3D in Scene") : helperPTW.Traducir("Hidden Gizmo 3D in Scene");
        Zbrush.GetComponentInChildren<ToolTipBlack>(true).TextoToolTip = Zbrush.isOn ? helperPTW.Traducir("Editable Object") : helperPTW.Traducir("Not editable object");
    }

    public override void AddCarpeta_click()
    {
        TreeView.OnAddElemento(data, true);
    }

    public void EnabledToModify_Click()
    {
        // The asset is updated even when the row is not selected; the tree view is told only for a
        // selected row.
        data.Asset.EnabledToModify = EnabledToModify.isOn;

        if (data.TreeViewItem.IsSelected)
        {
            TreeView.EnabledToModify_Click(this);
        }
        UpdateToolTips();
    }
    public void Visible_Click()
    {
        data.Asset.Visible = Visible.isOn;

        if (data.TreeViewItem.IsSelected)
        {
            TreeView.Visible_click(this);
        }
        UpdateToolTips();
    }

    public void VisibleGizmo_Click()
    {
        data.Asset.VisibleGizmo = VisibleGizmo.isOn;

        if (data.TreeViewItem.IsSelected)
        {
            TreeView.VisibleGizmo_click(this);
        }
        UpdateToolTips();
    }

    public void VisibleGizmo3D_Click()
    {
        data.Asset.VisibleGizmo3D = VisibleGizmo3D.isOn;
        if (data.TreeViewItem.IsSelected)
        {
            TreeView.VisibleGizmo3D_click(this);
        }
        UpdateToolTips();
    }

    public void visibleChange()
    {
    }
    public void VisibleinSix_Click()
    {
        // Only assets with paths keep the clicked value and notify the tree view. For any other
        // asset, the flag is set to false and the tree view is not called. Neither branch
        // refreshes the tooltips.
        if (data.Asset.TienePaths)
        {
            data.Asset.VisiblePathEnMeshMaker = VisibleinSix.isOn;
            TreeView.VisibleinSix_Click(this);
            return;
        }
        data.Asset.VisiblePathEnMeshMaker = false;
    }

    public void link_Click()
    {
        data.Asset.Link = Link.isOn;
        if (data.TreeViewItem.IsSelected)
        {
            TreeView.link_Click(this);
        }
        UpdateToolTips();
    }
    
    public void ZBrush_Click()
    {
        // Refreshes the tooltips only; the asset is not changed.
        UpdateToolTips();
    }    
}
