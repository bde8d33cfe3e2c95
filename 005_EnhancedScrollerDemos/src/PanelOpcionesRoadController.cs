/*
 * Drives the road editing panel: it copies the selected spline point and the road settings into
 * spinners, sliders, a combobox and a toggle, and writes them back. ToForm and ToData share the
 * Cargando flag, so neither runs while the other is filling or reading the widgets, and ToData
 * ends by calling ToForm to reload what it saved. Init binds Road and the curve before anything
 * else; the track buttons then change the selection, or insert and remove points and rebuild the
 * road from the curve XML. AssetsSpline events refresh the placed assets and the statistics text.
 */
using System;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UIWidgets;
using Random = UnityEngine.Random;

public class PanelOpcionesRoadController: MonoBehaviour 
{
    public GameObject PanelTrackInfo;
    public TextMeshProUGUI LongitudTramo;
    public TextMeshProUGUI LongitudTramo0;
    public TextMeshProUGUI LongitudTotal;

    public GameObject PropiedadesObjetoBoton;
    public Combobox TipoRoad;
    /// <summary>
    /// Ratios applied to the segment length in Calcular_CurvatureDistance, x giving a slider's
    /// lower bound and y its upper bound.
    /// </summary>
    public Vector2 RatioCurvature = new Vector2(0.1f,0.1f);
    public Vector2 RatioCurvatureDistance = new Vector2(0.1f, 0.1f);
    public Vector2 RatioCurvatureElevation = new Vector2(0.1f, 0.1f);

    public PanelPropiedadesRoadController PanelPropiedadesRoad;
    public Text TextInfo_AssetsEstadisticas;

    public bool MostrarFinalPoints;
    public Toggle DibujarCarretera;
    public GameObject PanelTaparRoadProperties;

    /// <summary>
    /// Holds the last point copied by CopyPoint_Click as XML; ReInit keeps PastePoint disabled
    /// while it is null.
    /// </summary>
    public StringBuilder XMLPointClipboard;

    public AssetsSplineController AssetsSpline;
    public GameObject PuntoVerticeSeleccionado;
    public List1_GameObjects_PollingPTW PuntosSplines;

    public GameObject PuntoVerticeSeleccionadoSegmento_X;
    public GameObject PuntoVerticeSeleccionadoSegmento_Y;
    public GameObject PuntoVerticeSeleccionadoSegmento_Z;

    public CintaMain_MeshEditor CintaMain;

    public BezierEditorPTW BezierEditor;
    public SplinePointPTWController PuntoSeleccionado;
    public GameObject NextTrack;
    public GameObject PreviousTrack;
    public GameObject AddTrack;
    public GameObject RemoveTrack;
    public Text CaptionTrack;
    public SpinnerFloat Pos_X;
    public SpinnerFloat Pos_Y;
    public SpinnerFloat Pos_Z;
    public SliderPTW Grip;
    public SliderPTW Drag;
    public SliderPTW RoadWidth;
    public SliderPTW WordlSteps;
    public SliderPTW Camber;
    public SliderPTW Curvature;
    public SliderPTW CurvatureDistance;
    public SliderPTW CurvatureElevation;
    public BezierCurveController Curva;
    public SliderPTW ThickNess;
    public GameObject TaparTrackProperties;
    /// <summary>
    /// Set while ToForm or ToData runs; each returns at once when it is already set, so a value
    /// change raised while one of them works on the widgets cannot start the other.
    /// </summary>
    internal bool Cargando;
    private float DistanciaSegmento;
    /// <summary>
    /// Guard that keeps Calcular_CurvatureDistance from running again while a calculation is under
    /// way.
    /// </summary>
    private bool CalculandoCurvatureDistance;

    public RoadSplinePTW Road;
    private int VerticeSeleccionado;

    public Button PastePoint;
    public Button CopyPoint;

    private void Awake()
    {
        // These subscriptions are removed in OnDestroy, so AssetsSpline must already be assigned
        // when Awake runs.
        AssetsSpline.AssetAddToSpline += AssetsSpline_AssetAddToSpline;
        AssetsSpline.AssetRemoveFromSpline += AssetsSpline_AssetRemoveFromSpline;
        AssetsSpline.AssetSplineModificado += AssetsSpline_AssetSplineModificado;
        // The track properties stay covered until ToForm gets a point and uncovers them.
        TaparTrackProperties.SetActive(true);
    }

