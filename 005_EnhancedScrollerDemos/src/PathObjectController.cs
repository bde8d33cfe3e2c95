/*
 * Builds and maintains the editable view of one path. Init fills a pooled list of key markers in
 * order (start key, every key, end key), then RefreshSplineStudio draws pooled spline segments
 * through the marker positions. Update scrolls each segment's texture at its key's speed. Marker
 * clicks, drags and removals feed into the shared helperPTW selection and gizmo. Index order in
 * KeysNaranjasActivas is what LateUpdate, RefreshSplineStudio and Update rely on.
 */
using System.Collections.Generic;
using UnityEngine;


public class PathObjectController : MonoBehaviour
{
    public int Segmento;
    public KeyFrameNaranjaController KeyFrameNaranjaControllerItem;
    public SplineStudio SplineStudio;
    public List1_GameObjects_PollingPTW Segmentos;

    public List<KeyFrameNaranjaController> KeysNaranjasActivas = new List<KeyFrameNaranjaController>();
    private List1_GameObjects_PollingPTW KeyFrames;

    public Material Material;
    public PathGameObject Path;

    public List<Material> Materiales = new List<Material>();
    public float CorrectorVelocidad = 1;

    public bool Bloqueado;
    private int _MainTexID;
    /// <summary>
    /// Reports the shared helper flag, not a check of this path's own markers.
    /// </summary>
    public bool SeleccionadaKeyNaranja
    {
        get
        {
            return helperPTW.SeleccionadasKeysNaranjas;
        }
    }
    void Awake()
    {
        // Both pools clone the inspector prefab objects under this transform.
        KeyFrames = new List1_GameObjects_PollingPTW(KeyFrameNaranjaControllerItem.gameObject, transform, transform);
        Segmentos = new List1_GameObjects_PollingPTW(SplineStudio.gameObject, transform, transform);
        _MainTexID = Shader.PropertyToID("_MainTex");
        // The parent at startup is remembered so Dispose can return here.
        Padre = transform.parent;

    }
    void Start()
    {



    }

    void OnBeforeTransformParentChanged()
    {
        DebugPTW.Log("Padre cambiado!!!");
    }
    public void SetParent(Transform parent)
    {
        gameObject.transform.SetParent(parent);

    }

    public KeyFrameNaranjaController AddKeyNaranjaController(Key Key)
    {
        KeyFrameNaranjaController Temp = KeyFrames.DameObjetoLibre().GetComponent<KeyFrameNaranjaController>();
        // Pooled markers are reused, so the handler is added only when none is attached yet;
        // otherwise each reuse would add another call.
        if (!Temp.MouseUp_EventThisAplicado)
        {

            Temp.MouseUp_EventThis += KeyController_MouseUp_EventThis;
        }


        Temp.transform.SetParent(Path.Asset.PositionTransformada.parent);
        Temp.init(Key, Path.Asset.PositionTransformada.parent, Path.Asset);
        KeysNaranjasActivas.Add(Temp);
        // Markers are created hidden while the mesh maker is being edited.
        Temp.gameObject.SetActive(helperPTW.EditandoMeshMaker ? false : true);
        return Temp;
    }

    Transform Padre;


    public void Init(PathGameObject Path, bool obligar, Transform Padre = null)
    {
        // In mesh-maker editing only a forced call rebuilds.
        if (helperPTW.EditandoMeshMaker && !obligar) return;

        if (Bloqueado)
        {
            // A locked controller ignores the argument and rebuilds its own stored path.
            Path = this.Path;
        }
        else
        {
            this.Path = Path;

        }
        gameObject.SetActive(true);
        int NumberOFKeys = Path.Keys.Count;

        // Returns all markers to the pool before rebuilding, so they are reused rather than added.
        KeyFrames.ReleaseObjects(true);

        KeysNaranjasActivas.Clear();
        // With n keys there are n + 2 markers, for example 3 keys gives 5. With no keys there are
        // no markers and RefreshSplineStudio draws nothing.
        if (NumberOFKeys > 0)
        {

            KeyFrameNaranjaController Temp = AddKeyNaranjaController(Path.KeyInicio);
            Temp.EsKeyInicioFinal = true;
            Temp.name = "KeyFrameAzul_Inicio";

        }
        for (int i = 0; i < NumberOFKeys; i++)
        {


            KeyFrameNaranjaController Temp = AddKeyNaranjaController(Path.Keys[i]);
            Temp.EsKeyInicioFinal = false;

            Temp.name = "KeyFrameNaranja_" + i;

        }

        if (NumberOFKeys > 0)
        {
            KeyFrameNaranjaController Temp = AddKeyNaranjaController(Path.KeyFinal);

            Temp.name = "KeyFrameAzul_Final";
            Temp.EsKeyInicioFinal = true;
        }
        RefreshLine();
        // The optional parameter shadows the Padre field, so this reparents only when a caller
        // passes a parent.
        if (Padre != null) SetParent(Padre);
    }

