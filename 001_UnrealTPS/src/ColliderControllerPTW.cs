/*
 * Handles one scene object's renderer materials for hover highlighting and dissolve effects,
 * forwards mouse clicks and hover to subscribers, and restores state when play mode ends. Mouse
 * enter and exit check HelperCache and OverGUI flags, and let MouseEnter or MouseExit handlers
 * cancel, before setting Silueta. The Silueta setter swaps MR's shared materials: it adds a
 * highlight material, replaces every slot with a wireframe one while Alt is held, or puts back the
 * saved list, and skinned renderers get a cloned child instead. The saved list
 * MaterialesOriginales is captured lazily on first use and shared with ActivarShaderDisolve, which
 * builds MaterialesDisolve through the DameMaterialDisolve event. EnterPlayMode and ExitPlayMode
 * save and restore the transform only when MeshDeformable is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Rendering;
using Vector3 = UnityEngine.Vector3;
using PorralCore;
using Physics = PhysicsPTW;
using RayFire;

public class ColliderControllerPTW : MonoBehaviour
{
    bool _enabled = true;
    public TipoGameObject TipoGameObject = TipoGameObject.Nulo;
    public bool EsSkinRenderer;

    public GameObject SkinRendererSilueta;
    public bool SeleccionadoEntero;
    public GameObject Objeto;
    public Renderer _MR;

    public MeshFilter _MF;
    public Renderer MR { get => _MR; set => _MR = value; }

    /// <summary>
    /// Lazily takes the MeshFilter from MR's GameObject the first time it is read while MR is set,
    /// then keeps returning the cached one; it stays null while MR is null or MR's GameObject has
    /// no MeshFilter.
    /// </summary>
    public MeshFilter MF
    {
        get
        {
            if(_MF == null && MR != null )
            {
                if( MR != null )
                {
                    _MF = MR.GetComponent<MeshFilter>();
                }
                else
                {
                    DebugPTW.LogError("_MF y MR nulo!!!");
                }
            }
            return _MF;
        }
    }
    public bool LODGroup;
    public TransformPTW TransformadaOrigial;
    public ColliderControllerLODs CCLods;
    public PropiedadesAssetMesh PropiedadesAssetMesh;

    public bool EsSuelo;
    public bool _Desatado;

    /// <summary>
    /// Root objects always read as detached, whatever _Desatado holds.
    /// </summary>
    public bool Desatado
    {
        get => _Desatado || ElementoRoot;
        set
        {
            _Desatado = value;
        }
    }

    /// <summary>
    /// An object counts as root when it has no parent or its parent is named exactly "Pivot".
    /// </summary>
    public bool ElementoRoot
    {
        get
        {
            return Padre == null || Padre.name == "Pivot";
        }
    }

    public Transform _Padre;
    /// <summary>
    /// Re-reads transform.parent on every get and overwrites _Padre, so _Padre only reflects the
    /// last read.
    /// </summary>
    public Transform Padre
    {
        get
        {
            _Padre = gameObject.transform.parent;
            return _Padre;
        }
    }


    public delegate void ColliderControllerPTW_MouseUp(bool enabled);
    public event ColliderControllerPTW_MouseUp MouseUp_Event;
    public delegate void ColliderControllerPTW_MouseUpThis(ColliderControllerPTW Este, bool enabled);
    public event ColliderControllerPTW_MouseUpThis MouseUp_EventThis;


    public delegate void QuitarEventosDelegado(ColliderControllerPTW este);
    public event QuitarEventosDelegado QuitarEventos;

    /// <summary>
    /// Only MouseUp_Event is checked; a subscriber to MouseUp_EventThis alone still reads false
    /// here.
    /// </summary>
    public bool MouseUp_EventReferenciado
    {
        get => MouseUp_Event != null;
    }


    public Collider _Collider;
    public bool EsRoad;

    public TipodeMayaMeshMaker _TipoMaya;

    public Collider Collider { get => _Collider; set => _Collider = value; }
    /// <summary>
    /// Declared with new, so it hides Behaviour.enabled: through a ColliderControllerPTW reference
    /// it only sets the field that is passed to click subscribers and does not switch the Unity
    /// component.
    /// </summary>
    public new bool enabled { get => _enabled; set => _enabled = value; }
    public GameObject DrawPoligonPTW_Objeto;
    public MeshDeformer _MD;
    public bool NoAddMeshDeformer
    {
        get
        {
            return false;
        }
    }
    public TipodeMayaMeshMaker TipoMaya { get => _TipoMaya; set => _TipoMaya = value; }
    /// <summary>
    /// A non-null deformer replaces MR with the MeshRenderer on the deformer's own GameObject, then
    /// GetMeshRenderer refreshes _MF or searches again if none was found; assigning null leaves MR
    /// untouched.
    /// </summary>
    public MeshDeformer MD
    {
        get => _MD; set
        {
            _MD = value;
            if (value != null)
            {
                MR = _MD.GetComponent<MeshRenderer>();
                GetMeshRenderer();
            }
        }
    }
    /// <summary>
    /// Keeps an existing MR and only refreshes _MF; otherwise it looks for a MeshRenderer on this
    /// object or a parent, then a SkinnedMeshRenderer among children including inactive ones.
    /// EsSkinRenderer is only written on that second search.
    /// </summary>
    public void GetMeshRenderer()
    {
        if (MR == null)
        {
            MR = this.GetComponentInParent<MeshRenderer>();
            if (MR != null)
            {
                _MF = MR.GetComponent<MeshFilter>();
            }
            else
            {
                MR = this.GetComponentInChildren<SkinnedMeshRenderer>(true);
                if (MR != null)
                {
                    EsSkinRenderer = true;
                }
                else
                {
                    EsSkinRenderer = false;
                }
            }
        }
        else
        {
            _MF = MR.GetComponent<MeshFilter>();
        }
    }
    /// <summary>
    /// Adds a collider only when the object is not an animation mesh, creation was requested and no
    /// collider is assigned. Because the comparison is strict, a mesh whose vertex count equals
    /// HelperCache.VerticesMaximosMeshCollider gets a BoxCollider, and so does an object with no
    /// MeshFilter.
    /// </summary>
    internal void init(MeshDeformer meshDeformer, bool CrearColliderSiNoExiste)
    {
        MD = meshDeformer;
        if (!EsAnimationMesh && CrearColliderSiNoExiste)
        {
            if (_Collider == null)
            {
                if (MF != null)
                {
                    if (MF.sharedMesh.vertices.Length < HelperCache.VerticesMaximosMeshCollider)
                    {
                        Collider = gameObject.AddComponent<MeshCollider>();
                    }
                    else
                    {
                        Collider = gameObject.AddComponent<BoxCollider>();
                    }
                }
                else
                {
                    Collider = gameObject.AddComponent<BoxCollider>();
                }
            }
        }
    }

    public void QuitaEventos()
    {
        QuitarEventos?.Invoke(this);
    }

    /// <summary>
    /// Unity calls this when the button is released over the collider it was pressed on. Both
    /// events fire only in the default water editor mode and only while the pointer is neither over
    /// UI nor pressed on it.
    /// </summary>
    public void OnMouseUpAsButton()
    {
        if (WaterSystemKriptoManager.WaterEditorMode == WaterEditorModeEnumPTW.Default)
        {
            if (OverGUI.NewUIPointerOver == false && OverGUI.NewUIPointerOver_and_BottonDown == false)
            {
                if (MouseUp_Event != null)
                {
                    MouseUp_Event(enabled);
                }
            }
            if (OverGUI.NewUIPointerOver == false && OverGUI.NewUIPointerOver_and_BottonDown == false)
            {
                if (MouseUp_EventThis != null)
                {
                    MouseUp_EventThis(this, enabled);
                }
            }
        }
        else
        {
            DebugPTW.Log("Se esta Dibujando FlowMap, por lo tanto ignoro el boton principal del Raton!!!");
        }
    }

    public void OnMouseEnter()
    {
        // Hover is ignored only when the menus and the cursor are both hidden.
        if (!HelperCache.MenusVisibles && !CursorPTW.visible)
        {
            return;
        }
        if (!HelperCache.IsPlayingPresentacion && HelperCache.ModoSeleccionActivaObjeto && OverGUI.NewUIPointerOver == false && OverGUI.NewUIPointerOver_and_BottonDown == false)
        {
            if (MR == null)
            {
                GetMeshRenderer();
            }
            if (MR != null)
            {
                // While sub-assets are being selected, detached objects, including every root
                // object, are un-highlighted and no MouseEnter handler runs.
                if (HelperCache.SeleccionandoSubAssets && Desatado)
                {
                    Silueta = false;
                    return;
                }
                // Handlers can veto the highlight through the out flag; with several subscribers,
                // each call writes the same variable, so the last handler's value wins.
                bool CancelEventoLocal = false;
                if (MouseEnter != null)
                {
                    MouseEnter(out CancelEventoLocal);
                }
                if (!CancelEventoLocal)
                {
                    Silueta = true;
                }
            }
        }
    }


    public delegate void MouseEnterExit(out bool CancelEventoLocal);

    public event MouseEnterExit MouseExit;
    public event MouseEnterExit MouseEnter;

    public void Awake()
    {
    }

    /// <summary>
    /// Saves the current pose into TransformadaOrigial so ExitPlayMode can put it back;
    /// non-deformable objects skip both steps.
    /// </summary>
    public void EnterPlayMode()
    {
        if (!MeshDeformable)
        {
            return; // por ahora ignoramos este codigo, ya que solo nos interesa en mesh deformables
        }

        if (ObjetoTransform == null)
        {
            ObjetoTransform = gameObject.transform;
        }
        TransformadaOrigial.FromTransform(ObjetoTransform);
    }
    /// <summary>
    /// Starts as an empty array rather than null, because CheckMaterialesOriginales treats an empty
    /// array as not yet captured.
    /// </summary>
    public Material[] _MaterialesOriginales = new Material[] { };
    public List<Material> MaterialesDisolve = new List<Material>();
    public void ClearMaterialesOriginales()
    {
        _MaterialesOriginales = new Material[] { };
    }
    public void ExitPlayMode()
    {
        if (!MeshDeformable)
        {
            return; // por ahora ignoramos este codigo, ya que solo nos interesa en mesh deformables
        }

        if (Collider != null)
        {
            Collider.enabled = false;
            Collider.enabled = true;
        }

        if (ObjetoTransform == null)
        {
            ObjetoTransform = gameObject.transform;
        }

        TransformadaOrigial.ToTransform(ObjetoTransform);
    }

    public GameObject ObjetoPadre { get => _ObjetoPadre; set => _ObjetoPadre = value; }
    public GameObject _ObjetoPadre;
    private bool _silueta;
    /// <summary>
    /// When set, the Silueta setter runs even if the value is unchanged; ActivarShaderDisolve
    /// raises it briefly to reapply the highlight over new materials.
    /// </summary>
    public bool ObligarSilueta;


    Transform ObjetoTransform;
    public bool DisolveMaterialsActivos;
    public Material[] MaterialesOriginales { get => _MaterialesOriginales; set => _MaterialesOriginales = value; }

    public bool Silueta
    {
        get => _silueta;

        set
        {
            try
            {
                // Branch order matters: a flag for changed or new materials only drops the saved
                // list, a changed material asset while un-highlighting strips the highlight slot,
                // and only otherwise are materials swapped.
                if (_silueta != value || ObligarSilueta)
                {
                    _silueta = value;

                    if (HelperCache.Cambiado_o_NuevoMaterialenPbObject)
                    {
                        ClearMaterialesOriginales();
                    }
                    else if (HelperCache.CambiadoMaterialAsset && !_silueta)
                    {
                        try
                        {
                            List<Material> Materiales = new List<Material>(MR.sharedMaterials);
                            // Only the first material whose name contains "Silueta" is removed; a
                            // null slot throws on q.name, and the surrounding catch logs it.
                            int Index = Materiales.FindIndex(q => q.name.IndexOf("Silueta") != -1);
                            if (Index != -1)
                            {
                                Materiales.Remove(Materiales[Index]);
                                MR.sharedMaterials = Materiales.ToArray();
                            }
                            ClearMaterialesOriginales();
                            HelperCache.CambiadoMaterialAsset = false;
                        }
                        catch (Exception e)
                        {
                            DebugPTW.LogError("Error en Silueta false " + e.Message);
                        }
                    }
                    else
                    {
                        // Without a renderer, the MeshDeformer on this object is passed to init,
                        // which may set MR and add a collider before the fallback search runs.
                        if (MR == null)
                        {
                            _MD = GetComponent<MeshDeformer>();
                            init(_MD, true);
                        }

                        if (MR == null)
                        {
                            GetMeshRenderer();
                        }

                        if (EsSkinRenderer == false)
                        {
                            if (MR != null)
                            {
                                // The original list must be captured before the first highlight is
                                // applied, or the highlight material would be saved as original.
                                CheckMaterialesOriginales();
                                if (value)
                                {                                    
                                    // The colour is picked before the material is fetched: one
                                    // colour for attached objects and orange for detached or root
                                    // ones.
                                    if (!Desatado)
                                    {
                                        HelperCache.SiluetaMaterialColor = HelperCache.ColorSilueta_SePuedeDesatar;
                                    }
                                    else
                                    {
                                        HelperCache.SiluetaMaterialColor = HelperCache.ColorSilueta_Naranja;
                                    }
                                    if (InputPTW.Alt)
                                    {
                                        // Every slot is overwritten with the wireframe material,
                                        // keeping the slot count; for example, three slots become
                                        // three wireframe entries.
                                        List<Material> MaterialArray = new List<Material>(MR.sharedMaterials);
                                        Material Mate = HelperCache.DameSiluetaMaterial_WireFrame;
                                        int Count = MaterialArray.Count;
                                        for (int f = 0; f < Count; f++)
                                        {
                                            MaterialArray[f] = Mate;
                                        }
                                        MR.SetsharedMaterials1(MaterialArray.ToArray());
                                    }
                                    else
                                    {
                                        // Unlike the Alt branch, the object's own materials stay
                                        // in the list and the highlight material is passed to
                                        // AddIfnoExist on the copy.
                                        List<Material> MaterialArray = new List<Material>(MR.sharedMaterials);                               
                                        Material Mate = HelperCache.DameSiluetaMaterial;
                                        Mate.SetFloat("g_vOutlineColor", 0.00207f);
                                        var OutlineColor = Mate.GetFloat("g_vOutlineColor");
                                        MaterialArray.AddIfnoExist(Mate);
                                        MR.SetsharedMaterials1(MaterialArray.ToArray());
                                    }
                                }
                                else
                                {
                                    // Writing back the whole array undoes both the wireframe and
                                    // the added highlight; it uses the dissolve list while
                                    // dissolve is active.
                                    MR.SetsharedMaterials1(DameMaterialesOriginales());
                                }
                            }
                            else
                            {
                                if (TipodeMayaMeshMakerExtensions.TipoMayaSinMeshRenderer(TipoMaya))
                                {
                                    DebugPTW.LogWarning("ColliderControllerPTW sin MeshRenderer");
                                }
                            }
                        }
                        else
                        {
                            // Skinned renderers keep their own materials; a highlighted clone is
                            // shown or destroyed instead.
                            if (value)
                            {
                                CrearSkinRendererSilueta();
                            }
                            else
                            {
                                DisposeSkinRendererSilueta();
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                DebugPTW.LogError("Error en Silueta Set:" + e.Message);
            }

        }
    }

    /// <summary>
    /// Clones MR's GameObject, children included, as a child of itself at zero local offset and
    /// fills every slot of the clone's first SkinnedMeshRenderer with HelperCache.SiluetaMaterial.
    /// The clone is reused and only reactivated while the reference is still alive.
    /// </summary>
    public void CrearSkinRendererSilueta()
    {
        if (SkinRendererSilueta == null)
        {
            SkinRendererSilueta = Instantiate(MR.gameObject, MR.gameObject.transform);
            SkinRendererSilueta.transform.localPosition = Vector3.zero;
            SkinnedMeshRenderer SkinmenderSilueta = SkinRendererSilueta.GetComponentInChildren<SkinnedMeshRenderer>(true);
            List<Material> MaterialArray = new List<Material>();
            int Count = SkinmenderSilueta.sharedMaterials.Length;
            for (int i = 0; i < Count; i++)
            {
                MaterialArray.Add(HelperCache.SiluetaMaterial);
            }
            SkinmenderSilueta.sharedMaterials = MaterialArray.ToArray();
        }
        SkinRendererSilueta.SetActive(true);
    }

    public void DisposeSkinRendererSilueta()
    {
        // Unity's overloaded null check reports a destroyed object as null, so the next
        // CrearSkinRendererSilueta builds a new clone.
        Destroy(SkinRendererSilueta);
    }

    public bool Colliderenabled
    {
        get
        {
            if (!Collider.IsNull() && Collider.enabled)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        // Enabling a MeshCollider that has no mesh assigns the MeshFilter's shared mesh first,
        // which covers colliders added by init without a mesh.
        set
        {
            if (Collider != null)
            {
                Collider.enabled = value;
                if (value && Collider.GetType() == typeof(MeshCollider))
                {
                    if (MF != null)
                    {
                        MeshCollider mc = (MeshCollider)Collider;
                        if (mc.sharedMesh == null)
                        {
                            mc.sharedMesh = MF.sharedMesh;
                        }
                    }
                }
            }
        }
    }

    public VRTeleporterExclude VRTeleporterExclude { get; set; }
    private Material[] DameMaterialesOriginales()
    {
        if (DisolveMaterialsActivos)
        {
            return MaterialesDisolve.ToArray();
        }
        else
        {
            return MaterialesOriginales;
        }
    }

    /// <summary>
    /// Unlike OnMouseEnter, this does not check menu or cursor visibility or
    /// ModoSeleccionActivaObjeto, so a highlight can still be cleared while those are off.
    /// </summary>
    public void OnMouseExit()
    {
        if (!HelperCache.IsPlayingPresentacion && OverGUI.NewUIPointerOver == false && OverGUI.NewUIPointerOver_and_BottonDown == false)
        {
            if (MR != null)
            {
                bool CancelEventoLocal = false;
                if (MouseExit != null)
                {
                    MouseExit(out CancelEventoLocal);
                }
                if (!CancelEventoLocal)
                {
                    Silueta = false;
                }
            }
        }
    }

    public delegate void DameMaterialDisolveDelegado(Material MaterialOriginal, DisolveShaderType DisolveShaderType, bool invert, out Material Mat);
    public delegate void ActivarDisolveDelegado(bool Value, DisolveShaderType DisolveShaderType);
    public event DameMaterialDisolveDelegado DameMaterialDisolve;
    public event ActivarDisolveDelegado ActivarDisolver;
    public bool MeshDeformable;
    public bool EsAnimationMesh;

    /// <summary>
    /// Enabling builds one dissolve material per saved original through DameMaterialDisolve, so
    /// three originals give three entries, null when nobody subscribes. It applies them, reapplies
    /// an active highlight over them and then raises ActivarDisolver. Disabling restores the
    /// originals only when some were saved and MR exists, and raises nothing.
    /// </summary>
    public void ActivarShaderDisolve(bool valor, bool Invert, DisolveShaderType Tipo)
    {
        try
        {
            // Flags are set before the materials change, so the forced Silueta refresh below
            // already reads dissolve as active.
            DisolveMaterialsActivos = valor;
            HelperCache.DisolverActivo = valor;
            CheckMaterialesOriginales();
            if (valor)
            {
                MaterialesDisolve.Clear();
                int Count = MaterialesOriginales.Length;
                for (int i = 0; i < Count; i++)
                {
                    Material Mat = null;
                    if (DameMaterialDisolve != null)
                        DameMaterialDisolve(MaterialesOriginales[i], Tipo, Invert, out Mat);
                    MaterialesDisolve.Add(Mat);
                }
                MR.SetsharedMaterials1(MaterialesDisolve.ToArray());
                if (Silueta)
                {
                    ObligarSilueta = true;
                    Silueta = true;  // refrescamos las siluectas
                    ObligarSilueta = false;
                }
                if (ActivarDisolver != null)
                    ActivarDisolver(valor, Tipo);

            }
            else
            {
                if (MaterialesOriginales.Length != 0 && MR != null)
                {
                    MR.SetsharedMaterials1(MaterialesOriginales);
                }
            }
        }
        catch (Exception e)
        {
            // Failures are logged only when no file is being loaded.
            if (!HelperCache.CargandoFichero)
            {
                DebugPTW.logError("Error en ActivarShaderDisolve:" + e.Message);
            }
        }
    }

    /// <summary>
    /// Snapshots MR's current materials as the originals, but skips the snapshot when the list is
    /// empty, the first slot is null, or the first material's name contains "_#". It drops nulls
    /// and any material that uses the highlight or wireframe highlight shader, writes the cleaned
    /// list back to the renderer and stores it. On failure, the error is logged only for mesh types
    /// that TipoMayaSinMeshRenderer flags.
    /// </summary>
    public void UpdateMaterialesOriginales()
    {
        try
        {
            if (MR != null)
            {
                List<Material> Materiales22 = new List<Material>(MR.sharedMaterials);

                if (Materiales22.Count > 0 && Materiales22[0] != null && Materiales22[0].name.IndexOf("_#") == -1)
                {
                    Materiales22.RemoveAll(item => item == null);
                    Materiales22.RemoveAll(item => item.shader == HelperCache.SiluetaMaterial.shader);
                    Materiales22.RemoveAll(item => item.shader == HelperCache.SiluetaMaterial_WireFrame.shader);
                    MR.SetsharedMaterials1(Materiales22.ToArray());
                    MaterialesOriginales = MR.sharedMaterials;
                }
            }
        }
        catch (Exception)
        {
            if (TipodeMayaMeshMakerExtensions.TipoMayaSinMeshRenderer(TipoMaya))
            {
                DebugPTW.LogError("ColliderControllerPTW sin MeshRenderer");
            }
        }
    }

    private void CheckMaterialesOriginales()
    {
        // Recaptures only when the array is empty; a null array is left as it is.
        if (MaterialesOriginales != null)
            if (MaterialesOriginales.Length == 0)
            {
                UpdateMaterialesOriginales();
            }
    }

    public void Dispose()
    {
    }
}
