/*
 * Marks the selected segment of a curve with two endpoint markers. Init binds a spline point,
 * places PuntoA and PuntoB at that point and at its following point, and shows the object.
 * UpdateSize keeps both markers at a steady on-screen size.
 */
using UnityEngine;

public class SegmentoSeleccionadoController : MonoBehaviour
{
    public Vector3 PuntoScalaInicial = new Vector3(0.05f,0.05f,0.05f);
    public SplinePointPTWController Point;
    public Transform PuntoA;
    public Transform PuntoB;
    public void Init(SplinePointPTWController Point)
    {
        this.Point = Point;
       
        ColocarPuntos();

        Show();
    }

    public void UpdateSize(Camera Camara)
    {
        // Each marker scales by a tenth of the zoom; for example orthographic size 4 with the
        // default 0.05 gives 0.02.
        float DistanciaCamara = (Camara.orthographic == true) ? Camara.orthographicSize : Vector3.Distance(PuntoA.transform.position, Camara.transform.position);
        PuntoA.transform.localScale = PuntoScalaInicial * (DistanciaCamara * 0.1f);
        DistanciaCamara = (Camara.orthographic == true) ? Camara.orthographicSize : Vector3.Distance(PuntoB.transform.position, Camara.transform.position); ;
        PuntoB.transform.localScale = PuntoScalaInicial * (DistanciaCamara * 0.1f);
    }

    public void ColocarPuntos()
    {
        // Reversing SentidoNormal swaps which end of the segment each marker sits on.
        if (Point.SentidoNormal)
        {
            PuntoA.transform.position= Point.Position;
            PuntoB.transform.position = Point.PuntoSiguiente.Position;
        }
        else
        {
            PuntoA.transform.position = Point.PuntoSiguiente.Position;
            PuntoB.transform.position = Point.Position;
        }
    }

    internal void Hide()
    {
        gameObject.SetActive(false);
    }

    internal void Show()
    {
        gameObject.SetActive(true);
    }


}
