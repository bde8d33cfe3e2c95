/*
 * Draws one measurement annotation, either a distance between two vertices, an angle at three
 * vertices or a surface area, each time its owner calls OnRenderObjectPTW, which picks a routine
 * from CotaData.TipoCota. Each routine reads vertex positions from CotaData and writes derived
 * values back into it (Distancia, DireccionRecta, Angulo). It then draws lines, discs and cones
 * through immediate-mode helpers, sets the label text, and turns the label transform so its
 * readable side faces the camera before sizing the background panel to the text. Awake must run
 * first to cache LabelTransform and PanelRecttransform, and _camera and _cameraTransform must be
 * assigned before rendering; the parent controller does this in AddCota. Clicks are passed to the
 * parent (Padre) for deletion or selection handling.
 */
using PorralCore;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using RTEditor_V12;

public class CotaController : MonoBehaviour
{
    public CotaData _CotaData;
    /// <summary>
    /// The getter returns the field as is; the setter also adjusts the panel for surface
    /// measurements, so assign through the property rather than the field.
    /// </summary>
    public CotaData CotaData
    {
        get
        {
            return _CotaData;
        }

        set
        {
            _CotaData = value;
            // For surface measurements the panel keeps its world x and y but gets z forced to 0;
            // other types leave the panel where it is. A null value throws here because TipoCota
            // is read right after assignment.
            if (_CotaData.TipoCota == TipoCotaPTW.Superficie)
                Panel.rectTransform.position = new Vector3(Panel.rectTransform.position.x, Panel.rectTransform.position.y,0);
        }
    }
    public Vector3 CamaraRotation;
    public Vector3 LabelRotation;
    public Vector3 CamaraRotation_menos_LabelRotacion;
    public Vector3 LabelFoward;
    public Vector3 Angles;

    [SerializeField] protected float _gizmoBaseScale = 0.77f;         // Gizmo Scale base
    [SerializeField] private float _axisLength = 5.0f;                  // Length of the axis area floating mesh

    [SerializeField] private float _arrowConeRadius = 0.4f;           // Controles the Radius of the axis cone mesh
    [SerializeField] private float _arrowConeLength = 1.19f;         // Controles the Length of the axis cone mesh

    public LookatCamera LookatCamera;
    protected int[] _axesStencilRefValues = new int[3] { 0xfc, 0xfd, 0xfe };         // Stencil write values

    public TextMeshPro Label;
    public Transform PuntoMedioTransform;
    private bool _seleccionada;

    public bool ErrorCota;
    public Quaternion CotaRotation;

    /// <summary>
    /// Every listed TipoCota toggles the same icon; any other TipoCota value still updates the
    /// field but leaves the icon unchanged. CotaData must be set before this setter runs.
    /// </summary>
    public bool Seleccionada
    {
        get
        {
            return _seleccionada;
        }
        set
        {
            _seleccionada = value;
            switch (CotaData.TipoCota)
            {
                case TipoCotaPTW.Distancia:
                    SeleccionadaIcon.SetActive(_seleccionada);
                    break;
                case TipoCotaPTW.Angulo:
                    SeleccionadaIcon.SetActive(_seleccionada);
                    break;
                case TipoCotaPTW.Superficie:
                    SeleccionadaIcon.SetActive(_seleccionada);
                    break;
            }
        }
    }
    public Image Panel;

    public RectTransform PanelRecttransform;
    public Camera _camera;
    public Transform _cameraTransform;
    public Transform LabelTransform;
    public GameObject SeleccionadaIcon;

    public Vector3 DesdeOffset;
    public Vector3 HastaOffset;

    /// <summary>
    /// True only when every vertex is editable; a cota with an empty vertex list counts as
    /// editable.
    /// </summary>
    public bool Editable
    {
        get
        {
            for (int i = 0, iMax = CotaData.Vertices.Count; i < iMax; i++)
            {
                if (!CotaData.Vertices[i].Editable)
                    return false;
            }
            return true;
        }
    }

    public CotasVerticesPTWController Padre;

