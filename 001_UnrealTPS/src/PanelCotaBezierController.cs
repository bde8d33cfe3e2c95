/*
 * Form panel for editing a spline point's dimension value. Init binds the point, shows the panel
 * and fills Valor from it. ActualizarValor_click applies a typed value through UpdateValor with an
 * undo step, and CambiarSentido_Click flips which end of the segment is measured and redraws the
 * curve.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelCotaBezierController : MonoBehaviour {

    public InputField Valor;
    public InputField Decimales;
    public InputField Multiplicador;
    public InputField Sufijo;

    public SplinePointPTWController SplinePoint;
    public BezierEditorPTW BezierEditor;

    float ValorCota0;

    public void Show()
    {
        gameObject.SetActive(true);
    }
    public void Hide()
    {
        gameObject.SetActive(false);
    }
    public int IteracionesMaximas = 500000;
    internal void Init(SplinePointPTWController SplinePoint)
    {
        this.SplinePoint = SplinePoint;
        gameObject.SetActive(true);
        ToForm();
        // Resetting to float.MaxValue makes the next ActualizarValor_click treat any typed value
        // as new.
        ValorCota0 = float.MaxValue;
        Valor.Select();
    }

    public void ActualizarValor_click()
    {
        float NuevoValor = Valor.text.ToFloat();
        if (ValorCota0 != NuevoValor)
        {
            

            // Undo is recorded before the change, and a value within 0.00001 of the current one
            // skips both the undo and the update.
            if (Mathf.Abs(NuevoValor - SplinePoint.Valor) > 0.00001f)
            {
                BezierEditor.AddUndo(SplinePoint.Curva);
                SplinePoint.UpdateValor(NuevoValor, IteracionesMaximas);
            }
            ValorCota0 = NuevoValor;
        }
    }

    internal void ToForm()
    {

        if (SplinePoint != null)
        {
            Valor.text = SplinePoint.Valor.ToString("0.0000");
        }
    }

    public void CambiarSentido_Click()
    {
        if (SplinePoint != null)
        {
            SplinePoint.SentidoNormal = !SplinePoint.SentidoNormal;
            SplinePoint.Curva.DrawCurve(true);
        }
    }
}
