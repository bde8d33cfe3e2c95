/*
 * Turns one smoke effect into a repeating set of copies. When EsItem is set, Awake clones the
 * object into an inactive template with non-looping particles and disabled audio, and stops the
 * object's own particles. CrearInstancias then queues one start delay per wanted copy and
 * registers with the AnimacionesAnim3d_Controller found in a parent. UpdateHumoLibre removes
 * copies whose particles have died and queues replacements. UpdatePendientesdeIntanciar counts the
 * delays down and spawns copies from the template. Only one copy at a time is given enabled audio,
 * tracked by ActivarSiguienteAudio.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class HumoLibre : MonoBehaviour {
    
    [HideInInspector]
    public AudioSource[] Audios;
    Light[] Luces;
    /// <summary>
    /// The inactive template that every copy is instantiated from; Color, Gravedad and Size edit
    /// its particle systems, so they reach copies made afterwards.
    /// </summary>
    HumoLibre ItemToInstantiate;
    /// <summary>
    /// A holder with a SelfDestruct; copies are moved under it when instances are cleared.
    /// </summary>
    GameObject PadreDestruccion;
    /// <summary>
    /// The parent of the live copies for one enable cycle, created in OnEnable and destroyed in
    /// OnDisable.
    /// </summary>
    GameObject PadreHumo;
    SelfDestruct PadreSelfDestruct;
    AnimacionesAnim3d_Controller AnimacionesAnim3d_Controller;
    bool CancelCrearInstancias;
    ParticleSystem[] Particulas;
    ParticleSystem[] MisParticulas;
    [NonSerialized]
    public long IDHumoItemPadre;
    [NonSerialized]
    public long IDHumoItem;

    public Color Color
    {
        get
        {
            CargarParticulas();
            // Reads only the first template particle system's start color.
            return Particulas[0].main.startColor.color;
        }
        set
        {
            
            CargarParticulas();
            for (int i = 0; i < Particulas.Length; i++)
            {
                var Main = Particulas[i].main;
                Main.startColor = value;
            }
        }
    }

    /// <param name="Porcentaje">0...1</param>
    internal void MainColorToBlack(float Porcentaje)
    {
        // A Porcentaje of 0.25 sets each start color's alpha to 0.75 and the audio volume to 0.75.
        // The light call runs once per particle system, so its reduction compounds: with two
        // systems, an intensity of 4 goes to 1 and then to 0.25.
        for (int i = 0; i < MisParticulas.Length; i++)
        {
            try
            {
                var Main = MisParticulas[i].main;
                var NewColor = Main.startColor.color;
                Main.startColor = new Color(NewColor.r, NewColor.g, NewColor.b, 1 - Porcentaje);
                AudiosVolumen(1 - Porcentaje);
                LucesBrillo(1 - Porcentaje);
            }
            catch (Exception err)
            {
                DebugPTW.Log(err.Message);
            }
        }
    }

    public float Gravedad
    {
        get
        {
            CargarParticulas();
            return Particulas[0].main.gravityModifier.constant;
        }
        set
        {
            CargarParticulas();
            for (int i = 0; i < Particulas.Length; i++)
            {
                var Main = Particulas[i].main;
                Main.gravityModifier = value;
            }
        }
    }


    /// <summary>
    /// The original start sizes of the template particle systems, by index, captured in
    /// CargarParticulas so that Size always scales from them.
    /// </summary>
    public List<ParticleSystem.MinMaxCurve> startSize=new List<ParticleSystem.MinMaxCurve>();
    public float _size = 1;
    public float Size
    {
        get
        {
            CargarParticulas();
            return _size;
        }
        set
        {
            _size = value;
            CargarParticulas();
                        
            // Size multiplies the stored original, so values don't compound: an original constant
            // of 2 becomes 3 at Size 1.5 and 2 again at Size 1. Curve modes other than Constant
            // and TwoConstants are left unchanged.
            for (int i = 0; i < Particulas.Length; i++)
            {
                var Main = Particulas[i].main;
                switch (Main.startSize.mode)
                {
                    case ParticleSystemCurveMode.Constant:
                        Main.startSize = startSize[i].constant * _size;
                        break;
                    case ParticleSystemCurveMode.TwoConstants:
                        Main.startSize = new ParticleSystem.MinMaxCurve() { mode = ParticleSystemCurveMode.TwoConstants, constantMin = startSize[i].constantMin * _size, constantMax = startSize[i].constantMax * _size };
                        break;
                    default:
                        break;
                }
            }
        }
    }

    [SerializeField]
    int _Instancias = 1;

    public int Instancias
    {
        get
        {
            return _Instancias;
        }
        set
        {
            // Changing the count clears all copies and queues a fresh set. The spacing becomes
            // half the first own particle system's duration, so a 4 second duration gives 2
            // seconds between copies.
            if (_Instancias != value)
            {
                if (MisParticulas.Length > 0)
                {
                    var Main = MisParticulas[0].main;
                    CadenciaEntreInstancias = Main.duration * 0.5f;
                }
                StopCoroutine("CrearInstancias");
                // The flag stays raised while copies are removed, and it is lowered before
                // IniciarInstancias rebuilds the queue.
                CancelCrearInstancias = true;
                BorrarInstancias();
                _Instancias = value;
                CancelCrearInstancias = false;
                IniciarInstancias();
            }

        }
    }

    float _volumen = 1;
    public float Volumen
    {
        get
        {
            return _volumen;
        }

        set
        {
            _volumen = value;
            // Nothing happens until the template exists. The loop runs over the template's audio
            // count and uses the same index on this object's Audios.
            if (ItemToInstantiate)
            {
                for (int i = 0; i < ItemToInstantiate.Audios.Length; i++)
                {
                    ItemToInstantiate.Audios[i].volume = _volumen;
                    Audios[i].volume = _volumen;
                }
                // The next copy may take the audio only if none of the existing copies has audio
                // enabled.
                bool ActivarSiguienteAudio=true;
                for (int i = 0; i < HumosInstanciados.Count; i++)
                {
                    HumosInstanciados[i].SetVolumen(_volumen);
                    ActivarSiguienteAudio=ActivarSiguienteAudio&&!HumosInstanciados[i].AudioAtivo();
                }
                this.ActivarSiguienteAudio = ActivarSiguienteAudio;
                

                
            }
        }
    }

    public void SetVolumen(float volumen)
    {
        for (int i = 0; i < Audios.Length; i++)
        {
            Audios[i].volume = volumen;
        }
    }

    public bool Finalizado
    {
        get
        {
            return !MisParticulas[0].IsAlive();
        }
    }

    /// <summary>
    /// Loads lazily; it loads again only while startSize is still empty, so startSize is filled
    /// only one time.
    /// </summary>
    public void CargarParticulas()
    {
        if (Particulas == null || startSize.Count == 0)
        {
            if (!ItemToInstantiate)
            {
                // Creating the template here lets Color, Gravedad or Size work even before Awake
                // has made it.
                CrearItemToInstantiate();
            }
            Particulas = ItemToInstantiate.GetComponentsInChildren<ParticleSystem>(true);
            for (int i = 0; i < Particulas.Length; i++)
            {
                // If the template has no particle systems, startSize stays empty and every later
                // call loads again.
                startSize.Add(Particulas[i].main.startSize);
            }
        }
    }

    [HideInInspector]
    public List<float> PendientedeInstanciar = new List<float>();
    List<HumoLibre> HumosInstanciados = new List<HumoLibre>();
    [HideInInspector]
    public float CadenciaEntreInstancias = 0.2f;
    public bool EsItem=true;
    private void Awake()
    {
        IDHumoItem = gameObject.GetInstanceID();
        // Copies keep their instance ID as IDHumoItem, while the item replaces it with a numeric
        // key from PTW_XML and builds the template. A copy only collects its own particle systems.
        if (EsItem)
        {
            CrearItemToInstantiate();
            AnimacionesAnim3d_Controller = GetComponentInParent<AnimacionesAnim3d_Controller>();
            IDHumoItem = PTW_XML.DameKeyNumerica_SuperFast_Int64();            
        }
        else
        {
            MisParticulas = GetComponentsInChildren<ParticleSystem>(true);
        }
    }
    internal bool TieneAudios()
    {
        return ItemToInstantiate.Audios.Length > 0;
    }

    private void CrearItemToInstantiate()
    {
        if (ItemToInstantiate == null)
        {
            // EsItem is false while Instantiate runs, so the clone's Awake takes the copy branch
            // instead of cloning again, and its OnEnable skips the item setup.
            EsItem = false;
            ItemToInstantiate = Instantiate(this, gameObject.transform.parent);
            ItemToInstantiate.EsItem = false;
            ItemToInstantiate.gameObject.SetActive(false);
            ItemToInstantiate.transform.position = this.transform.position;
            ItemToInstantiate.transform.rotation = this.transform.rotation;
            ItemToInstantiate.transform.localScale = this.transform.localScale;
            ItemToInstantiate.Audios = ItemToInstantiate.GetComponentsInChildren<AudioSource>(true);
            ItemToInstantiate.Luces = ItemToInstantiate.GetComponentsInChildren<Light>(true);
            Audios = GetComponentsInChildren<AudioSource>(true);
            ItemToInstantiate.DesActivarAudios();
            Particulas = ItemToInstantiate.GetComponentsInChildren<ParticleSystem>(true);
            for (int i = 0; i < Particulas.Length; i++)
            {
                var Main = Particulas[i].main;
                // Template systems stop looping, so every spawned copy dies out and
                // UpdateHumoLibre can replace it.
                Main.loop = false;
            }
            EsItem = true;
            MisParticulas = GetComponentsInChildren<ParticleSystem>(true);
            for (int i = 0; i < MisParticulas.Length; i++)
            {
                // The item itself only spawns copies and does not emit.
                MisParticulas[i].Stop(true);
            }
        }
    }




    void Start()
    {
        CancelCrearInstancias = false;
        // OnEnable runs before Start; CrearInstancias clears the queue first, so this second call
        // replaces the queue rather than doubling it.
        IniciarInstancias();
    }

    public void IniciarInstancias()
    {
        if (EsItem == true)
        {
            CrearInstancias();
        }
    }

    private void CrearInstancias()
    {
        if (!AnimacionesAnim3d_Controller)
        {
            AnimacionesAnim3d_Controller = GetComponentInParent<AnimacionesAnim3d_Controller>();
        }
        PendientedeInstanciar.Clear();
        AnimacionesAnim3d_Controller.AddHumoLibre(this);
        for (int i = 0; i < Instancias; i++) {
            // The queue is filled only when no copies exist yet: Instancias 3 with a spacing of
            // 0.2 gives delays of 0, 0.2 and 0.4 seconds. Nothing is queued while the object is
            // inactive in the hierarchy.
            if (CancelCrearInstancias || HumosInstanciados.Count >= Instancias) {
                break;
            }
            if (gameObject.activeInHierarchy && !CancelCrearInstancias)
            {
                PendientedeInstanciar.Add(i * CadenciaEntreInstancias);
            }
        }
    }

    public void ClearALL() {
        
    }

    void OnEnable() {
        if (EsItem)
        {
            CancelCrearInstancias = false;
            // The holder and the parent are made fresh on each enable; PadreHumo has to exist
            // before InstanciarHumoLibre parents copies to it.
            PadreDestruccion = new GameObject();
            PadreDestruccion.name = gameObject.name + "_destruir";
            PadreDestruccion.AddComponent<SelfDestruct>();
            PadreSelfDestruct = PadreDestruccion.GetComponentInChildren<SelfDestruct>();
            PadreSelfDestruct.lifeTime = 0.5f;
            PadreSelfDestruct.MatarHijos = true;
            PadreHumo = new GameObject();
            PadreHumo.name = gameObject.name + "_Humos";
            CrearInstancias();
            
            for (int i = 0; i < MisParticulas.Length; i++)
            {
                MisParticulas[i].Stop(true);
            }
            
        }
    }
    
    void OnDisable()
    {
        if (EsItem)
        {
            try
            {
                
                // Copies are moved under the destruct holder before PadreHumo is destroyed, so
                // they are not destroyed along with it. Exceptions from any step are ignored.
                CancelCrearInstancias = true;
                PadreSelfDestruct.InitTime();
                BorrarInstancias();
                PadreSelfDestruct.MatarHijos = true;
                PadreSelfDestruct.MorirAlMataraLosHijos = true;
                Destroy(PadreHumo);
            }
            catch (Exception err)
            {
            }
        }
        
    }
    public void BorrarInstancias()
    {
        if (EsItem)
        {
            // Unregisters this item from the controller, then mutes each copy and moves it under
            // the destruct holder before the list is dropped.
            AnimacionesAnim3d_Controller.RemoveHumoLibreItem(this);
            for (int i = 0; i < HumosInstanciados.Count; i++)
            {
                try
                {
                    HumosInstanciados[i].transform.SetParent(PadreSelfDestruct.transform);
                    HumosInstanciados[i].SetVolumen(0);
                }
                catch (Exception err)
                {

                }
            }
            for (int i = 0; i < HumosInstanciados.Count; i++)
            {
                try
                {
                    BorrarHumo(i,false);
                }
                catch (Exception err)
                {

                }
            }

            HumosInstanciados.Clear();
        }
    }
    bool ActivarSiguienteAudio = true;
    internal void RemoveHumoLibreInstanciado(long IDHumoItem)
    {
        var X=HumosInstanciados.Find((HumoLibre e) => e.IDHumoItem == IDHumoItem);
        HumosInstanciados.Remove(X);
    }

    internal void InstanciarHumoLibre(HumoLibre HumoLibre, long IDhumoPadre)
    {
        // Copies stop at Instancias; any extra request does nothing.
        if(HumosInstanciados.Count < Instancias)
        {
            // EsItem is false during Instantiate, so the copy carries false and later wakes as a
            // plain copy.
            HumoLibre.EsItem = false;
            var G = Instantiate(HumoLibre, HumoLibre.transform.parent).GetComponent<HumoLibre>();
            HumoLibre.EsItem = true;
            G.IDHumoItemPadre = IDhumoPadre;
            G.transform.position = HumoLibre.transform.position;
            G.transform.rotation = HumoLibre.transform.rotation;
            G.transform.localScale = HumoLibre.transform.localScale;
            // The copy's audio is disabled, then enabled only if the flag allows. The flag is then
            // cleared, so later copies stay silent until a copy with audio is destroyed or the
            // flag is recomputed.
            G.DesActivarAudios();
            // The copy is kept inactive while it is placed and parented, then activated, which
            // runs its Awake and OnEnable.
            G.gameObject.SetActive(false);
            HumosInstanciados.Add(G);
            if (ActivarSiguienteAudio)
            {
                G.ActivarAudios();
                ActivarSiguienteAudio = false;
            }
            G.gameObject.transform.parent = PadreHumo.transform;
            G.gameObject.SetActive(true);
        }
        
    }
    void ActivarAudios()
    {
        for (int i = 0; i < Audios.Length; i++)
        {
            Audios[i].enabled = true;
        }
    }
    void AudiosVolumen(float valor)
    {
        if(Audios!=null)
            for (int i = 0; i < Audios.Length; i++)
            {
                Audios[i].volume = valor;
            }
    }

    void LucesBrillo(float brillo)
    {
        if (Luces != null)
            for (int i = 0; i < Luces.Length; i++)
            {
                // The first MonoBehaviour on the light or its children is disabled, then the
                // intensity drops by the fraction brillo: a brillo of 0.75 takes 4 to 1.
                Luces[i].GetComponentInChildren<MonoBehaviour>().enabled = false;
                Luces[i].intensity -= Luces[i].intensity * brillo;
            }
    }

    void DesActivarAudios()
    {
        for (int i = 0; i < Audios.Length; i++)
        {
            Audios[i].enabled = false;
        }
    }

    internal void InstanciarHumoLibre(long IDHumoItem)
    {
        // Makes sure the template exists, then spawns from it with this object's IDHumoItem as the
        // parent ID.
        CrearItemToInstantiate();
        InstanciarHumoLibre(ItemToInstantiate, IDHumoItem);
    }

    public void UpdateHumoLibre()
    {
        for (int i = 0; i < HumosInstanciados.Count; i++)
        {
             // IsAlive(false) checks only the copy's first particle system, not its children.
             if (!HumosInstanciados[i].MisParticulas[0].IsAlive(false))
            {
                BorrarHumo(i,true);
                // The replacement's delay is the index of the destroyed copy times the spacing.
                PendientedeInstanciar.Add(i * CadenciaEntreInstancias);
            }
        }
        UpdatePendientesdeIntanciar();
    }

    public void UpdatePendientesdeIntanciar()
    {
        for (int i = 0; i < PendientedeInstanciar.Count; i++)
        {
            // Delays count down by frame time, so 0.2 seconds lasts about 12 frames at 60 frames
            // per second.
            PendientedeInstanciar[i] = PendientedeInstanciar[i] - Time.deltaTime;
            if (PendientedeInstanciar[i] < 0)
            {
                // Before each spawn, the current volume is sent to all copies and the audio flag
                // is recomputed from them.
                bool ActivarSiguienteAudio = true;
                for (int j = 0; j < HumosInstanciados.Count; j++)
                {
                    HumosInstanciados[j].SetVolumen(_volumen);
                    ActivarSiguienteAudio= ActivarSiguienteAudio && !HumosInstanciados[j].AudioAtivo();
                }
                this.ActivarSiguienteAudio = ActivarSiguienteAudio;
                InstanciarHumoLibre(IDHumoItem);
                // Remove deletes the first entry equal to this value.
                PendientedeInstanciar.Remove(PendientedeInstanciar[i]);                
            }
        }
        
    }

    public void BorrarHumo(int Index, bool destruir)
    {
        var IDHijo = HumosInstanciados[Index].IDHumoItem;
        if (destruir)
        {
            try
            {
                // Destroying a copy that had audio raises the flag again, so the next spawned copy
                // gets sound.
                this.ActivarSiguienteAudio=this.ActivarSiguienteAudio | HumosInstanciados[Index].AudioAtivo();
                Destroy(HumosInstanciados[Index].gameObject);
            }
            catch (Exception err)
            {
            }
        }        
        // The entry is removed from the list by ID whether or not the object is destroyed.
        RemoveHumoLibreInstanciado(IDHijo);
    }
    bool AudioAtivo()
    {
        for (int j = 0; j < Audios.Length; j++)
        {
            if (Audios[j].enabled)
            {
                return true;
            }

        }
        return false;
    }
}