    public void Redraw()
    {
        // Any exception during the redraw is swallowed.
        try
        {
            if (Path != null)
            {
                RefreshLine();
            }
        }
        catch (System.Exception)
        {


        }
    }


    public void Hide()
    {
        // Deselecting first removes these markers from the shared selection list before the local
        // list is cleared.
        DeseleccionarKeysNaranjas();
        KeysNaranjasActivas.Clear();

        Materiales.Clear();
        Segmentos.ReleaseObjects(true);
        KeyFrames.ReleaseObjects(true);
        gameObject.SetActive(false);
        // Detaches to the scene root; Dispose then reattaches it.
        gameObject.transform.SetParent(null);
    }


    void KeyController_MouseUp_EventThis(KeyFrameNaranjaController Este)
    {
        {
            
            // Without Control, every other marker is deselected while the clicked marker keeps the
            // state its own click gave it.
            if (!InputPTW.Control)
            {
                bool Segurar = Este.Seleccionado;

                DeseleccionarKeysNaranjas();
                Este.Seleccionado = Segurar;
            }
            List<GameObject> Temp = new List<GameObject>();
            var item = KeysNaranjasActivas.Count;
            for (int i = 0; i < item; i++)
            {
                if (KeysNaranjasActivas[i].Seleccionado)
                {
                    Temp.Add(KeysNaranjasActivas[i].gameObject);
                }
            }
            // The gizmo is attached to every marker still selected on this path.
            helperPTW.CintaMain_MeshEditor.SeleccionarObjeto_ActiveGizmo(Temp, true);

            Path.RefreshFromPathBar();
        }
    }

    public void Update()
    {
        if (Bloqueado)
        {
            // A locked controller rebuilds its markers and line every frame.
            Init(Path, false);
        }
        // Materiales[i] is paired with Path.Keys[i]; RefreshSplineStudio produces exactly one
        // material per key.
        int NumKeys = Materiales.Count;
        for (int i = 0; i < NumKeys; i++)
        {
            float Velocidad = 0;
            float distancia = 0;
            float tiempo = 0;
            Path.Keys[i].VelocidadTiempoyDistancia(out Velocidad, out tiempo, out distancia);
            // A zero corrector is replaced so the speed never collapses to zero.
            if (CorrectorVelocidad == 0) CorrectorVelocidad = 0.001f;
            Velocidad *= CorrectorVelocidad;
            Vector2 OffSet = Materiales[i].GetTextureOffset(_MainTexID);
            // Scrolls the texture. At speed 2, corrector 1 and a 0.02 s frame, the offset drops by
            // 0.04.
            OffSet.x -= Time.deltaTime * Velocidad;

            Materiales[i].SetTextureOffset(_MainTexID, OffSet);
            // Tiles the texture distancia times along the segment.
            Materiales[i].SetTextureScale(_MainTexID, new Vector2(distancia, 1));
        }
    }
    #region HelperKeysActivas

    #endregion

    public void DeseleccionarKeysNaranjas()
    {
        int NumKeys = KeysNaranjasActivas.Count;
        for (int i = 0; i < NumKeys; i++)
        {
            KeysNaranjasActivas[i].Seleccionado = false;
        }
    }
    public void RefreshLine()
    {
        RefreshSplineStudio();
    }


    private void LateUpdate()
    {
        // Draws yellow lines from the start marker to the first key and from the last key to the
        // end marker.
        if (KeysNaranjasActivas.Count > 1)
        {
            IMDraw.Line3D(KeysNaranjasActivas[0].transform.position, KeysNaranjasActivas[1].transform.position, Color.yellow, 0);
            IMDraw.Line3D(KeysNaranjasActivas[KeysNaranjasActivas.Count - 2].transform.position, KeysNaranjasActivas[KeysNaranjasActivas.Count - 1].transform.position, Color.yellow, 0);
        }
    }

