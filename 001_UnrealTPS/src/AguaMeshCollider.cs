/*
 * Manages the collider, render queue and wave data of a water surface plane that belongs to an
 * AguaVolumetricaPTW parent. Start fills missing references from the parent, gives the plane mesh
 * to the collider, and reads the Gerstner wave description from the water material. Trigger enter
 * and exit calls are passed on to the parent, toggle the border object and switch the material's
 * render queue. FixedUpdatePTW recomputes the lower water level, and LimiteSuperiorAgua adds the
 * parent position to the wave displacement to give the surface height.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class AguaMeshCollider : MonoBehaviour {

    TimerPTW Timer;
    Mesh Plano;    
    [HideInInspector]
    public MeshCollider Collider;   
    public GameObject Bordes;
    public MeshRenderer MR;

    public Transform PlanoTransformada;

    Material WaterMaterial;
    Material WaterMaterial0;

    public Vector3 Damping = new Vector3(0.3f,1, 0.3f);

    public LuxWaterUtils.GersterWavesDescription Description;

    Vector3[] VerticesOriginales;

    public AguaVolumetricaPTW Padre;

    public BoxCollider boxCollider;

    Transform PadreTransform;

    public RenderQueue RenderQueueExitWithFog = RenderQueue.GeometryLast;
    public int RenderQueueEnter =- 1;

    public float NivelInferiorAgua;
   
    public float OffSetUP = 0.1f;
    public GameObject SalpicaduraBalaItem;
    

    // Use this for initialization
    void Start () {
        // Any inspector value is overwritten here, so the exit queue with fog is always
        // GeometryLast.
        RenderQueueExitWithFog = RenderQueue.GeometryLast;
        if (Padre == null)
        {
            Padre = GetComponentInParent<AguaVolumetricaPTW>();
        }
        if (boxCollider==null)
        {
            // The box collider is searched for under Padre, so Padre has to be resolved first.
            boxCollider = Padre.GetComponentInChildren<BoxCollider>();
        }
        
        PadreTransform = Padre.transform;
        if (MR==null)
        MR = transform.parent.gameObject.GetComponent<MeshRenderer>();
        Plano = PlanoTransformada.GetComponent<MeshFilter>().sharedMesh; ;
        Collider = PlanoTransformada.GetComponent<MeshCollider>();
        CrearMeshColliderPlano();
        VerticesOriginales = Plano.vertices;
        WaterMaterial = MR.sharedMaterial;
        WaterMaterial0 = WaterMaterial;
        LuxWaterUtils.GetGersterWavesDescription(ref Description, WaterMaterial);
        // The period shrinks as the waves grow: an amplitude magnitude of 2 gives 100 / 2 = 50.
        Timer = new TimerPTW(100 / Description.amp.magnitude);
	}
	
    internal void OnTriggerEnterPTW(Camera Cam,bool Fogenabled)
    {
        Padre.OnTriggerEnterPTW(Cam);
        if (Bordes)
        {
            Bordes.SetActive(false);
        }
        // With the default of -1, Unity uses the shader's own render queue.
        WaterMaterial.renderQueue = RenderQueueEnter;
        
    }
    void OnCollisionEnter ( Collision collision  )
    {
       
        Buoyancy BF= collision.gameObject.GetComponent<Buoyancy>();

        // Colliders without an enabled Buoyancy component stop colliding with this water mesh for
        // good.
        if (BF == null || !BF.enabled)
        {
            IgnorarCollision(collision.collider);
        }
    }
   public void IgnorarCollision (Collider ColliderWith  )
    {
        Physics.IgnoreCollision(ColliderWith, Collider, true);
    }

    public void CalcularMeshCollider()
    {
    }
    public void CrearMeshColliderPlano()
    {
     
        Collider.sharedMesh = Plano;
        
    }

    public Vector3 LimiteSuperiorAgua(Vector3 PosicionCamara_WordPosition)
    {
        return LuxWaterUtils.GetGestnerDisplacement(PosicionCamara_WordPosition, Description, 0) + PadreTransform.position;
        
    }

    public void FixedUpdatePTW()
    {
        CalcularMeshCollider();
        if (boxCollider)
            NivelInferiorAgua = transform.parent.TransformPoint(transform.localPosition - Vector3.Scale(PadreTransform.lossyScale.y * boxCollider.size, new Vector3(2, 2, 2))).y;
        else
            NivelInferiorAgua = transform.parent.TransformPoint(transform.localPosition - Vector3.Scale(PadreTransform.lossyScale, new Vector3(2, 2, 2))).y;//el 2 es diametro del plano
    }

    internal void OnTriggerExitPTW(Collider other, bool VolumetricFog, Camera Cam)
    {
        Padre.OnTriggerExitPTW(other,Cam);
        if (Bordes)
        {
            Bordes.SetActive(true);
        }
        UpdateRenderQueueConFog(VolumetricFog);
    }

    public void UpdateRenderQueueConFog(bool VolumetricFog)
    {
        WaterMaterial.renderQueue = VolumetricFog ? (int)RenderQueueExitWithFog : -1;
    }

    internal void UpdateWave(Material mat)
    {
        // WaterMaterial0 keeps the material that was read in Start.
        WaterMaterial = mat;
        LuxWaterUtils.GetGersterWavesDescription(ref Description, WaterMaterial);
    }

    internal void SalpicaduraBala(RaycastHit raycastHit)
    {   
        // The splash spawns OffSetUP below the hit point.
        Instantiate(SalpicaduraBalaItem, raycastHit.point-Vector3.up *OffSetUP, Quaternion.identity);
    }
}
