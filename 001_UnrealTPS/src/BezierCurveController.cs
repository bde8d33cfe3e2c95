/*
 * Keeps an ordered list of spline points and rebuilds from them the sampled vertex lists, the main
 * line renderer and a highlight line for the selected segment. Add, insert, remove, move and close
 * operations change the list and then call DrawCurve, which is the step where all derived data is
 * rebuilt. The editor object passed to Init is notified before changes and after each draw. It is
 * also read every frame by UpdateSize, so Init must run before Update, DrawCurve or any edit.
 * ToXML and FromXML save and restore the points and settings under short node names.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using System;
using System.Text;
using System.Xml.Schema;

public class BezierCurveController : MonoBehaviour
{
    public int NumeroVertices;
    /// <summary>
    /// Every sample DrawCurve computes along the curve, in the same order as the main line
    /// renderer's positions; cleared and refilled on every draw.
    /// </summary>
    public List<Vertex> Vertices = new List<Vertex>();
    /// <summary>
    /// Same samples as Vertices, except that a Recto point adds only the first sample of its
    /// segment; toVector reads this list.
    /// </summary>
    public List<Vertex> VerticesObjeto = new List<Vertex>();
    /// <summary>
    /// For Carril splines this holds the interior Bezier samples, relative to the object position;
    /// for other types it holds one vertex per control point. Distancia indexes into this list.
    /// </summary>
    public List<Vertex> VerticesPath = new List<Vertex>();
    public int SEGMENT_COUNT = 1;

    public Color ColorPuntoInicial = Color.green;
    public Color ColorPuntoFinal = Color.red;
    public Color ColorPuntoIntermedio = new Color(1.0f, 1.0f, 0.25f, 1f);
    public List<SplinePointPTWController> Puntos = new List<SplinePointPTWController>();
    public bool DrawPrimerPunto = true;
    public bool DrawCenter = true;
    private bool _PlanoXY = true;
    /// <summary>
    /// Set to 2 when PlanoXY is true and to 1 when it is false.
    /// </summary>
    public int EjeDesaparecido = 2;
    public LineRenderer lineRenderer;
    public LineRenderer lineRendererSegmentoSeleccionado;
    public int layerOrder;
    /// <summary>
    /// Written to and read from the "Ancho" node; not used elsewhere in this class.
    /// </summary>
    public float Ancho = 15;
    public bool DibujarCarretera=true;
    /// <summary>
    /// Read back as 0.5 when the "WS" node is missing.
    /// </summary>
    public float WordlSteps = 0.5f;
    /// <summary>
    /// Counts points, not segments: a curve of n points has n - 1 segments, which is why the
    /// drawing loops stop at curveCount - 1.
    /// </summary>
    public int curveCount { 
        get { 
            return Puntos.Count; 
        }
    }
    /// <summary>
    /// Indices refer to VerticesPath, so what they mean depends on TipoSpline (samples for Carril,
    /// control points otherwise).
    /// </summary>
    internal float Distancia(int from, int to)
    {
        return Vector3.Distance(VerticesPath[from].point, VerticesPath[to].point);
    }
    /// <summary>
    /// Assigning this field directly skips the undo notification, touch lock, gizmo update and
    /// redraw that the Closed setter performs.
    /// </summary>
    public bool _Closed=false;

    /// <summary>
    /// The setter needs at least one point, because it reads the last point, which becomes
    /// untouchable while closed. It runs Before_CurvarModificada before the value changes and
    /// redraws afterwards.
    /// </summary>
    public bool Closed
    {
        get
        {
            return _Closed;
        }
        set
        {
            BezierEditorMIMENIX.Before_CurvarModificada(this);
            _Closed = value;
            Puntos[Puntos.Count - 1].CanTouch(!_Closed);
            BezierEditorMIMENIX.UpdatePositionRuntimeGizmos();
            DrawCurve(true);
        }
    }
    BezierCurveController _CurvaPadre = null;

    private BezierEditorPTW BezierEditorMIMENIX;
    public TipoSpline TipoSpline = TipoSpline.Spline;
    public TipoEdicionSpline TipoEdicionSpline = TipoEdicionSpline.EdicionNormal;
    public string NombreSpline;
    public CurvaDragController DragCurve;
    public SplinePointPTWController PuntoSeleccionado= null;
    public int PuntosSeleccionadoIndex;

    /// <summary>
    /// Setting a parent also clears DrawPrimerPunto and DrawCenter; assigning null does not restore
    /// them.
    /// </summary>
    public BezierCurveController CurvaPadre
    {
        get
        {
            return _CurvaPadre;
        }
        set
        {
            _CurvaPadre = value;
            DrawPrimerPunto = false;
            DrawCenter = false;
        }

    }


    /// <summary>
    /// Raised by SetPuntoSeleccionado after the curve has been redrawn with the new selection.
    /// </summary>
    public delegate void SplinePointSeleccionado(BezierCurveController Curva, SplinePointPTWController punto);
    public event SplinePointSeleccionado PuntoSeleccionadoEvent;
    /// <summary>
    /// Template that FromXML clones for every "point" node; the clone is taken under the template's
    /// own parent before it is reparented to this curve.
    /// </summary>
    public SplinePointPTWController SplinePointITEM;
    /// <summary>
    /// Copied from the drag handle's position whenever DrawCurve runs with UpdateEjeRotacion set.
    /// </summary>
    public Vector3 Centro;
    public TipoCurvaBezier TipoCurva = TipoCurvaBezier.Road;
    public float AreaCaraPrincipal;
    public TextMeshPro LabelArea;
    public bool BezierSpline;
    public bool AjustarAlSuelo;
    public TipoRoad TipoRoad;


    /// <summary>
    /// When true, AddPunto moves each new point (outside loading) onto the z of the first point, so
    /// all points share one z plane.
    /// </summary>
    public bool SoloXY
    {
        get 
        {
            return this.TipoSpline == TipoSpline.Spline;
        }
    }
    /// <summary>
    /// False rotates the object to (90,0,0) and sets the hidden axis to 1; true resets the rotation
    /// to zero and the axis to 2.
    /// </summary>
    public bool PlanoXY
    {
        get { 
        return _PlanoXY;
        }
        set 
        {
            _PlanoXY = value;
            if (!_PlanoXY)
            {
                gameObject.transform.eulerAngles = new Vector3(90, 0, 0);
                EjeDesaparecido = 1;
            }
            else
            {
                gameObject.transform.eulerAngles = new Vector3(0, 0, 0);
                EjeDesaparecido = 2;
            }
        }
    }
    /// <summary>
    /// For the last index it falls back to the pair before it. With 3 entries, index 2 gives
    /// Distancia(1, 2). This needs at least two entries in VerticesPath.
    /// </summary>
    internal float DistanciaRectaSegmento(int index)
    {
        if (index + 1 < VerticesPath.Count)
        {
            return Distancia(index, index + 1);
        }
        else
        {
            return Distancia(index - 1, index);
        }
    }
    internal Vector3 DamePosicionCota(int index)
    {
        return Puntos[index].Position;
    }

    /// <summary>
    /// Both flags are false only for Road curves, which turns off pixel markers in DrawCurve and
    /// the handle and main line in UpdateSize.
    /// </summary>
    public bool DibujarPixeles { get { return this.TipoCurva != TipoCurvaBezier.Road; } }
    public bool DibujarManejadores { get { return this.TipoCurva != TipoCurvaBezier.Road; } }

    /// <summary>
    /// Each point writes its own XML, and these fragments are joined inside a "Puntos" node. Enums
    /// are stored as ints, and the name goes under "N--T", the node FromXML reads for file versions
    /// 1 and later.
    /// </summary>
    public StringBuilder ToXML()
    {
        PTW_XML Generador = new PTW_XML();
        int lenght = Puntos.Count;
        StringBuilder sbInfoCurve = new StringBuilder();
        for (int i = 0; i < lenght; i++)
        {
            sbInfoCurve.Append(Puntos[i].ToXML());
        }
        Generador.CrearNodo("Puntos", sbInfoCurve);
        Generador.CrearNodo("Tipo",(int)this.TipoSpline);
        Generador.CrearNodo("N--T", NombreSpline);
        Generador.CrearNodo("XY", PlanoXY);
        Generador.CrearNodo("Ancho", Ancho);
        Generador.CrearNodo("AAS", AjustarAlSuelo);
        Generador.CrearNodo("DC", DibujarCarretera);
        Generador.CrearNodo("WS",WordlSteps);
        Generador.CrearNodo("TR", (int)this.TipoRoad);
        return Generador.CrearNodoFinal("Curva", Generador.XML);
    }

    /// <summary>
    /// The point is stored before the redraw so that DrawCurve can find its index and build the
    /// highlight line; subscribers are called only after that.
    /// </summary>
    public void SetPuntoSeleccionado(SplinePointPTWController punto)
    {
        BezierEditorMIMENIX.PanelCotaBezier.Init(punto);
        this.PuntoSeleccionado = punto;
        DrawCurve(true);
        if (PuntoSeleccionadoEvent != null)
        {
            PuntoSeleccionadoEvent(this,punto);
        }
    }

    /// <summary>
    /// Each RemovePunto call sends its own undo notification and index refresh, so removing k
    /// points notifies the editor k times.
    /// </summary>
    public void RemovePuntos(List<SplinePointPTWController> puntosSeleccionados) 
    {
        int lenght = puntosSeleccionados.Count;
        for (int i = 0; i < lenght; i++)
        {
            RemovePunto(puntosSeleccionados[i]);
        }
    }

    /// <summary>
    /// Existing point objects are destroyed immediately, so the list can be refilled within the
    /// same call.
    /// </summary>
    public void FromXML(string xml)
    {
        if (Puntos.Count > 0)
        {
            int length = Puntos.Count;
            for (int i = 0; i < length; i++)
            {
                DestroyImmediate(Puntos[i].gameObject);
            }
            Puntos.Clear();
        }
        PTW_XML Read = new PTW_XML(xml);
        // Reads "point" nodes one after another until the reader reports EOF; each node becomes a
        // new point cloned from SplinePointITEM.
        StringBuilder Nodo = Read.NodotoStringBuilder("point");
        while (!Read.EOF)
        {
            SplinePointPTWController Punto = Instantiate(SplinePointITEM, SplinePointITEM.transform.parent).GetComponentInChildren<SplinePointPTWController>(true);
            Punto.gameObject.SetActive(true);
            Punto.transform.SetParent(gameObject.transform);
            Punto.FromXML(Nodo);
            Punto.PadreBezierEditor = BezierEditorMIMENIX;
            // The true flag skips the per-point undo notification, z snapping and redraw; one
            // DrawCurve runs after all settings are read.
            AddPunto(Punto,true);
            Nodo = Read.NodotoStringBuilder("point");
        }
        // The point loop left the reader at EOF, so the position is reset before the setting nodes
        // are looked up.
        Read.InitReadPosition();
        this.TipoSpline = (TipoSpline)Read.ToINT(Read.Nodo("Tipo"));
        // Files loaded with a version below 1 keep the name under "Nombre"; both branches fall
        // back to "New Spline".
        if (HelperCache.VersionFicheroXMLCargado < 1)
        {
            NombreSpline = Read.Nodo("Nombre", "", "New Spline");
        }
        else 
        {
            NombreSpline = Read.Nodo("N--T", "", "New Spline");
        }
        // Going through the PlanoXY setter also rotates the object and updates EjeDesaparecido.
        PlanoXY = Read.Tobool(Read.Nodo("XY"));
        Ancho = Read.Nodo("Ancho").ToFloat();
        AjustarAlSuelo = Read.Nodo("AAS").toBool();
        // Defaults cover files written without these nodes: DC "1", WS "0.5" and TR "0".
        DibujarCarretera = Read.Nodo("DC", "", "1").toBool();
        WordlSteps = Read.Nodo("WS", "", "0.5").ToFloat();
        this.TipoRoad=(TipoRoad)Read.Nodo("TR","","0").ToINT();
        DrawCurve(true);
    }

    public void Cota_Click(SplinePointPTWController BezierCota)
    {
        BezierEditorMIMENIX.PanelCotaBezier.Init(BezierCota);
        SetPuntoSeleccionado(BezierCota);
    }
    /// <summary>
    /// Does not wrap: on the last point it returns that same point, even for a closed curve.
    /// Returns null when the point's index is -1.
    /// </summary>
    public SplinePointPTWController NextTrack(SplinePointPTWController puntoSeleccionado)
    {
        int index = puntoSeleccionado.index;
        if (index != -1)
        {
            if (index + 1 < Puntos.Count)
            {
                return Puntos[index + 1];
            }
            else
            {
                return Puntos[index];
            }
        }
        return null;
    }
    /// <summary>
    /// Mirror of NextTrack: the first point returns itself, and an index of -1 returns null.
    /// </summary>
    public SplinePointPTWController PreviousTrack(SplinePointPTWController puntoSeleccionado)
    {
        int index = puntoSeleccionado.index;
        if (index != -1)
        {
            if (index > 0)
            {
                return Puntos[index - 1];
            }
            else
            {
                return Puntos[index];
            }
        }
        return null;
    }

    /// <summary>
    /// Must run before anything that reads BezierEditorMIMENIX, which is assigned only here. A
    /// LineRenderer and the highlight object are created only when missing, so calling Init again
    /// reconfigures them without duplicating them.
    /// </summary>
    public void Init(Material LineRendererMaterial, Material LineRendererSegmentoSeleccionadoMaterial, float AnchoLinea, BezierEditorPTW BezierEditorMIMENIX,TipoSpline TipoSpline)
    {
        this.BezierEditorMIMENIX = BezierEditorMIMENIX;
        this.TipoSpline = TipoSpline;
        if (this.lineRenderer == null)
        {
            this.lineRenderer = this.gameObject.AddComponent<LineRenderer>();
        }
        lineRenderer.sortingLayerID = this.layerOrder;
        lineRenderer.sharedMaterial = LineRendererMaterial;
        lineRenderer.endWidth = AnchoLinea;
        lineRenderer.startWidth = AnchoLinea;
        lineRenderer.widthMultiplier = AnchoLinea;

        // The highlight line is built from the editor's SegmentoSeleccionadoItem at zero local
        // offset. Its width is (2 × AnchoLinea) × (5 × AnchoLinea), which gives 0.4 for 0.2.
        // Sorting order -10 puts it behind other renderers in the same layer.
        if (lineRendererSegmentoSeleccionado == null)
        {
            GameObject Item= Instantiate<GameObject>(BezierEditorMIMENIX.SegmentoSeleccionadoItem);
            Item.transform.SetParent(this.gameObject.transform);
            Item.transform.localPosition = Vector3.zero;
            Item.transform.localRotation = Quaternion.identity;
            Item.name="SegmentoSeleccionado";
            this.lineRendererSegmentoSeleccionado = Item.AddComponent<LineRenderer>();
            lineRendererSegmentoSeleccionado.sortingLayerID = this.layerOrder;
            lineRendererSegmentoSeleccionado.sharedMaterial = LineRendererSegmentoSeleccionadoMaterial;
            lineRendererSegmentoSeleccionado.endWidth = AnchoLinea * 2;
            lineRendererSegmentoSeleccionado.startWidth = AnchoLinea * 2;
            lineRendererSegmentoSeleccionado.widthMultiplier = AnchoLinea * 5;
            lineRendererSegmentoSeleccionado.sortingOrder = -10;
        }
        // The default name comes from the frame count, so two curves initialised in the same frame
        // get the same name.
        this.gameObject.name = "Curve Shape_" + Time.frameCount.ToString();
        NombreSpline = this.gameObject.name;
    }

    /// <summary>
    /// On a closed curve of three or more points, the last point mirrors the first, so moving the
    /// last one also moves point 0 before the redraw.
    /// </summary>
    internal void SetCotaPosition(int index, Vector3 Position)
    {
        if (Closed && CanClosed && index == Puntos.Count - 1)
        {
            Puntos[0].SetPosition(Position);
        }
        Puntos[index].SetPosition(Position);

        DrawCurve(true);
    }

    /// <summary>
    /// Every point takes the flag. With more than two points, the last one stays hidden while the
    /// curve is closed because it sits on the first point.
    /// </summary>
    public void SetActive(bool v)
    {
        int lenght = Puntos.Count;
        for (int i = 0; i < lenght; i++)
        {
            this.Puntos[i].Visible(v);
        }
        if (lenght > 2)
        {
            this.Puntos[Puntos.Count - 1].Visible(v && !Closed);
        }
    }

    public void Visible(bool visible)
    {
        this.gameObject.SetActive(visible);
    }

    public void SetParentPuntos(Transform Padre)
    {
        for (int i = 0; i < this.Puntos.Count; i++)
        {
            this.Puntos[i].gameObject.transform.SetParent(Padre);
        }
    }

    public void Update()
    {
        UpdateSize();
    }
    /// <summary>
    /// Runs every frame from Update. Each point is rescaled to the editor camera and its label is
    /// hidden in both branches; then the highlight is rescaled.
    /// </summary>
    public void UpdateSize()
    {
        int lenght = Puntos.Count;
        Vector3 posicion = Vector3.zero;
        Transform TCamara = this.BezierEditorMIMENIX.Camara.transform;
        for (int i = 0; i < lenght; i++)
        {
            float sc;
            Puntos[i].UpdateSize(this.BezierEditorMIMENIX.Camara,out sc);

            if (TipoCurva == TipoCurvaBezier.Road)
            {
                Puntos[i].CotaController.HideLabel();
            }
            else
            {
                Puntos[i].CotaController.HideLabel();
            }

            posicion += Puntos[i].CotaController.transform.position;
        }


        if (this.lineRendererSegmentoSeleccionado != null)
        {
            this.lineRendererSegmentoSeleccionado.GetComponent<SegmentoSeleccionadoController>().UpdateSize(BezierEditorMIMENIX.Camara);
        }
        // For Road curves the drag handle and the main line renderer are switched off every frame,
        // so DrawCurve's line positions stay invisible for roads.
        if (DibujarManejadores)
        {
            DragCurve.UpdateSize(BezierEditorMIMENIX.Camara, BezierEditorMIMENIX.CurvaDragITEM.transform.localScale);
            DragCurve.visible(true);
            this.lineRenderer.enabled = true;
        }
        else 
        {
            DragCurve.visible(false);
            this.lineRenderer.enabled = false;
        }
    }
    
    /// <summary>
    /// Straight distance between point v and point v + 1, ignoring the curve. For the last index or
    /// beyond it returns 0. For example, points at (0,0,0) and (3,4,0) give 5.
    /// </summary>
    internal float DameValor(int v)
    {
        if (v < Puntos.Count - 1)
        {
            return Vector3.Distance(Puntos[v].Position, Puntos[v + 1].Position);
        }
        return 0;
    }

    /// <summary>
    /// Uses Unity object equality, so a destroyed point or one that is not in the list yields -1.
    /// </summary>
    internal int DameIndexPoint(SplinePointPTWController splinePointMIMENIXController)
    {
        return Puntos.FindIndex((SplinePointPTWController e) => { return e == splinePointMIMENIXController; });
    }

    public void CrearArrayPuntosControl()
    {
    }

    /// <summary>
    /// Shorthand for a redraw that also notifies the editor through CurvaDibujada.
    /// </summary>
    public void DrawCurve(bool UpdateEjeRotacion)
    {
        DrawCurve(UpdateEjeRotacion, true);
    }
    /// <summary>
    /// Rebuilds all derived data from the current point transforms: the vertex lists, the line
    /// renderer, the highlight line, handle states, distance labels and pixel markers. It needs at
    /// least one point, because the last point is read unconditionally near the end.
    /// </summary>
    public void DrawCurve(bool UpdateEjeRotacion, bool RaiseEvents)
    {
        // On a closed curve the last point duplicates the first, so it is hidden rather than drawn
        // twice.
        if (Closed && Puntos.Count > 2)
        {
            Puntos[curveCount - 1].Visible(false);
        }
        // IndexOf returns -1 when nothing is selected or the selected point is not in this curve;
        // every highlight step below checks for that.
        this.PuntosSeleccionadoIndex = this.Puntos.IndexOf(PuntoSeleccionado);
        // The highlight is rebuilt by appending positions, so it starts empty on every draw.
        lineRendererSegmentoSeleccionado.positionCount = 0;


        Vertices.Clear();
        VerticesObjeto.Clear();
        VerticesPath.Clear();
        
        // Closing welds the last point onto the first point's world position. With 4 points, the
        // third segment then ends where the first begins.
        if (Closed && CanClosed)
        {
            Puntos[Puntos.Count - 1].SetPosition(Puntos[0].transform.position);
            Puntos[Puntos.Count - 1].CanTouch(false);
        }
        
        CrearArrayPuntosControl();
        int length = Puntos.Count;
        //Ocultar Segmento SELECCIONADO
        lineRendererSegmentoSeleccionado.GetComponent<SegmentoSeleccionadoController>().Hide();

        // The object is turned to (0,-180,0) while sampling, so the children's world positions are
        // read in that orientation; the original rotation is restored after the loop.
        if (this.TipoSpline == TipoSpline.Carril)
        {
            Vector3 rotAuxiliar = this.gameObject.transform.eulerAngles;
            this.gameObject.transform.eulerAngles = new Vector3(0, -180, 0);
            for (int i = 0; i < curveCount - 1; i++)
            {
                int SEGMENT_COUNT = Puntos[i].SEGMENT_COUNT;
                Vector3 P0 = Puntos[i].Punto.position;
                Vector3 P1 = Puntos[i].PuntoC1.position;
                Vector3 P2 = Puntos[i + 1].PuntoC2.position;
                Vector3 P3 = Puntos[i + 1].Punto.position;


                // Each position is converted as a direction into a transform's rotation frame,
                // without translation or scale, and then used as the local-space control point.
                Vector3 P0l = Puntos[i].Punto.InverseTransformDirection(Puntos[i].Punto.position);
                Vector3 P1l = Puntos[i].PuntoC1.InverseTransformDirection(Puntos[i].PuntoC1.position);
                Vector3 P2l = Puntos[i].PuntoC2.InverseTransformDirection(Puntos[i + 1].PuntoC2.position);
                Vector3 P3l = Puntos[i + 1].Punto.InverseTransformDirection(Puntos[i + 1].Punto.position);

                if (Puntos[i].AutoSegmentCount)
                {
                    // The sample count scales with handle length: handles of 0.1 and 0.08 give
                    // (0.18 × 50) = 9. Sums of 0.4 or more give 20 or more and are capped to 15.
                    SEGMENT_COUNT = (int)((Vector3.Distance(P0, P1) + Vector3.Distance(P2, P3)) * 50);

                    // If LOD falls below 1 or equal to 5 (some of the curve especapecially when previous point is vertical
                    // this value is 3 for curve to be rendered and should be atleast 4 for objects to be placed properly)
                    // we should modify it so 
                    if (SEGMENT_COUNT < 1 || SEGMENT_COUNT == 5)
                    {
                        // A count of 0 becomes 5 on every segment except the first; a count of 1
                        // to 4 is kept there. The first segment is raised to 5 by the last rule
                        // instead.
                        if (i != 0)
                        {
                            SEGMENT_COUNT = 5;
                        }
                    }

                    // We set a maximum LOD to prevent lag.
                    if (SEGMENT_COUNT > 15)
                    {
                        SEGMENT_COUNT = 15;
                    }

                    // Fixes: Step through segment does not always work when hit a steep slope
                    if (i == 0 && SEGMENT_COUNT < 5)
                    {
                        SEGMENT_COUNT = 5;
                    }
                }

                // Pixel markers are rebuilt on every draw, so old ones are cleared first to keep
                // them from piling up.
                Puntos[i].RemoveAllPixels();

                if (i == 0)
                {
                    Puntos[i].EnableManejadores(true, false);
                }
                else
                {
                    Puntos[i].EnableManejadores(true);
                }
                // With both controls collapsed onto P0, the cubic becomes (1 - t³)·P0 + t³·P3.
                // That is a straight line, but the samples bunch near P0: t = 0.5 lands at
                // 0.875·P0 + 0.125·P3.
                if (Puntos[i].TipoSplinePoint == TipoSplinePoint.Recto)
                {
                    P1 = P0;
                    P2 = P0;
                    P1l = P0l;
                    P2l = P0l;
                    Puntos[i].PuntoC1.gameObject.SetActive(false);
                    Puntos[i].PuntoC2.gameObject.SetActive(false);
                    Puntos[i].EnableManejadores(false, false);
                }
                for (int j = 1; j <= SEGMENT_COUNT; j++)
                {
                    // Dividing by SEGMENT_COUNT + 1 leaves out both ends. A count of 3 samples t =
                    // 0.25, 0.5 and 0.75, so these path vertices never coincide with the control
                    // points.
                    float val = (float)j / (float)(SEGMENT_COUNT + 1);//Linea
                    Vector3 pos = CalculateCubicBezierPoint(val, P0, P1, P2, P3) - this.gameObject.transform.position;
                    Vector3 posl = CalculateCubicBezierPoint(val, P0l, P1l, P2l, P3l) - this.gameObject.transform.position;

                    Vertex v = new Vertex(pos, posl, Puntos[i].Normal, 0f, Puntos[i].Punto.rotation, Puntos[i].direccion, Puntos[i].UV);
                    // The vertex normal is replaced by the x and y of its direction.
                    v.normal = new Vector2(v.Direction.x, v.Direction.y);
                    VerticesPath.Add(v);
                }
            }
            this.gameObject.transform.eulerAngles = rotAuxiliar;
        }
        else
        {
            // length es el numero de puntos que yo he utilizado que yo tengo en la curva para hacer los calulos
            for (int i = 0; i < length; i++)
            {
                // Non-Carril paths take no samples: VerticesPath gets one vertex per control
                // point, with both world and local positions.
                Vertex Aux = new Vertex(Puntos[i].transform.position, Puntos[i].transform.localPosition, Puntos[i].Normal, 1f, Puntos[i].Punto.rotation, Puntos[i].direccion, Puntos[i].UV);
                VerticesPath.Add(Aux);
            }
        }
        
        // The highlight begins at the selected point. A selected last point has no outgoing
        // segment, so no highlight is drawn for it.
        if (PuntosSeleccionadoIndex != -1)
        {
            if (PuntosSeleccionadoIndex < Puntos.Count-1)
            {
                //update points on Line //Primer punto
                lineRendererSegmentoSeleccionado.positionCount++;
                lineRendererSegmentoSeleccionado.SetPosition(lineRendererSegmentoSeleccionado.positionCount - 1, Puntos[PuntosSeleccionadoIndex].Punto.position);
                lineRendererSegmentoSeleccionado.GetComponent<SegmentoSeleccionadoController>().Init(Puntos[PuntosSeleccionadoIndex]);
            }
        }
        
        // Samples each segment from point i to point i + 1 using i's outgoing handle (PuntoC1) and
        // i + 1's incoming handle (PuntoC2).
        for (int i = 0; i < curveCount - 1; i++)
        {
            int SEGMENT_COUNT = Puntos[i].SEGMENT_COUNT;
            Vector3 P0 = Puntos[i].Punto.position;
            Vector3 P1 = Puntos[i].PuntoC1.position;
            Vector3 P2 = Puntos[i + 1].PuntoC2.position;
            Vector3 P3 = Puntos[i + 1].Punto.position;


            Vector3 P0l = Puntos[i].Punto.InverseTransformDirection(Puntos[i].Punto.position);
            Vector3 P1l = Puntos[i].PuntoC1.InverseTransformDirection(Puntos[i].PuntoC1.position);
            Vector3 P2l = Puntos[i].PuntoC2.InverseTransformDirection(Puntos[i + 1].PuntoC2.position);
            Vector3 P3l = Puntos[i + 1].Punto.InverseTransformDirection(Puntos[i + 1].Punto.position);

            // Same sample-count rules as in the Carril loop above: a handle sum times 50, a count
            // of 0 raised to 5 after the first segment, a cap of 15, and at least 5 on the first
            // segment.
            if (Puntos[i].AutoSegmentCount)
            {
                SEGMENT_COUNT = (int)((Vector3.Distance(P0, P1) + Vector3.Distance(P2, P3)) * 50);

                // If LOD falls below 1 or equal to 5 (some of the curve especapecially when previous point is vertical
                // this value is 3 for curve to be rendered and should be atleast 4 for objects to be placed properly)
                // we should modify it so 
                if (SEGMENT_COUNT < 1 || SEGMENT_COUNT == 5)
                {
                    if (i != 0)
                    {
                        SEGMENT_COUNT = 5;
                    }
                }

                // We set a maximum LOD to prevent lag.
                if (SEGMENT_COUNT > 15)
                {
                    SEGMENT_COUNT = 15;
                }

                // Fixes: Step through segment does not always work when hit a steep slope
                if (i == 0 && SEGMENT_COUNT < 5)
                {
                    SEGMENT_COUNT = 5;
                }
            }

            Puntos[i].RemoveAllPixels();

            if (i == 0)
            {
                Puntos[i].EnableManejadores(true, false);
            }
            else
            {
                Puntos[i].EnableManejadores(true);
            }
            if (Puntos[i].TipoSplinePoint == TipoSplinePoint.Recto)
            {
                P1 = P0;
                P2 = P0;
                P1l = P0l;
                P2l = P0l;
                Puntos[i].PuntoC1.gameObject.SetActive(false);
                Puntos[i].PuntoC2.gameObject.SetActive(false);
                Puntos[i].EnableManejadores(false,false);
            }
            else {
                // Non-Recto points get both handles on, which overrides the settings made in the
                // Carril loop for the same point.
                Puntos[i].EnableManejadores(true,true);
            }

            //Cotas
            if (TipoCurva != TipoCurvaBezier.Road)
            {
                Puntos[i].CotaController.value.text = Vector3.Distance(Puntos[i].Position, Puntos[i + 1].Position).ToString("0.00");
                Puntos[i].CotaController.transform.position = (Puntos[i].Position + Puntos[i + 1].Position) * 0.5f;
                
                Puntos[i].CotaController.Show();
            }else{
                Puntos[i].CotaController.Hide();
            }
            // Here t runs from 1/N to 1. A count of 4 gives 0.25, 0.5, 0.75 and 1, so each segment
            // ends exactly on the next point and the curve's very first point is not among the
            // samples.
            for (int j = 1; j < SEGMENT_COUNT + 1; j++)
            {
                float val = (float)j / (float)SEGMENT_COUNT;
                Vertex v = new Vertex(CalculateCubicBezierPoint(val, P0, P1, P2, P3), CalculateCubicBezierPoint(val, P0l, P1l, P2l, P3l), Puntos[i].Normal, 0f, Puntos[i].Punto.rotation, Puntos[i].direccion, Puntos[i].UV);
                // The t = 1 sample is the next point's own position, so no pixel marker is placed
                // there.
                if (DibujarPixeles)
                {
                    if (val != 1)
                    {
                        Puntos[i].AddPixel(v, this);
                    }
                }
                // A straight segment adds only its first sample to VerticesObjeto, while Vertices
                // still keeps every sample.
                if (Puntos[i].TipoSplinePoint == TipoSplinePoint.Recto)
                {
                    if (j == 1)
                    {
                        VerticesObjeto.Add(v);
                    }
                }
                else
                {
                    VerticesObjeto.Add(v);
                }
                Vertices.Add(v);
                // The line renderer grows by one position per sample, so its count always equals
                // Vertices.Count.
                lineRenderer.positionCount = Vertices.Count;
                lineRenderer.SetPosition(Vertices.Count - 1, v.point);

                // Samples of the selected segment are appended after its start point, so the
                // highlight follows the curve rather than a straight chord.
                if (PuntosSeleccionadoIndex != -1)
                {
                    if (i == PuntosSeleccionadoIndex)
                    {
                        if (PuntosSeleccionadoIndex < Puntos.Count - 1)
                        {
                            //update points on Line //Segundo punto con todos los puntos entre ellos
                            lineRendererSegmentoSeleccionado.positionCount++;
                            lineRendererSegmentoSeleccionado.SetPosition(lineRendererSegmentoSeleccionado.positionCount - 1, v.point);
                        }
                    }
                }
            }
            if (Puntos[i] != null && Puntos[i].PixelesController.Count > 0)
            {
                Puntos[i].PixelesController[0].gameObject.SetActive(false);
            }
        }//Curve Count
        // DrawCenter is cleared when the curve gets a parent, which hides the handle of child
        // curves.
        DragCurve.visible(DrawCenter);
        
        if (PuntosSeleccionadoIndex != -1)
        {
            if (PuntosSeleccionadoIndex < Puntos.Count-1)
            {
                //update points on Line //Cuarto punto
                lineRendererSegmentoSeleccionado.positionCount++;
                lineRendererSegmentoSeleccionado.SetPosition(lineRendererSegmentoSeleccionado.positionCount - 1, Puntos[PuntosSeleccionadoIndex + 1].Punto.position);
            }
        }
        
        // Only draws that request it recompute the drag handle from the samples; InsertPunto skips
        // this, so Centro keeps its previous value.
        if (UpdateEjeRotacion)
        {
            DragCurve.UpdateEjerotacion(Vertices);
            Centro = DragCurve.transform.position;
        }
        if (curveCount > 0)
        {
            Puntos[0].Visible(true);
        }

        // The last point has no outgoing segment, so its handles are always switched off.
        Puntos[Puntos.Count - 1].EnableManejadores(false,false);
        if (TipoCurva == TipoCurvaBezier.Road)
        {
                Puntos[Puntos.Count - 1].CotaController.Hide();
        }
        // The panel refresh runs even when events are suppressed.
        if (RaiseEvents)
        {
            BezierEditorMIMENIX.CurvaDibujada(this);
        }
        BezierEditorMIMENIX.PanelCotaBezier.ToForm();
    }


    /// <summary>
    /// During loading (FromXML true) the undo notification, z snapping and redraw are all skipped.
    /// The caller is expected to redraw once at the end.
    /// </summary>
    public void AddPunto(SplinePointPTWController point,bool FromXML)
    {
        if (!FromXML)
        {
            BezierEditorMIMENIX.Before_CurvarModificada(this);
        }
        point.Curva = this;
        if (this.SoloXY && !FromXML)
        {
            if (Puntos.Count != 0)
            {
                point.transform.position = new Vector3(point.transform.position.x, point.transform.position.y, Puntos[0].transform.position.z);
            }
        }
        Puntos.Add(point);
        // Names are 1-based in insertion order. The third point added is named "Segment 3".
        point.name = "Segment " + Puntos.Count.ToString();
        point.transform.parent = this.gameObject.transform;
        ActualizarColorPuntoInicialFinal();
        if (!FromXML)
        {
            DrawCurve(true);
        }
        UpdatePointsIndexs();
    }
    /// <summary>
    /// Bernstein form of a cubic Bezier. At t = 0.5 the weights are 0.125, 0.375, 0.375 and 0.125,
    /// so the result leans toward the controls but does not reach them.
    /// </summary>
    private Vector3 CalculateCubicBezierPoint(float t, Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3)
    {
        float u = 1 - t;
        float tt = t * t;
        float uu = u * u;
        float uuu = uu * u;
        float ttt = tt * t;

        Vector3 p = uuu * p0; //first term
        p += 3 * uu * t * p1; //second term
        p += 3 * u * tt * p2; //third term
        p += ttt * p3; //fourth term

        return p;
    }

    /// <summary>
    /// The derivative of the cubic with t clamped to [0,1]. At t = 0 it reduces to 3·(p1 − p0),
    /// which points along the first handle.
    /// </summary>
    public static Vector3 GetFirstDerivative(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
    {
        t = Mathf.Clamp01(t);
        float oneMinusT = 1f - t;
        return
            3f * oneMinusT * oneMinusT * (p1 - p0) +
            6f * oneMinusT * t * (p2 - p1) +
            3f * t * t * (p3 - p2);
    }

    public Vector3 GetVelocity(float t)
    {

        return Vector3.zero;
    }
    public Vector3 GetDirectionFromIndexPoint(int indexPoint){
        return GetDirection(indexPoint / curveCount);
    }
    public Vector3 GetDirection(float t)
    {
        return GetVelocity(t).normalized * 0.1f;
    }

    /// <summary>
    /// Pixels on every point are cleared before the removal. The curve's own DrawCurve is not
    /// called here; the redraw is left to the editor's CurvaModificada.
    /// </summary>
    public void RemovePunto(SplinePointPTWController Punto)
    {
        BezierEditorMIMENIX.Before_CurvarModificada(this);
        for (int i = 0; i < Puntos.Count; i++)
        {
            Puntos[i].RemoveAllPixels();
        }
        Puntos.Remove(Punto);
        DestroyImmediate(Punto.gameObject);
        BezierEditorMIMENIX.CurvaModificada(true);
        UpdatePointsIndexs();
    }

    /// <summary>
    /// The new point goes right after Hermano: if Hermano is at index 2, the new point lands at 3.
    /// If Hermano is not found the index is -1, so the point is inserted at the front.
    /// </summary>
    public SplinePointPTWController InsertPunto(BezierEditorPTW Editor, SplinePointPTWController Hermano, Vector3 Position)
    {
        BezierEditorMIMENIX.Before_CurvarModificada(this);
        int index = Puntos.FindIndex((SplinePointPTWController e) => { return e == Hermano; });
        SplinePointPTWController Item = Instantiate(Editor.SplinePointITEM, this.gameObject.transform).GetComponentInChildren<SplinePointPTWController>(true);
        Item.gameObject.SetActive(true);


        // The position is set before Awake is called, so the point initialises at its final place.
        Item.transform.position = new Vector3(Position.x, Position.y, Position.z);


        Item.Awake();
        if (BezierSpline)
        {
            Item.TipoSplinePoint = TipoSplinePoint.Bezier;
        }
        Item.Curva = this;
        Item.PadreBezierEditor = Editor;



        this.Puntos.Insert(index + 1, Item);
        // Every point is renamed because the insertion shifts the 1-based names of all points
        // after it.
        for (int i = 0, j = Puntos.Count; i < j; i++)
        {
            Puntos[i].name = "Segment " + (i + 1).ToString();
        }

        // Redraws without recomputing the drag handle; UpdateSize then rescales the new point to
        // the camera.
        DrawCurve(false);
        UpdateSize();
        ActualizarColorPuntoInicialFinal();
        Editor.SeleccionarPunto(Item);
        UpdatePointsIndexs();
        return Item;
    }

    /// <summary>
    /// Every point is marked so it recomputes its cached index. This must follow any change to the
    /// list's order or length.
    /// </summary>
    public void UpdatePointsIndexs() 
    {
        int lenght = Puntos.Count;
        for (int i = 0; i < lenght; i++)
        {
            Puntos[i].SetDirtyIndex();
        }
    }
    /// <summary>
    /// Needs at least one point. With exactly one point, the final colour overrides the initial
    /// one. Intermediate points are also made visible, and the last point is hidden while the curve
    /// is closed.
    /// </summary>
    private void ActualizarColorPuntoInicialFinal()
    {
        int length = Puntos.Count;
        Puntos[0].SetColor(ColorPuntoInicial);
        for (int i = 1; i < length - 1; i++)
        {
            Puntos[i].SetColor(ColorPuntoIntermedio);
            Puntos[i].Visible(true);
        }
        Puntos[length - 1].SetColor(ColorPuntoFinal);
        Puntos[length - 1].Visible(!Closed);
    }

    /// <summary>
    /// Reflects the last DrawCurve, not the live points. The offset applies only to world
    /// positions; local positions are returned unchanged.
    /// </summary>
    public List<Vector3> toVector(Vector3 offset, bool Local)
    {
        List<Vector3> Lista = new List<Vector3>();
        int J = VerticesObjeto.Count;
        for (int i = 0; i < J; i++)
        {
            if (!Local)
            {
                Lista.Add(VerticesObjeto[i].point + offset);
            }
            else
            {
                Lista.Add(VerticesObjeto[i].Localpoint);
            }
        }
        return Lista;
    }
    public Vector3 PrimeraPosionLocal
    {
        get {
            return Puntos[0].transform.localPosition;
        }
    }
    /// <summary>
    /// Closing needs at least three points. With two points, Closed may still be set, but the last
    /// point is not welded to the first.
    /// </summary>
    public bool CanClosed
    {
        get {
            return this.curveCount > 2;
        }
    } 

    /// <summary>
    /// Makes this curve a child of Padre. Both curves are first moved to the origin and redrawn, so
    /// the points are shifted in a common frame.
    /// </summary>
    public void AsicarA(BezierCurveController Padre) 
    {
        Vector3 PosCurvaHija = this.transform.position;
        Vector3 PosCurvaPadre = Padre.transform.position;
        this.transform.position = Vector3.zero;
        this.DrawCurve(true);
        Padre.transform.position = Vector3.zero;
        Padre.DrawCurve(true);

        this.transform.SetParent(Padre.transform);

        

        
        // The shift is this curve's first local position minus Padre's local x and y, with z
        // ignored. A first point at (2,3,0) and a parent at (1,1,0) give a shift of (1,2,0), which
        // is subtracted from every point.
        Vector3 posicionDesplazar= this.PrimeraPosionLocal - new Vector3(Padre.transform.localPosition.x, Padre.transform.localPosition.y, 0);
        int npuntos = this.Puntos.Count;
        for (int i = 0; i < npuntos; i++)
        {
            this.Puntos[i].Punto.localPosition -= posicionDesplazar;
        }
        this.transform.position -= this.PrimeraPosionLocal;

        // Both control points of the first point are reset to the same fixed local offset.
        Puntos[0].PuntoC1.localPosition = new Vector3(0, 0, -1.65f);//cota C1
        Puntos[0].PuntoC2.localPosition = new Vector3(0, 0, -1.65f);//Cota C2

        this.CurvaPadre = Padre;
        // Restoring the parent's position now carries the child with it, because the child is
        // already parented; both curves are then redrawn.
        Padre.transform.position = PosCurvaPadre;
        this.DrawCurve(true);
        Padre.DrawCurve(true);
    }
}
