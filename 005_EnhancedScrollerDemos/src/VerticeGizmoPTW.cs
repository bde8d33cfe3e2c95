/*
 * Gizmo for one editable mesh vertex. Init links it to the mesh asset, to a group index in
 * sharedIndices, to the editor and to its owning polygon controller. AwakeInt caches the
 * transform, the scale and the cube material, and collects the renderers with their base colours.
 * Selection, enabling and hover recolour those renderers. SetPosition writes one position into
 * every mesh vertex of the group, and the snap methods round the position and then rebuild the
 * mesh. Visibility is decided by a camera linecast and by distance to the pointer.
 */
using PorralCore;
using System.Collections.Generic;
using UnityEngine;
using static AssetMesh;

public class VerticeGizmoPTW : GizmoObjetoPTW
{
    #region Variables

    public bool Modificar = true;
    /// <summary>
    /// This field hides the inherited transform property inside this class. It stays null until
    /// AwakeInt assigns base.transform to it.
    /// </summary>
    public Transform transform;
   Vector3 posicion0;
    Vector3 Scalainicial0;
    public bool DrawNormales;
    PTWGizmos PTWGizmos;

    Camera Camara;
    public bool VerticeReal;
    public bool VerticeObjetoEntero;

    internal Vector3 localPosicion
    {
        get { return transform.localPosition; }
        set { transform.localPosition = value; }
    }
    public Vector3 position
    {
        get { return transform.position; }
    } // if we are bound to a transform, provide that too

    public Color Color = new Color(0.0f, 1.0f, 0.0f, 1f);
    public Color ColorDisabled = new Color(0.2f, 0.2f, 0.2f, 0.2f);
    public List<MeshRenderer> MeshRenderers = new List<MeshRenderer>();
    public Color _lineColorNormal = new Color(1.0f, 0.0f, 0.0f, 1f);
    /// <summary>
    /// Parallel to MeshRenderers by index; both are filled together in UpdateMeshRenderes and read
    /// together in SetColorNormal.
    /// </summary>
    public List<Color> _lineColorNormales = new List<Color>();
    public Color _lineColorSeleccionado = new Color(0.0f, 1.0f, 0.0f, 1f);
    float _dragHandleSizeInPixels = 8f;

    public bool VerticeDrawPoligono;
    internal bool MovidaCamara = true;

    /// <summary>
    /// Group index into sharedIndices; -1 marks a vertex with no mesh vertices, and Indexs then
    /// returns an empty array.
    /// </summary>
    internal int VerticeDataIndex;


    public BoxCollider Collider;
    public MeshRenderer VerticeCubo;
    public GameObject VerticeCuboGO;
    public GameObject GO;
    private Material MaterialVerticeCubo;




    [SerializeField]
    private bool _seleccionado = false;


    public DrawPoligonPTW_Controller Padre;

    public CintaMain_MeshEditor CintaMain_MeshEditor;

    internal AssetMesh _AssetMesh;

    public bool VeticesDesasociados;
    internal bool EselUltimoSeleccionado = false;
    public List<int> VerticesDesasociadosIndex = new List<int>();

    bool VertextSeleccionLookAt;

    bool _visible;

    internal bool SeleccionadoComoPartedeUnaCara;
    /// <summary>Las caras seleccionadas de las que el vértice forma parte, y el objeto de cada una (mismo índice).</summary>
    internal List<ProBuilder2.Common.pb_Face> CasaSeleccionada = new List<ProBuilder2.Common.pb_Face>();
    internal List<DrawPoligonPTW_Controller> CasaSeleccionadaPadreController = new List<DrawPoligonPTW_Controller>();
    internal bool ActualizadoColor;
    internal bool ParalizadoporPlanodeCorte;
    internal Vector3 PosicionAnterior;
    
    #endregion

    #region Propiedades

    public bool Seleccionado
    {
        get { return _seleccionado; }
        // Outside Object mode, the value drives colour, cube visibility and activation, and a
        // selected gizmo is forced active. In Object mode the value is only stored, and the
        // parent's whole-selection state sets the look. Deselecting also clears
        // ParalizadoporPlanodeCorte.
        set
        {
            _seleccionado = value;

            // Mientras estemos editable, todo normal
            if (CintaMain_MeshEditor.ModoSeleccionActiva != HelperCache.TipoModoSeleccion.Object)
            {
               
                if (value)
                {
                    SetColor(_lineColorSeleccionado);
                    if (MaterialVerticeCubo)
                        MaterialVerticeCubo.color = _lineColorSeleccionado;

                    this.gameObject.SetActive(true);
                    VerticeCuboVisible(true);
                }
                else
                {
                    SetColorNormal();
                    if (MaterialVerticeCubo)
                        MaterialVerticeCubo.color = _lineColorNormal;

                    ParalizadoporPlanodeCorte = false;
                    VerticeCuboVisible(false);
                }
            }



            // Poligono
            else
            {
                if (Padre.SeleccionadoEntero)
                {
                    VerticeCuboVisible(true);

                    SetColor(_lineColorSeleccionado);
                }
                else
                {
                    VerticeCuboVisible(false);
                    SetColorNormal();
                }

            }
        }
    }

