/*
 * Places the gizmo image on screen and relays its pointer events to GizmoRotacionController. Each
 * frame Update shifts the mouse position by the offset stored on pointer enter and passes the
 * result to UpdateTouch.
 */
using UnityEngine;

public class GizmoRotacionRenderTexureController : MonoBehaviour
{
    public TipoPosicionenPantalla TipoPosicionenPantalla;
    [HideInInspector]
    public GizmoRotacionController GizmoRotacion;
    public Vector3 OffsetTextura;
    public bool Over;
    public Vector3 InputMousePosition;

    private RectTransform RectTransform;
    private void Awake()
    {
        // Anchoring both corners at the parent's bottom-left makes anchoredPosition a pixel offset
        // from that corner, which the offset and Update rely on.
        RectTransform = GetComponent<RectTransform>();
        RectTransform.anchorMax = new Vector2(0, 0);
        RectTransform.anchorMin = new Vector2(0, 0);
    }

    public void OnPointerEnter()
    {
        // GetComponentInChildren also searches this object itself, so this normally reads the
        // panel's own anchored position.
        OffsetTextura = GetComponentInChildren<RectTransform>().anchoredPosition;
        Over = true;
        this.enabled = true;
        GizmoRotacion.OnPointerEnter();
    }

    public void OnPointerExit()
    {
        Over = false;
        GizmoRotacion.PointerExit();
    }

    public void OnPointerClick()
    {
        GizmoRotacion.PointerClick();
    }

    private void Update()
    {
        InputMousePosition = UnityEngine.Input.mousePosition;
        GizmoRotacion.UpdateTouch(InputMousePosition - OffsetTextura);
        // Top-left mode sets y to screen height minus panel height, for example 1080 - 200 = 880;
        // any other mode puts the panel on the bottom edge.
        if (TipoPosicionenPantalla == TipoPosicionenPantalla.Esquina_Superior_Izquierda) { RectTransform.anchoredPosition = new Vector2(RectTransform.anchoredPosition.x, Screen.height - RectTransform.rect.height); }
        else { RectTransform.anchoredPosition = new Vector2(RectTransform.anchoredPosition.x, 0); }
    }
}
