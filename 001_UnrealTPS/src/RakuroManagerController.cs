using System;
using System.Collections.Generic;
using UIWidgets;
using Unity.Mathematics;
using UnityEngine;
using UnityEngine.UI;
using Color = UnityEngine.Color;
using Object = System.Object;
using Random = UnityEngine.Random;

#if false // second copy of OpcionActivaRakuro; OpcionActivaRakuro is built from 001_UnrealTPS/src/Enumeraciones_Estaticos_Interfaces.cs
public enum OpcionActivaRakuro { Rakuro, ExtrudePath }
#endif
public class RakuroManagerController : MonoBehaviour
{
    private Transform t;
    public List<BeizerCurvasTemplate> CurvasTemplates = new List<BeizerCurvasTemplate>();
    public int HorizontalResolution = 64;
    public float RevolutionAngle = 360;
    public Vector2 TextureSize = new Vector2(512,512);
    public RangeSliderFloat U, V, X, Y;
    //Panel Options

    public Material LineMat;
    public GameObject CurvaTemplateBotonItem;
    public GameObject PanelOpciones;
    public Text SplineSection, ExtrudePath;
    public Button PathExtrude, SetSpine, SetPath;
    public Switch Closed;
    public GizmoRotacionController GizmoRotacionController;
    private PTWGizmos PTWGizmos = new PTWGizmos();

    public Material LineRendererMaterial;
    public GameObject CotaRakuroItem;
    public OpcionActivaRakuro OpcionActivaRakuro;

    public GameObject PanelSelectedSplineProperties;
    public Toggle CamaraOrtografica;
    public BezierEditorPTW BezierManager;
    public Text VerticesCount;
    public Material DefaultMaterial;
    public List<RakuroObject> ObjetosRakuro = new List<RakuroObject>();
    //Camara
    public Camera PreviewCamara;
    public RawImage PreviewImage;
    public GraphicsRayCastOverGUIGameObject GraphicsRayCastOverGUIGameObject;
    private MoveCamera MoveCamera;
    public MoveCamaraOrtografica BeizerCam;
    public bool Reverse = false;

    public bool FlatSection = false;
    public bool FlatRotation = false;

    public bool saveAlphaChannel = true;
    public RangeSliderFloat HorizontalResolutionSlider,RevolutionAngleSlider;

    public Combobox ComboboxTipoSpline;
    public InputField NombreSpline;
    //Segment Count
    public Spinner SEGMENT_COUNT;
    public Text SEGMENT_COUNT_Label;
    public GameObject SegmenPoints;
    private List<Vector3> TangentesSplines = new List<Vector3>();
    private bool CreandoMalla = false;
    public RakuroObject RakuroObjectSeleccionado;
    private BezierCurveController CurvaActiva;
    bool CargandoDatos = false;

    void Start()
    {
        PTWGizmos.lineMaterial = new Material(LineMat);
        Transform ta = new GameObject().transform;
    }
    void CrearCurvasTemplates()
    {
        // The original button serves only as a template. It stays hidden, and one visible clone is
        // made per curve template.
        CurvaTemplateBotonItem.SetActive(false);
        for (int i = 0, len = this.CurvasTemplates.Count; i < len; i++)
        {
            GameObject g =  Instantiate(CurvaTemplateBotonItem, CurvaTemplateBotonItem.transform.parent);
            g.SetActive(true);
            g.GetComponentInChildren<Text>().text = this.CurvasTemplates[i].Nombre;
            g.name = this.CurvasTemplates[i].Nombre;
        }
    }
    void OnRenderObject()
    {
        if (PathOrientado != null)
        {
            PTWGizmos.color = Color.red;
            
            PTWGizmos.color = Color.red;
            int iLen = TangentesSplines.Count;
            // The loop stops one short, so the last tangent sample is not drawn.
            for (int i = 0; i < iLen - 1; i++)
            {
                Vector3 p = TangentesSplines[i];        
                PTWGizmos.DrawLine(p, p + new Vector3(0.01f, 0.01f, 0.01f), Color.red, 1, Vector3.zero);
            }
            PTWGizmos.color = Color.green;
            iLen = PathOrientado.Count;
            for (int i = 0; i < iLen - 1; i++)
            {
                Vector3 p = PathOrientado[i].position;
                Vector3 p2 = PathOrientado[i + 1].position;
                PTWGizmos.DrawLine(p, p2, Color.red, 1, Vector3.zero);
            }

            PTWGizmos.color = Color.blue;
        }
    }