    /// <summary>
    /// Returns a factor that keeps gizmos near a constant on-screen size. Orthographic: 0.77 *
    /// orthographicSize 5 / (1000 px height * 0.02) = 0.1925. Perspective: 0.77 * distance 10 /
    /// (1000 * 0.045) ≈ 0.171, so the factor grows linearly with distance from the camera.
    /// </summary>
    protected float CalculateGizmoScale(Transform transform)
    {
        if (_camera.orthographic)
        {
            float pixelsPerUnit = 0.02f;
            return _gizmoBaseScale * _camera.orthographicSize / (_camera.pixelRect.height * pixelsPerUnit);
        }
        else
        {
            Vector3 v = transform.position - _cameraTransform.position;
            return _gizmoBaseScale * v.magnitude / (_camera.pixelRect.height * 0.045f);
        }
    }

    /// <summary>
    /// Uses Graphics.DrawMeshNow, so it only produces output inside a render callback. The
    /// material's _Color is overwritten on each call and stays set afterwards. When selected, only
    /// the cone at the Hasta end (matrix 1) is drawn, in red; otherwise both ends are drawn in the
    /// given color.
    /// </summary>
    private void DrawArrowCones(Matrix4x4[] worldTransformMatrices, Color Color, Material Material)
    {
        Material _arrowMaterial = Material;

        Mesh _cone = MeshPool.Instance.ConeMesh;

        if (Seleccionada)
        {
            Color color = Color.red;
            _arrowMaterial.SetColor("_Color", color);
            _arrowMaterial.SetPass(0);
            Graphics.DrawMeshNow(_cone, worldTransformMatrices[1]);
            return;
        }
        else
        {
            for (int i = 0; i < 2; i++)
            {
                Color color = Color;
                _arrowMaterial.SetColor("_Color", color);
                _arrowMaterial.SetPass(0);
                Graphics.DrawMeshNow(_cone, worldTransformMatrices[i]);
            }
        }
    }

    private Matrix4x4[] GetArrowConesWorldTransforms(Vector3 Desde, Vector3 Hasta, Transform _gizmoTransform)
    {
        // Only indices 0 and 1 are filled; the array is read by DrawArrowCones at those two
        // indices.
        Matrix4x4[] results = new Matrix4x4[3];        

        Vector3[] positions = new Vector3[2] { Desde, Hasta };

        // Tilts the cone mesh so its local y axis, the one scaled by _arrowConeLength, lines up
        // with the dimension line.
        Quaternion[] rotations = new Quaternion[2]
        {
            Quaternion.Euler(-90, 0, 0),
            Quaternion.Euler(-90, 0, 0)
        };

        // Computed once from the transform's position before the loop moves it, so both cones get
        // the same size.
        float scale = CalculateGizmoScale(_gizmoTransform);      // Does not use lossyScale to get the scale

        // Each pass puts the scratch transform on one endpoint, aims it at the other, and steps
        // inward by scale. The cone therefore sits just inside the line end. The passed transform
        // is left moved and rotated at the Hasta end.
        for (int i = 0; i < 2; i++)
        {
            if (i == 0)
            {
                _gizmoTransform.position = Desde;
                _gizmoTransform.LookAt(Hasta);
                _gizmoTransform.Translate(Vector3.forward * scale);
            }

            if (i == 1)
            {
                _gizmoTransform.position = Hasta;
                _gizmoTransform.LookAt(Desde);
                _gizmoTransform.Translate(Vector3.forward * scale);
            }

            Vector3 position = _gizmoTransform.position;
            Quaternion rotation = _gizmoTransform.rotation * rotations[i];

            results[i] = new Matrix4x4();
            // With scale 0.2 the cone scale is (0.08, 0.238, 0.08): radius on x and z, length on
            // y.
            results[i].SetTRS(position, rotation, Vector3.Scale(Vector3.one * scale, new Vector3(_arrowConeRadius, _arrowConeLength, _arrowConeRadius)));
        }
       
        return results;
    }

    /// <summary>
    /// Destroys at once rather than at the end of the frame, so the object is unusable immediately
    /// after this call.
    /// </summary>
    internal void Dispose()
    {
        DestroyImmediate(this.gameObject);
    }