    public void RefreshSplineStudio()
    {
        Segmentos.ReleaseObjects(true);
        // r markers give r - 1 segments, numbered i = 1 to r - 1.
        int r = KeysNaranjasActivas.Count;
        Materiales.Clear();
        if (r > 1)
        {
            Segmento = 1;
            for (int i = 1; i < r; i++)
            {
                SplineStudio Variable = Segmentos.DameObjetoLibre().GetComponent<SplineStudio>();
                Variable.transform.localPosition = Vector3.zero;
                Variable.transform.localEulerAngles = Vector3.zero;
                Variable.ControlPoints.Clear();
                // Each segment receives all r marker positions, and Refresh(i) selects which span
                // it shows.
                for (int j = 0; j < r; j++)
                {
                    ControlPoint TempItem = new ControlPoint();
                    TempItem.Position = KeysNaranjasActivas[j].transform.localPosition;
                    Variable.AddPoint(TempItem);
                }

                Variable.Width = 0.2f;
                // For r = 5, Refresh runs for i = 1, 2 and 4 and is not called for i = 3.
                if (i != r - 2)
                {
                    Variable.Refresh(i);
                }


                Variable.Thickness = 0.05f;

                Variable.GenerateSidesGeometry = true;

                if (Variable.RenderMode == SplineStudio.eRenderType.CustomMesh)
                {
                    Material = Variable.GetComponent<MeshRenderer>().material;
                }
                else
                {
                    Material = Variable.GetComponent<LineRenderer>().material;

                }
                Material.SetColor("_TintColor", VelocidadToColor(i - 1));
                if (helperPTW.EditandoMeshMaker)
                {
                    Material.SetColor("_EmissionColor", Color.black);
                }
                else Material.SetColor("_EmissionColor", Color.red);
                // Because i starts at 1, only the last segment is excluded. For r = 5, materials
                // come from i = 1, 2 and 3, which is three materials for three keys.
                if (i != 0 && i != r - 1)
                {
                    Materiales.Add(Material);

                }
            }
            // Placing this object under the markers' parent at the origin with no rotation lines
            // the segments' local control points up with the markers' localPositions.
            SetParent(KeysNaranjasActivas[0].Transform.parent);
            gameObject.transform.localPosition = Vector3.zero;
            gameObject.transform.localRotation = Quaternion.identity;
        }
        // Scale is reset even when there are too few markers to draw.
        transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Marker matches are compared with the keys in subkeys. If any selected marker belongs to one
    /// of them, the gizmo is hidden and the method returns at once; no markers are removed here.
    /// </summary>
    internal void KeysRemove(List<SliderDataPath> subkeys)
    {
        int NumKeys = subkeys.Count;

        for (int i = 0; i < NumKeys; i++)
        {
            int NumSegmentos = KeysNaranjasActivas.Count;
            for (int j = 0; j < NumSegmentos; j++)
            {
                if (KeysNaranjasActivas[j].Seleccionado)
                {
                    if (KeysNaranjasActivas[j].key == subkeys[i].key)
                    {
                        helperPTW.CintaMain_MeshEditor.GizmoVisible(false);
                        return;
                    }
                }
            }
        }

    }

    public void Dispose()
    {
        Hide();
        // Hide has detached the object to the root; it is then returned to the parent captured in
        // Awake.
        SetParent(Padre);
    }


    public Color VelocidadToColor(int segmento)
    {
        // Every segment currently gets red, whatever its index.
        return Color.red;
    }

    internal void ActualizarKeysNaranjasDrag(Vector3 deltaTraslationDrag)
    {
        // The gizmo has already moved the markers. Each selected marker writes its position back,
        // and the line is rebuilt only once, and only if one moved.
        bool SeMovio = false;
        int item = KeysNaranjasActivas.Count;
        for (int i = 0; i < item; i++)
        {
            if (KeysNaranjasActivas[i].Seleccionado)
            {
                KeysNaranjasActivas[i].ActualizarDrag(deltaTraslationDrag);
                SeMovio = true;
            }

        }

        if (SeMovio)
        {
            RefreshLine();
        }
    }
}
