/*
 * Shows or hides the editor's main panels, picked by a TipoVentana value, and shrinks the listed
 * CanvasScalers when the screen is narrower than a 1920×1080 reference. It runs in edit mode as
 * well, and needs a CanvasScaler on the same object. The scale factor is the screen width divided
 * by the reference width and is never more than 1. It is applied whenever this RectTransform's
 * size changes.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode, RequireComponent(typeof(CanvasScaler))]
public class CanvasResicePTW : MonoBehaviour
{
    /// <summary>
    /// Static, so it is shared by every instance and used by the static ScaleFactor.
    /// </summary>
    public static Vector2 ResulucionOriginal = new Vector2(1920, 1080);
    /// <summary>
    /// Canvas que merece la pena reescalar
    /// </summary>
    public CanvasScaler[] CanvasScales;

    public GameObject PanelPrimitivas;
    public GameObject PanelTipoSelectoryCuotas;
    public GameObject PanelPlay;
    public GameObject PanelPropiedadesObjeto;
    public GameObject PanelOpcionesVerticalLayout;
    public GameObject LayerAssetMeshNew;
    public GameObject CanvasGizmoRotacionCamara;
    public GameObject PanelMonitorFPS;
    public GameObject FormulariosPropiedades;
    /// <summary>
    /// All switches every panel and this object itself. FormularioPropiedadesObjeto switches only
    /// FormulariosPropiedades. Values without a case change nothing.
    /// </summary>
    public void Visible(TipoVentana Ventana, bool visible)
    {
        switch (Ventana)
        {
            default:
                break;
            case TipoVentana.All:
                PanelPrimitivas.SetActive(visible);
                PanelTipoSelectoryCuotas.SetActive(visible);
                PanelPlay.SetActive(visible);
                PanelPropiedadesObjeto.SetActive(visible);
                PanelOpcionesVerticalLayout.SetActive(visible);
                LayerAssetMeshNew.SetActive(visible);
                CanvasGizmoRotacionCamara.SetActive(visible);
                PanelMonitorFPS.SetActive(visible);
                FormulariosPropiedades.SetActive(visible);
                gameObject.SetActive(visible);
                break;
            case TipoVentana.FormularioPropiedadesObjeto:
                FormulariosPropiedades.SetActive(visible);
                break;
            case TipoVentana.PanelPrimitivas:
                PanelPrimitivas.SetActive(visible);
                break;
            case TipoVentana.PanelTipoSelectoryCuotas:
                PanelTipoSelectoryCuotas.SetActive(visible);
                break;
            case TipoVentana.PanelPlay:
                PanelPlay.SetActive(visible);
                break;
            case TipoVentana.PanelPropiedadesObjeto:
                PanelPropiedadesObjeto.SetActive(visible);
                break;
            case TipoVentana.PanelOpcionesVerticalLayout:
                PanelOpcionesVerticalLayout.SetActive(visible);
                break;
            case TipoVentana.LayerAssetMeshNew:
                LayerAssetMeshNew.SetActive(visible);
                break;
            case TipoVentana.CanvasGizmoRotacionCamara:
                CanvasGizmoRotacionCamara.SetActive(visible);
                break;
            case TipoVentana.PanelMonitorFPS:
                PanelMonitorFPS.SetActive(visible);
                break;
        }
    }

    /// <summary>
    /// Scales by width only: a 1280-wide screen gives 1280 / 1920 ≈ 0.667, and 1920 or wider gives
    /// 1, so canvases are never enlarged.
    /// </summary>
    public static float ScaleFactor()
    {
        if (Screen.currentResolution.width < ResulucionOriginal.x)
        {
            return Screen.currentResolution.width / ResulucionOriginal.x;
        }
        else
        {
            return 1;
        }

    }

    /// <summary>
    /// Unity calls this when the RectTransform's size changes. Scale factors are only written while
    /// the screen is narrower than the reference; at 1920 or more they keep their current values.
    /// </summary>
    private void OnRectTransformDimensionsChange()
    {
        int c = CanvasScales.Length;
        if (Screen.currentResolution.width < ResulucionOriginal.x)
        {
            for (int i = 0; i < c; i++)
            {
                CanvasScales[i].scaleFactor = ScaleFactor();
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
