/*
 * Wires one row of the layer tree so that pressing its toggles and option buttons reaches the
 * owning tree view. Initialize attaches an EventTrigger to each toggle and to both option buttons,
 * and each entry's listener calls one handler. The toggle handlers and Icono_Click do nothing
 * until a data item is bound to the row; then they pass this row, or its asset, to the tree view
 * held in TreeView. One option button fills the options panel with the row's toggle states, and
 * the other shows or hides DropDown beside it.
 */
using Battlehub.UIControls;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public partial class VTreeViewAssetsMeshItem2D : VirtualizingTreeViewItemPTW

{

    /// <summary>
    /// Gives Initialize the two buttons it wires and receives the row's toggle states in
    /// dropdownValueChanged_Click.
    /// </summary>
    public PanelOpcionesLayerController PanelOpcionesLayer;
    public Transform PanelCarpetaOptions;
    public Image PanelCarpetaSeleccionado;
    /// <summary>El desplegable de opciones de la fila (lo abre y cierra el botón del panel de opciones).</summary>
    public GameObject DropDown;

    public int Zorder = -2;

    public void Start()
    {
        base.Start();

    }

    public void Initialize()
    {
        // The toggle entries react to PointerDown, so they run when the pointer is pressed rather
        // than on a full click.
        EventTrigger EventoDownIcono = VisibleinSix.gameObject.AddComponent<EventTrigger>();
        EventTrigger.Entry PTDownIcono = new EventTrigger.Entry();
        PTDownIcono = new EventTrigger.Entry
        {
            eventID = EventTriggerType.PointerDown
        };
        PTDownIcono.callback.AddListener((data) =>
        {

            VisibleinSix_Click();
        });
        EventoDownIcono.triggers.Add(PTDownIcono);

        EventTrigger EventoDownIconoLINK = Link.gameObject.AddComponent<EventTrigger>();
        EventTrigger.Entry PTDownIconoLINK = new EventTrigger.Entry();
        PTDownIconoLINK = new EventTrigger.Entry
        {
            eventID = EventTriggerType.PointerDown
        };
        PTDownIconoLINK.callback.AddListener((data) =>
        {

            link_Click();
        });
        EventoDownIconoLINK.triggers.Add(PTDownIconoLINK);

        EventTrigger EventoDown = Visible.gameObject.AddComponent<EventTrigger>();
        EventTrigger.Entry PTDown = new EventTrigger.Entry();
        PTDown = new EventTrigger.Entry
        {
            eventID = EventTriggerType.PointerDown
        };
        PTDown.callback.AddListener((data) => { Visible_click(); });
        EventoDown.triggers.Add(PTDown);

        EventTrigger EventoDownEnabledToModify = EnabledToModify.gameObject.AddComponent<EventTrigger>();
        EventTrigger.Entry PTDownEnabledToModify = new EventTrigger.Entry();
        PTDownEnabledToModify = new EventTrigger.Entry
        {
            eventID = EventTriggerType.PointerDown
        };
        PTDownEnabledToModify.callback.AddListener((data) => {
            EnabledToModify_Click();
        });
        EventoDownEnabledToModify.triggers.Add(PTDownEnabledToModify);

        EventTrigger EventoDowVisibleGizmo = VisibleGizmo.gameObject.AddComponent<EventTrigger>();
        EventTrigger.Entry PTDowVisibleGizmo = new EventTrigger.Entry();
        PTDowVisibleGizmo = new EventTrigger.Entry
        {
            eventID = EventTriggerType.PointerDown
        };
        PTDowVisibleGizmo.callback.AddListener((data) =>
        {

            VisibleGizmo_click();
        });
        EventoDowVisibleGizmo.triggers.Add(PTDowVisibleGizmo);


        // This button alone uses PointerClick, so the options panel is filled only when press and
        // release both happen over it.
        EventTrigger EventoDowPanelOpciones = PanelOpcionesLayer.BotonAbrirPanelOPciones.gameObject.AddComponent<EventTrigger>();
        EventTrigger.Entry PTDowPanelOpciones = new EventTrigger.Entry();
        PTDowPanelOpciones = new EventTrigger.Entry
        {
            eventID = EventTriggerType.PointerClick
        };
        PTDowPanelOpciones.callback.AddListener((data) =>
        {

            dropdownValueChanged_Click();


        });
        EventoDowPanelOpciones.triggers.Add(PTDowPanelOpciones);



        EventTrigger EventoDowPanelDeOpciones = PanelOpcionesLayer.BotonAbrirPanelOPcionesPulsar.gameObject.AddComponent<EventTrigger>();
        EventTrigger.Entry PTPanelDeOpciones = new EventTrigger.Entry();
        PTPanelDeOpciones = new EventTrigger.Entry
        {
            eventID = EventTriggerType.PointerDown
        };
        // Each press flips DropDown between shown and hidden and places it next to the pressing
        // button.
        PTPanelDeOpciones.callback.AddListener((data) =>
        {
            DropDown.SetActive(!DropDown.activeSelf);
            // The offset is in world units: a button at (300, 100, 0) puts the dropdown at (280,
            // 100, 0).
            DropDown.transform.position = PanelOpcionesLayer.BotonAbrirPanelOPcionesPulsar.position + new Vector3(-20, 0, 0);
        });

        
        EventoDowPanelDeOpciones.triggers.Add(PTPanelDeOpciones);
    }


    /// <summary>
    /// The toggle handlers all work the same way: with data bound, they cast data.TreeViewItem back
    /// to this row type and let the tree view copy the toggle to every selected item.
    /// </summary>
    public void VisibleGizmo_click()
    {
        if (data != null)
        {
            VTreeView_LayersAssetMeshNew2D VTMAM = TreeView;

            VTMAM.VisibleGizmo_click((VTreeViewAssetsMeshItem2D)data.TreeViewItem);
        }
    }

    public void Visible_click()
    {
        if (data != null)
        {
            VTreeView_LayersAssetMeshNew2D VTMAM = TreeView;

            VTMAM.Visible_click((VTreeViewAssetsMeshItem2D)data.TreeViewItem);
        }
    }

    public void VisibleGizmo3D_click()
    {
        if (data != null)
        {
            VTreeView_LayersAssetMeshNew2D VTMAM = TreeView;

            VTMAM.VisibleGizmo3D_click((VTreeViewAssetsMeshItem2D)data.TreeViewItem);
        }
    }

    /// <summary>
    /// Sends the six toggle states of this row, the tree-wide VisibleGizmo3DSoloSeleccionado flag
    /// and a final 0 to the options panel.
    /// </summary>
    public void dropdownValueChanged_Click()
    {

        if (data != null)
        {
            VTreeView_LayersAssetMeshNew2D VTMAM = TreeView;
            PanelOpcionesLayer.OpcionseleccionadaDropDow(Visible.isOn,
                EnabledToModify.isOn,
                VisibleGizmo.isOn,
                VisibleGizmo3D.isOn,
                Link.isOn,
                VisibleinSix.isOn,
                VTMAM.VisibleGizmo3DSoloSeleccionado,
                0);
        }

    }

    /// <summary>
    /// Selects this row's asset in the tree; holding Left Control is passed as the add-to-selection
    /// flag, so the asset joins the current selection instead of replacing it.
    /// </summary>
    public void Icono_Click()
    {
        if (data != null)
        {
            VTreeView_LayersAssetMeshNew2D VTMAM = TreeView;
            VTMAM.SeleccionarenTreeview(data.Asset, Input.GetKey(KeyCode.LeftControl), false, false);
        }
    }

    /// <summary>
    /// Sends the bound asset to the tree view, which picks the editor command from the asset's
    /// TipoGameObject.
    /// </summary>
    public void EditarRoad_Click()
    {
        VTreeView_LayersAssetMeshNew2D VTMAM = TreeView;
        VTMAM.EditarRoad_Click(data.Asset);
    }


}
