/*
 * Runs one bullet instance for an owning Balas_Controller. A raycast bullet casts a ray along a
 * chosen local axis and stores the hit in CalcularPuntoColision; later, ComprobarChoque reports
 * that hit through the owner's Explosion. A physics bullet is detached and launched by InitFisica,
 * and OnCollisionEnter reports the contact and destroys the object. Muerte spawns the expiry
 * effect, and Fin and Reset return the bullet to its captured local pose and notify the owner
 * through BalaChoqueioMuerte. Init must run before any hit is handled, since it sets the owner
 * reference these paths call.
 */
using System.Collections.Generic;
using UnityEngine;

public class Bala_Controller : MonoBehaviour
{
    /// <summary>
    /// Switched on when a shot starts, in CalcularPuntoColision and InitFisica, and off in Reset;
    /// their audio sources are also gathered by InitAudios.
    /// </summary>
    public List<GameObject> ActivateGameObjectsWhenShot = new List<GameObject>();

    private Balas_Controller Balas_Controller;
    public List<AudioSource> Audios = new List<AudioSource>();
    /// <summary>
    /// Paired by index with ParticlesSystem: x and y hold the startSize constantMin and constantMax
    /// captured for that system, used as the baseline UpdateSizeParticles scales.
    /// </summary>
    public List<Vector2> SizeNormalParticleSystem = new List<Vector2>();
    public List<ParticleSystem> ParticlesSystem = new List<ParticleSystem>();

    public BalaItemPTW Bala;

    RaycastHit hit;
    Collision collision;
    /// <summary>
    /// Set by the raycast in CalcularPuntoColision; ComprobarChoque acts only when it is true.
    /// </summary>
    bool Choca;
    public RayDirectionPTW DireccionRayo;

    /// <summary>
    /// Stops ComprobarChoque from handling the same stored hit again until Fin or Reset clears it.
    /// </summary>
    bool Explotando;

    Collider Collider;
    Rigidbody Rigidbody;

    Vector3 PosicionInicialDisparo;

   /// <summary>
   /// Balas_Controller sets this before Init, but Init reruns Awake, which recaptures it from the
   /// current local position.
   /// </summary>
   internal Vector3 LocalPositionInicial;

    Vector3 localEulerAnglesInicial;

    Vector3 localScaleInicial;

    bool audiosInicializados;

    /// <summary>
    /// Runs both from Unity and from Init, so components and the initial pose reflect the object's
    /// state at the latest call.
    /// </summary>
    public void Awake()
    {

        Rigidbody = GetComponentInChildren<Rigidbody>(true);
        Collider = GetComponentInChildren<Collider>(true);
        LocalPositionInicial = transform.localPosition;
        localEulerAnglesInicial = transform.localEulerAngles;
        localScaleInicial = transform.localScale;

        InitAudios();
        InitSizeParticleSystem();
    }

    private void InitSizeParticleSystem()
    {
        // Without the includeInactive flag, only particle systems on active objects are captured.
        ParticleSystem[] Particles = GetComponentsInChildren<ParticleSystem>();

        for (int i = 0, e = Particles.Length; i < e; i++)
        {
            SizeNormalParticleSystem.Add(new Vector2(Particles[i].main.startSize.constantMin, Particles[i].main.startSize.constantMax));
            ParticlesSystem.Add(Particles[i]);
        }
    }

    /// <summary>
    /// Gathers audio sources, inactive ones included, from the bullet, its hit and expiry effect
    /// objects and the shot-activated objects, so the owner can register them with AddAudio.
    /// </summary>
    public void InitAudios()
    {
        if (audiosInicializados)
        {
            return;
        }
        AudioSource[] Todos = GetComponentsInChildren<AudioSource>(true);

        for (int i = 0; i < Todos.Length; i++)
        {
            Audios.Add(Todos[i]);
        }

        // Bala may be null here; when an effect entry is present, its Explosion object is read
        // without a check.
        if (Bala != null)
        {
            if(Bala.Explosion != null)
            {
                Todos = Bala.Explosion.Explosion.GetComponentsInChildren<AudioSource>(true);

                for (int i = 0; i < Todos.Length; i++)
                {
                    Audios.Add(Todos[i]);
                }
            }

            if (Bala.Muerte != null)
            {
                Todos = Bala.Muerte.Explosion.GetComponentsInChildren<AudioSource>(true);

                for (int i = 0; i < Todos.Length; i++)
                {
                    Audios.Add(Todos[i]);
                }
            }
        }

        for (int e = 0; e < ActivateGameObjectsWhenShot.Count; e++)
        {
            Todos = ActivateGameObjectsWhenShot[e].GetComponentsInChildren<AudioSource>(true);

            for (int i = 0; i < Todos.Length; i++)
            {
                Audios.Add(Todos[i]);
            }
        }
    }
    /// <summary>
    /// Stores the owner, activates the object, then reruns Awake so the rigidbody, collider and
    /// pose are read from the current state.
    /// </summary>
    public void Init(Balas_Controller Balas_Controller)
    {
        this.Balas_Controller = Balas_Controller;
        gameObject.SetActive(true);

        Awake();
    }