    public void PropiedadesRoad_Click()
    {
        PanelPropiedadesRoad.Init(Road, this);
        // The direction marker stays hidden while the properties panel is open, and
        // PropiedadesRoad_Hide shows it again.
        Road.RoadDirection.SetActive(false);
    }

    private void AssetsSpline_AssetSplineModificado(AssetSplineData AssetSplineData)
    {
        Road.RefreshAssetsSpline(false);
        UpdateInfo();
    }

    private void UpdateInfo()
    {
        // Builds three lines: the asset count, the vertex count and the memory total, each
        // formatted with Ologin.cultureInfo.
        TextInfo_AssetsEstadisticas.text = "Total Objects: " + Road.AssetsTotales.ToStringSeparacion(Ologin.cultureInfo) 
            + Environment.NewLine + "Vertex Count: " + Road.VerticesAssetsTotales.ToStringSeparacion(Ologin.cultureInfo) 
            + Environment.NewLine + "Total Assets Men: " + Road.TotalAssetsMen.ToStringSizeMemory(Ologin.cultureInfo);
    }

    private void OnDestroy()
    {
        AssetsSpline.AssetAddToSpline -= AssetsSpline_AssetAddToSpline;
        AssetsSpline.AssetRemoveFromSpline -= AssetsSpline_AssetRemoveFromSpline;
        AssetsSpline.AssetSplineModificado -= AssetsSpline_AssetSplineModificado;
    }

    private void AssetsSpline_AssetRemoveFromSpline(AssetSplineData AssetSplineData)
    {
        Road.RemoveAssetSpline(AssetSplineData);
        Road.RefreshAssetsSpline(false);
        UpdateInfo();
    }

    private void AssetsSpline_AssetAddToSpline(AssetSplineData AssetSplineData)
    {
        Road.AddAssetSpline(AssetSplineData);
        Road.RefreshAssetsSpline(true);
        UpdateInfo();
    }

    public void ReInit(BezierCurveController curva, SplinePointPTWController punto)
    {
        Curva = curva;
        PuntoSeleccionado = punto;
        ToForm(punto);
        gameObject.SetActive(true);
        // With a point given, its index is passed to the road as the active track; a null point
        // leaves the road's active track as it was.
        if((Road != null)&&(punto!=null))
        {
            Road.SetTrackActivo(punto.index);
        }
        PastePoint.interactable = XMLPointClipboard != null;
    }

    public void Init(BezierCurveController curva, RoadSplinePTW Road)
    {
        this.Road = Road;
        Road.RoadDirectionVisible(true);
        // An empty curve leaves PuntoSeleccionado null, and SeleccionarObjeto below reads its
        // gameObject, so Init expects at least one point.
        PuntoSeleccionado = curva.Puntos.Count>0?curva.Puntos[0]:null;
        ReInit(curva, PuntoSeleccionado);
        CintaMain.SeleccionarObjeto(PuntoSeleccionado.gameObject);
        UpdateLongitudTrackActivo();
        // AssetsSpline is pointed at this road and this panel, so the events wired in Awake act on
        // them.
        AssetsSpline.Road = Road;
        AssetsSpline.PanelOpcionesRoadController = this;
    }

    internal void PropiedadesRoad_Hide()
    {
        Road.RoadDirection.SetActive(true);
    }

    public void CopyPoint_Click()
    {
        if (PuntoSeleccionado != null)
        {
            XMLPointClipboard = PuntoSeleccionado.ToXML(false);
            PastePoint.interactable = true;
        }
    }

    public void PastePoint_Click()
    {
        if (XMLPointClipboard != new StringBuilder(""))
        {
            // The copied XML overwrites the selected point; ToData then rebuilds the road, and
            // ToForm reloads the widgets from the result.
            PuntoSeleccionado.FromXML(XMLPointClipboard, false);
            ToData();
            ToForm(PuntoSeleccionado);
        }
    }

    public void ToPath()
    {
        ToData();
    }