    public void Boton_Click(GameObject llamador)
    {
        // Templates are matched by button name. Duplicate names resolve to the first template.
        BeizerCurvasTemplate b =  CurvasTemplates.Find(e => e.Nombre == llamador.name);
        if (b != null)
        {
            AddSpineOrPath(b.XML, b.Nombre);
        }
    }
    void Awake()
    {
        CrearCurvasTemplates();

        SetPath.gameObject.SetActive(false);
        SetSpine.gameObject.SetActive(false);

        BezierManager.BezierModificadoEvent += BezierManager_BezierModificadoEvent;
        BezierManager.BeziersSeleccionadoEvent += BezierManager_BeziersSeleccionadoEvent;

        BezierManager.FinAnimacionCamaraMoveCamera_Event += BezierManager_FinAnimacionCamaraMoveCamera_Event;
        GizmoRotacionController.GizmoRotacionClickEvent += GizmoRotacionController_GizmoRotacionClickEvent;
        // The preview render target is a quarter of the screen width and half its height, with a
        // 24-bit depth buffer. For example, a 1920x1080 screen gives a 480x540 texture. It is
        // sized once here and does not follow later screen resizes.
        PreviewCamara.targetTexture =  new RenderTexture((int) (Screen.width*0.25f), (int) (Screen.height*0.5f), 24);
        PreviewImage.texture = PreviewCamara.targetTexture;
        MoveCamera = PreviewCamara.GetComponentInChildren<MoveCamera>(true);
        // The panel-wide resolution and angle start from whatever the sliders hold when the panel
        // wakes, not from the serialized defaults.
        HorizontalResolution = (int)HorizontalResolutionSlider.ValueMax;
        RevolutionAngle = (int)RevolutionAngleSlider.ValueMax;
        PanelSelectedSplineProperties.SetActive(false);
    }

    void OnDestroy()
    {
        // The handlers are removed so that the editor and gizmo, which may outlive this panel,
        // stop calling a destroyed object.
        BezierManager.BezierModificadoEvent -= BezierManager_BezierModificadoEvent;
        BezierManager.BeziersSeleccionadoEvent -= BezierManager_BeziersSeleccionadoEvent;

        BezierManager.FinAnimacionCamaraMoveCamera_Event -= BezierManager_FinAnimacionCamaraMoveCamera_Event;
        GizmoRotacionController.GizmoRotacionClickEvent -= GizmoRotacionController_GizmoRotacionClickEvent;

    }

    private void BezierManager_FinAnimacionCamaraMoveCamera_Event(GizmoRotacionTipo gizmo)
    {
        GizmoRotacionController.FinAnimacion(gizmo);
    }

    private void GizmoRotacionController_GizmoRotacionClickEvent(GizmoRotacionTipo gizmo, ref Camera Camara)
    {
        switch (gizmo)
        {
            case GizmoRotacionTipo.Up:
                TopCam_Click();
                break;
            case GizmoRotacionTipo.Down:
                DownCam_Click();
                break;
            case GizmoRotacionTipo.Front:
                FrontalCam_Click();
                break;
            case GizmoRotacionTipo.Back:
                RearCam_Click();
                break;
            case GizmoRotacionTipo.Left:
                LeftCam_Click();
                break;
            case GizmoRotacionTipo.Rigth:
                RigthCam_Click();
                break;
            case GizmoRotacionTipo.Cubo:
                CamaraOrtografica.isOn = !CamaraOrtografica.isOn;
                break;
            case GizmoRotacionTipo.Null:
                break;
        }

        // The ref parameter returns the orthographic camera after the view change, whatever gizmo
        // was clicked.
        Camara = BezierManager.MoveCamaraOrtografica.Camara;
    }

    private void BezierManager_BeziersSeleccionadoEvent(BezierCurveController Curva)
    {
        // While the user is picking a path, the next clicked curve becomes the selected object's
        // extrusion path instead of the active curve. All splines are then shown again.
        if (SeleccionandoPath)
        {
            PanelOpciones.SetActive(true);
            SeleccionandoPath = false;
            RakuroObjectSeleccionado.PathToExtrude = null;
            RakuroObject objetoPath = DameObjeto(Curva);
            RakuroObjectSeleccionado.PathToExtrude = Curva;
            // The path's own object records its parent, which lets path edits rebuild that parent.
            objetoPath.RakuroPadre = RakuroObjectSeleccionado;

            CurvaToForm(CurvaActiva);

            for (int i = 0, len = ObjetosRakuro.Count; i < len; i++)
            {
                ObjetosRakuro[i].Spline.Visible(true);
            }
            return;
        }
        CurvaActiva = Curva;
        CurvaToForm(Curva);
    }

