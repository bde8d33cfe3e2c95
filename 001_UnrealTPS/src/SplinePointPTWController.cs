/*
 * Controls one point of a Bezier curve: a main point with two handles (PuntoC1, PuntoC2), a pool
 * of pixel markers placed by AddPixel, and a dimension value read from and written to the owning
 * BezierCurveController. The curve assigns itself through AddPixel and then drives the point's
 * index, value and drawing. Clicks on the point or its pixels call back into the curve to insert
 * points or open the dimension. UpdateValor moves one end of the segment until its length matches
 * a requested value, and ToXML and FromXML save and restore the point's geometry and settings.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SplinePointPTWController : MonoBehaviour
{
    public Color ColorNormal = Color.white;
    public Color ColorSobre = Color.red;
    public BezierCotaController CotaController;
    /// <summary>
    /// Cached position in the curve, recomputed through Curva.DameIndexPoint on first use or after
    /// SetDirtyIndex; a -1 result is looked up again on the next read.
    /// </summary>
    public int index
    {
        get {
            if (_index == -1 || DirtyIndex)
            {
                _index = Curva.DameIndexPoint(this);
                DirtyIndex = false;
            }
            return _index;
        }
    }
    bool DirtyIndex = true;
    int _index = -1;
    public Vector3 direccion
    {
        // Returns the world position of the first handle and also stores it in _direccion.
        get {
            _direccion = PuntoC1.transform.position;
            return _direccion;
        }
    }
    public Vector3 _direccion;
    public Transform Punto;
    public Transform PuntoC1;
    public Transform PuntoC2;

    //PIXELES
    public List<PixelController> PixelesController = new List<PixelController>();
    public List1_GameObjects_PollingPTW Pixeles;
    public PixelController PixelItem;
    Image Image;
    public MeshRenderer MeshRenderer;
    public BoxCollider BoxCollider;

    LineRenderer LineRendererP1;
    BezierEditorPTW _PadreBezierEditor;
    [HideInInspector]
    public BezierCurveController Curva;
    internal void Cota_Click()
    {
        Curva.Cota_Click(this);
    }
    public BezierEditorPTW PadreBezierEditor {
        get {
            return _PadreBezierEditor;
        }set {
            _PadreBezierEditor = value;
            CotaController.Init(this);
        }
    }
    private bool Mirror = true;
    BezierPointDrag BezierPointDrag;
    [SerializeField]
    int _SEGMENT_COUNT;
    public int SEGMENT_COUNT
    {
        get
        {
            return (_SEGMENT_COUNT);
        }
        set
        {
            _SEGMENT_COUNT = value;
        }
    }
    public bool AutoSegmentCount
    {
        get {
            return (_SEGMENT_COUNT==0);
        }
    }
    public void SetDirtyIndex()
    {
            DirtyIndex = true;
    }

    public void ConvertirEnPointDrag( PixelController pixelController)
    {
        Curva.InsertPunto(PadreBezierEditor,this, pixelController.position);
    }

    public float DistanciaSegmento()
    {
        // Returns -1 when the point has no index, otherwise the value of
        // Curva.DistanciaRectaSegmento for that index.
        var index = this.index;
        if (index != -1)
        {
           return Curva.DistanciaRectaSegmento(index);
        }
        return -1;
    }

    public Vector2 UV = new Vector2(0.5f, 1f);


    /// <summary>
    /// Actualizar posición
    /// </summary>
    /// <param name="nuevovalor"></param>
    /// <returns></returns>
    internal bool UpdateValor(float nuevovalor1, int IteraconesMaximas)
    {
        // Moves one end of this point's segment step by step until its length equals nuevovalor1,
        // for at most IteraconesMaximas steps. It returns true and writes that end through
        // Curva.SetCotaPosition only when the search stops within the limit.
        int Index = index;

#region BisPosiciones
        Vector3 posCota_plus,posCota;
        // With SentidoNormal the end at Index+1 moves and the one at Index stays fixed; when
        // reversed, the roles swap.
        if (SentidoNormal)
        {
             posCota_plus = Curva.DamePosicionCota(Index);
             posCota = Curva.DamePosicionCota(Index+1);
        }
        else
        {
             posCota = Curva.DamePosicionCota(Index);
             posCota_plus = Curva.DamePosicionCota(Index + 1);
        }
#endregion
        Vector3 direccion = Vector3.zero;


   
        
        var ValorDeUnPaso= nuevovalor1;
        var distanciaMenos1Punto=Valor;
        var multiplicador = 1;
        // A target shorter than the current Valor flips the step sign; for example going from
        // Valor 5 to 3 gives multiplicador -1.
        if (distanciaMenos1Punto > ValorDeUnPaso)
        {
            multiplicador = -1;
        }

        Vector3 A = posCota;

        direccion=Vector3Extensions.Direccion(posCota_plus, A);
        Vector3DD posReal = new Vector3DD(Vector3.zero);
        // The starting step is tiny, 5e-7 times direccion, until the first error check resizes it.
        Vector3DD posIterar = new Vector3DD(direccion * 0.0000005f * multiplicador);
        var DistanciaActualCota =Valor;
        int Iterarconflag = 0;
        bool isFinal = false;
        Vector3DD posCotaPosInit = new Vector3DD ( posCota);
        
        Vector3DD ColocoB = new Vector3DD(posCota_plus);
        bool primeravezacercandonosaValor = false;
        double distanciaActual=0;
        while (!isFinal)
        {
            //Reiniciamos el Punto Y lo alejamos
            posCotaPosInit -= posIterar;
            // The error is the absolute gap between the current length and the target, measured in
            // double precision.
            distanciaActual = System.Math.Abs(Vector3DD.Distance(posCotaPosInit,ColocoB) - nuevovalor1);
            
                // Far from the target the step is rebuilt each iteration from direccion and 1% of
                // the error; an error of 10 gives a factor of 0.1. An infinite step falls back to
                // the previous one.
                if (distanciaActual > 0.2f)
            {
                posIterar = new Vector3DD(direccion, (distanciaActual * 0.01) * multiplicador);
                if (posIterar.isInfinity())
                {
                    posIterar = posReal;
                }
            }
            else if(primeravezacercandonosaValor==false)
            {
                posIterar = new Vector3DD(direccion * 0.0000001f * multiplicador);
                if (posIterar.isInfinity())
                {
                    posIterar = posReal;
                }
                primeravezacercandonosaValor = true;
            }
            // Stops when the error is below 0.00001 or once the counter passes IteraconesMaximas.
            if (distanciaActual< 0.00001f|| Iterarconflag> IteraconesMaximas)
            {
                isFinal = true;
            }
            Iterarconflag++;
            posReal =posIterar;
        }

        // Reaching the limit leaves the curve untouched and returns false; otherwise the moved end
        // is written back at the index chosen above.
        if (Iterarconflag <= IteraconesMaximas)
        {
            if (SentidoNormal)
            {
                Curva.SetCotaPosition(Index+1, posCotaPosInit.Vector3);
            }
            else
            {
                Curva.SetCotaPosition(Index, posCotaPosInit.Vector3);
            }
            return true;
        }
        return false;
    }

    public void Awake()
    {
        // Creates the pixel pool from the PixelItem template and makes this point the Padre of its
        // own BezierPointDrag and of both handles', so a drag on any of them resolves to this
        // point.
        Image = GetComponentInChildren<Image>(true);
        Pixeles = new List1_GameObjects_PollingPTW(PixelItem.gameObject, PixelItem.transform.parent);
        LineRendererP1 = Punto.GetComponent<LineRenderer>();

        GetComponent<BezierPointDrag>().Padre = this;
        PuntoC1.GetComponent<BezierPointDrag>().Padre = this;
        PuntoC2.GetComponent<BezierPointDrag>().Padre = this;
        MeshRenderer = GetComponent<MeshRenderer>();
        BezierPointDrag= GetComponent<BezierPointDrag>();
        BoxCollider = GetComponent<BoxCollider>();
    }

    public void Arrastrando()
    {

    }

    public TipoSplinePoint TipoSplinePoint = TipoSplinePoint.Recto;

    public void EnableManejadores(bool P1,bool P2 = true)
    {
        // The handles follow P1 and P2 only when there is no curve yet or the curve has
        // DibujarManejadores set; otherwise all of them are hidden. The first handle's line is
        // toggled with that handle.
        if (Curva == null || Curva.DibujarManejadores == true)
        {
            PuntoC1.gameObject.SetActive(P1);
            LineRendererP1.enabled = P1;
            PuntoC2.gameObject.SetActive(P2);
        }
        else
        {
            PuntoC1.gameObject.SetActive(false);
            LineRendererP1.enabled = false;
            PuntoC2.gameObject.SetActive(false);
        }
    }

    public bool SentidoNormal=true;
    /// <summary>
    /// Handle local positions from the previous Update, used to detect which handle moved.
    /// </summary>
    Vector3 p1_0 = Vector3.zero;
    Vector3 p2_0 = Vector3.zero;
    public Vector2 Normal;
    public float Camber = 0;
    public float Thickness = 20.0f;
    public void Update()
    {   
        // For Ejerotacion points with Mirror on, the handle that moved since the last frame sets
        // the other to its negated local position. For example, C2 moved to (1,2,0) sets C1 to
        // (-1,-2,0). If both moved, neither is changed.
        if (TipoSplinePoint == TipoSplinePoint.Ejerotacion)
        {
            if (Mirror)
            {
                if (p2_0 != PuntoC2.localPosition && p1_0 == PuntoC1.localPosition)
                {
                    PuntoC1.localPosition = -PuntoC2.localPosition;
                }
                else if (p2_0 == PuntoC2.localPosition && p1_0 != PuntoC1.localPosition)
                {
                    PuntoC2.localPosition = -PuntoC1.localPosition;
                }
            }
            p2_0 = PuntoC2.localPosition;
            p1_0 = PuntoC1.localPosition;
        }
        else
        {
            // Other types zero the snapshot, so after switching to Ejerotacion the first frame
            // compares against the origin.
            p2_0 = Vector3.zero;
            p1_0 = Vector3.zero;
        }
        
    }

    public void UpdateSize (Camera Camara , out float DistanciaCamara)
    {
        // Keeps the pixels at a steady on-screen size: each pixel scales to 0.05 times its own
        // camera distance (or the orthographic size), and the parent to 0.1 times the last
        // distance computed. That last value is also what DistanciaCamara returns.
        int ContadorNumero=PixelesController.Count;
        
        DistanciaCamara = 0;
        if (ContadorNumero != 0)
        {
            Transform PuntosPadre = PixelesController[0].transform.parent;

            DistanciaCamara = (Camara.orthographic == true) ? Camara.orthographicSize : Vector3.Distance(PuntosPadre.transform.position, Camara.transform.position);
            for (int i = 0; i < ContadorNumero; i++)
            {
                DistanciaCamara = (Camara.orthographic == true) ? Camara.orthographicSize : Vector3.Distance(PixelesController[i].transform.position, Camara.transform.position);
                // Pixels are detached while the parent is rescaled and re-attached with their
                // world scale kept, so the parent's new scale does not change theirs.
                PixelesController[i].transform.SetParent(null);
                PixelesController[i].transform.localScale = PixelItem.transform.localScale * (DistanciaCamara * 0.05f);
            }
            for (int i = 0; i < ContadorNumero; i++)
            {
            PuntosPadre.transform.localScale = PixelItem.transform.localScale * (DistanciaCamara * 0.1f);
            PixelesController[i].transform.SetParent(PuntosPadre);
            }
        }
        else
        {
            // Without pixels the point itself is scaled; for example orthographic size 4 gives a
            // uniform scale of 0.2.
            DistanciaCamara = (Camara.orthographic == true)? Camara.orthographicSize : Vector3.Distance(transform.position, Camara.transform.position);
            transform.localScale = Vector3.one * (DistanciaCamara * 0.05f);
        }
    }
    public void AddPixel(Vertex Posicion,BezierCurveController Curva)
    {
        // No marker is made for a vertex at the point's own position or when the curve has
        // DibujarPixeles off, but Curva is assigned either way.
        if (Posicion.point != Punto.position&& Curva.DibujarPixeles)
        {   
            PixelController PX = Pixeles.DameObjetoLibre().GetComponent<PixelController>();
            PX.transform.localScale = PixelItem.transform.localScale;
            PX.transform.position = Posicion.point;
            PX.Padre = this;
            PX.Curva = Curva;
            PixelesController.Add(PX);
        }
        this.Curva = Curva;
      
    }
    public void RemoveAllPixels()
    {
        // Returns the markers to the pool and forgets them, so UpdateSize falls back to scaling
        // the point itself.
        Pixeles.ReleaseObjects();
        PixelesController.Clear();
    }
    private void OnMouseDown()
    {
        // Left Alt plus a click inserts a new point at this point's position; a plain click opens
        // its dimension through the curve.
        if (Input.GetKey(KeyCode.LeftAlt))
        {
            Curva.InsertPunto(PadreBezierEditor, this, transform.position);
        }
        else
        {
            Cota_Click();  
        }

    }
   
    public void Delete()
    {
            Curva.RemovePunto(this);
    }


    public void SetColor(Color Color)
    {
        MeshRenderer.material.color = Color;
        // Also updates the drag component's normal colour, so leaving the point restores this
        // colour instead of the old one.
        BezierPointDrag.SetColor(Color);
    }

    public float Valor
    {
        get
        {
            return Curva.DameValor(index);
        }
    }



    public System.Text.StringBuilder ToXML(bool local = true)
    {
        PTW_XML m_xml = new PTW_XML();

        // Local mode writes handle positions relative to their parents, otherwise world positions;
        // FromXML must be called with the same flag to restore them correctly.
        if (local)
        {
            m_xml.CrearNodo("p",Punto.localPosition);
            m_xml.CrearNodo("pc1", PuntoC1.localPosition);
            m_xml.CrearNodo("pc2",  PuntoC2.localPosition);

            
        }
        else
        {
            m_xml.CrearNodo("p", Punto.position);
            m_xml.CrearNodo("pc1", PuntoC1.position);
            m_xml.CrearNodo("pc2", PuntoC2.position);

        }
        m_xml.CrearNodo("SC",SEGMENT_COUNT);
        m_xml.CrearNodo("TSP",(int)TipoSplinePoint);
        m_xml.CrearNodo("C", Camber);
        m_xml.CrearNodo("T", Thickness);

        return m_xml.CrearNodoFinal("point",m_xml.XML);
    }

    public void FromXML(System.Text.StringBuilder xml, bool local = true)
    {
        
        PTW_XML m_xml = new PTW_XML(xml);

        if (local)
        {
            Punto.localPosition = m_xml.XMLtoVector(m_xml.Nodo("p"));
            PuntoC1.localPosition = m_xml.XMLtoVector(m_xml.Nodo("pc1"));
            PuntoC2.localPosition = m_xml.XMLtoVector(m_xml.Nodo("pc2"));
        }
        else
        {
            Punto.position = m_xml.XMLtoVector(m_xml.Nodo("p"));
            PuntoC1.position = m_xml.XMLtoVector(m_xml.Nodo("pc1"));
            PuntoC2.position = m_xml.XMLtoVector(m_xml.Nodo("pc2"));
        }

        // Writes the backing field directly; an SC of 0 makes AutoSegmentCount true.
        _SEGMENT_COUNT = m_xml.ToINT(m_xml.Nodo("SC"));
        TipoSplinePoint = (TipoSplinePoint)(m_xml.ToINT(m_xml.Nodo("TSP")));
        Camber =m_xml.Nodo("C").ToFloat();
        Thickness =m_xml.Nodo("T").ToFloat();

    }

    public void SetPosition(Vector3 Posicion)
    {
        transform.position = Posicion;
    }
    public Vector3 Position
    {
        get {
            return (transform.position);
        }
    }


    /// <summary>
    /// SetPosition_X, _Y and _Z each copy one world axis from the argument and keep the other two.
    /// </summary>
    public void SetPosition_X(Vector3 Posicion)
    {
        transform.position = new Vector3(Posicion.x, transform.position.y, transform.position.z);
    }
    
    public void SetPosition_Z(Vector3 Posicion)
    {
        transform.position = new Vector3(transform.position.x, transform.position.y, Posicion.z);
    }

    public void SetPosition_Y(Vector3 Posicion)
    {
        transform.position = new Vector3(transform.position.x, Posicion.y, transform.position.z);
    }

    public SplinePointPTWController PuntoSiguiente
    {
        get {
            // The last point wraps to the first only when the curve is Closed and CanClosed;
            // otherwise it returns itself, giving a zero-length segment.
            if (Curva.Puntos.IndexOf(this) == Curva.Puntos.Count - 1)
            {
                if (Curva.Closed && Curva.CanClosed)
                {
                    return (Curva.Puntos[0]);
                }
                else
                {
                    return (this);
                }

            }
            return (Curva.Puntos[Curva.Puntos.IndexOf(this) + 1]);
        }
    }

    public void CanTouch(bool can)
    {
        // Collider and renderer are switched together, so a hidden point also stops receiving
        // clicks.
        BoxCollider.enabled = can;
        MeshRenderer.enabled = can;
       
    }

    internal void Visible(bool p)
    {
        gameObject.SetActive(p);
    }
}