    public AssetMesh AssetMesh
    {
        // Write-only: the lookup methods read _AssetMesh, while NormalVertice reads through Padre
        // instead.
        set
        {
            this._AssetMesh = value;
        }
    }


    public Vector3 NormalVertice
    {
        get
        {
            return Padre.AssetMesh.MeshPTWData.Normals[VerticeDataIndex];
        }
    }



    #endregion


    #region Funciones

    public void Init(AssetMesh AssetMesh,int VerticeDataIndex,bool VerticeReal, CintaMain_MeshEditor CintaMain_MeshEditor, DrawPoligonPTW_Controller Padre)
    {
        base.Init();
        // Reapplies the scale captured by AwakeInt; until that capture happens, the field holds
        // Vector3.zero.
        ScalaInicial();
        this.Padre = Padre;
        this.CintaMain_MeshEditor = CintaMain_MeshEditor;
        this.PTWGizmos = CintaMain_MeshEditor.PTWGizmos;
        this.Camara = CintaMain_MeshEditor.Camara;
        this.EditorGizmoSystem = CintaMain_MeshEditor.EditorGizmoSystem;
        this.EditorObjectSelection = CintaMain_MeshEditor.EditorObjectSelection;
        this.VerticeDataIndex = VerticeDataIndex;
        this.AssetMesh = AssetMesh;
        this.VerticeReal = VerticeReal;

    }

    private void Awake()
    {

        if (VerticeCubo)
        {
            // Cached so that VerticeCuboVisible can toggle the cube without looking it up again.
            VerticeCuboGO = VerticeCubo.gameObject;
        }
        GO = this.gameObject;
    }

    public void VerticeCuboVisible(bool valor)
    {
        // Showing activates the gizmo itself as well, while hiding turns off only the cube.
        if (valor)
        {
            GO.SetActive(true);
        }

        if (VerticeCuboGO)
        {
            VerticeCuboGO.SetActive(valor);
        }

    }

    internal void PonerVerticesPTWModoSurfaceSelect(bool valor)
    {
    }


    public int[] Indexs()
    {
        // Si la malla viene de una forma fija cilindro, etc que a esta le falta la cara inferior, no tiene vertices, ponemos una variable un -1 en VerticeDataindex
        // para ese caso, no buscamos sus vertices, los anulamos

        if (VerticeDataIndex != -1)
        {
            return _AssetMesh.MeshPTWData.sharedIndices[VerticeDataIndex].array;
        }
        else
        {
            return new System.Int32[0];
        }

    }

    public bool Visible
    {
        get
        {
            return _visible;
        }
        set
        {
            _visible = value;
            // The getter returns the stored flag, not the object's current active state.
            gameObject.SetActive(value);
        }
    }


    private bool _enabled = true;

    /// <summary>
    /// Asign whether the visual component should be used or not.  If disabled, ColorDisabled is assigned
    /// if true then it restores the Normal and Selected colors.
    /// </summary>
    public bool Enabled
    {
        get
        {
            return _enabled;
        }
        set
        {
            _enabled = value;
            if (!value)
            {
                this.SetColor(this.ColorDisabled);
            }
            else
            {
                SetColor(_lineColorNormal);
            }
            this.gameObject.SetActive(value);
        }
    }

    public bool VisiblePorLaCamara(Camera camera, int LayerMask, out bool anuladoporvisiblecamara)
    {
        anuladoporvisiblecamara = false;

        // While Alt is held, every vertex counts as visible and the flag stays false.
        if (InputPTW.Alt)
        {
            return true;

        }

        RaycastHit hit;
        // The linecast runs from the camera to the vertex. A hit near the vertex counts as
        // visible; a hit elsewhere means something covers the vertex, so the result is false and
        // the flag is set.
        if (Physics.Linecast(camera.transform.position, transform.position, out hit, LayerMask))
        {


            // This checks if the point was close enough to any of the collider
            if (ColliderExtensions.DistanceCloseFast(this.transform.position, hit.point, 0.2f))
            {
                return true;
            }
            else
            {
                anuladoporvisiblecamara = true;

                return false;

            }



        }

        // With no hit at all, the result is true but the flag is still set.
        anuladoporvisiblecamara = true;

        return true;
    }