    public void TopCam_Click()
    {
        BezierManager.TopCam_Click();
    }

    public void FrontalCam_Click()
    {
        BezierManager.FrontalCam_Click();
    }
    public void RearCam_Click()
    {
        BezierManager.RearCam_Click();
    }
    public void DownCam_Click()
    {
        BezierManager.DownCam_Click();
    }
    public void LeftCam_Click()
    {
        BezierManager.LeftCam_Click();
    }
    public void RigthCam_Click()
    {
        BezierManager.RigthCam_Click();
    }
    bool SeleccionandoPath = false;
    public void SetPath_Click()
    {
        ModoSeleccionarPath();
    }
    
    void ModoSeleccionarPath()
    {
        // Selection mode starts only if at least one Path curve exists. Otherwise every spline is
        // shown again and the options panel stays open.
        SeleccionandoPath = false;
        for (int i = 0, len = ObjetosRakuro.Count; i < len; i++)
        {
            if (ObjetosRakuro[i].Spline.TipoSpline == TipoSpline.Path)
            {
                ObjetosRakuro[i].Spline.Visible(true);
                        SeleccionandoPath = true;
            }
            else
            {
                ObjetosRakuro[i].Spline.Visible(false);
            }

        }
        /// Ocultar el Panel de opciones
        if (SeleccionandoPath)
        {
            PanelOpciones.SetActive(false);
        }
        else
        {
            for (int i = 0, len = ObjetosRakuro.Count; i < len; i++)
            {
                ObjetosRakuro[i].Spline.Visible(true);

            }
        }
    }


    public void SetSpine_Click()
    {
        RakuroObjectSeleccionado.TipoRakuro = TipoRakuro.RakuroPathExtrude;
        RakuroObjectSeleccionado.Spline = CurvaActiva;
    }

    void CurvaToForm(BezierCurveController curva)
    {

        SetPath.gameObject.SetActive(true);
        SetSpine.gameObject.SetActive(true);
        // While this flag is true, FromToCurva ignores the change events raised by the assignments
        // below. It must be cleared at the end.
        CargandoDatos = true;
        RakuroObjectSeleccionado = DameObjeto(curva);
        HorizontalResolutionSlider.ValueMax = RakuroObjectSeleccionado.HorizontalResolution;
        RevolutionAngleSlider.ValueMax = RakuroObjectSeleccionado.RevolutionAngle;

        NombreSpline.text = curva.NombreSpline;
        // The list is selected by the enum's integer value, so its entries must stay in TipoSpline
        // order. FromToCurva casts the index back the same way.
        ComboboxTipoSpline.ListView.Select((int)curva.TipoSpline);

        // The spline type can only be changed while the object is undefined or a path extrusion.
        // Other kinds keep their type.
        ComboboxTipoSpline.ToggleButton.interactable = RakuroObjectSeleccionado.TipoRakuro == TipoRakuro.NoDefinido || RakuroObjectSeleccionado.TipoRakuro == TipoRakuro.RakuroPathExtrude;

        PanelSelectedSplineProperties.SetActive(true);

        // Without a selected point the segment controls are disabled and show neutral values.
        SEGMENT_COUNT.interactable = curva.PuntoSeleccionado != null;
        SEGMENT_COUNT.Value = curva.PuntoSeleccionado != null ? curva.PuntoSeleccionado.SEGMENT_COUNT : 0;
        SEGMENT_COUNT_Label.text = curva.PuntoSeleccionado != null ? curva.PuntoSeleccionado.name :"Select Point";

        U.ValueMax = curva.PuntoSeleccionado != null ? curva.PuntoSeleccionado.UV.x : 0;
        V.ValueMax = curva.PuntoSeleccionado != null ? curva.PuntoSeleccionado.UV.y : 0;
        X.ValueMax = curva.PuntoSeleccionado != null ? curva.PuntoSeleccionado.Normal.x : 0;
        Y.ValueMax = curva.PuntoSeleccionado != null ? curva.PuntoSeleccionado.Normal.y : 0;
        SegmenPoints.SetActive(curva.PuntoSeleccionado != null ) ;
        Closed.IsOn = curva.Closed;
        Closed.interactable = curva.CanClosed;


        if (curva.TipoSpline == TipoSpline.Spline)
        {
            PathExtrude.gameObject.SetActive(true);
            SplineSection.text = curva.name;
            if (RakuroObjectSeleccionado.PathToExtrude != null)
            {
                ExtrudePath.text = RakuroObjectSeleccionado.PathToExtrude.name;
            }
            else
            {
                ExtrudePath.text = "Select Spline Path";
            }


        }
        else
        {
            PathExtrude.gameObject.SetActive(false);
            ExtrudePath.text = curva.name;


            if (RakuroObjectSeleccionado.Spline != null)
            {
                SplineSection.text = RakuroObjectSeleccionado.Spline.name;
            }
            else
            {
                SplineSection.text = "Select Spline Section";
            }
        }

        CargandoDatos = false;
    }

