using UnityEngine;
using TMPro;

/// <summary>
/// Sizes and labels a 3D marker attached to a spline point. Its scale grows with camera distance, a
/// click is passed to the owning point, and Setvalue shows a segment length or hides the marker.
/// </summary>
public class BezierCotaController : MonoBehaviour
{
    public TextMeshPro value;

    public float InitSize = .5f;
    public float multiplicador = .05f;
    public SplinePointPTWController Padre;
    public float multiplicadorDistanciaCamara;
    public void Init(SplinePointPTWController Padre)
    {
     this.Padre = Padre;
    }
    private void OnMouseUpAsButton()
    {
        if (Padre != null)
        {
            Padre.Cota_Click();
        }

    }

    public void UpdateSize(Transform Camera)
    {
        UpdateSize(Camera,
           Padre.Valor);
        ShowLabel();
    }
    public void HideLabel()
    {
        value.gameObject.SetActive(false);
    }
    public void ShowLabel()
    {
        value.gameObject.SetActive(true);
    }
    public void UpdateSize(Transform Camera, float PadreValor)
    {
        Transform Padre = gameObject.transform.parent;
        // While detached, localScale acts as world scale. SetParent keeps the world transform by
        // default, so the size survives reattaching.
        gameObject.transform.SetParent(null);
        var distTOCam = Vector3.Distance(transform.position, Camera.position);
        // Distances under 1 count as 1, so the marker stops shrinking close to the camera.
        distTOCam = distTOCam < 1 ? 1 * multiplicadorDistanciaCamara : distTOCam * multiplicadorDistanciaCamara;

        // Only InitSize*PadreValor*multiplicador is a product. With a camera multiplier of 0.1 at
        // distance 20 and Valor 4, the scale is 2 + 0.5*4*0.05 = 2.1.
        float ScaleValue = distTOCam + InitSize * PadreValor * multiplicador;

        gameObject.transform.localScale = new Vector3(ScaleValue, ScaleValue, ScaleValue);
        gameObject.transform.SetParent(Padre);

    }

    internal void Hide()
    {
        gameObject.SetActive(false);
    }
    internal void Show()
    {
        gameObject.SetActive(true);
    }
    public void Setvalue(float totalLength)
    {
        // Hidden for a zero length, or when no point follows this one in the curve.
        if (totalLength == 0 || Padre.index + 1 >= Padre.Curva.Puntos.Count)
        {
            this.Hide();

        }
        else
        {
            value.text = totalLength.ToString("0.00");
            this.Show();
            
        }
    }

   
}