    public void ToForm(SplinePointPTWController punto)
    {
        if (Cargando) return;
        Cargando = true;
        try
        {
            // The road kind is cast to int to pick the combobox row, so the TipoRoad order must
            // match the list order.
            TipoRoad.ListView.Select((int)Road.TipoRoad);

            RoadWidth.value = Curva.Ancho;
            WordlSteps.value = Curva.WordlSteps;
            Grip.value = Road.Grip;
            Drag.value = Road.Drag;
            DibujarCarretera.isOn = Road.DibujarCarretera;


            if (punto != null)
            {
                // Example: with 5 points, index 4 reads as the last point and index 1 as Track:
                // #2.
                if (punto.index == Curva.Puntos.Count - 1)
                {
                    CaptionTrack.text = "Last Point properties";
                }
                else
                {
                    CaptionTrack.text = "Track: #" + (punto.index + 1) + " properties";
                }

                TaparTrackProperties.SetActive(false);
                PreviousTrack.SetActive(true);
                NextTrack.SetActive(true);
                AddTrack.SetActive(true);
                // The remove button is offered only while the path has more than two vertices.
                RemoveTrack.SetActive(Curva.VerticesPath.Count > 2);
                PuntoToForm(punto);
                if (Road != null)
                {
                    Road.SetTrackActivo(punto.index);
                }

            }
            else
            {
                QuitarPuntoSeleccionado();
            }

            // The object properties button is shown only for the Carretera road kind.
            PropiedadesObjetoBoton.SetActive(Road.TipoRoad == global::TipoRoad.Carretera);
            UpdateInfo();
        }
        catch (Exception){}
        Cargando = false;
    }

    public void ToData()
    {
        ToData(false);
        UpdateInfo();
    }



    public void ToData(bool UpdateFromCurva)
    {
        if (Cargando) return;
        Cargando = true;
        if (PuntoSeleccionado)
        {
            // The sliders are read once before the curve is redrawn and again after it; the
            // point's position is then taken from the three spinners.
            SlidersToData();
            if(!UpdateFromCurva && PuntoSeleccionado) 
            { 
                PuntoSeleccionado.PadreBezierEditor.Curva.DrawCurve(false,true);
                SlidersToData();
                if (PuntoSeleccionado) PuntoSeleccionado.Punto.localPosition = new Vector3(Pos_X.Value, Pos_Y.Value, Pos_Z.Value);
                // Writing the road out to XML and loading it back rebuilds it from the edited
                // values.
                Road.FromXML(Road.ToXML().ToString(),false,false);
                UpdateLongitudTrackActivo();
            }
            MarcarVerticeTierra();
        }
        // Cargando is cleared before ToForm, which would otherwise return without reloading
        // anything.
        Cargando = false;
        ToForm(PuntoSeleccionado);
    }

    public void DestruirFinalPoints(bool Ocultar)
    {
        try
        {
            if (PuntosSplines == null)
            {
                // The marker pool is created on first use from the PuntoVerticeSeleccionado
                // template, under the transform of Road.Road; any exception here is swallowed.
                PuntosSplines = new List1_GameObjects_PollingPTW(PuntoVerticeSeleccionado, Road.Road.transform);
            }
            PuntosSplines.ReleaseObjects(Ocultar);
        }
        catch (Exception) {}
    }

    private void OnDisable()
    {
        // On disable, the pooled markers are released with Ocultar set to true and the road's
        // direction marker is turned off.
        DestruirFinalPoints(true);
        if (Road != null)
        {
            Road.RoadDirectionVisible(false);
        }
    }

    private void OnEnable()
    {
    }

    public void ShowRoadsFinalPoints()
    {
        // Does nothing unless MostrarFinalPoints is enabled in the inspector.
        if(!MostrarFinalPoints) return;
        AssetsSpline.UpdateFromToInfo();
        // Markers are released before they are redrawn; with no asset selected they are released
        // with Ocultar set to true and the method stops here.
        DestruirFinalPoints(AssetsSpline.Seleccionado == null);
        if (AssetsSpline.Seleccionado == null) return;

        int max = Road.Road.FinalPoints.Count;
        // From and To are fractions of the road length. Example: From 0.25, To 0.5 and TotalLength
        // 400 keep the points whose DistanceFromOrigin is from 100 to 200, both ends included.
        float from = AssetsSpline.Seleccionado.AssetSplineData.From* Road.Road.TotalLength;
        float to = AssetsSpline.Seleccionado.AssetSplineData.To * Road.Road.TotalLength;

        // The same index w reads the center, left and right point lists, so each list must hold at
        // least FinalPoints.Count entries.
        for (int w = 0; w < max; w++)
        {
            GameObject Punto;
            // Each enabled side takes its own marker from the pool, places it on that side's point
            // and scales it to a quarter.
            if (AssetsSpline.Seleccionado.AssetSplineData.Centro)
            {
                if ((Road.AssetSplinePointsCenter[w].DistanceFromOrigin >= from) && (Road.AssetSplinePointsCenter[w].DistanceFromOrigin <= to))
                {
                    Punto = PuntosSplines.DameObjetoLibre();
                    Road.AssetSplinePointsCenter[w].ColorcarTransform(Punto.transform, null);
                    Punto.name = "OffsetPoint Center";
                    Punto.transform.localScale = Vector3.one * 0.25f;
                    Punto.SetActive(true);
                }
            }

            if (AssetsSpline.Seleccionado.AssetSplineData.Izquierda)
            {
                if ((Road.AssetSplinePointsLeft[w].DistanceFromOrigin >= from) && (Road.AssetSplinePointsLeft[w].DistanceFromOrigin <= to))
                {
                    Punto = PuntosSplines.DameObjetoLibre();
                    Punto.name = "OffsetPoint Left";
                    Road.AssetSplinePointsLeft[w].ColorcarTransform(Punto.transform, null);
                    Punto.transform.localScale = Vector3.one * 0.25f;
                    Punto.SetActive(true);
                }
            }
            if (AssetsSpline.Seleccionado.AssetSplineData.Derecha)
            {
                if ((Road.AssetSplinePointsRight[w].DistanceFromOrigin >= from) && (Road.AssetSplinePointsRight[w].DistanceFromOrigin <= to))
                {
                    Punto = PuntosSplines.DameObjetoLibre();
                    Punto.name = "OffsetPoint Rigth";
                    Road.AssetSplinePointsRight[w].ColorcarTransform(Punto.transform, null);
                    Punto.transform.localScale = Vector3.one * 0.25f;
                    Punto.SetActive(true);
                }
            }
        }
        // Pool objects that were not handed out during this pass are released.
        PuntosSplines.ReleaseObjectsNoUsados();
    }