    public void FromToCurva()
    {
        // CurvaToForm sets widget values, and those widgets fire change callbacks that land here.
        // This guard stops a half-loaded form from being written back into the curve.
        if (CargandoDatos) return;
        RakuroObjectSeleccionado.HorizontalResolution = (int)HorizontalResolutionSlider.ValueMax;
        RakuroObjectSeleccionado.RevolutionAngle = RevolutionAngleSlider.ValueMax;
        RakuroObjectSeleccionado.Spline.NombreSpline = NombreSpline.text;
        RakuroObjectSeleccionado.Spline.TipoSpline = (TipoSpline) ComboboxTipoSpline.ListView.SelectedIndex;
        if (RakuroObjectSeleccionado.Spline.PuntoSeleccionado != null)
        {
            RakuroObjectSeleccionado.Spline.PuntoSeleccionado.UV = new Vector2(U.ValueMax, V.ValueMax);
            RakuroObjectSeleccionado.Spline.PuntoSeleccionado.Normal = new Vector2(X.ValueMax, Y.ValueMax);
        }

        switch (RakuroObjectSeleccionado.Spline.TipoSpline)
        {
            case TipoSpline.Spline:
                RakuroObjectSeleccionado.Spline.Closed = Closed.IsOn;
                if (RakuroObjectSeleccionado.Spline.PuntoSeleccionado != null)
                {
                    RakuroObjectSeleccionado.Spline.PuntoSeleccionado.SEGMENT_COUNT = SEGMENT_COUNT.Value;

                }

                break;
            case TipoSpline.Path:
                RakuroObjectSeleccionado.PathToExtrude.Closed = Closed.IsOn;
                if (RakuroObjectSeleccionado.PathToExtrude.PuntoSeleccionado != null)
                {
                    RakuroObjectSeleccionado.PathToExtrude.PuntoSeleccionado.SEGMENT_COUNT = SEGMENT_COUNT.Value;

                }

                break;
        }

        PanelSelectedSplineProperties.SetActive(true);
        BezierManager.UpdateCurva(true);
    }

    public void PathExtrude_Click()
    {
        BezierManager.Curva = RakuroObjectSeleccionado.PathToExtrude;
    }

    public void TipoSplineSelect(int index, string nombre)
    {
        FromToCurva();
    }

    /// <summary>
    /// This returns the object that owns the curve, matched by instance ID. Section splines are
    /// matched on Spline and paths on PathToExtrude. If no owner exists, one is created along with
    /// its dimension item, so repeated calls for the same curve give the same object.
    /// </summary>
    public RakuroObject DameObjeto(BezierCurveController Curva)
    {
        if (Curva.TipoSpline == TipoSpline.Spline)
        {
            RakuroObject objetoRakuro = ObjetosRakuro.Find(e=>e.Spline != null &&  e.Spline.GetInstanceID() == Curva.GetInstanceID());
            if (objetoRakuro == null)
            {
                GameObject go = Instantiate(CotaRakuroItem);
                go.SetActive(true);
                objetoRakuro = new RakuroObject(Curva, DefaultMaterial, LineRendererMaterial, go);

                ObjetosRakuro.Add(objetoRakuro);
            }

            return objetoRakuro;
        }
        RakuroObject op = ObjetosRakuro.Find(e => e.PathToExtrude != null && e.PathToExtrude.GetInstanceID() == Curva.GetInstanceID());
        if (op == null)
        {
            GameObject go = Instantiate(CotaRakuroItem);
            go.SetActive(true);
            op = new RakuroObject(Curva, DefaultMaterial, LineRendererMaterial, go);

            ObjetosRakuro.Add(op);
        }

        return op;
    }

