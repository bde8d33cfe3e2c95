/*
 * Routes third-person bullet collisions to ExplosionesSystemController and lets the player's own
 * body push deformable meshes. Init must supply the explosion system before any handler runs.
 */
using UnityEngine;

public class DisparosControllerThirdPerson : MonoBehaviour
{
    public ExplosionesSystemController ExplosionesSystem;

    void Start()
    {
        
    }

    public void Init(ExplosionesSystemController ExplosionesSystem)
    {
        this.ExplosionesSystem = ExplosionesSystem;
    }

    public void Bala_OnDestroyBala(BalaPTWController bala)
    {
        bala.OnColisionEnter -= Bala_OnColisionEnter;
    }

    void OnCollisionEnter(Collision collision)
    {
        // Any MeshDeformer the player bumps into builds its physics from that contact.
        var md = collision.gameObject.GetComponent<MeshDeformer>();
        if (md!=null)
        {
            md.CrearFisicaPorChoquePlayer();
        }
    }

    public void Bala_OnColisionEnter(BalaPTWController bala, Collision ObjetoColision, Vector3 VelocidadBala)
    {
        if (ObjetoColision.contacts.Length!=0)
        {
            // Offsets the point one unit back along the bullet's forward. It passes BalaRaycast
            // false plus the bullet's aimRay and aimCoord, which the explosion system uses only
            // when the target is a chunk.
            this.ExplosionesSystem.CrearExplosion(bala.TipoExplosion, ObjetoColision.contacts[0].point - bala.transform.forward, ObjetoColision.gameObject, bala.transform.rotation, VelocidadBala, false, bala.aimRay, bala.aimCoord, bala);
        }
        else
        {
            this.ExplosionesSystem.CrearExplosion(bala.TipoExplosion, bala.transform.position, ObjetoColision.gameObject, bala.transform.rotation, VelocidadBala, false, bala.aimRay, bala.aimCoord, bala);
        }       
    }

    public void BalaRay_ColisionEnter(BalaPTWController bala, Collision ObjetoColision, Vector3 VelocidadBala)
    {
        if (ObjetoColision.contacts.Length != 0)
        {
            // Uses the same offset, but goes through the Collision overload, which forwards
            // BalaRaycast true and replaces the aim data with an empty ray and a default CoordDir.
            this.ExplosionesSystem.CrearExplosion(bala.TipoExplosion, ObjetoColision.contacts[0].point - bala.transform.forward, ObjetoColision, bala.transform.rotation, VelocidadBala, bala);
        }
        else
        {
            this.ExplosionesSystem.CrearExplosion(bala.TipoExplosion, bala.transform.position, ObjetoColision, bala.transform.rotation, VelocidadBala, bala);
        }
    }
}