    private void UpdateLongitudTrackActivo()
    { 
        // Exceptions, such as a null PuntoSeleccionado, are swallowed, and the length labels keep
        // their old values.
        try
        {
            if (Road != null)
            {
                Road.SetTrackActivo(PuntoSeleccionado.index);
                // The selected point's dimension label shows the active track length; when an
                // earlier point exists, its label shows the previous track length.
                Curva.Puntos[PuntoSeleccionado.index].CotaController.Setvalue(Road.TrackActivo.TotalLength);
                if (PuntoSeleccionado.index > 0)
                {
                    Curva.Puntos[PuntoSeleccionado.index-1].CotaController.Setvalue(Road.TrackActivoAnterior.TotalLength);
                }
            }
        }
        catch (Exception) 
        {
        }
        
    }

    public void MarcarVerticeTierra()
    {
        ShowRoadsFinalPoints();
        // Once the markers are redrawn, the PuntoVerticeSeleccionado template itself is hidden.
        PuntoVerticeSeleccionado.gameObject.SetActive(false);
    }

    public void SiguienteVertice_Click()
    {
        VerticeSeleccionado++;
        MarcarVerticeTierra();
    }

    public void AnteriorVertice_Click()
    {
        VerticeSeleccionado--;
        MarcarVerticeTierra();
    }

    public void UpdateFromCurva()
    {
        ToData(true);
        // Saves without redrawing the curve, recomputes the slider ranges from the current segment
        // length, then reloads the form.
        Calcular_CurvatureDistance();
        ToForm(PuntoSeleccionado);
    }

    private void SlidersToData()
    {
        try
        {
            // A segment length of -1 skips the control point writes and clears the selection.
            DistanciaSegmento = PuntoSeleccionado.DistanciaSegmento();
            Curva.Ancho = RoadWidth.value;
            Curva.WordlSteps = WordlSteps.value;
            // The combobox row index is cast back to TipoRoad, mirroring the cast in ToForm.
            Curva.TipoRoad = (TipoRoad)TipoRoad.ListView.SelectedIndex;
            Curva.DibujarCarretera = DibujarCarretera.isOn;
            {
                Road.Grip = Grip.value;
                Road.Drag = Drag.value;
            }

            if (DistanciaSegmento != -1)
            {
                PuntoSeleccionado.PuntoC1.localPosition = new Vector3(Curvature.value, CurvatureElevation.value, CurvatureDistance.value);
                // PuntoC2 is always the negation of PuntoC1 in local space; for example, (3, 1,
                // 10) gives (-3, -1, -10).
                PuntoSeleccionado.PuntoC2.localPosition = -PuntoSeleccionado.PuntoC1.localPosition;
                {
                    PuntoSeleccionado.Camber = Camber.value;
                    PuntoSeleccionado.Thickness = ThickNess.value;
                }
            }
            else
            {
                QuitarPuntoSeleccionado();
            }
        }
        catch (Exception) { }
    }

