/*
 * Gives a scene mesh a damage pool equal to its mass, dents its vertices around impact points with
 * a per-vertex spring-damper step, and switches it from a static collider to a dynamic Rigidbody
 * or to RayFire fragments once enough damage or a forcing event arrives. Init wires colliders,
 * ColliderControllerPTW children and RayFire rigids, and EnterPlayMode and ExitPlayMode reset and
 * restore transform, mesh, colliders and physics around each play session. AddDeformingForce is
 * the hit entry point: it lowers Vida, then either routes the hit to a RayFire rigid through Shoot
 * or runs UpdateVida, which may call Matar, and the mesh deformation. Activation spreads from each
 * deformer to children, siblings and neighbours found by overlap or box casts. ActivarFamilia
 * reads Count on the lists returned by the MeshDeformersHijos and MeshDeformerHermanos events, so
 * a handler must be subscribed before a RayFire hit reaches it.
 */
using RayFire;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MeshDeformer : MonoBehaviour
{
    /// <summary>
    /// ActivarFamilia passes this deformer and PropiedadesAssetMesh.QueHermanos to the handler,
    /// then shoots every RayFire rigid of each deformer in the returned list.
    /// </summary>
    public delegate List<MeshDeformer> DameMeshDeformeshHermanos(MeshDeformer Yo, QueHermanosType TiposdeHemanos);
    public event DameMeshDeformeshHermanos MeshDeformerHermanos;


    /// <summary>
    /// ActivarFamilia uses the list returned here for direct children and, on one branch, asks each
    /// child for its own children as well.
    /// </summary>
    public delegate List<MeshDeformer> DameMeshDeformeshHijos();
    public event DameMeshDeformeshHijos MeshDeformersHijos;

    /// <summary>
    /// Filled once by InitRayFire with one RayfireRigid per MeshFilter found under this object,
    /// each with its demolition event routed to InitRayFirePosition.
    /// </summary>
    public List<RayfireRigid> RayFiredRigids = new List<RayfireRigid>();
    /// <summary>
    /// Holds a wrapper for each rigid that InitRayFirePosition has detached and configured;
    /// ExitPlayMode calls ExitPlayMode on each, makes its Rigidbody kinematic and empties the list.
    /// </summary>
    public List<RayFireRigidActivado> RayFireactivados = new List<RayFireRigidActivado>();

    public PhysicMaterial PhysicMaterial;
    /// <summary>
    /// Parent of the renderer's transform, captured in EnterPlayMode when unset; CrearPhysics
    /// detaches the renderer from it and ExitPlayMode puts it back.
    /// </summary>
    public Transform Padre;
    /// <summary>
    /// Hit buffer for box casts; it is reallocated at size 10 in Init and UpdatePhysics and at size
    /// 2 in UpdateObjetosColindantes, which caps how many neighbours each cast can report.
    /// </summary>
    RaycastHit[] neighbours;
    public List<MeshFilter> MeshFilters = new List<MeshFilter>();
    public bool Muerto = false;
    /// <summary>
    /// Snapshot taken by GuardadOriginalMesh before the first dent; a non-null value means the mesh
    /// has been deformed since the last RestoreMesh, which writes it back and sets it to null
    /// again.
    /// </summary>
    Vector3[] NormalesOriginales = null;
    Vector3[] VerticesOriginales = null;
    Mesh deformingMesh;
    /// <summary>
    /// Baseline that UpdateVertex springs toward; AddDeformingForce copies the displaced vertices
    /// into it after each hit, so dents accumulate instead of springing back.
    /// </summary>
    Vector3[] originalVertices;
    Vector3[] displacedVertices;
    /// <summary>
    /// Per-vertex velocity for the spring step; AddDeformingForce replaces it with a zeroed array
    /// on every deforming hit.
    /// </summary>
    Vector3[] vertexVelocities;
    public MeshCollider MeshCollider;
    public bool Inicializado = false;
    public MeshFilter MF;
    /// <summary>
    /// Whether the object was active in the hierarchy when play started; ExitPlayMode reactivates
    /// it only when this is true.
    /// </summary>
    bool VisibleEnModoEdicion = true;
    [SerializeField]
    Renderer _MR;
    public Renderer MR
    {
        // Resolves lazily from this object, then its children, then its parents, and caches the
        // first Renderer found.
        get
        {
            if (_MR == null)
            {
                _MR = GetComponent<Renderer>();
                if (_MR == null)
                {
                    _MR = GetComponentInChildren<Renderer>();
                    if (_MR == null)
                        _MR = GetComponentInParent<Renderer>();
                }
            }
            return _MR;
        }

        set
        {
            _MR = value;
        }
    }


    /// <summary>
    /// Layer mask for the OverlapSphere in ActivationCheck; -1 includes every layer.
    /// </summary>
    [HideInInspector]
    public int mask = -1;

    /// <summary>
    /// Multiplies the shot direction into the impulse applied by ImpactHit; at 0 no impulse is
    /// applied.
    /// </summary>
    [Range(0f, 5f)]
    public float strength = 1f;

    /// <summary>
    /// springForce and damping feed UpdateVertex; with damping 5 and a 0.02 s frame the velocity is
    /// scaled by 0.9 each step.
    /// </summary>
    public float springForce = 20f;
    public float damping = 5f;

    Rigidbody Rigidbody;
    /// <summary>
    /// Starts equal to MasaTotal and drops by the hit magnitude in AddDeformingForce; once below 0,
    /// UpdateVida kills the object. VidaTotal is set only in UpdatePhysicsMaterial.
    /// </summary>
    public float Vida = 0;
    float VidaTotal = 0;
    public float MasaTotal = 0;

    public List<ColliderControllerPTW> ColliderControllers = new List<ColliderControllerPTW>();
    public List<ColliderControllerPTW> CC_AsociadosaRayRigid = new List<ColliderControllerPTW>();
    /// <summary>
    /// Adds the collider to the Collider list through AddIfnoExist.
    /// </summary>
    internal void AddCollider(Collider collider)
    {
        Collider.AddIfnoExist(collider);
    }

    public List<Collider> Collider = new List<Collider>();

    /// <summary>
    /// True only when CrearPhysics had to add the BoxCollider itself; ExitPlayMode destroys the box
    /// only in that case.
    /// </summary>
    private bool BoxColliderCreado = false;
    BoxCollider BoxCollider;
    List<MeshDeformer> Mds;

    /// <summary>
    /// When set, the next UpdatePhysics box-casts around the object and starts physics if the cast
    /// reports no hits, then clears the flag.
    /// </summary>
    public bool MirandosiestoyenelAire = false;
    /// <summary>
    /// Countdown in seconds; when it drops below 0 while ComprobarMirandoSiEstoyenelAire is set,
    /// UpdatePhysics re-arms the check, so an object keeps being tested every 1.5 s.
    /// </summary>
    float TiempoMirarSiEstoyenelAire = 0;
    float TiempoMirarSiEstoyenelAireMax = 1.5f;
    bool ComprobarMirandoSiEstoyenelAire;



    /// <summary>
    /// Set in UpdateDemorfingInMesh from the x scale and used to scale the point-to-vertex offset
    /// in AddForceToVertex.
    /// </summary>
    private float uniformScale = 1f;

    /// <summary>
    /// Copy of the transform taken in Init and EnterPlayMode and written back in ExitPlayMode, also
    /// on its error path.
    /// </summary>
    public TransformPTW TransformOrignal = new TransformPTW(true);


    /// <summary>
    /// Grows by 0.1 on each non-vehicle hit and is reset to 0 in EnterPlayMode.
    /// </summary>
    private float BalasRecibidas = 0;
    /// <summary>
    /// Cleared when RestoreCollider takes longer than 3 ms; while false, RestoreCollider skips the
    /// MeshCollider work until EnterPlayMode or ExitPlayMode set it again.
    /// </summary>
    bool RestaurarCollider = true;
    public List<GameObject> Decals = new List<GameObject>();

    PropiedadesAssetMesh _PropiedadesAssetMesh;





    public PropiedadesAssetMesh PropiedadesAssetMesh
    {
        get
        {
            return _PropiedadesAssetMesh;
        }

        // Each assignment passes this deformer to AddMeshDeformer on the new value.
        set
        {
            _PropiedadesAssetMesh = value;
            _PropiedadesAssetMesh.AddMeshDeformer(this);
        }
    }




    public bool Colliderenabled
    {
        // Reads only the first collider, so the list must hold at least one entry.
        get
        {
            return Collider[0].enabled;
        }
        set
        {
            if (Collider != null)
                for (int C = Collider.Count, i = 0; i < C; i++)
                {
                    Collider[i].enabled = value;
                }
        }
    }
    public PhysicMaterial CollidersharedMaterial
    {
        get
        {
            if (Collider != null)
                return Collider[0].sharedMaterial;
            return null;
        }
        // Entries that IsNull reports as null are removed during the walk, and the loop bound is
        // refreshed from the shortened list.
        set
        {

            if (Collider != null)
                for (int C = Collider.Count, i = 0; i < C; i++)
                {
                    if (Collider[i].IsNull() == false)
                        Collider[i].sharedMaterial = value;
                    else
                    {
                        Collider.RemoveAt(i);
                        C = Collider.Count;
                    }
                }
        }
    }


    public ExplosionesSystemController ExplosionesSystemController;


    /// <summary>
    /// ActivarFisica uses this: a single hit stronger than 5 % of VidaTotal starts physics.
    /// </summary>
    public static float VidaTotal_PorcentajeActivarFisica_SegunFuerzaTiro = 0.05f;
    /// <summary>
    /// ActivacionFisicayMuerte uses this share of VidaTotal to count hits until physics starts.
    /// </summary>
    public static float Vida_PorcentajeActivarFisica = 0.8f;

    #region Delegados
    /// <summary>
    /// Raised by SendHit, which converts the integer damage to float.
    /// </summary>
    public delegate void HitMeshDeformer(float Daño);
    public event HitMeshDeformer Hit;
    #endregion

    /// <summary>
    /// Ground meshes get their material from GroundMaterialManager. For other meshes the listed
    /// TipodeMayaMeshMaker values clear the shared material, and Road_SplineArray only decides
    /// whether UpdatePhysicsMaterial may replace it. The mass is then worked out if needed and Vida
    /// is reset to it.
    /// </summary>
    public void UpdatePropiedadesAssetMesh(bool CargandoEscena)
    {
        if (PropiedadesAssetMesh.EsSuelo == true)
        {
            CollidersharedMaterial = ExplosionesSystemController.GroundMaterialManager.DameMaterial(PropiedadesAssetMesh.PhysicsMaterialIndex, PropiedadesAssetMesh.EsSuelo);
        }
        else
        {
            switch (PropiedadesAssetMesh.TipodeMayaMeshMaker)
            {

                case TipodeMayaMeshMaker.Carpeta:
                case TipodeMayaMeshMaker.Pb_object:
                case TipodeMayaMeshMaker.MeshPaintUV:
                case TipodeMayaMeshMaker.Asset:
                case TipodeMayaMeshMaker.Rokuro:
                case TipodeMayaMeshMaker.ShapeBoolean:
                    CollidersharedMaterial = null;
                    break;
                case TipodeMayaMeshMaker.Road_SplineArray:
                    // A spline road lets UpdatePhysicsMaterial assign a material only when its
                    // colliders have none yet.
                    CambiarMaterialFisico = CollidersharedMaterial == null;
                    break;
                case TipodeMayaMeshMaker.FX:
                case TipodeMayaMeshMaker.Water:
                    break;
                default:
                    break;
            }
        }

        if (MF != null)
        {
            // Masa 0 means no mass has been computed. While a scene loads it stays 0; otherwise
            // bounds mass 2 times density 3 gives Masa 6, and MasaTotal and Vida both become 6.
            if (PropiedadesAssetMesh.Masa == 0 && !CargandoEscena)
                PropiedadesAssetMesh.Masa = MasaBounds() * ExplosionesSystemController.GroundMaterialManager.GetDensity(PropiedadesAssetMesh);
            MasaTotal = PropiedadesAssetMesh.Masa;
            Vida = MasaTotal;
        }


    }

    /// <summary>
    /// Gate for UpdatePhysicsMaterial; only the Road_SplineArray branch above changes it.
    /// </summary>
    bool CambiarMaterialFisico = true;
    bool NoCambiarMaterialFisico;



    internal void SendHit(int damage)
    {
        Hit?.Invoke(damage);
    }

    /// <summary>
    /// The component starts disabled; CrearPhysics and ActivarMirarsiEstoyenelAire enable it, and
    /// RestoreCollider, RestoreMesh and Matar disable it again. RayFire setup runs before the
    /// colliders are registered, and UpdatePropiedadesAssetMesh runs last so the mass uses the MF
    /// assigned here.
    /// </summary>
    public void Init(bool CargandoEscena, Collider Collider, ExplosionesSystemController ExplosionesSystemController, PropiedadesAssetMesh PropiedadesAssetMesh, MeshFilter MF, Renderer MR, ColliderControllerPTW CC = null)
    {
        enabled = false;

        if (ExplosionesSystemController.DebugFisica)
            ExplosionesSystemController.CrearEsferaFisica(this);

        this.PropiedadesAssetMesh = PropiedadesAssetMesh;
        this.ExplosionesSystemController = ExplosionesSystemController;
        neighbours = new RaycastHit[10];

        InitRayFire(PropiedadesAssetMesh);



        Inicializado = true;
        // Either way the collider joins the list; only an exact MeshCollider is also kept as
        // MeshCollider, which drives deformation, RestoreCollider and the BoxCollider swap.
        if (Collider.GetType() == typeof(MeshCollider))
        {
            this.Collider.AddIfnoExist(Collider);
            MeshCollider = (MeshCollider)Collider;
        }
        else
        {
            this.Collider.AddIfnoExist(Collider);
            MeshCollider = null;
        }

        // Without a given controller, every ColliderControllerPTW below this object, inactive ones
        // included, is collected, and each is then pointed back at this deformer.
        if (CC == null)
            ColliderControllers = new List<ColliderControllerPTW>(gameObject.GetComponentsInChildren<ColliderControllerPTW>(true));
        else
            ColliderControllers.AddIfnoExist(CC);

        for (int a = ColliderControllers.Count, i = 0; i < a; i++)
        {
            ColliderControllers[i].MD = this;
        }
        this.MR = MR;
        this.MF = MF;



        TransformOrignal.FromTransform(this.gameObject.transform);

        PropiedadesAssetMesh.AddMeshDeformer(this);

        Rigidbody = GetComponent<Rigidbody>();
        UpdatePropiedadesAssetMesh(CargandoEscena);

    }



    /// <summary>
    /// Runs only for destructible assets, and only while RayFiredRigids is empty, so a second call
    /// does not add rigids or subscribe their events twice.
    /// </summary>
    public void InitRayFire(PropiedadesAssetMesh PropiedadesAssetMesh)
    {
        if (PropiedadesAssetMesh.EsDetructible == true)
        {
            MeshFilters = new List<MeshFilter>(gameObject.GetComponentsInChildren<MeshFilter>(true));
            if (MeshFilters != null && RayFiredRigids.Count == 0)
            {
                for (int a = MeshFilters.Count, i = 0; i < a; i++)
                {

                    var RayRigid = MeshFilters[i].gameObject.GetComponent<RayFire.RayfireRigid>();
                    if (RayRigid == null)
                        RayRigid = MeshFilters[i].gameObject.AddComponent<RayFire.RayfireRigid>();

                    if (RayRigid != null)
                    {
                        // The first MeshFilter found gets no ColliderControllerPTW; every other
                        // one gets a controller bound to this deformer with the asset's mesh type.
                        if (i != 0)
                        {
                            var CC = (ColliderControllerPTW)MeshFilters[i].gameObject.AddComponentSiNoExiste<ColliderControllerPTW>("ColliderControllerPTW");
                            CC_AsociadosaRayRigid.Add(CC);
                            CC.init(this, true);
                            CC.TipoMaya = PropiedadesAssetMesh.TipodeMayaMeshMaker;
                        }

                        RayRigid.demolitionEvent.LocalEvent += DemolitionEvent_LocalEvent;
                        RayFiredRigids.Add(RayRigid);
                    }
                }
            }
        }
    }

    /// <summary>
    /// A RayFire demolition on any tracked rigid configures and detaches it through
    /// InitRayFirePosition.
    /// </summary>
    private void DemolitionEvent_LocalEvent(RayfireRigid rigid)
    {
        InitRayFirePosition(rigid);
    }

    /// <summary>
    /// Reading MF.mesh gives Unity's per-instance mesh, while the baseline comes from sharedMesh.
    /// LossyScale stores the scale vector's magnitude, about 1.732 at unit scale, and both vertex
    /// steps divide by it, so this must run before any deformation.
    /// </summary>
    public void InitDeformingMesh()
    {
        if (MF != null)
        {
            LossyScale = MF.transform.lossyScale.magnitude;
            deformingMesh = MF.mesh;
            originalVertices = MF.sharedMesh.vertices;
            displacedVertices = new Vector3[originalVertices.Length];
            for (int i = 0; i < originalVertices.Length; i++)
            {
                displacedVertices[i] = originalVertices[i];
            }
            vertexVelocities = new Vector3[originalVertices.Length];
        }
    }

    /// <summary>
    /// Uses MF when present and otherwise the SkinnedMeshRenderer's mesh. It reads the _MR field
    /// directly, so _MR must already be set when MF is null; any other renderer gives 0.
    /// </summary>
    public float MasaBounds()
    {
        if (MF != null)
            return MeshExtensions.MasaBounds(MF.sharedMesh, MF.transform);
        else if (_MR.GetType() == typeof(SkinnedMeshRenderer))
            return MeshExtensions.MasaBounds(((SkinnedMeshRenderer)_MR).sharedMesh, _MR.transform);

        return 0;
    }

    /// <summary>
    /// Does nothing unless MeshDeformable is set. Registration with ExplosionesSystemController
    /// happens only on the first call. Every call resets physics state, the hit counter and the
    /// collider, then reapplies material and mass.
    /// </summary>
    public void EnterPlayMode(TipoControllerPlayer TipoControllerPlayer, PropiedadesAssetMesh Propiedades)
    {
        if (MeshDeformable == false) { return; }
        TransformOrignal.FromTransform(_MR.gameObject.transform);
        VisibleEnModoEdicion = gameObject.activeInHierarchy;
        if (InicializadoEnterPlayMode == false)
        {
            InicializadoEnterPlayMode = true;
            if (Propiedades != null)
                this.PropiedadesAssetMesh = Propiedades;
            else
                DebugPTW.LogError("PropiedadesAssetMesh Nulos en EnterplayMoude!!!");

            ExplosionesSystemController.MdsAdd(this);
        }

        if (this.PropiedadesAssetMesh != null)
            UpdatePropiedadesAssetMesh(false);
        else
            DebugPTW.LogError("PropiedadesAssetMesh Nulos en EnterplayMoude!!!");


        // Clears the local physics flag so CrearPhysics can run again in this session.
        FisicaActiva = false;
        SetTipoControllerPlayer(TipoControllerPlayer);


        if (Padre == null)
        {
            Padre = _MR.transform.parent;
        }


        RestaurarCollider = true;
        BalasRecibidas = 0;
        // Brings back the non-convex MeshCollider without forcing it; see RestoreCollider for when
        // this returns early.
        RestoreCollider(false, false);
        UpdatePhysicsMaterial();

        // Assets flagged to start with physics are forced at maximum force, whatever their Vida.
        if (this.PropiedadesAssetMesh.ActivarFisica_AlEmpezar)
            CrearPhysics(-1f, true, true);
    }

    /// <summary>
    /// The only place that sets VidaTotal. With Masa 6 it sets MasaTotal, Vida and VidaTotal to 6,
    /// the values that ActivarFisica's thresholds are measured against.
    /// </summary>
    public void UpdatePhysicsMaterial()
    {
        if (CambiarMaterialFisico == true)
        {
            Vector3 LossyScale = transform.lossyScale;
            PhysicMaterial = ExplosionesSystemController.GroundMaterialManager.DameMaterial(PropiedadesAssetMesh);


            for (int C = Collider.Count, i = 0; i < C; i++)
            {
                Collider[i].sharedMaterial = PhysicMaterial;
            }

            if (PropiedadesAssetMesh.Masa == 0)
                PropiedadesAssetMesh.Masa = MasaBounds() * ExplosionesSystemController.GroundMaterialManager.GetDensity(PropiedadesAssetMesh);
            MasaTotal = PropiedadesAssetMesh.Masa;
            Vida = MasaTotal;
            VidaTotal = Vida;
            if (BoxCollider != null)
            {
                BoxCollider.sharedMaterial = PhysicMaterial;
            }


        }
    }
    public void SetTipoControllerPlayer(TipoControllerPlayer TipoControllerPlayer)
    {
        PropiedadesAssetMesh.TipoControllerPlayer = TipoControllerPlayer;
    }

    /// <summary>
    /// Removes this deformer from the controller list that EnterPlayMode added it to.
    /// </summary>
    void OnDestroy()
    {
        if (ExplosionesSystemController != null)
        {
            ExplosionesSystemController.MdsRemove(this);
        }
    }



    /// <summary>
    /// Returns the mesh's vertices multiplied component-wise by MF's lossy scale, for example
    /// (1,2,3) with scale (2,1,0.5) gives (2,2,1.5); at unit scale they are returned unchanged.
    /// </summary>
    public Vector3[] vertices(Mesh Mesh, Matrix4x4 localToWorldMatrix, Matrix4x4 WorldToLocal, Vector3 PivotOffset, MeshFilter MF)
    {

        var t = MF.transform;
        if (t.lossyScale.x != 1 || t.lossyScale.y != 1 || t.lossyScale.z != 1)
        {
            Vector3[] vertices = Mesh.vertices;
            int l = vertices.Length;
            var scale = t.lossyScale;
            for (int i = 0; i < l; i++)
                vertices[i] = new Vector3(vertices[i].x * scale.x, vertices[i].y * scale.y, vertices[i].z * scale.z);

            return vertices;
        }
        else
            return Mesh.vertices;
    }



    internal void DecalsADD(GameObject decal)
    {
        Decals.Add(decal);
    }






    /// <summary>
    /// Picks the lossy x scale when it is negative and the local x scale otherwise, advances each
    /// vertex by one spring step, writes the array to the mesh and recomputes normals.
    /// </summary>
    private void UpdateDemorfingInMesh()
    {
        uniformScale = transform.lossyScale.x < 0 ? transform.lossyScale.x : transform.localScale.x;
        for (int i = 0; i < displacedVertices.Length; i++)
        {
            UpdateVertex(i);
        }

        deformingMesh.vertices = displacedVertices;
        deformingMesh.RecalculateNormals();

    }

    /// <summary>
    /// Returns true when an air check ran, when MF was missing, or when the check threw. A sleeping
    /// Rigidbody gets its convex collider back, and an armed timer re-arms the air check when it
    /// runs out.
    /// </summary>
    public bool UpdatePhysics()
    {
        var ActiveCamviarDelegateLocal = false;
        if (PropiedadesAssetMesh.UpdateFisica)
        {
            if (!MirandosiestoyenelAire)
                if (ComprobarMirandoSiEstoyenelAire)
                {
                    //usado para comprobar si despues de un tiempo aun estas en el aire, sinque este durmiendo, en ese caso se resoldera.
                    TiempoMirarSiEstoyenelAire -= Time.deltaTime;
                    if (TiempoMirarSiEstoyenelAire < 0)
                    {
                        ActivarMirarsiEstoyenelAire();
                    }
                }

            if (!MirandosiestoyenelAire)
                if (Rigidbody != null)
                    if (Rigidbody.IsSleeping())
                    {
                        RestoreCollider(true, false);
                    }

            if (MirandosiestoyenelAire)
            {
                try
                {
                    if (MF == null)
                    {
                        ActiveCamviarDelegateLocal = true;
                        return ActiveCamviarDelegateLocal;
                    }

                    neighbours = new RaycastHit[10];
                    // The cast uses the renderer's extents and a zero direction; when it reports
                    // no hits, physics is forced on whatever Vida remains.
                    var numNeighbours = PhysicsPTW.BoxCastNonAlloc(transform.position, MR.bounds.extents, Vector3.zero, ref neighbours);
                    if (numNeighbours == 0)
                    {
                        CrearPhysics(-1, false, true);
                    }

                    TiempoMirarSiEstoyenelAire = TiempoMirarSiEstoyenelAireMax;
                    ActiveCamviarDelegateLocal = true;
                }
                catch (System.Exception e)
                {

                    ActiveCamviarDelegateLocal = true;
                }

                MirandosiestoyenelAire = false;


            }
        }

        return ActiveCamviarDelegateLocal;
    }





    /// <summary>
    /// Refills the controller list from the children only when it is null or empty.
    /// </summary>
    public void InicializarColliderControllers()
    {
        if (ColliderControllers == null || ColliderControllers.Count == 0)
        {
            ColliderControllers = new List<ColliderControllerPTW>(gameObject.GetComponentsInChildren<ColliderControllerPTW>(true));
        }
    }
    /// <summary>
    /// Does nothing unless Init ran and MeshDeformable is set. The renderer is reparented before
    /// the transform is restored, the mesh before the object is revived, and RayFire fragments are
    /// reset before the Rigidbody is removed. On an exception only this object's transform is
    /// restored.
    /// </summary>
    public void ExitPlayMode()
    {
        try
        {
            if (Inicializado == false) { return; }
            if (MeshDeformable == false) { return; }
            InicializarColliderControllers();
            if (FisicaActiva == true || Muerto == true)
                _MR.transform.SetParent(Padre);

            // Only a BoxCollider this component added is destroyed; one that already existed is
            // left in place.
            if (BoxColliderCreado == true)
                if (BoxCollider != null)
                    if (MeshCollider != null)
                    {
                        Destroy(BoxCollider);
                    }

            BoxColliderCreado = false;
            ComprobarMirandoSiEstoyenelAire = false;
            RestoreMesh();

            if (VisibleEnModoEdicion == true)
                gameObject.SetActive(true);
            TransformOrignal.ToTransform(_MR.gameObject.transform);
            Revivir();
            Muerto = false;
            RestaurarCollider = true;
            if (EsferaFisica != null)
                EsferaFisica.SetActive(false);

            var CountVar = RayFireactivados.Count;


            if (Rigidbody == null)
                Rigidbody = GetComponent<Rigidbody>();
            for (var i = 0; i < CountVar; i++)
            {
                RayFireactivados[i].ExitPlayMode();
                RayFireactivados[i].RayFire.physics.rigidBody.isKinematic = true;
            }
            RayFireactivados.Clear();

            // DestroyImmediate removes the Rigidbody at once rather than at the end of the frame.
            if (Rigidbody != null)
                DestroyImmediate(Rigidbody);

            if (MeshCollider != null)
            {
                //Forzamos a recalcular colliders en el editor
                MeshCollider.enabled = false;
                MeshCollider.enabled = true;
            }


            FisicaActiva = false;
        }
        catch (Exception e)
        {
            TransformOrignal.ToTransform(gameObject.transform);
            DebugPTW.LogError("Error MeshDeformer ExitPlayMode: " + e.Message);
        }
    }
    public void CrearFisicaPorChoquePlayer()
    {
        if (PropiedadesAssetMesh.ActivarFisica_PlayerCollision)
            CrearPhysics(-1f, true, true);
    }

    /// <summary>
    /// Proximity activation wins; otherwise a collision flag still starts physics when the hit lies
    /// within 0.1 units.
    /// </summary>
    internal void CrearFisicaPorCercaniaVehiculo(RaycastHit Hit)
    {
        if (PropiedadesAssetMesh.ActivarFisica_ProximidadVehicle)
            CrearPhysics(-1f, true, true);
        else
        if (PropiedadesAssetMesh.ActivarFisica_VehicleCollide && Hit.distance < 0.1f)
            CrearPhysics(-1f, true, true);
    }

    /// <summary>
    /// Does nothing unless a snapshot exists. It writes the saved vertices and normals back, points
    /// the baselines and the MeshCollider at the restored mesh, drops the snapshot, makes the
    /// Rigidbody kinematic, refills Vida from MasaTotal and revives the object.
    /// </summary>
    public void RestoreMesh()
    {
        if (VerticesOriginales != null)
        {
            deformingMesh.vertices = VerticesOriginales;
            deformingMesh.normals = NormalesOriginales;
            deformingMesh.RecalculateNormals();
            originalVertices = VerticesOriginales;
            displacedVertices = originalVertices;

            if (MeshCollider != null)
            {
                if (deformingMesh != null)
                    MeshCollider.sharedMesh = deformingMesh;
                else
                    DebugPTW.LogError("deformingMesh nulo!!");
            }
            VerticesOriginales = null;
            NormalesOriginales = null;

            if (Rigidbody != null)
                Rigidbody.isKinematic = true;

            enabled = false;
            Vida = MasaTotal;
            Revivir();
        }


    }
    /// <summary>
    /// Raycasts the ray against this object's Renderer with SuperRaycast for the closest point on
    /// the ray. It returns that point with encontrado true, or Position with encontrado false. The
    /// SuperRaycast settings are static, so they also apply to every later SuperRaycast call.
    /// </summary>
    internal Vector3 DameVerticeMasProximo(Ray ray, Vector3 Position, out bool encontrado)
    {
        if (Rigidbody != null)
        {
            if (Rigidbody.isKinematic == false)
            {

                SuperRaycast.USE_BUMPMAP = true;
                SuperRaycast.USE_HEIGHTMAP = true;
                SuperRaycast.HEIGHTMAP_SCALE = 1.0f;

                RaycastHitRenderer rchrHit = new RaycastHitRenderer();

                var Rend = GetComponent<Renderer>();

                SuperRaycast.Raycast(ray, Rend, ref rchrHit, SuperRaycast.DataToReturn.ClosestPointOnRay, null);

                if (rchrHit.hit)
                {
                    encontrado = true;
                    return rchrHit.point;
                }
                else
                {
                    encontrado = false;
                    return Position;
                }

            }
        }

        SuperRaycast.USE_BUMPMAP = true;
        SuperRaycast.USE_HEIGHTMAP = true;
        SuperRaycast.HEIGHTMAP_SCALE = 1.0f;

        RaycastHitRenderer rchrHit1 = new RaycastHitRenderer();

        var Rend1 = GetComponent<Renderer>();

        SuperRaycast.Raycast(ray, Rend1, ref rchrHit1, SuperRaycast.DataToReturn.ClosestPointOnRay, null);

        if (rchrHit1.hit)
        {
            encontrado = true;
            return rchrHit1.point;
        }
        else
        {
            encontrado = false;
            return Position;
        }
    }

    /// <summary>
    /// Without obligar it returns early when the Rigidbody is kinematic and the first collider is
    /// enabled. If CrearPhysics swapped in a BoxCollider, only that box is re-enabled; otherwise
    /// the MeshCollider is re-enabled with the requested convex setting. The component always ends
    /// disabled.
    /// </summary>
    public void RestoreCollider(bool Convex, bool obligar)
    {
        try
        {

            var time = Time.realtimeSinceStartup;
            if (!obligar)
                if (Rigidbody != null)
                    if (Rigidbody.isKinematic == true)
                        if (Colliderenabled == true)
                            return;

            if (Rigidbody != null)
                if (HelperCache.SaliendoPlayMode)
                    Rigidbody.isKinematic = true;

            if (BoxColliderCreado == false)
            {
                if (RestaurarCollider == true)
                    if (MeshCollider != null)
                    {
                        // Unity's bool conversion is false for a destroyed collider.
                        if (MeshCollider)
                            if (!MeshCollider.enabled)
                                if (MeshCollider.convex != Convex)
                                {
                                    MeshCollider.enabled = true;

                                    // When a disabled collider changes convexity, it first takes
                                    // the deformed mesh so its shape matches the visible dents.
                                    if (deformingMesh != null)
                                        MeshCollider.sharedMesh = deformingMesh;
                                    MeshCollider.convex = Convex;
                                }

                        if (MeshCollider.convex != Convex)
                            MeshCollider.convex = Convex;

                        if (!MeshCollider.enabled)
                            MeshCollider.enabled = true;

                        CollidersActivos(true);
                    }
            }
            else
                BoxCollider.enabled = true;


            // Restores slower than 3 ms disable further MeshCollider restores through
            // RestaurarCollider.
            if (Time.realtimeSinceStartup - time > 0.003f)
            {
                RestaurarCollider = false;
                DebugPTW.Log("Mucho tiempo restaurando collider: " + gameObject.gameObject.name);
            }

            enabled = false;
        }
        catch (Exception e)
        {
            DebugPTW.LogError("Error MeshDeformer RestoreCollider: " + e.Message);
        }
    }

    /// <summary>
    /// Spawns a burst of explosion prefabs spaced 0.1 s apart in real time, then hides the object
    /// and marks it dead. The renderer is re-enabled before hiding so a later reactivation shows it
    /// again.
    /// </summary>
    IEnumerator MatarExplosiones(Vector3 WorldPoint, int ExplosionIndex = 11)
    {
        if (MF != null)
        {

            var Bounds = MF.mesh.bounds;
            // Random offsets span ±Extens on x and y only; extents (2,2,2) at unit scale give 2 ×
            // 1.732 × 0.25 ≈ 0.866 per axis.
            var Extens = Bounds.extents * MF.gameObject.transform.lossyScale.magnitude * 0.25f;
            // Extents (1,1,1) at unit scale give 1.732 × 0.5 × 1.732 = 1.5, truncated to 1
            // explosion; extents (4,4,4) give 6. The result is clamped to between 1 and 10.
            var Explosiones = (int)((Bounds.extents.magnitude * 0.5f) * MF.gameObject.transform.lossyScale.magnitude);
            if (Explosiones > 10)
                Explosiones = 10;


            if (Explosiones < 1)
                Explosiones = 1;

            for (int i = 0; i < Explosiones; i++)
            {
                var rotacion = MF.gameObject.transform.rotation;

                // ExplosionIndex selects the prefab from ExplosionesPrefab; the default is 11.
                var instance = ObjectPTW.Instantiate(ExplosionesSystemController.ExplosionesPrefab[ExplosionIndex].ExplosionPrefab);
                instance.transform.position = WorldPoint + new Vector3(UnityEngine.Random.Range(-Extens.x, Extens.x),
                                                                       UnityEngine.Random.Range(-Extens.y, Extens.y), 0);

                var AutoDestruct = instance.GetComponentInChildren<ExplosionAutoDestruct>();
                AutoDestruct.Init(ExplosionesSystemController);
                instance.transform.SetParent(null);
                yield return new WaitForSecondsRealtime(0.1f);
            }
            gameObject.SetActive(false);
            MR.enabled = true;

            Muerto = true;
        }
        else
            yield return null;
    }

    /// <summary>
    /// Runs only while physics and Vida updates are on for the asset, and only once per death.
    /// Every MeshDeformer under this object gets forced physics before the renderer hides, and the
    /// object is deactivated at once unless the explosion coroutine will do it.
    /// </summary>
    public void Matar(Vector3 WordlPoint, bool BalaRayCast, int ExplosionIndex)
    {
        if (PropiedadesAssetMesh.FisicaActiva == false) { return; }
        if (PropiedadesAssetMesh.UpdateVida == false) { return; }
        // While the explosions run the object stays active and can still be hit; it dies once.
        if (Muerto == true) { return; }

        // GetComponentsInChildren includes this component and skips inactive children.
        var MDs = GetComponentsInChildren<MeshDeformer>();
        var CountMd = MDs.Length;
        for (int a = CountMd, i = 0; i < a; i++)
        {
            MDs[i].CrearPhysics(-1, false, true);
        }

        if (PropiedadesAssetMesh.CrearExplosion)
        {
            // The object is set active so the coroutine can start; it stays active until the
            // coroutine hides it.
            gameObject.SetActive(true);
            StartCoroutine(MatarExplosiones(WordlPoint, ExplosionIndex));
        }

        MR.enabled = false;

        if (Rigidbody != null)
            Rigidbody.isKinematic = true;

        // Without MF the coroutine only yields, so the object has to be hidden here.
        if (!PropiedadesAssetMesh.CrearExplosion || MF == null)
            gameObject.SetActive(false);
        Decals.Clear();
        Muerto = true;
        enabled = false;
    }

    /// <summary>
    /// Only acts on a dead object; it shows the renderer and activates the GameObject.
    /// </summary>
    public void Revivir()
    {
        if (Muerto == true)
        {
            // A pending MatarExplosiones would hide the revived object when it ends.
            StopAllCoroutines();
            Muerto = false;
            MR.enabled = true;
            gameObject.SetActive(true);

        }
    }

    /// <summary>
    /// Takes the snapshot only once per deformation cycle; Mesh.vertices and Mesh.normals return
    /// copies, so later edits to the mesh leave it intact.
    /// </summary>
    public void GuardadOriginalMesh()
    {
        if (VerticesOriginales == null)
        {
            if (deformingMesh != null)
            {
                VerticesOriginales = new Vector3[deformingMesh.vertexCount];
                VerticesOriginales = deformingMesh.vertices;

                NormalesOriginales = new Vector3[deformingMesh.normals.Length];
                NormalesOriginales = deformingMesh.normals;
            }
        }
    }

    /// <summary>
    /// Magnitude of MF's lossy scale; set by InitDeformingMesh and used as a divisor by both vertex
    /// steps.
    /// </summary>
    float LossyScale;

    /// <summary>
    /// One explicit spring-damper step. A 0.1 offset at LossyScale 1.732 becomes 0.0577; with
    /// springForce 20 and dt 0.02 the velocity drops by 0.0231, damping 5 scales it by 0.9 to
    /// −0.0208, and the vertex moves by −0.0208 × 0.02 / 1.732 ≈ −0.00024.
    /// </summary>
    void UpdateVertex(int i)
    {
        Vector3 velocity = vertexVelocities[i];
        var originalVertices1 = originalVertices[i];
        var displacedVertices1 = displacedVertices[i];

        Vector3 displacement = displacedVertices1 - originalVertices1;
        displacement *= 1f / LossyScale;

        velocity -= displacement * springForce * Time.deltaTime;
        velocity *= 1f - damping * Time.deltaTime;



        vertexVelocities[i] = velocity;


        displacedVertices[i] += velocity * (Time.deltaTime / LossyScale);
    }


    float ForceABS;
    /// <summary>
    /// Main hit entry. Raycast bullets count 1 % of |force|, so −500 becomes 5. Vehicles only get
    /// forced physics and a push; other objects lose Vida, may route the hit to RayFire, and may be
    /// killed and dented.
    /// </summary>
    public void AddDeformingForce(ColliderControllerPTW CC,
                                  Vector3 point,
                                  float force,
                                  float RadioAccion,
                                  Vector3 VelocidadBala,
                                  bool BalaRayCast,
                                  int ExplosionIndex,
                                  Vector3 ShotPosition, Vector3 Direction,
                                  Vector3 hitnormal
                                  )
    {
        var magnitude = Math.Abs(force) * (BalaRayCast ? 0.01f : 1f);
        if (PropiedadesAssetMesh.PlayerControllerEsVehiculo == true)
        {
            if (PropiedadesAssetMesh.ActivarFisica_VehicleCollide == true)
            {

                if (CrearPhysics(-1, true, true))
                {
                    // The launch speed scales inversely with mass: MasaTotal 100 and magnitude 5
                    // give 10/100 × 4.75 = 0.475 times the bullet velocity.
                    Rigidbody.velocity = VelocidadBala * ((10f / MasaTotal) * (magnitude * 0.95f));
                }
            }


            return;
        }

        var ActiveCamviarDelegateLocal = true;
        BalasRecibidas += 0.1f;
        if (PropiedadesAssetMesh.UpdateVida)
        {
            var forceabss = magnitude;
            Vida -= forceabss;
        }
        // When Esnulo reports ShotPosition as non-null, the flag is cleared before the loop and
        // again after any match, so UpdateVida and deformation below run only for hits whose
        // ShotPosition is null.
        if (Vector3Extensions.Esnulo(ShotPosition) == false)
        {
            ActiveCamviarDelegateLocal = false;
            var ObjetoGolpeado = CC != null ? CC.gameObject : null;

            var Count = RayFiredRigids.Count;
            for (int i = 0; i < Count; i++)
            {
                if (ObjetoGolpeado == RayFiredRigids[i].gameObject)
                {
                    ActiveCamviarDelegateLocal = (Shoot(RayFiredRigids[i], point,
                                                                 magnitude,
                                                                 ShotPosition, Direction,
                                                                 hitnormal) == false) || ActiveCamviarDelegateLocal;
                    ActiveCamviarDelegateLocal = false;
                    break;
                }
            }

        }

        if (ActiveCamviarDelegateLocal == true)
        {
            Vector3 UpdatedPoint = this.transform.worldToLocalMatrix.MultiplyPoint3x4(point);
            UpdateVida(magnitude, UpdatedPoint, point, RadioAccion, VelocidadBala, BalaRayCast, ExplosionIndex, false);


            // The deformation arrays are created lazily on the first hit that reaches this point.
            if (deformingMesh == null && MF != null)
            {

                deformingMesh = MF.mesh;
                InitDeformingMesh();
            }

            // Raycast bullets lower Vida but never dent the mesh.
            if (deformingMesh != null && BalaRayCast == false)
            {
                vertexVelocities = new Vector3[originalVertices.Length];

                GuardadOriginalMesh();

                if (PropiedadesAssetMesh.PlayerControllerEsVehiculo == false)
                {
                    int VertexCount = originalVertices.Length;
                    // Squared so it can be compared with squared distances; a radius of 0.5
                    // becomes 0.25.
                    RadioAccion *= RadioAccion;
                    for (int i = 0; i < VertexCount; i++)
                    {
                        AddForceToVertex(i, UpdatedPoint, force, RadioAccion);
                    }
                    // One spring step per hit moves each vertex by the velocity just added.
                    UpdateDemorfingInMesh();

                    if (MeshCollider != null)
                        MeshCollider.sharedMesh = deformingMesh;
                    else
                        DebugPTW.LogError("deformingMesh nulo!!");

                    // The dented positions become the new baseline, so later spring steps keep the
                    // dent.
                    for (int i = 0; i < VertexCount; i++)
                    {
                        originalVertices[i] = displacedVertices[i];
                    }
                }
            }
        }
    }
    /// <summary>
    /// Acts only when RayFire is on and the rigid is uninitialized or excluded from simulation. A
    /// rigid not yet listed is configured from the asset (when UpdateFisica is on), wrapped,
    /// detached to the scene root, included in simulation and initialized. It returns true for any
    /// rigid in that state, including ones already listed.
    /// </summary>
    public bool InitRayFirePosition(RayfireRigid scrRigid)
    {
        if (HelperCache.RayFireActivo == false) { return false; }
        if (scrRigid == null) { return false; }
        if (scrRigid.initialized == false || scrRigid.physics.exclude == true)
        {
            if (RayFireactivados.Find(e => e.RayFire == scrRigid) == null)
            {





                if (PropiedadesAssetMesh.UpdateFisica == true)
                {
                    scrRigid.simulationType = SimType.Dynamic;
                    scrRigid.activation.byImpact = PropiedadesAssetMesh.ActivarFisica_Shot;

                    //Cambios en Demostration parameters - Reset - post demolition menu.
                    scrRigid.reset.action = RFReset.PostDemolitionType.DeactivateToReset;
                    scrRigid.reset.fragments = RFReset.FragmentsResetType.Reuse;



                    // General Fold - Damage Ignore
                    scrRigid.damage.maxDamage = PropiedadesAssetMesh.Masa * 0.01f;
                    scrRigid.damage.enable = true;


                    //Cambios en Demostration parameters - Prepare - demolition type.
                    scrRigid.demolitionType = DemolitionType.Runtime;


                    //Cambios en Demostration parameters - Post Demolition Settings - Fading Fold.
                    scrRigid.fading.fadeType = FadeType.SimExclude;
                    scrRigid.fading.lifeType = RFFade.RFFadeLifeType.BySimulationAndLifeTime;
                    scrRigid.fading.lifeTime = 10;

                    //Cambios en Demostration parameters - Prepare fold - Caching
                    scrRigid.meshDemolition.runtimeCaching.type = CachingType.Disable;
                    scrRigid.meshDemolition.runtimeCaching.frames = 50;




                    scrRigid.limitations.time = -1;
                    scrRigid.limitations.depth = PropiedadesAssetMesh.DepthFragments;
                    scrRigid.meshDemolition.amount = PropiedadesAssetMesh.NumeroFragmentos;
                    scrRigid.meshDemolition.contactBias = 0.85f;



                }

                var NewClass = new RayFireRigidActivado(scrRigid);
                scrRigid.transForm = scrRigid.GetComponent<Transform>();
                RayFireactivados.Add(NewClass);

                scrRigid.transForm.SetParent(null);
                scrRigid.physics.exclude = false;


                if (scrRigid.initialized == false)
                {
                    scrRigid.Initialize();

                    // Initializing RayFire may add a Rigidbody, so the cached reference is fetched
                    // again.
                    Rigidbody = GetComponent<Rigidbody>();
                }
            }

            return true;
        }
        return false;
    }

    /// <summary>
    /// Needs RayFire on and shot activation allowed. A rigid that InitRayFirePosition accepts takes
    /// damage, activates itself and any rigid within radius, receives the impulse and spreads the
    /// shot to family; the return value is ApplyDamage's result. A null or already active rigid
    /// spreads the shot only for game-folder assets.
    /// </summary>
    public bool Shoot(RayFire.RayfireRigid scrRigid, Vector3 impactPoint, float damage, Vector3 shootPosition, Vector3 Direccion, Vector3 Hitnormal, float radius = 0f)
    {
        if (HelperCache.RayFireActivo == false) { return false; }
        if (PropiedadesAssetMesh.ActivarFisica_Shot == false) { return false; }

        if (PropiedadesAssetMesh.IsGameFolder == false)
            if (scrRigid == null) { return false; }

        if (InitRayFirePosition(scrRigid))
        {

            var PartioTocada = scrRigid.ApplyDamage(damage, impactPoint, radius);

            var rigidList = ActivationCheck(scrRigid, impactPoint, radius);
            ImpactHit(rigidList, impactPoint, Direccion, Hitnormal);// El golpe..                     

            ActivarFamilia(impactPoint, damage, shootPosition, Direccion, Hitnormal, radius);
            return PartioTocada;
        }
        else
        {
            if (PropiedadesAssetMesh.IsGameFolder == true)
            {
                ActivarFamilia(impactPoint, damage, shootPosition, Direccion, Hitnormal, radius);
                return true;
            }
            return false;
        }

    }
    


    /// <summary>
    /// A child is shot directly when this asset passes physics to children and the child does not
    /// ignore its parent. Otherwise, a child that ignores its parent but carries the pass-through
    /// flags forwards the shot to those of its own children that do not ignore their parent.
    /// Siblings are shot only when ActivarFisica_Hermanos is set.
    /// </summary>
    public void ActivarFamilia(Vector3 impactPoint, float damage, Vector3 shootPosition, Vector3 Direccion, Vector3 Hitnormal, float radius = 0f)
    {
        var HijosMDs = MeshDeformersHijos?.Invoke();
        var CountHijos = HijosMDs.Count;

        for (int b = 0; b < CountHijos; b++)
        {
            var CountRayFiresVar = HijosMDs[b].RayFiredRigids.Count;
            for (int a = 0; a < CountRayFiresVar; a++)
            {
                if (PropiedadesAssetMesh.ActivarFisica_deLosHijos && HijosMDs[b].PropiedadesAssetMesh.IgnorarFisica_delPadre == false)
                {
                    HijosMDs[b].Shoot(HijosMDs[b].RayFiredRigids[a], impactPoint, damage, shootPosition, Direccion, Hitnormal, radius);
                }
                else
                {
                    var TransformadaAntesdeIniciarFisica = new TransformadaAntesdeIniciarFisica(HijosMDs[b].transform, true);

                    if (HijosMDs[b].PropiedadesAssetMesh.ActivarFisica_deLosHijos &&
                        HijosMDs[b].PropiedadesAssetMesh.IgnorarFisica_delPadre &&
                        HijosMDs[b].PropiedadesAssetMesh.IgnorarFisica_delPadre_peroPasarAHijos)
                    {
                        var HijosHijosMDs = HijosMDs[b].MeshDeformersHijos?.Invoke();
                        var CountHijosHijos = HijosHijosMDs.Count;
                        for (int c = 0; c < CountHijosHijos; c++)
                        {
                            var CountRayFiresVarVar = HijosHijosMDs[c].RayFiredRigids.Count;
                            for (int g = 0; g < CountRayFiresVarVar; g++)
                            {
                                if (HijosHijosMDs[c].PropiedadesAssetMesh.IgnorarFisica_delPadre == false)
                                {
                                    HijosHijosMDs[c].Shoot(HijosHijosMDs[c].RayFiredRigids[g], impactPoint, damage, shootPosition, Direccion, Hitnormal, radius);
                                }
                            }
                        }
                    }
                }

            }
        }

        //Si este esta Activo mandarselo a los hermanos
        if (PropiedadesAssetMesh.ActivarFisica_Hermanos)
        {
            var Hermanos = MeshDeformerHermanos?.Invoke(this, PropiedadesAssetMesh.QueHermanos);
            var CountVar = Hermanos.Count;
            for (int i = 0; i < CountVar; i++)
            {
                var CountVarVar = Hermanos[i].RayFiredRigids.Count;
                for (int a = 0; a < CountVarVar; a++)
                {
                    Hermanos[i].Shoot(Hermanos[i].RayFiredRigids[a], impactPoint, damage, shootPosition, Direccion, Hitnormal, radius);
                }

            }

        }
    }


    /// <summary>
    /// Applies shootVector × strength as an impulse at the impact point to each non-kinematic rigid
    /// body; direction (0,0,1) with strength 2 gives an impulse of 2 along z.
    /// </summary>
    private void ImpactHit(List<RayFire.RayfireRigid> rigidList, Vector3 impactPos, Vector3 shootVector, Vector3 impactNormal)
    {
        if (strength > 0f)
        {
            foreach (RayfireRigid scrRigid in rigidList)
            {
                if (scrRigid.physics.rigidBody != null)
                {
                    if (scrRigid.physics.rigidBody.isKinematic == false)
                    {
                        Vector3 impactVector = shootVector * strength;
                        scrRigid.physics.rigidBody.AddForceAtPosition(impactVector, impactPos, ForceMode.Impulse);
                    }
                }
            }
        }
    }

    /// <summary>
    /// The target is always included; with a positive radius, every distinct RayfireRigid on
    /// colliders overlapping the sphere on the mask layers is added. Shoot's default radius 0 keeps
    /// only the target.
    /// </summary>
    private List<RayfireRigid> ActivationCheck(RayfireRigid scrTarget, Vector3 position, float radius)
    {
        var rigidList = new List<RayfireRigid> { scrTarget };

        // Activate neighbours via detection
        if (radius > 0)
        {
            // Overlap check
            Collider[] hitColliders = Physics.OverlapSphere(position, radius, mask);

            // Filter results for RayfireRigid components
            foreach (Collider hitCol in hitColliders)
            {
                RayfireRigid scrRigid = hitCol.gameObject.GetComponent<RayfireRigid>();
                if (scrRigid != null)
                    if (rigidList.Contains(scrRigid) == false)
                        rigidList.Add(scrRigid);
            }
        }

        // Activate by simulation types
        foreach (RayfireRigid scrRigid in rigidList)
        {
            ActivationCheck(scrRigid);
        }

        return rigidList;
    }

    /// <summary>
    /// Only Inactive or Kinematic rigids allowed to activate by impact are activated.
    /// </summary>
    private void ActivationCheck(RayfireRigid scrRigid)
    {
        // Check simulation type
        if (scrRigid.simulationType == SimType.Inactive || scrRigid.simulationType == SimType.Kinematic)
        {
            // Check activatable by noImpact
            if (scrRigid.activation.byImpact == true)
            {
                scrRigid.Activate();
            }
        }
    }



    /// <summary>
    /// Vida has already been lowered by the caller; this only kills the object once it is below 0.
    /// </summary>
    public void UpdateVida(float forceABS, Vector3 Localpoint, Vector3 WorldPoint, float RadioAccion, Vector3 VelocidadBala, bool BalaRayCast, int ExplosionIndex, bool UpdateObjetosColindantesbool)
    {
        if (PropiedadesAssetMesh.UpdateVida == false) { return; }

        if (Vida < 0)
        {
            Matar(WorldPoint, BalaRayCast, ExplosionIndex);
        }
    }


    /// <summary>
    /// Each other MeshDeformer whose collider's own object overlaps the sphere gets an unforced
    /// physics attempt with this force and an air check.
    /// </summary>
    public void UpdateObjetosCercanosExplosion(Vector3 explosionPosition, float radius, float ForceABS)
    {
        Collider[] Neighbours = Physics.OverlapSphere(explosionPosition, radius);


        var Count = Neighbours.Length;
        for (int i = 0; i < Count; i++)
        {
            var md = Neighbours[i].GetComponent<MeshDeformer>();
            if (md != null)
                if (md != this)
                {
                    md.CrearPhysics(ForceABS, false, false);
                    // Unity's bool conversion is false when the debug sphere is missing or
                    // destroyed.
                    if ((bool)EsferaFisica)
                    {
                        EsferaFisica.GetComponent<MeshRenderer>().material.color = Color.yellow;
                        EsferaFisica.SetActive(true);
                    }
                    md.ActivarMirarsiEstoyenelAire();
                }
        }
    }

    /// <summary>
    /// Box-casts the renderer bounds upward and keeps up to 2 hits. A hit's deformer is found
    /// through its ColliderControllerPTW or on the collider's object. Only deformers whose
    /// transform sits higher than this MF get forced physics and an air check, so activation climbs
    /// a stack. Exceptions are caught and dropped.
    /// </summary>
    public void UpdateObjetosColindantes(float ForceABS)
    {
        try
        {
            if (MF == null) { return; }
            //propagamos a los objetos de alrededor
            neighbours = new RaycastHit[2];
            var numNeighbours = Physics.BoxCastNonAlloc(MR.bounds.center, MR.bounds.extents, Vector3.up, neighbours);
            for (int i = 0; i < numNeighbours; i++)
            {
                var CC = neighbours[i].collider.GetComponent<ColliderControllerPTW>();
                var MD = CC != null && CC.MD != null ? CC.MD : neighbours[i].collider.GetComponent<MeshDeformer>();
                if (MD != null)
                    if (MD != this)
                    {
                        if (neighbours[i].transform.position.y > MF.gameObject.transform.position.y)
                        {
                            MD.CrearPhysics(ForceABS, false, false);
                            if ((bool)EsferaFisica)
                            {
                                EsferaFisica.GetComponent<MeshRenderer>().material.color = Color.blue;
                                EsferaFisica.SetActive(true);
                            }
                            MD.ActivarMirarsiEstoyenelAire();
                        }
                    }
            }
        }
        catch (Exception e)
        {
        }

    }
    /// <summary>
    /// Enables the component, arms the air check for the next UpdatePhysics, wakes the objects
    /// resting on top, and restarts the 1.5 s recheck timer.
    /// </summary>
    public void ActivarMirarsiEstoyenelAire()
    {
        enabled = true;
        MirandosiestoyenelAire = true;
        UpdateObjetosColindantes(-1f);
        TiempoMirarSiEstoyenelAire = TiempoMirarSiEstoyenelAireMax;
        ComprobarMirandoSiEstoyenelAire = true;
    }

    /// <summary>
    /// Returns the hit counts until physics starts and until death. With VidaTotal 100 and Force 2
    /// (not above 5), (100 − 80) / 2 gives 10 hits and 100 / 2 gives 50; with Force 10 it gives 1
    /// and 10.
    /// </summary>
    public static Vector2 ActivacionFisicayMuerte(float Force, float VidaTotal)
    {
        float Primera;
        if (Force > VidaTotal * 0.05f)
        {
            Primera = 1f;
        }
        else
        {
            Primera = (int)((VidaTotal - (VidaTotal * Vida_PorcentajeActivarFisica)) / Force);
        }

        var Fin = VidaTotal / Force;


        return new Vector2(Primera, Fin);
    }

    /// <summary>
    /// With VidaTotal 100, physics starts on a hit above 5 or once Vida falls below 80; while
    /// VidaTotal is still 0, any positive Force passes.
    /// </summary>
    public bool ActivarFisica(float Force, float VidaTotal, float VidaActual)
    {
        return Force > (VidaTotal * VidaTotal_PorcentajeActivarFisica_SegunFuerzaTiro) ||
                        VidaActual < VidaTotal * 0.8f;
    }

    /// <summary>
    /// Needs the presentation playing, physics not yet started locally and FisicaActiva on the
    /// asset, and then Obligar or the asset's ActivarFisica flag. Force −1 becomes float.MaxValue.
    /// It returns true only when physics actually starts.
    /// </summary>
    public bool CrearPhysics(float Force, bool Obligar = false, bool ObligadoIndependientedelaVidaqueTenga = false)
    {
        if (HelperCache.IsPlayingPresentacion == false) { return false; }
        if (FisicaActiva == true) { return false; }
        if (Force == -1)
            Force = float.MaxValue;
        if (PropiedadesAssetMesh.FisicaActiva == false) { return false; }

        if (Obligar || PropiedadesAssetMesh.ActivarFisica)
        {
            if (PropiedadesAssetMesh.FisicaActiva)
            {
                if (ActivarFisica(Force, VidaTotal, Vida) || ObligadoIndependientedelaVidaqueTenga)
                {
                    var Count = RayFiredRigids.Count;
                    for (int i = 0; i < Count; i++)
                    {
                        InitRayFirePosition(RayFiredRigids[i]);
                    }

                    enabled = true;
                    FisicaActiva = true;
                    _MR.transform.SetParent(null);
                    MirandosiestoyenelAire = false;

                    // With exactly one collider that is a MeshCollider, the mesh colliders are
                    // switched off and a BoxCollider on MF's object takes over.
                    if (Collider.Count == 1)
                        if (MeshCollider != null)
                        {//La BoxCollider Solo se utiliza si tenemos solo un collider ya que esta la creamos sobre el collider.
                            if (Collider != null) Colliderenabled = false;
                            BoxCollider = MF.gameObject.GetComponent<BoxCollider>();
                            if (BoxCollider == null)
                            {
                                BoxColliderCreado = true;
                                BoxCollider = MF.gameObject.AddComponent<BoxCollider>();
                            }

                            BoxCollider.sharedMaterial = PhysicMaterial;
                            BoxCollider.enabled = true;
                            CollidersActivos(false);
                        }









                    // When no Rigidbody is cached, the one on MF's object is used or added, so MF
                    // must be set in that case. The body gets a tenth of MasaTotal, so 50 gives a
                    // mass of 5.
                    if (Rigidbody == null)
                    {
                        Rigidbody = MF.GetComponent<Rigidbody>();
                        if (Rigidbody == null)
                            Rigidbody = MF.gameObject.AddComponent<Rigidbody>();
                    }
                    Rigidbody.isKinematic = false;
                    Rigidbody.useGravity = true;
                    Rigidbody.mass = MasaTotal * 0.1f;
                    return true;
                }
                return false;
            }
        }
        return false;
    }

    /// <summary>
    /// Toggles every listed collider and the MeshCollider together.
    /// </summary>
    private void CollidersActivos(bool v)
    {
        var CColliders = Collider.Count;
        for (int i = 0; i < CColliders; i++)
        {
            Collider[i].enabled = v;
        }
        if (MeshCollider != null)
            MeshCollider.enabled = v;
    }

    /// <summary>
    /// Only vertices whose baseline lies within the squared radius move. Positive force pushes a
    /// vertex away from the point and negative force pulls it in, falling off as 1/(1 + d²): force
    /// 10 at d² = 1 gives 5, times 0.02 / 1.732 ≈ 0.0577 added to its velocity.
    /// </summary>
    private void AddForceToVertex(int i, Vector3 point, float force, float RadioAccion)
    {
        if (Vector3.SqrMagnitude(originalVertices[i] - point) < RadioAccion)
        {
            Vector3 pointToVertex = displacedVertices[i] - point;
            pointToVertex *= uniformScale;

            var forceVar = force / (1f + pointToVertex.sqrMagnitude);
            float attenuatedForce = forceVar * Time.deltaTime / LossyScale;
            vertexVelocities[i] += pointToVertex.normalized * attenuatedForce;
        }
    }





    public void BeforeUpdateGravity()
    {

    }

    /// <summary>
    /// Local flag, separate from PropiedadesAssetMesh.FisicaActiva; CrearPhysics sets it, which
    /// blocks further activation until EnterPlayMode or ExitPlayMode clears it.
    /// </summary>
    bool FisicaActiva = false;








    /// <summary>
    /// Assigning the property first registers this deformer with the new properties, and only then
    /// are material and mass refreshed from them.
    /// </summary>
    public void SetPropiedadesAssetMesh(PropiedadesAssetMesh propiedadesAssetMesh, bool CargandoEscena)
    {
        PropiedadesAssetMesh = propiedadesAssetMesh;
        UpdatePropiedadesAssetMesh(CargandoEscena);
    }


    /// <summary>
    /// Makes EnterPlayMode register with ExplosionesSystemController only once for the component's
    /// lifetime.
    /// </summary>
    bool InicializadoEnterPlayMode = false;
    bool _RayFirePosible = false;
    public bool RayFirePosible
    {
        get { return _RayFirePosible; }

        set
        {
            _RayFirePosible = value;
        }
    }

    /// <summary>
    /// EnterPlayMode and ExitPlayMode do nothing while this is false.
    /// </summary>
    public bool MeshDeformable = false;

    public bool CrearExplosion
    {
        get { return PropiedadesAssetMesh.CrearExplosion; }
    }

    /// <summary>
    /// Debug sphere: explosion neighbours colour it yellow, stacked neighbours blue, and
    /// ExitPlayMode hides it.
    /// </summary>
    internal GameObject EsferaFisica;
}
