/*
 * Inspector panel for Bezier curves that mirrors the BezierEditor's state. While enabled, it
 * listens to the editor's selection, curve-start and draw events, stores the reported curve and
 * selected points, and calls ToForm to copy their values into the slider and toggles. ToData does
 * the reverse, writing the controls back to every selected point and the curve, then asking the
 * editor to refresh. Subscribing in OnEnable and unsubscribing in OnDisable keeps the handlers
 * from piling up across activations.
 */
using UIWidgets;
using System.Collections.Generic;
using UnityEngine;

public class PanelBezierController : MonoBehaviour
{
    public UnityEngine.UI.Text NumeroVertices;
    public BezierEditorPTW BezierEditor;
    public UnityEngine.UI.Slider Segmentpoints;
    public UnityEngine.UI.Toggle BezierVertex;
    public UnityEngine.UI.Toggle PlanoXY;
    public List<SplinePointPTWController> PuntosSeleccionados;
    public BezierCurveController Curva;
    public GameObject PanelVerticeSeleccionado;
    public GameObject PanelCurva;
    public bool CargandoFormulario;
    private void OnDisable()
    {
        BezierEditor.BeziersPointsSeleccionadoEvent -= BezierEditor_BeziersPointSeleccionadoEvent;
        BezierEditor.BeziersCurvaIniciadaEvent -= BezierEditor_BeziersCurvaIniciadaEvent;
        BezierEditor.BeziersDrawCurveEvent -= BezierEditor_BeziersDrawCurveEvent; ;
    }
    private void OnEnable()
    {
        BezierEditor.BeziersPointsSeleccionadoEvent += BezierEditor_BeziersPointSeleccionadoEvent;
        BezierEditor.BeziersCurvaIniciadaEvent += BezierEditor_BeziersCurvaIniciadaEvent;
        BezierEditor.BeziersDrawCurveEvent += BezierEditor_BeziersDrawCurveEvent;

    }

    private void BezierEditor_BeziersDrawCurveEvent(BezierCurveController Curva)
    {
        this.Curva = Curva;
        ToForm();
    }

    private void BezierEditor_BeziersCurvaIniciadaEvent(BezierCurveController Curva)
    {
        this.Curva = Curva;
        ToForm();
    }

    private void BezierEditor_BeziersPointSeleccionadoEvent(List<SplinePointPTWController> PuntosSeleccionados, BezierCurveController Curva)
    {
        this.PuntosSeleccionados = PuntosSeleccionados;
        this.Curva = Curva;
        ToForm();
    }

    /// <summary>
    /// The form shows the settings of the last selected point even when several are selected; with
    /// no selection, only the curve panel is shown.
    /// </summary>
    public void ToForm()
    {
        this.gameObject.SetActive(true);

        // While this is true, ToData ignores calls, so changing Segmentpoints.value or the toggles
        // here, which fires their change events in Unity UI, does not write back into the points.
        CargandoFormulario = true;
        if (PuntosSeleccionados != null && PuntosSeleccionados.Count > 0)
        {
            Segmentpoints.value = PuntosSeleccionados[PuntosSeleccionados.Count - 1].SEGMENT_COUNT;
            BezierVertex.isOn = PuntosSeleccionados[PuntosSeleccionados.Count - 1].TipoSplinePoint == TipoSplinePoint.Bezier;
            PanelVerticeSeleccionado.SetActive(true);

        }
        else
        {
            PanelVerticeSeleccionado.SetActive(false);
        }
        if (Curva)
        {
            PlanoXY.isOn = (Curva.PlanoXY);
        }
        CargandoFormulario = false;
        PanelCurva.SetActive(true);

    }
    /// <summary>
    /// Applies the current segment count and point type to all selected points, not just the one
    /// the form was loaded from; the slider value is cast to int, so 7.9 gives 7.
    /// </summary>
    public void ToData()
    {
        if (!CargandoFormulario)
        {

            int i = 0, count = PuntosSeleccionados.Count;
            while (i < count)
            {
                PuntosSeleccionados[i].SEGMENT_COUNT = (int)Segmentpoints.value;
                PuntosSeleccionados[i].TipoSplinePoint = BezierVertex.isOn ? TipoSplinePoint.Bezier : TipoSplinePoint.Recto;
                i++;
            }

            // Runs after the point loop, and BezierEditor.Refresh comes last so the editor redraws
            // with both changes applied.
            Curva.PlanoXY = (PlanoXY.isOn);
            BezierEditor.Refresh();

        }
    }
    /// <summary>
    /// Removes the selected points from the stored curve, then refreshes the editor.
    /// </summary>
    public void Delete_Click()
    {
        Curva.RemovePuntos(PuntosSeleccionados);


        BezierEditor.Refresh();
    }
    public void Hide()
    {
        this.gameObject.SetActive(false);

    }
    public void Show()
    {
        this.gameObject.SetActive(true);

    }
}