    /// <summary>
    /// A modified curve rebuilds according to its object's kind. An object whose kind is not yet
    /// defined is classified once, using the active accordion option.
    /// </summary>
    private void BezierManager_BezierModificadoEvent(BezierCurveController Curva)
    {
        if (Curva == null) return;
        RakuroObjectSeleccionado = DameObjeto(Curva);
        switch (RakuroObjectSeleccionado.TipoRakuro)
        {
            case TipoRakuro.NoDefinido:
                switch (OpcionActivaRakuro)
                {
                    case OpcionActivaRakuro.Rakuro:
                        // In revolve mode only section splines get a mesh, and their kind is fixed
                        // to Rakuro from then on.
                        if (RakuroObjectSeleccionado.Spline.TipoSpline == TipoSpline.Spline)
                        {
                            RakuroObjectSeleccionado.TipoRakuro = TipoRakuro.Rakuro;
                            Crear_Rakuro(RakuroObjectSeleccionado);
                        }
                            
                        break;
                    case OpcionActivaRakuro.ExtrudePath:
                        

                            if (RakuroObjectSeleccionado.Spline != null && RakuroObjectSeleccionado.Spline.TipoSpline == TipoSpline.Spline)
                            {
                                RakuroObjectSeleccionado.TipoRakuro = TipoRakuro.RakuroPathExtrude;
                            }
                            else
                            {
                                // A path-only object reuses its path as Spline, so that later code
                                // reading Spline is not left with null.
                                RakuroObjectSeleccionado.Spline = RakuroObjectSeleccionado.PathToExtrude;
                                RakuroObjectSeleccionado.TipoRakuro = TipoRakuro.Path;
                            }
                            
                        break;
                }
                break;
            case TipoRakuro.Rakuro:
                Crear_Rakuro(RakuroObjectSeleccionado);

                break;
            case TipoRakuro.RakuroPathExtrude:
                Crear_SplinePath(RakuroObjectSeleccionado);
                break;
            case TipoRakuro.Path:
                // A path has no mesh of its own. Editing it rebuilds the extrusion of the section
                // it was attached to, if any.
                if (RakuroObjectSeleccionado.RakuroPadre != null)
                {
                    Crear_SplinePath(RakuroObjectSeleccionado.RakuroPadre);
                }

                break;
            default:
                return;
        }
    }

    

    public void CurvaSeleccionada_ToXML()
    {
        BezierManager.CurvaSeleccionada_ToXML();
    }

    public void CurvaFromXML_Click()
    {
        BezierManager.CurvaFromXML_Click(BezierManager.CurvaXML);
    }