    private void DataToSliders(SplinePointPTWController punto)
    {
        {
            Grip.value = Road.Grip;
            Drag.value = Road.Drag;
        }
        RoadWidth.value = Curva.Ancho;
        WordlSteps.value = Curva.WordlSteps;
        if (punto != null)
        {
            // PuntoC1's x, y and z map to Curvature, CurvatureDistance from z and
            // CurvatureElevation from y, the same layout SlidersToData writes back.
            Curvature.value = punto.PuntoC1.localPosition.x;
            CurvatureDistance.value = punto.PuntoC1.localPosition.z;
            {
                Camber.value = PuntoSeleccionado.Camber;
            }
            CurvatureElevation.value = punto.PuntoC1.localPosition.y;
            ThickNess.value = PuntoSeleccionado.Thickness;
            // Slider ranges are recomputed once the values are loaded; see
            // Calcular_CurvatureDistance.
            Calcular_CurvatureDistance();
        }
    }

    public void Calcular_CurvatureDistance()
    {
        try
        {
            if(CalculandoCurvatureDistance && PuntoSeleccionado!=null) { return; }
            CalculandoCurvatureDistance = true;

            DistanciaSegmento = PuntoSeleccionado.DistanciaSegmento();

            if (DistanciaSegmento != -1)
            {
                // Each range is a multiple of the segment length. Example: length 100 with the
                // default ratios of 0.1 gives CurvatureDistance 10 to 10, Curvature -90 to 90 and
                // CurvatureElevation 10 to 10.
                CurvatureDistance.minValue = DistanciaSegmento * RatioCurvatureDistance.x;
                CurvatureDistance.maxValue = DistanciaSegmento * RatioCurvatureDistance.y;
                // A value at or past a bound moves that bound onto the value and rewrites PuntoC1
                // from the three sliders; for example, CurvatureDistance 25 against a max of 10
                // raises the max to 25.
                if (CurvatureDistance.value >= CurvatureDistance.maxValue)
                {
                    CurvatureDistance.maxValue = CurvatureDistance.value;
                    PuntoSeleccionado.PuntoC1.localPosition =
                        new Vector3(Curvature.value, CurvatureElevation.value, CurvatureDistance.value);
                }
                if (CurvatureDistance.value <= CurvatureDistance.minValue)
                {
                    CurvatureDistance.minValue = CurvatureDistance.value;
                    PuntoSeleccionado.PuntoC1.localPosition =
                        new Vector3(Curvature.value, CurvatureElevation.value, CurvatureDistance.value);
                }

                Curvature.minValue = -(DistanciaSegmento - (DistanciaSegmento * RatioCurvature.x));
                Curvature.maxValue = DistanciaSegmento - (DistanciaSegmento * RatioCurvature.y);

                if (Curvature.value >= Curvature.maxValue)
                {
                    Curvature.maxValue = Curvature.value;
                    PuntoSeleccionado.PuntoC1.localPosition =
                        new Vector3(Curvature.value, CurvatureElevation.value, CurvatureDistance.value);
                }
                if (Curvature.value <= Curvature.minValue)
                {
                    Curvature.minValue = Curvature.value;
                    PuntoSeleccionado.PuntoC1.localPosition =
                        new Vector3(Curvature.value, CurvatureElevation.value, CurvatureDistance.value);
                }

                CurvatureElevation.minValue = DistanciaSegmento*RatioCurvatureElevation.x;
                CurvatureElevation.maxValue = DistanciaSegmento*RatioCurvatureElevation.y;
                if (CurvatureElevation.value >= CurvatureElevation.maxValue)
                {
                    CurvatureElevation.maxValue = CurvatureElevation.value;
                    PuntoSeleccionado.PuntoC1.localPosition =
                        new Vector3(Curvature.value, CurvatureElevation.value, CurvatureDistance.value);
                }
                if (CurvatureElevation.value <= CurvatureElevation.minValue)
                {
                    CurvatureElevation.minValue = CurvatureElevation.value;
                    PuntoSeleccionado.PuntoC1.localPosition =
                        new Vector3(Curvature.value, CurvatureElevation.value, CurvatureDistance.value);
                }
            }
            else
            {
                QuitarPuntoSeleccionado();
            }
        }
        catch (Exception) {}

        // The flag is cleared outside the try, so an exception cannot leave the guard set.
        CalculandoCurvatureDistance = false;
    }

