/*
 * Owns a group of bullets cloned at anchor points and drives them from the events of a
 * PTWTweenAnimation. Awake subscribes to the tween, clones each anchor's template bullet and
 * registers all audio sources. At each tween start, raycast bullets cast rays and physics bullets
 * spawn launched copies. When the tween reaches its end, raycast hits are checked, and at each
 * cycle end every bullet gets its expiry effect. Finished bullets call BalaChoqueioMuerte, which
 * restarts the tween in burst mode or cancels it and resets all bullets; hits reach listeners
 * through ExplosionEvento.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Balas_Controller : MonoBehaviour
{
    public PTWTweenAnimation PTWTweenAnimation;
    public List<AudioSource> Audios = new List<AudioSource>();
    

    /// <summary>
    /// Each entry with a BalaItem and its Bala gets one clone under PuntoAnclaje, and the template
    /// is then hidden.
    /// </summary>
    public List<AnclajeBala> AnclajesBala = new List<AnclajeBala>();
    /// <summary>
    /// Clones made in Awake, in anchor order; physics copies spawned per shot are not added here.
    /// </summary>
    List<Bala_Controller> Balas = new List<Bala_Controller>();



    Vector3 Desde;



    /// <summary>
    /// Burst mode: the tween loops without end (Times -1) and restarts after each finished bullet;
    /// otherwise it runs once.
    /// </summary>
    public bool EsRafaga = true;
    public float TiempoRafaga = 0.25f;

    bool _Disparar;
    /// <summary>
    /// Countdown to the next physics shot in Update, refilled to TiempoRafaga at each shot.
    /// </summary>
    float tiemporafaga;
    public bool Disparar
    {
        get
        {
            return _Disparar;
        }
        set
        {
            _Disparar = value;
        }
    }





    bool inicializado;

    public delegate void ExplosionEvent(Vector3 position, BalaItemPTW bala, Transform Target);
    public event ExplosionEvent ExplosionEvento;

    public delegate void InitLeanTween(Vector3 desde);

    /// <summary>
    /// Guarded by inicializado, so subscriptions and clones happen once even if called again.
    /// </summary>
    public void Awake()
    {
        if (inicializado) { return; }

        inicializado = true;
        PTWTweenAnimation.InitLeanTweenEvent += PTWTweenAnimationInit;
        PTWTweenAnimation.UpdateLeanTweenEvent += UpdateLeanTweenEvent;
        PTWTweenAnimation.FinLeanTweenEvent += FinLeanTweenEvent;
        PTWTweenAnimation.FinCicloLeanTweenEvent += FinCicloLeanTweenEvent;
        PTWTweenAnimation.PTWTweenAnimationDisbledEvent += PTWTweenAnimationDisbledEvent;

        PTWTweenAnimation.From_Position = gameObject.transform.localPosition;
        PTWTweenAnimation.Times = EsRafaga ? -1 : 1;

        for (int i = 0; i < AnclajesBala.Count; i++)
        {
            if (AnclajesBala[i].BalaItem != null && AnclajesBala[i].BalaItem.Bala != null)
            {
                // This block runs only when Explosion is assigned, and then reads Explosion's
                // fields.
                if (!object.Equals(AnclajesBala[i].BalaItem.Bala.Explosion,null))
                {
                    // The hit effect object gets a SelfDestruct, which stays disabled on that
                    // object.
                    if (!AnclajesBala[i].BalaItem.Bala.Explosion.Explosion.GetComponentInChildren<SelfDestruct>(true))
                    {
                        AnclajesBala[i].BalaItem.Bala.Explosion.Explosion.AddComponent<SelfDestruct>();
                    }

                    AnclajesBala[i].BalaItem.Bala.Explosion.Explosion.GetComponentInChildren<SelfDestruct>(true).enabled = false;
                }
                

                // Instantiated under the template's parent, then moved to the anchor at its origin
                // with the template's rotation and scale.
                GameObject newBullet = GameObject.Instantiate(AnclajesBala[i].BalaItem.gameObject, AnclajesBala[i].BalaItem.gameObject.transform.parent);
                newBullet.name = AnclajesBala[i].BalaItem.gameObject.name + "_" + i;
                newBullet.transform.SetParent(AnclajesBala[i].PuntoAnclaje);

                newBullet.transform.localPosition = Vector3.zero;
                newBullet.transform.localEulerAngles = AnclajesBala[i].BalaItem.gameObject.transform.localEulerAngles;
                newBullet.transform.localScale = AnclajesBala[i].BalaItem.gameObject.transform.localScale;

                Bala_Controller BC = newBullet.GetComponent<Bala_Controller>();
                BC.LocalPositionInicial = Vector3.zero;

                BC.Init(this);
                // Physics clones stay hidden until fired; raycast clones stay visible.
                newBullet.gameObject.SetActive(!AnclajesBala[i].BalaItem.Bala.Fisica);

                Balas.Add(BC);

                for (int e = 0; e < BC.Audios.Count; e++)
                {
                    AddAudio(BC.Audios[e]);
                }

                AnclajesBala[i].BalaItem.gameObject.SetActive(false);

            }


        }

        AudioSource[] Todos = GetComponentsInChildren<AudioSource>(true);

        for (int i = 0; i < Todos.Length; i++)
        {
            AddAudio(Todos[i]);
        }
    }
    /// <summary>
    /// Adds only sources not already listed; Find returns null when nothing matches, so a null
    /// argument is never added.
    /// </summary>
    public void AddAudio(AudioSource Audio)
    {
        if(Audios.Find((AudioSource e) => { return e == Audio; })!=Audio)
        {
            Audios.Add(Audio);
        }
    }
    internal void Explosion(Vector3 position, BalaItemPTW bala, Transform Target)
    {
        if (ExplosionEvento != null)
        {
            ExplosionEvento(position, bala, Target);
        }
    }

    private void PTWTweenAnimationDisbledEvent()
    {
        for (int i = 0; i < Balas.Count; i++)
        {
            Balas[i].Reset();

        }

    }

    /// <summary>
    /// Each finishing bullet calls this and snaps the controller back to the tween's start. Reinit
    /// restarts the tween in burst mode; otherwise it is cancelled and disabled, and every bullet
    /// is reset.
    /// </summary>
    public void BalaChoqueioMuerte()
    {
        if (EsRafaga)
        {
            transform.localPosition = PTWTweenAnimation.From_Position;

            PTWTweenAnimation.Reinit();

        }
        else
        {
            transform.localPosition = PTWTweenAnimation.From_Position;
            PTWTweenAnimation.Cancel();
            for (int i = 0; i < Balas.Count; i++)
            {
                Balas[i].Reset();

            }
        }
    }

    /// <summary>
    /// Every bullet's expiry effect uses the controller's current world position.
    /// </summary>
    private void FinLeanTweenEvent()
    {
        Vector3 posicionMuerte = transform.position;


        for (int i = 0; i < Balas.Count; i++)
        {
            Balas[i].Muerte(posicionMuerte);
        }
    }

    private void FinCicloLeanTweenEvent()
    {
        FinLeanTweenEvent();
    }

    /// <summary>
    /// Runs only while the tween is enabled and the first bullet uses physics. It fires a new shot
    /// every TiempoRafaga seconds by calling the start handler directly, so 0.25 gives about four
    /// shots a second.
    /// </summary>
    private void Update()
    {

        if (Balas != null && Balas.Count > 0 && PTWTweenAnimation.enabled && Balas[0].Bala.Fisica)
        {
            tiemporafaga -= Time.deltaTime;
            if (tiemporafaga < 0)
            {
                tiemporafaga = TiempoRafaga;

                bool Cancel = false;
                PTWTweenAnimationInit(Vector3.zero, Vector3.zero, Vector3.zero, out Cancel);
            }

        }
    }
    /// <summary>
    /// The tween raises this only when its parameter is exactly 1, so raycast hits are reported at
    /// the end of the motion.
    /// </summary>
    private void UpdateLeanTweenEvent(float porcentaje)
    {
        for (int i = 0; i < Balas.Count; i++)
        {
            if (!Balas[i].Bala.Fisica)
            {
                Balas[i].ComprobarChoque();
            }
        }
    }

    /// <summary>
    /// Restarts the shot timer, then handles each bullet by its mode. Cancel ends with the value
    /// set for the last bullet, so when that bullet uses physics, the tween is not started.
    /// </summary>
    private void PTWTweenAnimationInit(Vector3 Desde_Position, Vector3 Desde_Rotation, Vector3 Desde_Scale, out bool Cancel)
    {
        tiemporafaga = TiempoRafaga;

        Desde = Desde_Position;
        Cancel = false;
        for (int i = 0; i < Balas.Count; i++)
        {
            if (!Balas[i].Bala.Fisica)
            {
                Cancel = false;

                Balas[i].CalcularPuntoColision(Vector3.forward);

            }

            else
            {
                Cancel = true;

                Balas[i].gameObject.SetActive(false);

                // The copy inherits the inactive state set just above. InitFisica detaches it
                // first, so Init's rerun of Awake captures the detached pose and components and
                // also activates the copy.
                Bala_Controller newBullet = Instantiate(Balas[i], Balas[i].transform.parent);
                newBullet.InitFisica();
                newBullet.Init(this);
            }
        }

    }

    void OnDisable()
    {

    }

    /// <summary>
    /// Enables every cloned bullet component once the scene starts.
    /// </summary>
    void Start()
    {
        for (int i = 0; i < Balas.Count; i++)
        {
            Balas[i].enabled = true;
        }
    }

    internal void UpdateSizeParticles(float porcentajeSize)
    {
        if (Balas != null)
        {
            for (int i = Balas.Count, e = 0; e < i; e++)
            {
                Balas[e].UpdateSizeParticles(porcentajeSize);
            }
        }
    }
}

/// <summary>
/// Names one anchor point and the template bullet cloned there.
/// </summary>
[System.Serializable]
public class AnclajeBala
{
    public string Nombre = "Anclaje";
    public Transform PuntoAnclaje;
    public Bala_Controller BalaItem;
}