    void Crear_SplinePath(RakuroObject Objeto)
    {
        if (Objeto.PathToExtrude != null && Objeto.Spline != null)
        {
            // This reentrancy guard matters because rebuilding the mesh can raise further
            // modification events. A nested call returns at once instead of rebuilding mid-build.
            if (CreandoMalla) return;
            CreandoMalla = true;
            
            var vertices = Objeto.Spline.Vertices;
            
            try
            {
                CreandoMalla = true;
                
                Objeto.DestroyMesh();
                // The path is parented under the section spline only when it is not already there,
                // which avoids reparenting on every rebuild.
                if (Objeto.PathToExtrude.transform.parent != Objeto.Spline.transform)
                {
                    Objeto.PathToExtrude.AsicarA(Objeto.Spline);
                }

                // The three components are added once per object and reused on later rebuilds. The
                // check relies on SplineMono alone, so all three are expected to exist together.
                if (Objeto.ObjetoRakuro.SplineMono == null)
                {
                    Objeto.ObjetoRakuro.SplineMono = Objeto.ObjetoRakuro.gameObject.AddComponent<Spline1>();

                    Objeto.ObjetoRakuro.SplineExtrusion = Objeto.ObjetoRakuro.gameObject.AddComponent<SplineExtrusion1>();

                    Objeto.ObjetoRakuro.MeshCollider = Objeto.ObjetoRakuro.gameObject.AddComponent<MeshCollider>();
                }

                var Spline = Objeto.ObjetoRakuro.SplineMono;
                var SplineExtrusion = Objeto.ObjetoRakuro.SplineExtrusion;
                var MeshCollider = Objeto.ObjetoRakuro.MeshCollider;



                // The node list is rebuilt from scratch from the path vertices on every rebuild.
                Spline.Reset();
                int iLen = Objeto.PathToExtrude.VerticesPath.Count;
                for (int i = 0; i < iLen; i++)
                {
                    SplineNode SplineNode = new SplineNode(Objeto.PathToExtrude.VerticesPath[i].point, Objeto.PathToExtrude.VerticesPath[i].Direction);
                    Spline.AddNode(SplineNode);
                }

                iLen = Objeto.Spline.VerticesPath.Count;

                SplineExtrusion.Init();
                // The shape is re-filled from the section spline after Init, so stale vertices
                // from a previous build never remain.
                SplineExtrusion.ShapeVertices.Clear();

                for (int i = 0; i < iLen; i++)
                {
                    SplineExtrusion.ShapeVertices.Add(Objeto.Spline.VerticesPath[i]);

                }

                SplineExtrusion.GenerateMesh();

                // The collider shares the generated mesh, so picking matches the visible geometry.
                MeshCollider.sharedMesh = SplineExtrusion.mf.sharedMesh;

                // Texture failures are only logged, so the mesh and collider built above remain in
                // place.
                try
                {
                    Texture2D txtura = CreateUVTexture(TextureSize, new Color(1, 0, 1, 1), SplineExtrusion.mf.sharedMesh.uv,
                    SplineExtrusion.mf.sharedMesh.triangles);

                    Objeto.AplicarTexturaSecundaria(txtura);
                }
                catch (System.Exception y)
                {
                    DebugPTW.Log(y.Message);
                }

                TangentesSplines.Clear();

                // This samples the tangent about 1000 times across the parameter range 0 to 1, for
                // the debug gizmo drawn in OnRenderObject.
                if (this.SplineSeleccionado != null)
                {
                    for (float i = 0; i <1; i+=0.001f)
                    {
                        TangentesSplines.Add( this.SplineSeleccionado.GetTangentAlongSpline(i));                    
                    }
                }

                VerticesCount.text = Objeto.vertexCount.ToString();
                Objeto.UpdateCotaAncho();
            }
            catch (Exception)
            {


            }
            // The flag is reset after the catch, so a failed build still allows the next rebuild.
            CreandoMalla = false;
        }
    }

    public void Crear_Rakuro(RakuroObject Objeto)
    {
        // The object takes the panel-wide values here, not its own stored ones.
        Objeto.HorizontalResolution = HorizontalResolution;
        Objeto.RevolutionAngle = RevolutionAngle;
        var vertices = Objeto.Spline.Vertices;
        // Resolution and angle are copied onto the object before the guard, so a skipped build
        // still records the latest panel values.
        if (CreandoMalla) return;

            try
        {
            CreandoMalla = true;
            Objeto.DestroyMesh();
            VerticesCount.text = Objeto.vertexCount.ToString();
            Objeto.AplicarTexturaSecundaria(CreateUVTexture(TextureSize, new Color(1, 0, 1, 1), Objeto.sharedMesh.uv,
            Objeto.sharedMesh.triangles));

            Objeto.UpdateCotaAncho();
        }
            catch (Exception)
            {


            }
            CreandoMalla = false;
        
    }


    /// <summary>
    /// This is an integer Bresenham line. Negative coordinates are clamped to 0 first, so
    /// off-texture points collapse onto the left or bottom edge.
    /// </summary>
    private void DrawLineToTexture(Vector2 posA, Vector2 posB, Texture2D texture, Color lineColor)
    {

        if (posA.x < 0) posA.x = 0;
        if (posA.y < 0) posA.y = 0;
        if (posB.x < 0) posB.x = 0;
        if (posB.y < 0) posB.y = 0;

        int dx = Mathf.Abs((int)posB.x - (int)posA.x);
        int dy = Mathf.Abs((int)posB.y - (int)posA.y);
        int sx = (int)posA.x < (int)posB.x ? 1 : -1;
        int sy = (int)posA.y < (int)posB.y ? 1 : -1;
        int err = dx - dy;

        // The loop stops as soon as A reaches B without plotting it, so B is painted up front. For
        // (0,0)→(3,1): dx=3 and dy=1, and the loop plots (0,0), (1,0), (2,1) before it reaches
        // (3,1).
        texture.SetPixel((int)posB.x, (int)posB.y, lineColor);

        while ((int)posA.x != (int)posB.x || (int)posA.y != (int)posB.y)
        {
            texture.SetPixel((int)posA.x, (int)posA.y, lineColor);
            int err2 = err * 2;

            // The error term decides whether to step x, y or both. Starting with err=dx-dy keeps
            // the steps balanced along the dominant axis.
            if (err2 > -dy)
            {
                err -= dy;
                posA.x += sx;
            }

            if (err2 < dx)
            {
                err += dx;
                posA.y += sy;
            }
        }
    }