    public void PuntoToForm(SplinePointPTWController punto)
    {
        Pos_X.Value = punto.Punto.localPosition.x;
        Pos_Y.Value = punto.Punto.localPosition.y;
        Pos_Z.Value = punto.Punto.localPosition.z;
        {
            Camber.value = punto.Camber;
        }
        PuntoSeleccionado = punto;
        DataToSliders(PuntoSeleccionado);
    }

    public void AddTrack_Click()
    {
        if (PuntoSeleccionado != null)
        {
            // The new point is placed forward along world Z from the selected point, by a quarter
            // of the camera-to-point distance; a camera 40 units away gives an offset of 10.
            PuntoSeleccionado = Curva.InsertPunto(BezierEditor, PuntoSeleccionado, PuntoSeleccionado.transform.position + Vector3.forward*((Vector3.Distance(Camera.main.transform.position, PuntoSeleccionado.transform.position))*0.25f));
            // The new point starts with zeroed curvature sliders, which SlidersToData then writes
            // into its control points.
            Curvature.value = 0;
            CurvatureDistance.value = 0;
            CurvatureElevation.value = 0;
            SlidersToData();
            // The road is rebuilt from the curve XML before ReInit refreshes the panel for the new
            // point.
            Road.FromXML(Curva.ToXML().ToString(),true,true);
            ReInit(Curva, PuntoSeleccionado);
        }
    }

    public void RemoveTrack_Click()
    {
        if (PuntoSeleccionado != null)
        {
            Curva.RemovePunto(PuntoSeleccionado);
            Road.FromXML(Curva.ToXML().ToString(),true,true);
            ReInit(Curva, PuntoSeleccionado);
        }
    }

    public void PreviousTrack_Click()
    {
        PuntoSeleccionado = Curva.PreviousTrack(PuntoSeleccionado);
        FindPuntoSeleccionado_Click();
    }
    public void NextTrack_Click()
    {
        PuntoSeleccionado = Curva.NextTrack(PuntoSeleccionado);
        FindPuntoSeleccionado_Click();
    }

    public void FindPuntoSeleccionado_Click()
    {
        if (PuntoSeleccionado != null)
        {

            var FovDistance = PuntoSeleccionado.DistanciaSegmento();
            // Clamps the framing distance: 300 becomes 200 and -1 becomes 10. Half the result goes
            // to EncontrarObjeto, so 200 gives 100.
            FovDistance = FovDistance > 200 ? 200 : FovDistance;
            FovDistance = FovDistance < 0 ? 10 : FovDistance;
            CintaMain.EncontrarObjeto(PuntoSeleccionado.gameObject, FovDistance * 0.5f, false, true);
        }
    }

    void Start()
    {
        
    }

    void Update()
    {
        UpdateTrackActivoInfo();
    }

    private void UpdateTrackActivoInfo()
    {
        if (Road != null)
        {
            // The info panel shows while either the active or the previous track is selected;
            // otherwise the line at the end hides it.
            if (Road.TrackActivoSeleccionado||Road.TrackActivoAnteriorSeleccionado)
            {
                // The total adds only the selected tracks. Example: previous 12.5 and active 30,
                // both selected, show 12.50, 30.00 and 42.50.
                float Longitudtotal = 0;
                PanelTrackInfo.SetActive(true);
                LongitudTramo.text = Road.TrackActivo.TotalLength.ToString("0.00");
                if (Road.TrackActivoAnteriorSeleccionado)
                {
                    Longitudtotal = Road.TrackActivoAnterior.TotalLength;
                    LongitudTramo0.text = Road.TrackActivoAnterior.TotalLength.ToString("0.00");
                }
                else
                {
                    LongitudTramo0.text = "---";
                }
                if (Road.TrackActivoSeleccionado)
                {
                    LongitudTramo.text = Road.TrackActivo.TotalLength.ToString("0.00");
                    Longitudtotal += Road.TrackActivo.TotalLength;
                }
                else
                {
                    LongitudTramo.text = "---";
                }

                LongitudTotal.text = Longitudtotal.ToString("0.00");
                return;
            }
        }
        PanelTrackInfo.SetActive(false);
    }

    internal void QuitarPuntoSeleccionado()
    {
        // Clearing the selection covers the track properties and hides the remove button. With a
        // road bound, it also passes -1 to SetTrackActivo and rebuilds the road's colliders.
        PuntoSeleccionado = null;
        TaparTrackProperties.SetActive(true);
        RemoveTrack.SetActive(false);
        if(Road!=null)
        {
            Road.SetTrackActivo(-1);
            Road.CrearColliders();
        }
    }
}
