/*
 * Builds the editor's water objects and hooks them into this controller's hierarchy, loads an
 * asset's data from saved XML, and attaches or detaches collider-controller handlers. All three
 * water builders place objects the same way. EnviromentPTW makes the water and a new empty Plano
 * is created. ObjectOffset is briefly unparented, moved onto the water, and given Plano and then
 * the water as children at zero local offset. Its resulting local position is then shifted onto
 * Plano. Each builder then writes its mesh type into MeshPTW and AssetMesh and binds the asset
 * through AsociarPosicionRotacionyEscala, sharing Objeto, ObjectOffset, VerticesPivot and
 * AssetMesh with the rest of the class.
 */
using PorralCore;
using ProBuilder2.Common;
using RTEditor_V12;
using System.Collections.Generic;
using UnityEngine;

public partial class DrawPoligonPTW_Controller : MonoBehaviour
{
    List<Material> MaterialesOriginales = new List<Material>();
    /// <summary>
    /// Filled by ColliderControllersEvents with the Collider of each controller it is given.
    /// </summary>
    List<Collider> CollidersOriginales = new List<Collider>();
    public DesatadosPTW Desatados = new DesatadosPTW();

    public int HorizontalResolution = 64;
    public float RevolutionAngle = 360;

    public Vector3 theCenter = Vector3Extensions.nulo;
    public float AlingTiempoAnimacion = 0.5f;
    public LeanTweenType Aling_LeanTweenType = LeanTweenType.easeOutElastic;
    public bool GenerarUVpintarRealTime = true;
    public float Rotacioncara = 45;
    public Color ColorResaltarCaras = Color.yellow;
    public MeshesPTW MeshPTW = new MeshesPTW();
    /// <summary>
    /// Orange at 80 percent opacity.
    /// </summary>
    private Color ColorCaraSeleccionada = new Color(1, 0.5f, 0, 0.8f);
    [SerializeField]
    public List<pb_Face> CarasSeleccionadas = new List<pb_Face>();
    [SerializeField]
    public List<pb_Edge> EdgesSeleccionados = new List<pb_Edge>();
    public PTWGizmos PTWGizmos = new PTWGizmos();
    public PTWGizmos PTWGizmosStandarMaterial = new PTWGizmos();
    public int LayerMaskIgnoreSelection = 2;
    public List<DrawPoligonoPTWObjeto_Controller> ObjetosController = new List<DrawPoligonoPTWObjeto_Controller>();
    public List<VerticeGizmoPTW> VerticesGizmo = new List<VerticeGizmoPTW>();
    public List<VerticeGizmoPTW> VerticesGizmoDrawPoligon = new List<VerticeGizmoPTW>();
    public bool OcultarBuleanos = true;
    public bool DibujarWireFrame = true;
    private List<VerticeGizmoPTW> VerticesaDibujar = new List<VerticeGizmoPTW>();
    [SerializeField]
    public List<VerticeGizmoPTW> VerticesSeleccionados = new List<VerticeGizmoPTW>();
    public List<VerticeGizmoPTW> VerticesSeleccionadosTotales = new List<VerticeGizmoPTW>();
    public List<GameObject> VerticesSeleccionadosGameObjects = new List<GameObject>();
    private bool _Enabled = true;
    public Color ColorVerticesSeleccionObjetoEntero = Color.cyan;
    public Color ColorVerticesSeleccionado = new Color(0, 1, 0, 2.5f);
    public Color ColorVerticesDescendencia = new Color(1, 0.5f, 0, 2.5f);
    public Color ColorVerticesNormales = Color.grey;
    private bool _visible = true;
    private int numvertices0 = -1;
    private Vector3[] verticesRealWorld = new Vector3[0];
    private int SubmeshSelected0 = -1;
    /// <summary>
    /// Static, so one ClonadosPTW instance is shared by every DrawPoligonPTW_Controller.
    /// </summary>
    public static ClonadosPTW ClonadosData = new ClonadosPTW();

