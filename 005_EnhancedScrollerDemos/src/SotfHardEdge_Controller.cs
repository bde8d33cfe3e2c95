using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

#if false // second copy of SoftHardEdge_Type; SoftHardEdge_Type is built from 005_EnhancedScrollerDemos/src/UI_SixEasyRoadsEditor.cs
/// <summary>
/// Button stands for the bottom edge. AllSoft and none never come from a drag; they only steer the
/// clamping in the debug controller.
/// </summary>
public enum SoftHardEdge_Type { none, SoftLeft, SoftRight, SoftButton, SoftTop, HardLeft, HardRight, HardButton, HardTop,AllSoft}
#endif

/// <summary>
/// Drag handle for one framing edge. It resizes its strip by the pointer delta and immediately
/// re-lays out the overlay and writes back to the composer.
/// </summary>
public class SotfHardEdge_Controller : MonoBehaviour , IDragHandler
{
    public bool Inicializado;
    
    public PanelCineMachineDebug_Controller PanelCineMachineDebug;
    public RectTransform SoftHardEdge;

    public Vector2 SizeDeltaOriginal;

    public SoftHardEdge_Type SoftHardEdge_Type;

    void IDragHandler.OnDrag(PointerEventData eventData)
    {
        switch (SoftHardEdge_Type)
        {
            case SoftHardEdge_Type.SoftLeft:
                // Left and bottom strips grow with positive delta; right and top strips shrink,
                // because they are measured inward from the opposite side.
                SoftHardEdge.sizeDelta = SoftHardEdge.sizeDelta + new Vector2(eventData.delta.x, 0);
                break;
            case SoftHardEdge_Type.SoftRight:
                SoftHardEdge.sizeDelta = SoftHardEdge.sizeDelta - new Vector2(eventData.delta.x, 0);
                break;
            case SoftHardEdge_Type.SoftButton:
                SoftHardEdge.sizeDelta = SoftHardEdge.sizeDelta + new Vector2(0,eventData.delta.y);
                break;
            case SoftHardEdge_Type.SoftTop:
                SoftHardEdge.sizeDelta = SoftHardEdge.sizeDelta - new Vector2(0, eventData.delta.y);
                break;
            case SoftHardEdge_Type.HardLeft:
                SoftHardEdge.sizeDelta = SoftHardEdge.sizeDelta + new Vector2(eventData.delta.x, 0);
                break;
            case SoftHardEdge_Type.HardRight:
                SoftHardEdge.sizeDelta = SoftHardEdge.sizeDelta - new Vector2(eventData.delta.x, 0);
                break;
            case SoftHardEdge_Type.HardButton:
                SoftHardEdge.sizeDelta = SoftHardEdge.sizeDelta + new Vector2(0, eventData.delta.y);
                break;
            case SoftHardEdge_Type.HardTop:
                SoftHardEdge.sizeDelta = SoftHardEdge.sizeDelta - new Vector2(0, eventData.delta.y);
                break;
        }
        

        // Order matters: layout first so the strip rects are current when ToCinemaVirtualCamera
        // reads them.
        PanelCineMachineDebug.UpdateSize_UPDown(SoftHardEdge_Type);
        PanelCineMachineDebug.ToCinemaVirtualCamera();
        PanelCineMachineDebug.UpdateSubkey();
    }

    void Start()
    {


        PanelCineMachineDebug = this.gameObject.GetComponentInParent<PanelCineMachineDebug_Controller>();
    }

    void Awake()
    {
        SizeDeltaOriginal = this.GetComponent<RectTransform>().sizeDelta;
    }


    /// <summary>
    /// Can be called before Unity's own Awake/Start, so it runs them manually once to find the
    /// parent controller and record the original size.
    /// </summary>
    public void UpdateSize()
    {
        if (Inicializado==false)
        {
            Awake();
            Start();
            Inicializado = true;
        }

        float x = PanelCineMachineDebug.Ancho / PanelCineMachineDebug.CanvasPadre.GetComponent<RectTransform>().rect.width;
        // Both factors use the width ratio, so handles scale uniformly. At half the canvas width
        // the scale is 1; at full width the original size doubles.
        float y = PanelCineMachineDebug.Ancho / PanelCineMachineDebug.CanvasPadre.GetComponent<RectTransform>().rect.width;

        float xR = (x / 0.5f) * SizeDeltaOriginal.x;
        float yR = (y / 0.5f )* SizeDeltaOriginal.y;

        this.GetComponent<RectTransform>().sizeDelta = new Vector2(xR, yR);
    }   
}