    /// <summary>
    /// Raycast path: snaps back to the start position, then reports the point and transform stored
    /// by the last raycast.
    /// </summary>
    void Collisionado()
    {
        Explotando = true;
        transform.localPosition = LocalPositionInicial;

        if (!Bala.Fisica)
        {
            Balas_Controller.Explosion(hit.point, Bala, hit.transform);
            Fin();
        }
        else
        {
            DebugPTW.LogError("Bala con fisica tratada como bala Raycast!!!");
        }
    }

    /// <summary>
    /// Physics path: reports the first contact point; any exception from that report is swallowed,
    /// so the object is still destroyed.
    /// </summary>
    void Collisionado(Collision collision)
    {
        Explotando = true;

        if (Bala.Fisica)
        {
            try
            {
                Balas_Controller.Explosion(collision.contacts[0].point, Bala, collision.gameObject.transform);
            }
            catch (System.Exception)
            {
            }

            DestroyObject(gameObject);
        }
        else
        {
            DebugPTW.LogError("Bala Raycast tratada como bala con fisica!!!");
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        // Copies the contact into hit; the physics path below reads the collision directly.
        hit.point = collision.contacts[0].point;
        Collisionado(collision);


    }

    /// <summary>
    /// Spawns a new copy of the expiry effect at the given world position, detached from any
    /// parent, and gives it a SelfDestruct timed by TiempoVida. It then returns to the start pose
    /// and finishes through Fin.
    /// </summary>
    public void Muerte(Vector3 PosicionMuerte)
    {

        Explotando = true;

        if (Bala.Muerte != null && !object.Equals(Bala.Muerte.Explosion, null))
        {
            GameObject Expl = GameObject.Instantiate(Bala.Muerte.Explosion);

            if (Expl)
            {
                Expl.SetActive(true);


                Expl.transform.parent = null;
                Expl.transform.position = PosicionMuerte;


                if (!Expl.GetComponent<SelfDestruct>())
                {
                    Expl.AddComponent<SelfDestruct>();
                }

                // Enabled explicitly, since a SelfDestruct copied from the prefab may be disabled.
                Expl.GetComponent<SelfDestruct>().enabled = true;
                Expl.GetComponent<SelfDestruct>().lifeTime = Bala.Muerte.TiempoVida;
            }

        }
        transform.localPosition = LocalPositionInicial;
        Fin();
    }

    /// <summary>
    /// In burst mode with the object active, the bullet is reset before the owner restarts the
    /// tween, then reactivated, because Reset may have hidden it when VisibleAlFinalizar is false.
    /// Otherwise the owner is notified first, and it resets every bullet before this Reset runs
    /// again.
    /// </summary>
    void Fin()
    {
        if (gameObject.activeInHierarchy && Balas_Controller.EsRafaga)
        {

            Explotando = false;

            Reset();

            Balas_Controller.BalaChoqueioMuerte();

            gameObject.SetActive(true);


        }
        else
        {

            Balas_Controller.BalaChoqueioMuerte();
            Reset();
        }
    }

    /// <summary>
    /// Returns the bullet to idle: clears flags, hides shot objects, sets visibility from
    /// VisibleAlFinalizar, freezes and zeroes the rigidbody, disables the collider and restores the
    /// captured local pose.
    /// </summary>
    public void Reset()
    {

        Explotando = false;
        Choca = false;
        ActivarGameObjects(false);
        gameObject.SetActive(Bala.VisibleAlFinalizar);




        if (Rigidbody)
        {
            Rigidbody.isKinematic = true;
            Rigidbody.ResetInertiaTensor();
            Rigidbody.angularVelocity = Vector3.zero;
            Rigidbody.velocity = Vector3.zero;
        }

        if (Collider)
        {
            Collider.enabled = false;
        }



        transform.localPosition = LocalPositionInicial;
        gameObject.transform.localEulerAngles = localEulerAnglesInicial;
        gameObject.transform.localScale = localScaleInicial;
        gameObject.transform.localPosition = LocalPositionInicial;

    }

    internal void ActivarGameObjects(bool valor)
    {
        for (int e = 0; e < ActivateGameObjectsWhenShot.Count; e++)
        {
            ActivateGameObjectsWhenShot[e].SetActive(valor);
        }
    }

    /// <summary>
    /// Turns off physics so the bullet moves only with its parent's tween, shows it, and picks the
    /// ray axis from DireccionRayo in world space, keeping forward if no case matches.
    /// </summary>
    internal void CalcularPuntoColision(Vector3 Direccion)
    {
        if (Collider != null)
        {
            Collider.enabled = false;
        }
        if (Rigidbody != null)
        {
            Rigidbody.isKinematic = true;
        }

        gameObject.SetActive(true);
        ActivarGameObjects(true);
        Vector3 fwd = transform.TransformDirection(Vector3.forward);
        switch (DireccionRayo)
        {
            case RayDirectionPTW.Foward:
                fwd = transform.TransformDirection(Vector3.forward);
                break;
            case RayDirectionPTW.Back:
                fwd = transform.TransformDirection(Vector3.back);
                break;
            case RayDirectionPTW.Up:
                fwd = transform.TransformDirection(Vector3.up);
                break;
            case RayDirectionPTW.Down:
                fwd = transform.TransformDirection(Vector3.down);
                break;
            case RayDirectionPTW.Left:
                fwd = transform.TransformDirection(Vector3.left);
                break;
            case RayDirectionPTW.Right:
                fwd = transform.TransformDirection(Vector3.right);
                break;
        }

        Ray newray = new Ray(transform.position, fwd);

        // Casts up to 1000 units from the shot's start; the result is kept in Choca and hit until
        // ComprobarChoque reports it at the end of the tween.
        Choca = Physics.Raycast(newray, out hit, 1000);
        PosicionInicialDisparo = transform.position;

    }

    /// <summary>
    /// Detaches to the scene root with unit scale, ensures a Rigidbody and a Collider exist (adding
    /// a BoxCollider when none is found), then launches along forward. Only Velocidad.z is used:
    /// for example, (3,0,20) gives 20 units per second forward.
    /// </summary>
    internal void InitFisica()
    {
        transform.SetParent(null);
        transform.localScale = Vector3.one;
        Rigidbody = gameObject.GetComponentInChildren<Rigidbody>(true);
        Collider = gameObject.GetComponentInChildren<Collider>(true);
        if (Rigidbody == null)
        {
            Rigidbody = gameObject.AddComponent<Rigidbody>();
        }

        if (gameObject.GetComponentInChildren<Collider>(true) == null)
        {
            Collider = gameObject.AddComponent<BoxCollider>();
        }
        ActivarGameObjects(true);
        Rigidbody.isKinematic = false;
        Collider.enabled = true;
        Rigidbody.ResetCenterOfMass();
        Rigidbody.ResetInertiaTensor();

        Rigidbody.velocity = Rigidbody.transform.forward * Bala.Velocidad.z;
    }

    /// <summary>
    /// Called by the owner when the tween parameter reaches 1, and acts only for a ray that hit and
    /// a bullet not already exploding.
    /// </summary>
    internal void ComprobarChoque()
    {
        if (Choca && !Explotando)
        {
            Collisionado();
        }
    }

    /// <summary>
    /// Captures the baselines on first use if they are empty, then scales both ends by the factor:
    /// a baseline of (0.5, 1) with 2 becomes (1, 2) and is passed to SizePTW.
    /// </summary>
    internal void UpdateSizeParticles(float porcentajeSize)
    {
        if (SizeNormalParticleSystem.Count==0)
        {
            InitSizeParticleSystem();
        }

        if (SizeNormalParticleSystem.Count > 0)
        {
            for (int i = SizeNormalParticleSystem.Count, e = 0; e < i; e++)
            {
                Vector2 Size = SizeNormalParticleSystem[e] * porcentajeSize;

                ParticlesSystem[e].SizePTW(Size);
            }
        }
    }
}
