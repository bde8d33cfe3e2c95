using UnityEngine;
using LuxWater;
/// <summary>
/// Simulate flotation of a rigidbody on LuxWater (Gerstner) water volumes.
/// Note this doesn't use any buoyancy forces, but adjusts for the displacement relative to flat water by just changing the raw object position.
/// </summary>
public class FlotabilidadController : MonoBehaviour
{
    /// <summary>
    /// Moves the object on the water's Gerstner wave height by setting its position directly each
    /// frame.
    /// </summary>
    public GameObject Pelota;
    [HideInInspector]
    public Material WaterMaterial;
    LuxWater_WaterVolume WaterVolume;
    public Vector3 deltaposition;

    public Vector3 Offset;
    public float TimeOffset;

    public bool UpdateWaterMaterialPerFrame;
    [HideInInspector]
    public Transform trans;
    Vector3 pos;
    Vector3 pos0;

    // Pick a Gerstner Waves description from your LuxWater_GerstnerWavesSettings
    public LuxWaterUtils.GersterWavesDescription Description;
    /// <summary>
    /// Tracks whether the last collision was with terrain.
    /// </summary>
    [Range(-1, 10)]
    public float flotabilidad;
    [Range(0, 50)]
    public float GradoInfluenciaOleaje;

    public bool colisionconTerrain;
    Vector3 Damping0;
    public Rigidbody Rigidbody;
    Vector3 Offset0;
    public Vector3 Damping = new Vector3(0.01f, 1, 0.01f);
    bool ObjectIsVisible = true;
    public void Start()
    {
        Damping0 = Damping;
        trans = transform;
        pos = trans.position;
    }
    public void StartPTW()
    {

    }
    public void OnCollisionEnter(Collision collision)
    {
        //si el terrain está hundido se considera que colisión. En caso contrario se considera sobre tierra.
        if (collision.collider is TerrainCollider)
        {
            colisionconTerrain = true;
        }
        else
        {
            colisionconTerrain = false;
        }
    }
  
    private void OnTriggerEnter(Collider other)
    {
        LuxWater_WaterVolume WaterVolume = other.gameObject.GetComponent<LuxWater_WaterVolume>();
        if (WaterVolume != null)
        {
            WaterMaterial = WaterVolume.GetComponent<MeshRenderer>().sharedMaterial;
            // Wave parameters are read from the water material on entry; without a material
            // UpdateFlotar does nothing.
            LuxWaterUtils.GetGersterWavesDescription(ref Description, WaterMaterial);
            StartPTW();
        }
        ObjectIsVisible = true;
    }
    private void OnTriggerExit(Collider other)
    {
        LuxWater_WaterVolume WaterVolume = other.gameObject.GetComponent<LuxWater_WaterVolume>();
        if (WaterVolume != null)
        {
            ObjectIsVisible =false;
        }
    }
    private void OnCollisionExit(Collision collision)
    {
        //si el terrain está hundido se considera que colisión. En caso contrario se considera sobre tierra.
        if (collision.collider is TerrainCollider)
        {
            colisionconTerrain = false;
        }
    }
    public void Update()
    {
        Vector3 Pos = trans.position;

        UpdateFlotar();

        // Test controls: A and D move the object along its forward axis at 100 units per second,
        // and the base position follows.
        if (Input.GetKey(KeyCode.A))
        {

            trans.Translate(trans.forward * 100 * Time.deltaTime);
            pos = trans.position;

        }
        if (Input.GetKey(KeyCode.D))
        {
            trans.Translate(-trans.forward * 100 * Time.deltaTime);
            pos = trans.position;
        }
    }
    public virtual void UpdateFlotar()
    {
        // Pick a Gerstner Waves description from your LuxWater_GerstnerWavesSettings
        if (ObjectIsVisible)
        {
            if (WaterMaterial == null)
            {
                pos0 = pos;
                return;
            }
            if (UpdateWaterMaterialPerFrame)
            {
                LuxWaterUtils.GetGersterWavesDescription(ref Description, WaterMaterial);
            }

            // Query the position offset:
            Offset = LuxWaterUtils.GetGestnerDisplacement(transform.position, Description, TimeOffset);
            // Only the vertical wave offset is applied, scaled by Damping.y; horizontal
            // displacement is ignored.
            Vector3 move = pos;
            move.x = pos.x;
            move.y = pos.y + Offset.y * Damping.y;
            move.z = pos.z;

            // Adds the base position's change since the last frame, so the object's own motion
            // carries over on top of the wave offset.
            move = move + (pos - pos0);
            trans.position = move;

            Vector3 deltaposition = Vector3.zero;
        }
        // Updated even when the update is skipped, so the next frame's difference starts from
        // here.
        pos0 = pos;
    }
}