    internal GameObject CrearOlasHQ(AssetMesh AssetMesh)
    {
        // The field is set first so that code reached later through this controller sees the same
        // AssetMesh as the parameter used below.
        this.AssetMesh = AssetMesh;
        GameObject olas;
        // Spawn point is 2.5 units ahead of the main camera and 0.5 up; with no main camera it
        // falls back to the world origin.
        Vector3 posicion = Camera.main != null ? Camera.main.transform.position + Camera.main.transform.forward * 2.5f + Vector3.up * 0.5f : Vector3.zero;
        // The wave builder takes no position, so ObjectOffset is aligned to wherever EnviromentPTW
        // puts the waves.
        olas=EnviromentPTW.CrearOlasHQ();
        // A new GameObject starts at the scene root at the world origin and only becomes a
        // positioned holder once it is parented below.
        GameObject Plano = new GameObject();
        Plano.name = "OlasHQ";
        Transform P = ObjectOffset.transform.parent;
        // ObjectOffset is detached so its world position can be set to the water's without the
        // parent's transform getting in the way; the old parent is restored afterwards.
        ObjectOffset.transform.SetParent(null);
        ObjectOffset.transform.position = olas.transform.position;
        // With a zero local position, Plano sits exactly on the water's world position, as does
        // the water placed under it next.
        Plano.transform.SetParent(ObjectOffset.transform);
        Plano.transform.localPosition = Vector3.zero;
        olas.transform.SetParent(Plano.transform);
        olas.transform.localPosition = Vector3.zero;
        // SetParent keeps the world position by default, so after reattaching, ObjectOffset's
        // localPosition is its offset from P, which is the value later moved onto Plano.
        ObjectOffset.transform.SetParent(P);
        // The vertex pivot follows the offset's restored local position, so pivot and offset start
        // at the same spot.
        VerticesPivot.transform.localPosition = ObjectOffset.transform.localPosition;
        Objeto = Plano;
        // Only the wave builder adds this selection component; CrearAguaHQ adds
        // AguaHQ_ControllerAsset instead, and CrearAgua adds neither.
        Objeto.AddComponentSiNoExiste<SeleccionablePorEditorObjectSelection>();
        // Run after VerticesPivot has been moved, so it works from the pivot's new local position.
        UpdateVerticePivot0();
        MeshPTW.TipodeMayaMeshMaker = TipodeMayaMeshMaker.TASKBAROLAS;
        AssetMesh.TipoLayer = TipoTreeViewLayerMesh._3D;
        AssetMesh.TipoMaya = TipodeMayaMeshMaker.TASKBAROLAS;
        // The offset's local position moves onto Plano and the offset is zeroed. Plano keeps the
        // placement and ObjectOffset stays at the origin.
        Vector3 sacado = ObjectOffset.localPosition;
        ObjectOffset.localPosition = Vector3.zero;
        Plano.transform.localPosition = sacado;
        AssetMesh.Asset.TipoGameObject = TipoGameObject.TaskBarOlas;
        AssetMesh.Asset.AsociarPosicionRotacionyEscala(this);
        // This is set after AsociarPosicionRotacionyEscala, so the camera-based spawn point is the
        // last position written.
        ScaleTransformadaPosition.localPosition = posicion;
        // Everything under the object, including children from EnviromentPTW, goes on the water
        // layer.
        Objeto.SetLayerForEntireHierarchy(EnviromentPTW.WaterLayer);
        return Objeto;
    }
    internal GameObject CrearAguaHQ(AssetMesh AssetMesh)
    {
        this.AssetMesh = AssetMesh;
        GameObject agua;
        // Worked example: a camera at (0, 1, 0) facing +Z gives (0, 1.5, 2.5). Here the point goes
        // to EnviromentPTW as well as to ScaleTransformadaPosition.
        Vector3 posicion = Camera.main != null ? Camera.main.transform.position + Camera.main.transform.forward * 2.5f + Vector3.up * 0.5f : Vector3.zero;
        agua = EnviromentPTW.CrearAguaHQ(posicion, Vector3.one,Asset.IDAsset);
        GameObject Plano = new GameObject();
        Plano.name = "AguaHQ_ControllerAsset";
        Transform P = ObjectOffset.transform.parent;
        ObjectOffset.transform.SetParent(null);
        ObjectOffset.transform.position = agua.transform.position;
        Plano.transform.SetParent(ObjectOffset.transform);
        Plano.transform.localPosition = Vector3.zero;
        // The water component is given ScaleTransformadaPosition before reparenting, so it can
        // read the parent's scale from then on.
        agua.GetComponent<WaterSystemKiptoFX_PTW>().PadreLocalScale = ScaleTransformadaPosition;
        agua.transform.SetParent(Plano.transform);
        agua.transform.localPosition = Vector3.zero;
        // Added only after the water is a child of Plano, so Init runs on the finished Plano,
        // water included.
        Plano.AddComponent<AguaHQ_ControllerAsset>().Init(Plano);
        ObjectOffset.transform.SetParent(P);
        VerticesPivot.transform.localPosition = ObjectOffset.transform.localPosition;
        Objeto = Plano;
        UpdateVerticePivot0();
        MeshPTW.TipodeMayaMeshMaker = TipodeMayaMeshMaker.TASKBARAGUAS;
        AssetMesh.TipoLayer = TipoTreeViewLayerMesh._3D;
        AssetMesh.TipoMaya = TipodeMayaMeshMaker.TASKBARAGUAS;
        Vector3 sacado = ObjectOffset.localPosition;
        ObjectOffset.localPosition = Vector3.zero;
        Plano.transform.localPosition = sacado;
        AssetMesh.Asset.TipoGameObject = TipoGameObject.TaskBarAgua;
        AssetMesh.Asset.AsociarPosicionRotacionyEscala(this);
        // As in CrearOlasHQ, the camera point is the last position written, after the asset
        // binding.
        ScaleTransformadaPosition.localPosition = posicion;
        Objeto.SetLayerForEntireHierarchy(EnviromentPTW.WaterLayer);
        return Objeto;
    }
    /// <summary>
    /// Unlike the HQ variants, this reads Camera.main with no null check, so a scene without a main
    /// camera throws here. It also leaves the layer and the ScaleTransformadaPosition position
    /// unchanged.
    /// </summary>
    internal void CrearAgua(bool EsRedonda)
    {
        GameObject Water;
        if (EsRedonda)
        {
            // The scale passed is Vector3.one * 2, double the Vector3.one that CrearAguaHQ uses.
            Water = EnviromentPTW.CrearAguaRedonda(Camera.main.transform.position + Camera.main.transform.forward * 2.5f + Vector3.up * 0.5f, Vector3.one * 2,Asset.IDAsset);
        }
        else
        {
            Water = EnviromentPTW.CrearAguaCuadrada(Camera.main.transform.position + Camera.main.transform.forward * 2.5f + Vector3.up * 0.5f, Vector3.one * 2,Asset.IDAsset);
        }
        // Plano is never renamed here, so it keeps Unity's default GameObject name, unlike the
        // named HQ holders.
        GameObject Plano = new GameObject();
        // Objeto is assigned before reparenting, while the HQ variants assign it after.
        Objeto = Plano;
        Transform P = ObjectOffset.transform.parent;
        ObjectOffset.transform.SetParent(null);
        ObjectOffset.transform.position = Water.transform.position;
        Plano.transform.SetParent(ObjectOffset.transform);
        Plano.transform.localPosition = Vector3.zero;
        Water.transform.SetParent(Plano.transform);
        Water.transform.localPosition = Vector3.zero;
        ObjectOffset.transform.SetParent(P);
        VerticesPivot.transform.localPosition = ObjectOffset.transform.localPosition;
        UpdateVerticePivot0();
        MeshPTW.TipodeMayaMeshMaker = TipodeMayaMeshMaker.Water;
        AssetMesh.TipoLayer = TipoTreeViewLayerMesh._3D;
        AssetMesh.TipoMaya = TipodeMayaMeshMaker.Water;
        Vector3 sacado = ObjectOffset.localPosition;
        ObjectOffset.localPosition = Vector3.zero;
        Plano.transform.localPosition = sacado;
        AssetMesh.Asset.TipoGameObject = TipoGameObject.Water;
        // Unlike the HQ builders, nothing is returned, and the caller reaches the result through
        // Objeto.
        AssetMesh.Asset.AsociarPosicionRotacionyEscala(this);
    }