    Texture2D CreateUVTexture(Vector2 TextureSize, Color lineColor, Vector2[] uv, int[] triangles)
    {
        return CreateUVTexture((int)TextureSize.x, (int)TextureSize.y, lineColor, uv, triangles);

    }

    Texture2D CreateUVTexture(int width, int height, Color lineColor, Vector2[] uv, int[] triangles)
    {
        // A new texture is allocated on every rebuild, and the wireframe is drawn over its default
        // contents.
        Texture2D texture = new Texture2D(width, height);


        for (int i = 0; i < triangles.Length; i += 3)
        {
            // Both UV axes are scaled by the texture width. With a 512x512 texture, UV (0.5, 0.25)
            // maps to pixel (256, 128). Each triangle draws its three edges as separate lines.
            DrawLineToTexture(uv[triangles[i + 1]] * texture.width, uv[triangles[i + 0]] * texture.width, texture, lineColor);
            DrawLineToTexture(uv[triangles[i + 2]] * texture.width, uv[triangles[i + 1]] * texture.width, texture, lineColor);
            DrawLineToTexture(uv[triangles[i + 2]] * texture.width, uv[triangles[i + 0]] * texture.width, texture, lineColor);
        }
        // Apply uploads the SetPixel changes to the GPU. Without it the texture would show none of
        // the drawn lines.
        texture.Apply();
        return texture;
    }

    public void AcordeonToggle(AccordionItem item)
    {
        if (item.Open)
        {


            // The accordion item index is cast straight to the enum, so the item order must match
            // Rakuro=0 and ExtrudePath=1.
            this.OpcionActivaRakuro = (OpcionActivaRakuro)item.index;
        }
    }
    private SplinePTW SplineSeleccionado;

    private List<OrientedPoint> PathOrientado;
    public void AddSpline_Click()
    {
        AddSpineOrPath("", "New Spline");
        // The type is set after the form has loaded, so the form shows the curve's previous type
        // until the next refresh.
        CurvaActiva.TipoSpline = TipoSpline.Spline;
    }
    public void AddSpineOrPath(string XML, string Nombre)
    {
        CurvaActiva = BezierManager.CrearCurva(true, XML);
        CurvaActiva.NombreSpline = Nombre;
        DameObjeto(CurvaActiva);
        CurvaToForm(CurvaActiva);
    }
    public void AddPath_Click()
    {
        AddSpineOrPath("", "New Spine Path");
        CurvaActiva.TipoSpline = TipoSpline.Path;
    }
    // Update is called once per frame
    void Update()
    {
        // The preview camera and the orthographic editor camera are mutually exclusive each frame,
        // and control goes to whichever one the pointer is over.
        MoveCamera.enabled = GraphicsRayCastOverGUIGameObject.OverLayerMask;
        BeizerCam.enabled = !MoveCamera.enabled;
    }

    public void ResetCamOrigin_Click()
    {
        BezierManager.ResetCam();
        // After a reset the view is forced back to orthographic. Changing the toggle also fires
        // its change handler.
        CamaraOrtografica.isOn = true;
    }

    public void CamaraOrtografica_ChangeValue()
    {
        BezierManager.Ortografica(CamaraOrtografica.isOn);
    }

    public void HorizontalResolution_Change()
    {
        HorizontalResolution = (int)HorizontalResolutionSlider.ValueMax;
        if (RakuroObjectSeleccionado != null)
        {
            // Changing resolution or angle reuses the modification path, so the selected object
            // rebuilds under its current kind.
            BezierManager_BezierModificadoEvent(RakuroObjectSeleccionado.Spline);

        }
    }
    public void RevolutionAngle_Change()
    {
        RevolutionAngle = (int)RevolutionAngleSlider.ValueMax;
        if (RakuroObjectSeleccionado != null)
        {
            BezierManager_BezierModificadoEvent(RakuroObjectSeleccionado.Spline);
        }
    }
}
