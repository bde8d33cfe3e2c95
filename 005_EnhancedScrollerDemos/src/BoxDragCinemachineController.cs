/*
 * Turns pointer drags over a debug panel into the composer's screen position for a Cinemachine
 * camera. Start caches the panel's rect, and in AllSoft mode OnDrag divides the pointer position
 * by that size, writes ScreenX and ScreenY, then pushes the settings to the virtual camera and
 * updates the key.
 */
using Cinemachine;
using PorralCore;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using Cinemachine.Utility;
using Object = UnityEngine.Object;
using System;

public class BoxDragCinemachineController: MonoBehaviour, IDragHandler
{
    public PanelCineMachineDebug_Controller PanelCineMachineDebug;
    public SoftHardEdge_Type SoftHardEdge_Type = SoftHardEdge_Type.AllSoft;
    public Rect PanelCineMachineDebug_REC;

    public RectTransform Left;
    public RectTransform Right;
    public RectTransform Top;
    public RectTransform Button;

    public RectTransform HardLeft;
    public RectTransform HardRight;
    public RectTransform HardTop;
    public RectTransform HardButton;

    void IDragHandler.OnDrag(PointerEventData eventData)
    {
        if (SoftHardEdge_Type == SoftHardEdge_Type.AllSoft)
        {
            // Pointer position is in screen pixels, so the ratio covers 0..1 only when the panel
            // spans the screen from its origin; x 480 on width 960 gives ScreenX 0.5.
            PanelCineMachineDebug.ComposerSettings.ScreenX = eventData.position.x / PanelCineMachineDebug_REC.width;
            // Flipped so the panel's top gives 0 and its bottom 1; y 270 on height 1080 gives
            // 0.75.
            PanelCineMachineDebug.ComposerSettings.ScreenY = 1 - eventData.position.y / PanelCineMachineDebug_REC.height;
            PanelCineMachineDebug.ToCinemaVirtualCamera();
            PanelCineMachineDebug.UpdateSubkey();
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        // Read once, so drags use the size the panel had at Start.
        PanelCineMachineDebug_REC = PanelCineMachineDebug.GetComponent<RectTransform>().rect;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