    public void DesAsociarVertices()
    {
    }

    public int DameValordeIndexs(int index)
    {
        // index is a position within this gizmo's group, not a mesh vertex index.
        return _AssetMesh.MeshPTWData.sharedIndices[VerticeDataIndex].array[index];
    }
    public bool ContieneElVerciteReal(int verticereal)
    {

        var counts = _AssetMesh.MeshPTWData.sharedIndices[VerticeDataIndex].array.Length;
        var Indexs = _AssetMesh.MeshPTWData.sharedIndices[VerticeDataIndex];

        // Linear search of the group for the given mesh vertex index.
        for (int s = 0; s < counts; s++)
        {
            if (Indexs.array[s] == verticereal)
            {
                return true;
            }
        }
        return false;
    }


    public override void AwakeInt() // Al inicio
    {
        // Refrescamos las variables
        base.AwakeInt();

      

        transform = base.transform; // Actualizamos transformada, por si viene de clonar un objeto
        // The scale that ScalaInicial restores later.
        this.Scalainicial0 = this.gameObject.transform.localScale;

        _targetObject = this.gameObject;


        if (VerticeCubo)
        {
            // Reading .material gives this renderer its own instance, so recolouring the cube
            // leaves other cubes unchanged.
            MaterialVerticeCubo = VerticeCubo.material;
        }

        VertexSelectLookAtMode(false);

        Visible = true;

        UpdateMeshRenderes();

    }


    internal void DesasociarVerticedeIndex(int verticereal)
    {
        // The flag and the index list are reset together by ClearIndexMove.
        VeticesDesasociados = true;

        VerticesDesasociadosIndex.AddIfnoExist(verticereal);

    }

    internal void ClearIndexMove()
    {
        VeticesDesasociados = false;
        VerticesDesasociadosIndex.Clear();
    }

    public void UpdateMeshRenderes()
    {
        try
        {
            // Only polygon-drawing gizmos collect renderers; the colour methods likewise return
            // early for the others.
            if (!VerticeDrawPoligono)
                return;
            MeshRenderers.Clear();

            // The true argument includes inactive children.
            MeshRenderer[] lMeshRenderers = GetComponentsInChildren<MeshRenderer>(true);            

            _lineColorNormales.Clear();
            var greederlager = lMeshRenderers.Length;
            for (int i = 0; i < greederlager; i++)
            {
                // Keeps the gizmo's own renderer and child renderers whose object has a
                // VerticeGizmoObjetoEntero, recording each one's shared material colour as its
                // base colour at the same index.
                if (lMeshRenderers[i].gameObject == this.gameObject)
                {
                    _lineColorNormales.Add(lMeshRenderers[i].sharedMaterial.color);
                    MeshRenderers.Add(lMeshRenderers[i]);
                    continue;

                }
                if (!(lMeshRenderers[i].gameObject == this.gameObject) && lMeshRenderers[i].GetComponent<VerticeGizmoObjetoEntero>() != null)
                {
                    _lineColorNormales.Add(lMeshRenderers[i].sharedMaterial.color);
                    MeshRenderers.Add(lMeshRenderers[i]);
                    continue;
                }
            }
        }
        catch (System.Exception)
        {                     
        }



    }

    public void SetColorNormal()
    {
        if (!VerticeDrawPoligono)
            return;
        for (int i = MeshRenderers.Count, iii = 0; iii < i; iii++)
        {
            // Writes to the instance material, restoring the colours recorded from the shared
            // materials.
            MeshRenderers[iii].material.color = _lineColorNormales[iii];
        }
    }

    public void ColorNormal(Color Color)
    {
        if (!VerticeDrawPoligono)
            return;
        // Replaces only the first recorded base colour, and never for a whole-object gizmo.
        if (!VerticeObjetoEntero)
            _lineColorNormales[0] = Color;
    }

    public void PonerColorNormal()
    {
        if (!VerticeDrawPoligono)
            return;
        if (!VerticeObjetoEntero)
            ColorNormal(_lineColorNormal);
    }

    #endregion

    #region Posicion y movimiento

