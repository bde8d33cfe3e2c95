/*
 * Binds one row of a virtualized tree view to a TreeViewAssetMeshDataNew item and keeps its
 * toggles, buttons and tooltips in step with that item's asset and controller. Init, which Reinit
 * reruns with the stored data, links the data and the asset back to this row, copies their flags
 * into the toggles, and picks a folder or non-folder layout. For non-folders, Init then calls
 * Refresh, which shows or hides controls by layer type. The click handlers write toggle state back
 * into the asset or controller, forward the event to TreeView only while the row is selected, and
 * then rebuild the tooltips.
 */
using System;
using Battlehub.UIControls;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class VTreeViewAssetsMeshItem : VirtualizingTreeViewItemPTW
{

    public GameObject Expander;
    public TMP_Dropdown SeleccionarTipoCarpeta;
    /// <summary>
    /// Receives the forwarded clicks; Init replaces it with the main mesh editor's layer view
    /// whenever the asset has a controller.
    /// </summary>
    public VTreeView_LayersAssetMeshNew TreeView;
    public TipoGameObjectIcon TipoGameObjectIcon;
    public Toggle EnabledToModify, Visible,VisibleinSix, Zbrush, VisibleGizmo, VisibleGizmo3D;
    public Button EditarRoad;
    public Button Desatado;
    public Toggle Link;
    public Button CarpetaIcon;
    public Toggle CamIcon;
  
    

    /// <summary>
    /// Set by Init and reused by Reinit; every handler dereferences it, so handlers need Init to
    /// have run first.
    /// </summary>
    internal TreeViewAssetMeshDataNew data;
    /// <summary>
    /// The controller is cast without a check; CamIcon is only shown by Refresh's Camara case, and
    /// Init hides it otherwise.
    /// </summary>
    public void CamIcon_Click()
    {
        ((DrawCamara_Controller)data.Asset.Controller).CameraGizmos.ShowGizmos = CamIcon.isOn;
    }
    public void Refresh()
    {
       
        try
        {
            if (data != null && data.Asset != null)
            {
                // Shown only when a controller exists and reports EsDesatado; it turns red when
                // AlgunhijoDestadadoConPadreDistinto is true, and is white otherwise.
                Desatado.gameObject.SetActive(data.Asset.Controller.IsNull() ? false : data.Asset.Controller.EsDesatado);
                Desatado.ColorNormal( !data.Asset.Controller.IsNull() ? data.Asset.Controller.AlgunhijoDestadadoConPadreDistinto ? Color.red : Color.white:Color.white);
                switch (data.Asset.TipoLayer)
                {
                    case TipoTreeViewLayerMesh._3D:
                        Zbrush.isOn = data.Asset.TipoGameObject == TipoGameObject.Model3dZbrush;
                        if (Zbrush.isOn)
                        {
                            if (data.Asset.TipoPbObject == TipoPbObject.Triger)
                            {
                                Zbrush.graphic.color = Color.red;

                            }
                            else
                            {
                                Zbrush.graphic.color = Color.white;
                            }
                        }
                        Zbrush.gameObject.SetActive(Zbrush.isOn);
                        // Overwrites the text UpdateToolTips set, adding a third case: on and
                        // trigger, on and not trigger, or off.
                        Zbrush.GetComponentInChildren<ToolTipBlack>().TextoToolTip=Zbrush.isOn? data.Asset.TipoPbObject!=TipoPbObject.Triger? helperPTW.Traducir("Editable Object"): helperPTW.Traducir("NOT Editable Triger Object"): helperPTW.Traducir("Not editable object");

                        if (data.Asset.TipoGameObject == TipoGameObject.RoadGuia || data.Asset.TipoGameObject == TipoGameObject.Obstaculo)
                        {
                            // The IsActive check skips SetActive when the button already reports
                            // itself active.
                            if (!EditarRoad.IsActive())
                            {
                                EditarRoad.gameObject.SetActive(true);
                            }
                        }
                        else
                        {
                            if (EditarRoad.IsActive())
                            {
                                EditarRoad.gameObject.SetActive(false);
                            }
                        }
                        CamIcon.gameObject.SetActive(false);
                        break;
                    // Hides the Zbrush and EditarRoad controls and mirrors the camera's ShowGizmos
                    // into CamIcon. A controller that is not a DrawCamara_Controller throws here
                    // and lands in the catch.
                    case TipoTreeViewLayerMesh.Camara:
                        CamIcon.gameObject.SetActive(true);
                        if (Zbrush.IsActive())
                        {
                            Zbrush.gameObject.SetActive(false);
                        }
                        if (EditarRoad.IsActive())
                        {
                            EditarRoad.gameObject.SetActive(false);
                        }
                        DrawCamara_Controller a = (DrawCamara_Controller)data.Asset.Controller;
                        CamIcon.isOn = a.CameraGizmos.ShowGizmos;
                        break;
                    // For other layer types, Refresh leaves the Zbrush, EditarRoad and CamIcon
                    // controls as they were.
                    default:
                        break;
                }
            }
        }
        catch (Exception)
        {
            // Any exception in the body is logged and swallowed, so the row can be left partly
            // updated.
            DebugPTW.LogError("Error Refresh Treeview_AssetsMeshItemContainer");
        }

    }

    public void EditarRoad_Click()
    {
        TreeView.EditarRoad_Click(data.Asset);
    }

    public override void Reinit()
    {
        base.Reinit();
        // Passes null binding args, so the e.CanDrag step in Init is skipped on rebinding.
        Init(data, null);

    }

    public override void Init(DataItemBase dataItem, VirtualizingTreeViewItemDataBindingArgs e)
    {
        base.Init(dataItem, e);
        // The cast throws if the tree hands over a different DataItemBase subtype.
        data = (TreeViewAssetMeshDataNew)dataItem;
        // Links the data back to this row; the click handlers read data.TreeViewItem.IsSelected
        // through this link.
        data.TreeViewItem = this;


        if (data.Asset != null)
        {

            Desatado.gameObject.SetActive(data.Asset.Controller.IsNull() ? false : data.Asset.Controller.EsDesatado);
            Desatado.ColorNormal( !data.Asset.Controller.IsNull() ? data.Asset.Controller.AlgunhijoDestadadoConPadreDistinto ? Color.red : Color.white : Color.white);
            if (data.Asset.Controller != null)
            {
                TreeView = helperPTW.CintaMain_MeshEditor.LayersAssetMeshNew;
            }

            
            // Gives the asset a reference to its current row, which moves as rows are recycled.
            data.Asset.VTreeViewAssetsMeshItem = this;
            // Reshows controls that the null-asset branch or a previous binding may have hidden.
            EnabledToModify.gameObject.SetActive(true);
            Visible.gameObject.SetActive(true);
            VisibleinSix.gameObject.SetActive(true);
            CamIcon.gameObject.SetActive(false);

            EnabledToModify.isOn = data.Asset.EnabledToModify;
            Visible.isOn = data.Asset.Visible;
            Link.isOn = data.Asset.Link;
            TipoGameObjectIcon.Init(data.Asset.TipoGameObject);

            VisibleinSix.isOn = data.Asset.TienePathsyVisiblePathsenMeshMaker;
            // An asset with no controller is treated as not desatado and can be dragged.
            CanDrag = data.Asset.Controller.IsNull() || !data.Asset.Controller.EsDesatado;
            // The args are null when Init comes from Reinit.
            if (e != null)
            {
                e.CanDrag = CanDrag;
            }
            UpdateToolTips();
            VisibleGizmo.gameObject.SetActive(data.TieneGizmo);
            VisibleGizmo.isOn = data.VisibleGizmo;
            VisibleGizmo3D.gameObject.SetActive(data.TieneGizmo3D);
            VisibleGizmo3D.isOn = data.VisibleGizmo3D;
            
            // Folder layout: the icon is red for EsCarpeta_OLD, otherwise coloured by the asset's
            // TipoCarpeta. Link is shown, Zbrush and EditarRoad are hidden, and Refresh is
            // skipped.
            if (data.EsCarpeta_OLD || data.IsGameFolder)
            {
                CarpetaIcon.gameObject.SetActive(true);
                CarpetaIcon.image.color = data.EsCarpeta_OLD ? Color.red : helperPTW.TipoCarpetas.Damecolor(data.Asset.Asset.TipoCarpeta);

                Link.gameObject.SetActive(true);
                Zbrush.gameObject.SetActive(false);
                EditarRoad.gameObject.SetActive(false);
            }
            else
            {
                CarpetaIcon.gameObject.SetActive(false);
                // Link is offered only when the item has at least one child.
                Link.gameObject.SetActive(data.Hijos.Count > 0);
                Refresh();
            }
        }
        else
        {
            // With no asset, these controls are hidden; VisibleinSix, the gizmo toggles and
            // CamIcon keep their previous state.
            EditarRoad.gameObject.SetActive(false);
            Link.gameObject.SetActive(false);
            Visible.gameObject.SetActive(false);
            EnabledToModify.gameObject.SetActive(false);
            Zbrush.gameObject.SetActive(false);
            CarpetaIcon.gameObject.SetActive(false);
        }
        // The name label is set in every branch, including when there is no asset.
        Nombre.text = dataItem.Nombre;
    }

    /// <summary>
    /// Each tooltip text is chosen from its toggle's current isOn and passed through
    /// helperPTW.Traducir. For non-folder rows, Refresh later replaces the Zbrush text.
    /// </summary>
    private void UpdateToolTips()
    {
        // (true): a recycled row may come with its gizmo or ZBrush toggle hidden by the previous binding (Init hides them
        // after this call); their tooltips are still set.
        EnabledToModify.GetComponentInChildren<ToolTipBlack>(true).TextoToolTip = EnabledToModify.isOn ? helperPTW.Traducir("Enabled to modify") : helperPTW.Traducir("Disabled to modify");
        VisibleinSix.GetComponentInChildren<ToolTipBlack>(true).TextoToolTip = VisibleinSix.isOn ? helperPTW.Traducir("with animation Path Six3D") : helperPTW.Traducir("whitout animation Path");
        Visible.GetComponentInChildren<ToolTipBlack>(true).TextoToolTip = Visible.isOn ? helperPTW.Traducir("Visible in Scene") : helperPTW.Traducir("Hidden in Scene");
        VisibleGizmo.GetComponentInChildren<ToolTipBlack>(true).TextoToolTip = VisibleGizmo.isOn? helperPTW.Traducir("Visible Gizmo in Scene") : helperPTW.Traducir("Hidden Gizmo in Scene");
        VisibleGizmo3D.GetComponentInChildren<ToolTipBlack>(true).TextoToolTip = VisibleGizmo3D.isOn? helperPTW.Traducir("Visible Gizmo 3D in Scene") : helperPTW.Traducir("Hidden Gizmo 3D in Scene");
        Zbrush.GetComponentInChildren<ToolTipBlack>(true).TextoToolTip = Zbrush.isOn ? helperPTW.Traducir("Editable Object") : helperPTW.Traducir("Not editable object");

    }

    public override void AddCarpeta_click()
    {
        // Delegates to the tree view with this row's data and the flag true.
        TreeView.OnAddElemento(data, true);
    }

    public void EnabledToModify_Click()
    {
        // Writes to the controller, while the gizmo handlers below write to the asset itself.
        data.Asset.Controller.EnabledToModify=EnabledToModify.isOn;
        // While selected, the tree view gets this row and handles the change further; an
        // unselected row changes only its own controller.
        if (data.TreeViewItem.IsSelected)
        {
            TreeView.EnabledToModify_Click(this);
        }
        UpdateToolTips();
            
    }

    public void Visible_Click()
    {
       
        data.Asset.Controller.Visible = Visible.isOn;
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
    public void visibleChange() { }
   
  
    /// <summary>
    /// An asset without paths has its flag forced to false, and the tree view is not told.
    /// </summary>
    public void VisibleinSix_Click()
    {
       if(data.Asset.TienePaths)
        {
            data.Asset.VisiblePathEnMeshMaker = VisibleinSix.isOn;
            TreeView.VisibleinSix_Click(this);

        }
        else
        {
            data.Asset.VisiblePathEnMeshMaker = false;
        }
    }

    public void link_Click()
    {
        data.Asset.Controller.Link = Link.isOn;
        if (data.TreeViewItem.IsSelected)
        {
            TreeView.link_Click(this);
        }
        UpdateToolTips();
    }
       
    /// <summary>
    /// Uses the same Damecolor lookup that Init uses for folder icons, then stores the new type on
    /// the inner asset.
    /// </summary>
    internal void SetTipoCarpeta(int Tipocarpeta)
    {
        CarpetaIcon.image.color = helperPTW.TipoCarpetas.Damecolor(Tipocarpeta);
        data.Asset.Asset.TipoCarpeta = Tipocarpeta;
    }

    /// <summary>
    /// Only rebuilds the tooltips; the toggle's state is not written to the asset here.
    /// </summary>
    public void ZBrush_Click()
    {
       
        UpdateToolTips();
    }

    public void Carpeta_Click()
    {
        // Forwarded whether or not the row is selected.
        TreeView.Carpeta_click(this);
    }
}