    internal void FinCargaRoad()
    {
        // All road finishing work is passed to Road, with this controller as its context.
        Road.FinCargaRoad(this);
    }
    internal void FromXML_AssetSix(ObjetoFicheroMeshPTW ObjetoFichero, GameObject Objeto)
    {
        // Both steps read the same AssetSIX_XML, and the general load runs before the
        // type-specific one.
        FromXML(ObjetoFichero, Objeto);
        FromXML_Especifico(ObjetoFichero);
    }
    internal void FromXML(ObjetoFicheroMeshPTW ObjetoFichero, GameObject Objeto)
    {
        string AssetSixXML = ObjetoFichero.AssetSIX_XML;
        MeshPTW.AssetMesh.Asset.FromXML(AssetSixXML, -1, -1);
        // The in-scene name is built from the public name together with the asset ID, while the
        // public name is stored as given.
        MeshPTW.AssetMesh.Asset.NombreAssetenEscena = helperPTW.NombreAssetEscena(ObjetoFichero.NombreAssetPublico, ObjetoFichero.IDAsset);
        MeshPTW.AssetMesh.Asset.NombreAssetPublico = ObjetoFichero.NombreAssetPublico;
    }
    internal void FromXML_Especifico(ObjetoFicheroMeshPTW ObjetoFichero)
    {
        MeshPTW.AssetMesh.Asset.FromXML_Especifico(ObjetoFichero.AssetSIX_XML);
    }
    /// <summary>
    /// Removal comes before detaching, and the detaching pass refills CollidersOriginales with the
    /// colliders of the removed controllers.
    /// </summary>
    internal void QuitarColliderControllers(List<ColliderControllerPTW> colliderControllerPTW)
    {
        ColliderControllerPTW.Remove(colliderControllerPTW);
        ColliderControllersEvents(colliderControllerPTW, false);
    }
    /// <summary>
    /// CollidersOriginales is cleared and refilled on every call, so it only ever holds the
    /// colliders of the last list passed in.
    /// </summary>
    internal void ColliderControllersEvents(List<ColliderControllerPTW> colliderControllerPTW, bool Asociar)
    {
        // The count is read once, so the list must not change while the handlers are being
        // attached or removed.
        int Cuantoscolliders = colliderControllerPTW.Count;
        CollidersOriginales.Clear();
        for (int r = 0; r < Cuantoscolliders; r++)
        {
            CollidersOriginales.Add(colliderControllerPTW[r].Collider);
            if (!Asociar)
            {
                // When detaching, each controller's own QuitaEventos is called and no handler is
                // removed directly here.
                colliderControllerPTW[r].QuitaEventos();
            }
            else
            {
                // Nothing checks for an earlier subscription, so calling this twice with Asociar
                // true on the same controller attaches every handler twice.
                colliderControllerPTW[r].MouseUp_EventThis += new ColliderControllerPTW.ColliderControllerPTW_MouseUpThis(CC_MouseUp_EventThis);
                colliderControllerPTW[r].MouseEnter += new ColliderControllerPTW.MouseEnterExit(CC_MouseEnter);
                colliderControllerPTW[r].MouseExit += new ColliderControllerPTW.MouseEnterExit(CC_MouseExit);
                colliderControllerPTW[r].DameMaterialDisolve += new ColliderControllerPTW.DameMaterialDisolveDelegado(CC_DrawPoligonPTW_Controller_DameMaterialDisolve);
                colliderControllerPTW[r].ActivarDisolver += new ColliderControllerPTW.ActivarDisolveDelegado(CC_DrawPoligonPTW_Controller_ActivarDisolver);
                // QuitarEventos is subscribed twice, so each raise of that event calls
                // CC_QuitarEventos twice.
                colliderControllerPTW[r].QuitarEventos += new ColliderControllerPTW.QuitarEventosDelegado(CC_QuitarEventos);
                colliderControllerPTW[r].QuitarEventos += new ColliderControllerPTW.QuitarEventosDelegado(CC_QuitarEventos);
            }
        }
    }
    void CC_DrawPoligonPTW_Controller_ActivarDisolver(bool Value, DisolveShaderType DisolveShaderType)
    {
        helperPTW.MaterialesyShadersController.ControllerDisolver.ActivarController(Value, DisolveShaderType);
    }
    /// <summary>
    /// The material comes back through the out parameter, so ColliderControllerPTW gets it from
    /// helperPTW through this handler.
    /// </summary>
    private void CC_DrawPoligonPTW_Controller_DameMaterialDisolve(Material MaterialOriginal, DisolveShaderType DisolveShaderType, bool invert, out Material Mat)
    {
        Mat = helperPTW.DameMaterialDisolve(MaterialOriginal, DisolveShaderType, invert);
    }

