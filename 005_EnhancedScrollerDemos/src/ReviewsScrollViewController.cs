/*
 * Draws the review section of an asset: a summary with one animated bar per star level, and a
 * pooled, paged list of individual reviews. ReviewsScrollViewController receives the server XML,
 * passes the "Totales" node to PanelResumenController and the "Paginador" node to the scroll view,
 * then fills one pooled ItemReviewController per "review" node. Clicking a paginator page calls
 * back into MasInformacionAssetController, which fetches that page and returns here through
 * FromXML.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EstrellaBarraItemController : MonoBehaviour
{
    /// <summary>
    /// Full bar width, read from this object's own RectTransform in Awake; a bar with every vote
    /// fills this width.
    /// </summary>
    public float Lago;
    public Text EstrellaNumber;
    public Text NumeroVotaciones;
    public Image Barra;

    public LeanTweenType TweenTypeFaceExpresion = LeanTweenType.easeInElastic;
    public float TiempoEjecutandoExpresion = 0.5f;


    /// <summary>
    /// The bar width is this level's share of all votes times Lago. For example, 30 of 120 votes
    /// with Lago 200 gives 50. Non-zero widths are tweened up from 0, while zero votes set the
    /// width directly. The displayed star number is the index plus one.
    /// </summary>
    public void Init(int EstrellaNumber, int NumeroVotaciones, int VotacionesTotales)
    {
        this.EstrellaNumber.text = (EstrellaNumber + 1).ToString();
        this.NumeroVotaciones.text = NumeroVotaciones.ToString();
        float largo = ((float)NumeroVotaciones / (float)VotacionesTotales) * Lago;
        float LargoEstrellasFin = 0f;
        if (NumeroVotaciones != 0)
            LeanTween.value(gameObject, UpdateFaceExpresion, LargoEstrellasFin, largo, TiempoEjecutandoExpresion).setEase(TweenTypeFaceExpresion);
        else
            Barra.GetComponent<RectTransform>().sizeDelta = new Vector2(0, Barra.GetComponent<RectTransform>().sizeDelta.y);
    }

    void Awake()
    {
        Lago = GetComponent<RectTransform>().sizeDelta.x;
    }

    void UpdateFaceExpresion(float Largo)
    {
        Barra.GetComponent<RectTransform>().sizeDelta = new Vector2(Largo, Barra.GetComponent<RectTransform>().sizeDelta.y);
    }
}

public class ItemReviewController : MonoBehaviour
{
    public int PaisCode
    {
        get => _paiscode;
        set
        {
            _paiscode = value;
            Paiscode.text = _paiscode.ToString();
        }
    }

    public ValoracionController Valoracion;
    public Text Fecha;
    public Text Usuario;
    public Text TextoValoracion;
    public Text textoTitulovaloracion;
    public Text Paiscode;
    private int _paiscode;
}

public class PanelResumenController : MonoBehaviour
{
    public ValoracionController Valoracion;
    public Text PuntuacionTotal;
    public List<EstrellaBarraItemController> Estrellas = new List<EstrellaBarraItemController>();
    public int[] EstrellasVotos = new int[5];

    private void Awake()
    {
        if (Valoracion == null)
            Valoracion = GetComponentInChildren<ValoracionController>(true);
    }

    /// <summary>
    /// The e0 to e4 counts in the XML decide only whether the user's language has any votes. The
    /// bar counts, the total and the score come from Tile. Estrellas may hold at most five bars,
    /// because EstrellasVotos has five slots.
    /// </summary>
    internal void FromXML(string xml, ref TileAssetStore Tile)
    {
        PTW_XML XML = new PTW_XML(xml);
        int i = XML.ToINT16(XML.Nodo("e0"))
              + XML.ToINT16(XML.Nodo("e1"))
              + XML.ToINT16(XML.Nodo("e2"))
              + XML.ToINT16(XML.Nodo("e3"))
              + XML.ToINT16(XML.Nodo("e4"));
        Tile.VotacionesIdiomaUsuario = i != 0;
        EstrellasVotos[0] = Tile.Estrellas[0];
        EstrellasVotos[1] = Tile.Estrellas[1];
        EstrellasVotos[2] = Tile.Estrellas[2];
        EstrellasVotos[3] = Tile.Estrellas[3];
        EstrellasVotos[4] = Tile.Estrellas[4];
        int ValoracionesTotales = Tile.NumeroValoraciones;
        PuntuacionTotal.text = Tile.valoracion.ToString("0.00");
        for (int c = 0; c < Estrellas.Count; c++)
            Estrellas[c].Init(c, EstrellasVotos[c], ValoracionesTotales);
    }

    /// <summary>
    /// Unlike FromXML, this always loops over five bars, so Estrellas must contain at least five.
    /// </summary>
    public void FromTile(TileAssetStore tile)
    {
        if (Valoracion != null)
            Valoracion.PonerValoracion(tile.valoracion, tile.NumeroValoraciones, tile.Publicador);
        for (int c = 0; c < 5; c++)
        {
            EstrellasVotos[c] = tile.Estrellas[c];
            Estrellas[c].Init(c, EstrellasVotos[c], tile.NumeroValoraciones);
        }
        PuntuacionTotal.text = tile.valoracion.ToString("0.00");
    }

    /// <summary>
    /// Passing a total of 1 with 0 votes sets every bar straight to zero width.
    /// </summary>
    internal void Clear(bool ClearPuntuacionTotal)
    {
        if (ClearPuntuacionTotal)
            PuntuacionTotal.text = "0.0";
        for (int c = 0; c < Estrellas.Count; c++)
            Estrellas[c].Init(c, 0, 1);
    }
}

public class PanelScrollController : MonoBehaviour
{
}

public class ReviewsScrollViewController : MonoBehaviour
{
    public PanelResumenController PanelResumen;
    public ScrollViewSmoothWhelMousePTWController ScrollViewSmoothWhelMousePTWController;
    public List1_GameObjects_PollingPTW Reviews;
    public ItemReviewController ItemReview;
    public MasInformacionAssetController Padre;

    /// <summary>
    /// Builds the review pool from the ItemReview template under the template's own parent, and
    /// routes every paginator click to Padre's review fetch.
    /// </summary>
    void Awake()
    {
        Reviews = new List1_GameObjects_PollingPTW(ItemReview.gameObject, ItemReview.transform.parent);
        ScrollViewSmoothWhelMousePTWController.PaginadorClick_Event += PaginadorClick;
    }

    void PaginadorClick(PaginadorITEMPTW_Controller item)
    {
        Padre.RecuperarValoraciones_PaginadorClick();
    }

    private void Start()
    {
    }

    /// <summary>
    /// Releases the previous items first so that pooled objects are reused. The loop keeps taking
    /// the next "review" node until XML reports EOF. When the paginator counts from the end, each
    /// new item is moved to the top, which reverses the display order. The content size is
    /// recalculated last, so that it counts every item added.
    /// </summary>
    public void FromXML(string xml, ref TileAssetStore Tile)
    {
        Reviews.ReleaseObjects(true);
        PTW_XML XML = new PTW_XML(xml);
        PanelResumen.FromXML(XML.Nodo("Totales"), ref Tile);
        ScrollViewSmoothWhelMousePTWController.PaginadorFromXML(XML.Nodo("Paginador"));
        PTW_XML reviewXML = new PTW_XML(XML.Nodo("review"));
        while (!XML.EOF)
        {
            GameObject review = Reviews.DameObjetoLibre();
            ItemReviewController itemReview = review.GetComponent<ItemReviewController>();
            itemReview.Valoracion.PonerValoracion(reviewXML.Nodo("e").ToINT(), 1, "");
            itemReview.Fecha.text = reviewXML.Nodo("f");
            itemReview.Usuario.text = reviewXML.Nodo("n");
            itemReview.TextoValoracion.text = reviewXML.Nodo("t", "", "");
            itemReview.textoTitulovaloracion.text = reviewXML.Nodo("tl", "", "");
            itemReview.PaisCode = reviewXML.ToINT(reviewXML.Nodo("p"));


            if (ScrollViewSmoothWhelMousePTWController.Paginador.PaginadorDataPTW.DesdeElFinal)
                review.transform.SetAsFirstSibling();
            reviewXML = new PTW_XML(XML.Nodo("review"));
        }
        ScrollViewSmoothWhelMousePTWController.UpdateContentSize(true);
    }

    internal void Clear(bool ClearPuntuacionTotal)
    {
        PanelResumen.Clear(ClearPuntuacionTotal);
        Reviews.HideGameObjects();
        ScrollViewSmoothWhelMousePTWController.Paginador.Clear();
    }
}