    internal void SetPosition(Vector3 nuevaPosicion)
    {
        // Every mesh vertex in the group gets the same position, so coincident split vertices move
        // together. The mesh is not rebuilt here; SnapVertex calls RefreshMayaFromData afterwards.
        var indexs = _AssetMesh.MeshPTWData.sharedIndices[VerticeDataIndex].array;
        var ccindex = indexs.Length;
        for (int cindex = 0; cindex < ccindex; cindex++)
        {
            _AssetMesh.MeshPTWData.VerticesMalla[indexs[cindex]] = nuevaPosicion; // Antes de cortar
        }
    }

    internal bool UpdateDibujar(Vector3 positionPuntero, float radioVisionVerticesAlCuadrado)
    {
        // Selected gizmos keep their state. Others are active only within the pointer radius;
        // radius 2 is passed as 4, so a gizmo 1.5 away (2.25) is shown. The result reports whether
        // activity changed.
        if (Seleccionado)
            return false;
        bool encontrado2 = this.gameObject.activeInHierarchy;
        this.gameObject.SetActive((transform.position - positionPuntero).sqrMagnitude < radioVisionVerticesAlCuadrado); ;

        return encontrado2 != this.gameObject.activeInHierarchy;
    }


    #endregion


    internal void UpdateVerticeFromTransformada(bool LocalPosition = false)
    {
        // Does nothing when there is no owning controller.
        if (Padre != null)
            Padre.UpdateVerticeFromTransformada(this, LocalPosition);
    }

    internal void SnapVertex()
    {
        // Rounds the local position to one decimal, so (1.26, 0.04, -2.37) becomes (1.3, 0, -2.4),
        // then writes it into the mesh and rebuilds the mesh.
        Vector3 nuevaposicion = new Vector3((float)System.Math.Round(this.transform.localPosition.x, 1),
                                             (float)System.Math.Round(this.transform.localPosition.y, 1),
                                             (float)System.Math.Round(this.transform.localPosition.z, 1));
        this.transform.localPosition = nuevaposicion;
        this.SetPosition(this.transform.localPosition);
        _AssetMesh.MeshPTWData.RefreshMayaFromData();
    }

    internal void SnapVertex_old()
    {
        // Same rounding in world coordinates; SetPosition then receives a world-space value.
        Vector3 nuevaposicion = new Vector3((float)System.Math.Round(this.transform.position.x, 1),
                                             (float)System.Math.Round(this.transform.position.y, 1),
                                             (float)System.Math.Round(this.transform.position.z, 1));
        this.transform.position = nuevaposicion;
        this.SetPosition(this.transform.position);
        _AssetMesh.MeshPTWData.RefreshMayaFromData();
    }

    internal void VertexSelectLookAtMode(bool activar)
    {
        VertextSeleccionLookAt = activar;
    }
    internal void SetColor(Color Color)
    {
        if (!VerticeDrawPoligono)
            return;
        for (int i = MeshRenderers.Count, iii = 0; iii < i; iii++)
        {
            if (MeshRenderers[iii] == null)
            {
                // Rebuilding the renderer list drops the destroyed entry and shortens the list, so
                // the count is read again and the same index is tried on the rebuilt list.
                UpdateMeshRenderes();
                i = MeshRenderers.Count;
                iii--;
                continue;
            }
            // Only the first material of each renderer is recoloured.
            MeshRenderers[iii].materials[0].color = Color;
        }
    }

    #region Eventos

    public virtual void OnMouseEnter()
    {
        // Para no pasar encima cuando dibujamos
        if (_enabled == true && this.enabled && this.CintaMain_MeshEditor != null && !CintaMain_MeshEditor.SurfaceLaser.activeInHierarchy)
        {
            this.SetColor(_lineColorSeleccionado);
        }
    }

    public virtual void OnMouseUp()
    {
        if (this.enabled && VertextSeleccionLookAt && this._enabled)
        {
            // In look-at mode, releasing the mouse tells the parent to face this vertex's local
            // position.
            Padre.VertexLookAtSelected(localPosicion);
        }
    }

    public virtual void OnMouseExit()
    {
        // Leaving restores the base colours unless the gizmo is selected.
        if (this._enabled == true && this.enabled && !Seleccionado && this.CintaMain_MeshEditor != null && !CintaMain_MeshEditor.SurfaceLaser.activeInHierarchy)
        {
            this.SetColorNormal();
        }
    }
    #endregion


    internal void ScalaInicial()
    {
        gameObject.transform.localScale = Scalainicial0;
    }
}