    /// <summary>
    /// This sets the flag on every controller in the member list, whatever was last passed to
    /// ColliderControllersEvents.
    /// </summary>
    public void UpdateColliderControllers(bool Desatado)
    {
        int Veces = ColliderControllerPTW.Count;
        for (int r = 0; r < Veces; r++)
        {
            ColliderControllerPTW[r].Desatado = Desatado;
        }
    }

    /// <summary>
    /// This removes the handlers that ColliderControllersEvents attached, the disolve ones included.
    /// </summary>
    private void CC_QuitarEventos(ColliderControllerPTW este)
    {
        // Delegates compare by target and method, so a newly built delegate removes the one added
        // earlier.
        este.MouseUp_EventThis -= new ColliderControllerPTW.ColliderControllerPTW_MouseUpThis(CC_MouseUp_EventThis);
        este.MouseEnter -= new ColliderControllerPTW.MouseEnterExit(CC_MouseEnter);
        este.MouseExit -= new ColliderControllerPTW.MouseEnterExit(CC_MouseExit);
        este.QuitarEventos -= new ColliderControllerPTW.QuitarEventosDelegado(CC_QuitarEventos);
        este.DameMaterialDisolve -= new ColliderControllerPTW.DameMaterialDisolveDelegado(CC_DrawPoligonPTW_Controller_DameMaterialDisolve);
        este.ActivarDisolver -= new ColliderControllerPTW.ActivarDisolveDelegado(CC_DrawPoligonPTW_Controller_ActivarDisolver);
    }
    internal void InitVerticePivotRotation()
    {
        // With no Asset, nothing happens.
        if(Asset!=null)
        Asset.InitVerticePivotRotation();
    }

    internal void PostCargaFichero()
    {
        //Al ser el 3d uno trae sus vértices. Establezco eso.
        if(Asset!=null)
        Asset.InitVertices();
    }
}
