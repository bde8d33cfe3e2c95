/*
 * Shows a numeric badge and moves it up and down. Init writes the count, then shows the badge when
 * the count is positive and hides it otherwise. Show starts a PTWZoomSync whose value callback
 * offsets the y of the position captured in Awake, and Hide stops the animation and puts the badge
 * back.
 */
using PorralCore;
using TMPro;
using UnityEngine;

public class BolaAvisosController : MonoBehaviour
{

    public TextMeshProUGUI Avisos;
    public PTWZoomConfigData ZoomData;
    public PTWZoomSync Zoom;
    public Vector2 AnchoredPositionInicial;

    private RectTransform MyRect;

    private bool inicializado;


    private void Awake()
    {
        // The guard lets Init call Awake directly, so the rect and the starting position are
        // captured once, even before Unity has run Awake on this object.
        if (!this.inicializado)
        {
            this.MyRect = gameObject.GetComponent<RectTransform>();
            this.AnchoredPositionInicial = MyRect.anchoredPosition;
            this.inicializado = true;
        }
    }

    public void Init(int numeroAvisos)
    {
        Awake();
        Avisos.text = numeroAvisos.ToString();
        if (numeroAvisos > 0)
        {
            Show();
        }
        else
        {
            Hide();
        }
    }

    public void Show()
    {
        if (this.Zoom != null)
        {
            this.Zoom.Dispose();
        }

        this.Zoom = new PTWZoomSync(this.ZoomData, this.ZoomValorCambiado, this.ZoomFin, null);
        gameObject.SetActive(true);

    }

    void ZoomFin(PTWZoomSync MIMENIXZoom)
    {
    }

    void ZoomValorCambiado(float valor, PTWZoomSync MIMENIXZoom)
    {
        // For example, a start of (10, 50) with valor 5 places the badge at (10, 55).
        this.MyRect.anchoredPosition = new Vector2(this.AnchoredPositionInicial.x, this.AnchoredPositionInicial.y + valor);
    }

    public void Hide()
    {
        // The rect is fetched again here, so Hide works even when Awake has not run yet.
        this.MyRect = gameObject.GetComponent<RectTransform>();
        if (this.Zoom != null)
        {
            this.Zoom.Dispose();
        }
        gameObject.SetActive(false);
        this.MyRect.anchoredPosition = this.AnchoredPositionInicial;
    }



}
