/*
 * Extends Unity's GraphicRaycaster so each UI raycast also publishes, through static flags in
 * OverGUI and HelperCache, whether any hit lies on either of two named layers, along with the
 * state of the left and middle mouse buttons while over them. Press flags are set only when such a
 * hit exists but are cleared on button release wherever the pointer is, so a press that starts on
 * the UI stays flagged until release. Enabling the component can switch off a linked screen
 * camera, and disabling restores that camera's earlier enabled state.
 */
using System.Collections.Generic;
using PorralCore;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class GraphicsRayCastOverGUI : GraphicRaycaster
{
    public int RayCastCount;
    public bool OverLayerMask;
    public Camera DesactivarActivar;
    bool CancelDesactviarCamara;
    bool activo;

    public string LayerMask_Nombre = "SIX2D_GUI";
    public string LayerMask_UI = "UI";
    public int LayerID = -1;
    public int LayerID_UI = -1;

    public void Show(bool destactivarcamara)
    {
        // OnEnable reads CancelDesactviarCamara while enabled or SetActive runs, so it is set
        // before those calls and reset after them; Show(false) leaves the camera on.
        CancelDesactviarCamara = !destactivarcamara;
        enabled = true;
        gameObject.SetActive(true);
        CancelDesactviarCamara = false;
    }

    public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
    {
        base.Raycast(eventData, resultAppendList);

        if (OverGUI.CancelRayCastPTW)
        {
            OverGUI.NewUIPointerOver = false;
            return;
        }

        // Layer ids are looked up lazily on the first raycast; -1 marks an id not yet resolved.
        if (LayerID == -1)
            LayerID = LayerMask.NameToLayer(LayerMask_Nombre);

        if (LayerID_UI == -1)
            LayerID_UI = LayerMask.NameToLayer(LayerMask_UI);

        OverLayerMask = false;
        OverGUI.resultAppendList = resultAppendList.Clone();

        for (int i = 0; i < resultAppendList.Count; i++)
        {
            int layer = resultAppendList[i].gameObject.layer;
            if (layer == LayerID || layer == LayerID_UI)
            {
                OverLayerMask = true;
                break;
            }
        }

        HelperCache.OverGUI = OverLayerMask;
        RayCastCount = resultAppendList.Count;
        OverGUI.NewUIPointerOver = OverLayerMask;

        if (OverLayerMask && Input.GetMouseButtonDown(0))
            OverGUI.NewUIPointerOver_and_BottonDown = true;

        if (OverLayerMask && Input.GetMouseButtonDown(2))
            OverGUI.NewUIPointerOver_and_BottonDown2 = true;

        if (OverLayerMask && Input.GetMouseButton(0))
            OverGUI.NewUIPointerOver_and_Botton = true;

        if (OverLayerMask && Input.GetMouseButton(2))
            OverGUI.NewUIPointerOver_and_Botton2 = true;

        if (Input.GetMouseButtonUp(2))
        {
            OverGUI.NewUIPointerOver_and_Botton2 = false;
            OverGUI.NewUIPointerOver_and_BottonDown2 = false;
        }

        if (Input.GetMouseButtonUp(0))
        {
            OverGUI.NewUIPointerOver_and_Botton = false;
            OverGUI.NewUIPointerOver_and_BottonDown = false;
        }
    }

    internal void Hide()
    {
        gameObject.SetActive(false);
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        if (DesactivarActivar != null)
            activo = DesactivarActivar.enabled;

        // Cameras that render to a targetTexture are never switched off.
        if (!CancelDesactviarCamara && DesactivarActivar != null && DesactivarActivar.targetTexture == null)
        {
            DesactivarActivar.enabled = false;
        }
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        if (DesactivarActivar != null)
            DesactivarActivar.enabled = activo;
    }
}
