/*
 * Drives a physics bullet. Each FixedUpdate stores the Rigidbody's rotation, velocities and
 * position. On first contact the hit can be checked against the target's rendered mesh, and the
 * bullet passes through when that ray misses. Otherwise it raises OnColisionEnter for listeners
 * that spawn explosions, then strips physics and destroys the object after a delay. OnDestroy
 * raises OnDestroyBala so subscribers can detach, and each removal path also takes the bullet out
 * of HelperCache's bullet list.
 */
using UnrealTPS;
using UnityEngine;
using Voxeland5;

public class BalaPTWController : MonoBehaviour
{
    private int TriangleIndexCollision;
    public bool DestroyOnCollision = true;
    public bool DeshabilitarAlDestruir = true;
    /// <summary>
    /// Seconds between the hit and Destruir when DestroyOnCollision is set.
    /// </summary>
    public float TiempoEnDestruirDespuesColision = 1.5f;
    public bool RayCast = true;
    public Ray aimRay;
    public int TipoExplosion;
    public Vector3 Direccion = new Vector3();
    public bool Repetidora = false;
    public float velocidad = 0;
    public Rigidbody Rigidbody;
    public PhysicsBullet PhysicsBullet;
    public Transform Transformada;
    public Vector3 Rotacion;
    private Vector3 angularVelocity;
    private Vector3 velocity;
    private Vector3 PosicionAnterior;
    public Collider Collider;
    /// <summary>
    /// Frame of the last handled contact; it starts at -1 so the first contact is never skipped.
    /// </summary>
    int FrameCount = -1;
    internal CoordDir aimCoord;

    public delegate void Balacolision(BalaPTWController bala, Collision ObjetoColision);
    public event Balacolision OnColisionStay;    
    public event Balacolision OnColisionExit;
    public delegate void BalacolisionEnter(BalaPTWController bala, Collision ObjetoColision, Vector3 BalaVelocidad);
    public event BalacolisionEnter OnColisionEnter;
    public delegate void BalaDestroy(BalaPTWController bala);
    public event BalaDestroy OnDestroyBala;

    internal void Dispose()
    {
        // Destroys the object at once and swallows any exception thrown by that call.
        try
        {
            DestroyImmediate(this.gameObject);
        }
        catch (System.Exception)
        {
           
        }
    }

    void FixedUpdate()
    {
        // Skipped once the Rigidbody has been destroyed after a hit. The stored values hold the
        // motion before the next physics step, and OnCollisionEnter restores them to undo a
        // collision response.
        if (Rigidbody!=null)
        {
            Rotacion = Transformada.eulerAngles;
            angularVelocity = Rigidbody.angularVelocity;
            velocity = Rigidbody.velocity;
            PosicionAnterior = this.transform.position;
        }       
    }

    void OnCollisionEnter(Collision collision)
    {
        //es para que no se repita el choque Progresivo
        if (this.FrameCount == Time.frameCount)
        {
            return;
        }

        // Outside presentation mode the bullet is removed without raising any event.
        if (!HelperCache.IsPlayingPresentacion)
        {
            Destroy(this.gameObject);
            return;
        }
        this.FrameCount = Time.frameCount;

        // Targets whose collider name lacks "Chunk" get a second test: a ray from the last stored
        // position along Direccion, cast against the target's renderer, which is taken from its
        // ColliderControllerPTW deformer when one is present.
        if (HelperCache.ComprobarBalas_AtravesarAgujeros && collision.collider.name.IndexOf("Chunk", System.StringComparison.OrdinalIgnoreCase) == -1)
        {
            var hitRenderer = new RaycastHitRenderer();
            ColliderControllerPTW controllerPTW = collision.gameObject.GetComponent<ColliderControllerPTW>();
            var mr = controllerPTW != null && controllerPTW.MD != null ? controllerPTW.MD.MR : collision.gameObject.GetComponent<Renderer>();
            SuperRaycast.Raycast(new Ray(PosicionAnterior, Direccion), mr, out hitRenderer);
            // A miss means the collider was touched but not the visible mesh. Collision detection
            // is switched off and the stored motion is restored so the bullet keeps flying;
            // OnCollisionExit turns detection back on.
            if (!hitRenderer.hit)
            {
                Rigidbody.detectCollisions = false;
                Rigidbody.angularVelocity = angularVelocity;
                Rigidbody.velocity = velocity;
                Transformada.eulerAngles = Rotacion;
                return;
            }
        }

        // Raised before any physics is stripped, so listeners still read the live Rigidbody's
        // velocity.
        if (OnColisionEnter != null)
        {
            OnColisionEnter(this, collision, Rigidbody.velocity);
        }

        if (DestroyOnCollision)
        {
            HelperCache.physicsBulletsRemove(this);
            if (DeshabilitarAlDestruir)
            {
                if (PhysicsBullet)
                {
                    Destroy(PhysicsBullet);
                }

                // The Rigidbody is made kinematic and the collider is disabled, so the bullet
                // stops and raises no further contacts while it waits for Destruir.
                Rigidbody.isKinematic = true;
                Destroy(Rigidbody);
                // Nulling the field makes FixedUpdate and OnCollisionExit skip the Rigidbody from
                // now on.
                Rigidbody = null;
                Collider.enabled = false;
            }
            Invoke("Destruir", TiempoEnDestruirDespuesColision);
        }
    }

    public void Destruir()
    {
        HelperCache.physicsBulletsRemove(this);
        DestroyImmediate(this.gameObject);
    }

    void OnCollisionExit(Collision collision)
    {
        if (OnColisionExit != null)
        {
            OnColisionExit(this, collision);
        }
        if (this.Rigidbody != null)
        {
            this.Rigidbody.detectCollisions = true;
        }
        
    }

    void OnCollisionStay(Collision collision)
    {
        if (OnColisionStay != null)
        {
            OnColisionStay(this, collision);
        }       
    }

    void OnDestroy()
    {
        HelperCache.physicsBulletsRemove(this);
        // Listeners use this event to unsubscribe their collision handlers.
        if (OnDestroyBala!=null)
        {
            OnDestroyBala(this);
        }
    }

    void Awake()
    {
        // Cached once here for FixedUpdate and the pass-through restore.
        this.Transformada = this.transform;
    }
}