    internal void Hide()
    {
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Linear scan; true as soon as any vertex belongs to the given asset id.
    /// </summary>
    internal bool TieneAsset(long iDAsset)
    {
        for (int i = 0, iMax = CotaData.Vertices.Count; i < iMax; i++)
        {
            if (CotaData.Vertices[i].IDAsset == iDAsset)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Label and Panel must already be assigned, because these cached references are used in every
    /// render routine.
    /// </summary>
    private void Awake()
    {
        LabelTransform = Label.transform;
        PanelRecttransform = Panel.GetComponent<RectTransform>();
    }

    /// <summary>
    /// Does nothing while InputPTW.Cancel is set. Alt deletes through the parent and returns before
    /// selection is touched. Otherwise selection is toggled first, and the parent then applies its
    /// single- or multi-select rule to the new state.
    /// </summary>
    internal void Click()
    {
        if (!InputPTW.Cancel)
        {
            if (InputPTW.Alt)
            {
                Padre.DelCota(this);
                return;
            }
            Seleccionada = !Seleccionada;
            Padre.AfterCotaSeleccionada(this);
        }
    }

    /// <summary>
    /// Works only with exactly two vertices and hides the object otherwise. Distancia and
    /// DireccionRecta are rewritten in CotaData on every call.
    /// </summary>
    public void RenderCotaDistancia(PTWGizmos PTWGizmosLineasCotas, PTWGizmos PTWGizmosLineasCotas_Offset, Material MaterialConos, Transform Camara)
    {
        if (CotaData.Vertices.Count == 2)
        {
            this.gameObject.SetActive(true);  
            Vector3 verticeDesde = CotaData.Vertices[0].PosicionRealMundo;
            Vector3 verticeHasta = CotaData.Vertices[1].PosicionRealMundo;
            Vector3 direccion = verticeDesde.Direccion(verticeHasta);

            Vector3 DesdeOffsetLocal = CotaData.Vertices[0].PosicionLocalReal;
            Vector3 HastaOffsetLocal = CotaData.Vertices[1].PosicionLocalReal;

             // The offset endpoints are each vertex's local position converted to world space,
             // plus OffsetCota in world space. This shifts the drawn dimension line away from the
             // measured points.
             DesdeOffset = CotaData.Vertices[0].WorldPosition(DesdeOffsetLocal) + CotaData.OffsetCota;
             HastaOffset = CotaData.Vertices[1].WorldPosition(HastaOffsetLocal) + CotaData.OffsetCota;


            // Faint extension lines (alpha 0.25) link the offset line back to the real vertices,
            // and only when the offset is non-zero.
            if (CotaData.OffsetCota.x != 0 || CotaData.OffsetCota.y != 0 || CotaData.OffsetCota.z != 0)
            {
                Color cotaColor = CotaData.color;
                cotaColor.a = 0.25f;
                IMDraw.Line3D(DesdeOffset, verticeDesde, cotaColor, 0.1f);
                IMDraw.Line3D(verticeHasta, HastaOffset, cotaColor, 0.1f);
            }

            IMDraw.Line3D(DesdeOffset, HastaOffset, CotaData.color, 0.1f);
            Panel.color = new Color(CotaData.color.r, CotaData.color.g, CotaData.color.b, CotaData.AlphaFondo);
            // Measured between the real vertices, not the offset endpoints, so moving the line
            // never changes the value.
            CotaData.Distancia = Vector3.Distance(verticeDesde, verticeHasta);
            CotaData.DireccionRecta = direccion;

            // When ValorEnPantalla is "0" the value is computed. For example, distance 2.5,
            // multiplier 100, format "F1" and suffix "cm" give "250.0 cm". Any other
            // ValorEnPantalla is shown verbatim with the suffix.
            if (CotaData.ValorEnPantalla == "0") 
                Label.text = (CotaData.Distancia * CotaData.MultiplicadorEnPantalla).ToString(CotaData.DecimalesEnPantallaFormatString) + " " + CotaData.SufijoEnPantalla;
            else
                Label.text = CotaData.ValorEnPantalla + " " + CotaData.SufijoEnPantalla;

            // The label sits at the midpoint of the offset line; endpoints (0,0,0) and (2,0,0) put
            // it at (1,0,0).
            Vector3 centro = (DesdeOffset + HastaOffset) * 0.5f;

            LabelTransform.position = centro;
            // Fixed size from ScalaOffset; unlike the angle and surface labels, it does not scale
            // with camera distance.
            LabelTransform.localScale = CotaData.ScalaOffset * 4;

            PuntoMedioTransform.position = LabelTransform.position;
            PuntoMedioTransform.LookAt(verticeDesde);

            // PuntoMedioTransform serves as a scratch transform here and is moved by the cone
            // calculation.
            Matrix4x4[] worldTransformMatrices = GetArrowConesWorldTransforms(DesdeOffset,HastaOffset, PuntoMedioTransform);
            DrawArrowCones(worldTransformMatrices, CotaData.color, MaterialConos);

            // The label is aimed along the line, turned -90° about y so the text runs along it,
            // and lifted 0.05. If its forward then points more than 90° away from the camera's
            // forward, the +90° turn is tried instead. If that still faces away, the label is
            // rolled 90°.
            Vector3 LabelTransformInicial = LabelTransform.position;
            LabelTransform.LookAt(HastaOffset);
            LabelTransform.Rotate(Vector3.up, -90);
            LabelTransform.Translate(new Vector3(0, 0.05f, 0));

            if (Vector3.Angle(LabelTransform.forward, _cameraTransform.forward) > 90)
            {
                LabelTransform.LookAt(HastaOffset);
                LabelTransform.Rotate(Vector3.up, 90);
                LabelTransform.Translate(new Vector3(0, 0.05f, 0));
            }

            if (Vector3.Angle(LabelTransform.forward, _cameraTransform.forward) > 90)
            {
                LabelTransform.LookAt(HastaOffset);                
                LabelTransform.Rotate(LabelTransform.forward, 90);
            }

            // Nudges the label 0.01 along its local -z, off the dimension line.
            LabelTransform.Translate(new Vector3(0, 0, -0.01f), Space.Self);

            // The connector runs from the midpoint to wherever the orientation steps moved the
            // label.
            PTWGizmosLineasCotas.DrawLine(LabelTransformInicial, LabelTransform.position, CotaData.color);

            CotaRotation = LabelTransform.rotation;

            // When enabled, this replaces the computed orientation with one aimed at the camera
            // position.
            if (CotaData.LookAtCamera)
            {
                Label.LookAt(Camara.position);
            }
        }
        else
        {
            this.gameObject.SetActive(false);
        }
        // Runs even when the cota was hidden, so the panel always matches the current text size.
        Label.rectTransform.sizeDelta = new Vector2(Label.preferredWidth, Label.preferredHeight);
        PanelRecttransform.sizeDelta = Label.rectTransform.sizeDelta; 
    }

    private void OnPostRender()
    {

    }
    /// <summary>
    /// Has no vertex-count check. Any exception sets ErrorCota, and the parent deletes controllers
    /// flagged that way after rendering. ErrorCota is first copied from CotaData, so a flag already
    /// set in the data also leads to removal.
    /// </summary>
    public void RenderCotaSuperficie(PTWGizmos PTWGizmosLineasCotas, PTWGizmos PTWGizmosLineasCotas_Offset, Material MaterialConos)
    {          
        try
        {   
            ErrorCota = CotaData.ErrorCota;
            int iMax = CotaData.Vertices.Count;

            this.gameObject.SetActive(true);

            Panel.color = new Color(CotaData.color.r, CotaData.color.g, CotaData.color.b, CotaData.AlphaFondo);

            // The <sup>2</sup> rich-text tag makes TextMeshPro render the area unit with a
            // superscript 2.
            if (CotaData.ValorEnPantalla == "0")
                Label.text = (CotaData.Superficie * CotaData.MultiplicadorEnPantalla).ToString(CotaData.DecimalesEnPantallaFormatString) + " " + CotaData.SufijoEnPantalla + "<sup>2</sup>";
            else
                Label.text = CotaData.ValorEnPantalla + " " + CotaData.SufijoEnPantalla;

            Vector3 posicion = CotaData.PosicionSuperficie;
            LabelTransform.position = (posicion + CotaData.OffsetCota);
            // The scale is proportional to the distance from Camera.main, which keeps the
            // on-screen size steady. ScalaOffset (0.01,0.01,0.01) at 10 units gives 0.1.
            LabelTransform.localScale = CotaData.ScalaOffset * Vector3.Distance(posicion, Camera.main.transform.position);
   
            Vector3 LabelTransformInicial = (LabelTransform.position);
            Vector3 MirarA;
            // Chooses which surface direction the label faces; unknown values fall back to the
            // face normal.
            switch (CotaData.TipoMirarA)
            {
                case TipoMirarAPTW.Normal:
                    MirarA = (LabelTransform.transform.position + CotaData.NormalCara);
                    break;
                case TipoMirarAPTW.Tangente:
                    MirarA = (LabelTransform.transform.position + CotaData.Tangente);
                    break;
                case TipoMirarAPTW.Bitangente:
                    MirarA = (LabelTransform.transform.position + CotaData.BiTangente);
                    break;
                default:
                    MirarA = (LabelTransform.transform.position + CotaData.NormalCara);
                    break;
            }    
            LabelTransform.transform.LookAt(MirarA);
            // LookAt points forward along the chosen direction. The 180° turn lets the text read
            // from the side that direction points to.
            LabelTransform.transform.Rotate(Vector3.up, 180);
            LabelTransform.Translate(new Vector3(0, 0, -0.01f), Space.Self);           

            PTWGizmosLineasCotas.DrawLine(LabelTransformInicial, LabelTransform.position, CotaData.color);
        }
        catch (Exception)
        {
            ErrorCota = true;
        }

        // Still runs after a caught exception, using whatever text the label last had.
        Label.rectTransform.sizeDelta = new Vector2(Label.preferredWidth, Label.preferredHeight);
        PanelRecttransform.sizeDelta = Label.rectTransform.sizeDelta;
    }
    /// <summary>
    /// Works only with exactly three vertices, and vertex 1 is the apex. With any other count
    /// nothing runs, and the object's active state is left as it was.
    /// </summary>
    public void RenderCotaAngulos(PTWGizmos PTWGizmosLineasCotas, PTWGizmos PTWGizmosLineasCotas_Offset, Material MaterialConos)
    {
        if (CotaData.Vertices.Count == 3)
        {
            this.gameObject.SetActive(true);

            Vector3 verticeDesde = CotaData.Vertices[0].PosicionVertice;
            Vector3 verticeApex = CotaData.Vertices[1].PosicionVertice;        //Apex es el punto central
            Vector3 verticeHasta = CotaData.Vertices[2].PosicionVertice;
            float Distancia1 = Vector3.Distance(verticeDesde, verticeApex);
            float Distancia2 = Vector3.Distance(verticeApex, verticeHasta);
            // The disc radius is 20% of the shorter arm; arms of 1 and 3 give 0.2.
            float Radio = Distancia1 < Distancia2 ? Distancia1 * 0.2f : Distancia2 * 0.2f;
            Vector3 RayCastpartHit = default(Vector3);

            #region Draw Disc
            Vector3 v1 = CotaData.Vertices[0].PosicionLocal;
            Vector3 v2 = CotaData.Vertices[1].PosicionLocal;
            Vector3 v3 = CotaData.Vertices[2].PosicionLocal;

            // Cross product of two edges in local space. MoveTowards below treats this vector as a
            // target point, moving each vertex 0.005 toward it. The negative copies move 0.005
            // away from it, so two slightly separated discs are drawn.
            Vector3 forward = Vector3.Cross((v2 - v1), (v3 - v1));

            // Calculanos el nuevo verticesPlano en la direccion del forwad

            Vector3 vDesde = Vector3.MoveTowards(v1, forward, 0.005f);
            Vector3 vApex = Vector3.MoveTowards(v2, forward, 0.005f);
            Vector3 vHasta = Vector3.MoveTowards(v3, forward, 0.005f);

            // Y hay que convertirlo en coordenadas reales  World.

            Vector3 planoDesde = CotaData.Vertices[0].WorldPosition(vDesde);
            Vector3 planoApex = CotaData.Vertices[1].WorldPosition(vApex);
            Vector3 planoHasta = CotaData.Vertices[2].WorldPosition(vHasta);

            PTWGizmosLineasCotas.Draw3DFilledDisc(planoDesde, planoApex, planoHasta, CotaData.color, new Color(0f, 0f, 0f, 1f), Radio, false, out RayCastpartHit);

            #endregion

            // Computed from world-space vertex positions with the apex passed first.
            CotaData.Angulo = ProBuilderMeshOps.Angulo(verticeApex, verticeDesde, verticeHasta, false);

            #region Draw disc abajo al reves.

            // Calculanos el nuevo verticesPlano en la direccion contraria del forwad
            Vector3 vDesde_Abajo = Vector3.MoveTowards(v1, forward, -0.005f);
            Vector3 vApex_Abajo = Vector3.MoveTowards(v2, forward, -0.005f);
            Vector3 vHasta_Abajo = Vector3.MoveTowards(v3, forward, -0.005f);

            // Y hay que convertirlo en coordenadas reales  World.

            Vector3 planoDesde_Abajo = CotaData.Vertices[0].WorldPosition(vDesde_Abajo);
            Vector3 planoApex_Abajo = CotaData.Vertices[1].WorldPosition(vApex_Abajo);
            Vector3 planoHasta_Abajo = CotaData.Vertices[2].WorldPosition(vHasta_Abajo);
        
            PTWGizmosLineasCotas.Draw3DFilledDisc(planoDesde_Abajo, planoApex_Abajo, planoHasta_Abajo, CotaData.color, new Color(0f, 0f, 0f, 1f), Radio, false, out RayCastpartHit);
            #endregion

            // Marcamos el texto donde está el apex.
            Vector3 desdeOffsetLocal = CotaData.Vertices[0].WorldPosition(v1 +CotaData.OffsetCota) ;
            // Here OffsetCota is added in each vertex's local space before conversion to world,
            // unlike the distance cota, which adds it in world space.
            Vector3 apexOffsetLocal = CotaData.Vertices[1].WorldPosition(v2 + CotaData.OffsetCota);
            Vector3 hastaOffsetLocal = CotaData.Vertices[2].WorldPosition(v3 + CotaData.OffsetCota);

            Panel.color = new Color(CotaData.color.r, CotaData.color.g, CotaData.color.b, CotaData.AlphaFondo);

            // Computed angles use default float formatting with a degree sign; the multiplier,
            // decimals format and suffix are not applied.
            if (CotaData.ValorEnPantalla == "0")
                Label.text = CotaData.Angulo.ToString() + ("º");
            else
                Label.text = CotaData.ValorEnPantalla + " " + CotaData.SufijoEnPantalla;

            // The label is anchored at the offset apex and scaled by its distance from
            // Camera.main, like the surface label.
            Vector3 posicInicial = apexOffsetLocal;
            LabelTransform.position = posicInicial;
            LabelTransform.localScale = CotaData.ScalaOffset * Vector3.Distance(posicInicial, Camera.main.transform.position);

            PuntoMedioTransform.position = LabelTransform.position;
            PuntoMedioTransform.LookAt(verticeApex);           

            // Hallamos la posición del label           

            Vector3 LabelTransformInicial = LabelTransform.position;
            // Uses the same three-step orientation as the distance label, aimed at the midpoint
            // between the offset apex and Hasta points.
            LabelTransform.LookAt((apexOffsetLocal + hastaOffsetLocal) * 0.5f);
            LabelTransform.Rotate(Vector3.up, -90);
            LabelTransform.Translate(new Vector3(0, 0.05f, 0));

            if (Vector3.Angle(LabelTransform.forward, _cameraTransform.forward) > 90)
            {
                LabelTransform.LookAt((apexOffsetLocal + hastaOffsetLocal) * 0.5f);
                LabelTransform.Rotate(Vector3.up, 90);
                LabelTransform.Translate(new Vector3(0, 0.05f, 0));
            }

            if (Vector3.Angle(LabelTransform.forward, _cameraTransform.forward) > 90)
            {
                LabelTransform.LookAt((apexOffsetLocal + hastaOffsetLocal) * 0.5f);
                LabelTransform.Rotate(LabelTransform.forward, 90);
            }

            LabelTransform.Translate(new Vector3(0, 0, -0.01f), Space.Self);

            PTWGizmosLineasCotas.DrawLine(LabelTransformInicial, LabelTransform.position, CotaData.color);

            // Panel sizing happens only inside the three-vertex branch.
            Label.rectTransform.sizeDelta = new Vector2(Label.preferredWidth, Label.preferredHeight);
            PanelRecttransform.sizeDelta = Label.rectTransform.sizeDelta;
        }
    }

    /// <summary>
    /// Unknown TipoCota values draw nothing. Because cones use DrawMeshNow, this must be called
    /// from a render callback, as the parent's OnRenderObjectPTW does.
    /// </summary>
    public void OnRenderObjectPTW(PTWGizmos PTWGizmosLineasCotas, PTWGizmos PTWGizmosLineasCotas_Offset, Material MaterialConos, Transform Camara)
    {
        switch (CotaData.TipoCota)
        {
            case TipoCotaPTW.Distancia:
                RenderCotaDistancia(PTWGizmosLineasCotas, PTWGizmosLineasCotas_Offset, MaterialConos, Camara);
                break;
            case TipoCotaPTW.Angulo:
                RenderCotaAngulos(PTWGizmosLineasCotas, PTWGizmosLineasCotas_Offset, MaterialConos);
                break;
            case TipoCotaPTW.Superficie:
                RenderCotaSuperficie(PTWGizmosLineasCotas, PTWGizmosLineasCotas_Offset, MaterialConos);
                break;
            default:
                break;
        }
       
    }
}
