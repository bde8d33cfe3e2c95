using UnityEngine;
using System.Collections.Generic;
using UnrealTPS;
using Voxeland5;
using System;
using EVP;

public class ExplosionesSystemController : MonoBehaviour
{
    PlayerControllerPTW _PlayerControllerActivo;
    public bool IsPlaying;    
    public int WaterLayerMask = 4;
    public bool DebugFisica = true;
    public bool RigidbodyExplosion = true;
    List<MeshDeformer> MDs = new List<MeshDeformer>();
    public List1_GameObjects_PollingPTW EsferasFisica;
    /// <summary>
    /// Copied into PhysicsPTW's static limit on each Update, so a change takes effect on the next
    /// frame.
    /// </summary>
    public int PeticionesMaximasBoxCastNonAllocPorFotograma = 1000;//Podemos bajar este número en CPUs flojos
    public GameObject EsferaFisicaItem;
    public GameObject ElectricalSparksEffect;
    public List<ExplosionPTW> ExplosionesPrefab = new List<ExplosionPTW>();
    public List<TipoArmaPTW> TiposdeArmas = new List<TipoArmaPTW>();    
    /// <summary>
    /// Live effects registered by ExplosionAutoDestruct.Init; the count is checked against
    /// NumeroMaximoExplosiones before spawning.
    /// </summary>
    public List<ExplosionAutoDestruct> ExplosionesActivas = new List<ExplosionAutoDestruct>();
    public int NumeroMaximoExplosiones = 15;
    public Transform PlayerTransformSystem;
    /// <summary>
    /// Decals added through DecalsAdd are destroyed in bulk by ExitPlayMode.
    /// </summary>
    List<GameObject> Decals = new List<GameObject>();
    public Transform Avion;
    public Transform Helicoptero;

    public PlayerControllerPTW PlayerControllerActivo
    {
        get
        {
            return _PlayerControllerActivo;
        }

        set
        {
            _PlayerControllerActivo = value;
        }
    }

    public Transform CamaraTransformLookAtExplosion;
    public GroundMaterialManager GroundMaterialManager;

    public void DecalsAdd(GameObject Decal)
    {
        Decals.Add(Decal);
    }

    public void DecalsRemove(GameObject Decal)
    {
        Decals.Remove(Decal);
    }

    public List<TipoArmaPTW> ArmasThirdPerson
    {
        get
        {
            // Builds a new list on every read, holding only weapons that have a WeaponID.
            return this.TiposdeArmas.FindAll(e => e.WeaponID != null);
        }
    }

    public void Update()
    {
        // Does nothing while HelperCache reports that play mode is being exited.
        if (HelperCache.SaliendoPlayMode)
        {
            return;
        }
        PhysicsPTW.PeticionesMaximasBoxCastNonAllocPorFotograma = this.PeticionesMaximasBoxCastNonAllocPorFotograma;
        int count = 0;
        for (int i = 0, len = this.MDs.Count; i < len; i++)
        {
            // Deformers flagged Muerto are skipped.
            if (!this.MDs[i].Muerto && this.MDs[i].UpdatePhysics())
            {
                count++;
            }
        }
    }

    public void CrearEsferaFisica(MeshDeformer MD)
    {
        // Lazily takes one pooled sphere per deformer, parents it centred on the deformer and
        // leaves it inactive. Later calls keep the existing sphere.
        if (MD.EsferaFisica == null)
        {
            MD.EsferaFisica = EsferasFisica.DameObjetoLibre();
            MD.EsferaFisica.transform.SetParent(MD.transform);
            MD.EsferaFisica.transform.localPosition = Vector3.zero;
            MD.EsferaFisica.SetActive(false);
        }
    }

    void OnRenderObject()
    {
        if (DebugFisica)
        {
            // Debug pass: gives each live deformer a sphere the way CrearEsferaFisica does, shows
            // it only while the deformer is enabled, and draws the renderer bounds in red with an
            // up ray.
            for (int i = 0, len = this.MDs.Count; i < len; i++)
            {
                if (!this.MDs[i].Muerto)
                {
                    if (MDs[i].EsferaFisica == null)
                    {
                        MDs[i].EsferaFisica = EsferasFisica.DameObjetoLibre();
                        MDs[i].EsferaFisica.transform.SetParent(MDs[i].transform);
                        MDs[i].EsferaFisica.transform.localPosition = Vector3.zero;
                    }

                    MDs[i].EsferaFisica.SetActive(this.MDs[i].enabled);

                    if (this.MDs[i].enabled)
                    {
                        IMDraw.Box3D(this.MDs[i].transform.position, this.MDs[i].MR.bounds.size, Color.red);
                        Debug.DrawRay(this.MDs[i].transform.position, Vector3.up, Color.red);
                    }
                }
            }
        }
    }

    internal void MdsAdd(MeshDeformer meshDeformer)
    {
        this.MDs.Add(meshDeformer);
    }

    void Awake()
    {
        this.EsferasFisica = new List1_GameObjects_PollingPTW(this.EsferaFisicaItem);
        // Kept disabled until EnterPlayMode, so Update ticks no deformers outside play.
        this.enabled = false;
    }

    public void CrearEfectoRozar(Vector3 Posicion, Collision ObjetoColision, Quaternion Rotation)
    {
        // Sparks share the NumeroMaximoExplosiones cap with explosions, since both register in
        // ExplosionesActivas.
        if (this.ExplosionesActivas.Count < this.NumeroMaximoExplosiones)
        {
            ExplosionAutoDestruct explosion = ObjectPTW.Instantiate(this.ElectricalSparksEffect, Posicion, Rotation).GetComponentInChildren<ExplosionAutoDestruct>();
            explosion.Init(this);
        }

    }

    public void CrearExplosion(int index, Vector3 Posicion, GameObject ObjetoColision, Quaternion Rotation, Vector3 VelocidadBala, BalaPTWController bala, bool balaraycast)
    {
        // Hit overloads without aim data pass an empty ray and CoordDir(true); they differ only in
        // the BalaRaycast value they forward.
        CrearExplosion(index, Posicion, ObjetoColision, Rotation, VelocidadBala, balaraycast, new Ray(Vector3.zero, Vector3.zero), new CoordDir(true), bala);
    }

    public void CrearExplosion(int index, Vector3 Posicion, GameObject ObjetoColision, Quaternion Rotation, Vector3 VelocidadBala, BalaPTWController bala)
    {
        // This form always forwards BalaRaycast true.
        CrearExplosion(index, Posicion, ObjetoColision, Rotation, VelocidadBala, true, new Ray(Vector3.zero, Vector3.zero), new CoordDir(true), bala);
    }

    public void CrearExplosion(int index, Vector3 Posicion, Collision ObjetoColision, Quaternion Rotation, Vector3 VelocidadBala, bool BalaRaycast, BalaPTWController bala)
    {
        CrearExplosion(index, Posicion, ObjetoColision.collider.gameObject, Rotation, VelocidadBala, BalaRaycast, new Ray(Vector3.zero, Vector3.zero), new CoordDir(true), bala);
    }

    public void CrearExplosion(int index, Vector3 Posicion, GameObject ObjetoColision, Quaternion Rotation, Vector3 VelocidadBala, bool BalaRaycast, Ray aimRay, CoordDir aimCoord, BalaPTWController bala)
    {
        MeshDeformer MD = null;
        // A collider with a ColliderControllerPTW names its deformer; otherwise the deformer must
        // sit on the hit object itself.
        ColliderControllerPTW controller = ObjetoColision.gameObject.GetComponent<ColliderControllerPTW>();
        if (controller != null)
        {
            MD = controller.MD;
        }
        else
        {
            MD = ObjetoColision.gameObject.GetComponent<MeshDeformer>();
        }
        if (MD != null)
        {
            // An index of -1 means no explosion type, so no deformation is applied and both spawn
            // calls below skip it. Any other value must be a valid index into ExplosionesPrefab.
            if (index != -1)
                MD.AddDeformingForce(controller, Posicion, this.ExplosionesPrefab[index].ExplosionDeformation, this.ExplosionesPrefab[index].RadioAccion, VelocidadBala, BalaRaycast, index, Vector3Extensions.nulo, Vector3.zero, Vector3.zero);
            // Deformers can opt out of the visual effect while still being deformed.
            if (MD.CrearExplosion)
            {
                this.CrearExplosion(index, Posicion, Rotation, VelocidadBala);
            }
        }
        else
        {
            this.CrearExplosion(index, Posicion, Rotation, VelocidadBala);
            // Chunk blasting needs a bullet, whose transform is passed on, and a real explosion
            // type that supplies the deformation and radius.
            if (index != -1 && bala!=null && EnviromentPTW.EsChunk(ObjetoColision.name))
            {
                EnviromentPTW.ExplotarChunk(this.ExplosionesPrefab[index].ExplosionDeformation, this.ExplosionesPrefab[index].RadioAccion, Posicion, ObjetoColision, aimRay, aimCoord, bala.transform);
            }
        }
    }

    public void CrearExplosion(int index, Vector3 Posicion, Collision ObjetoColision, Quaternion Rotation, Vector3 VelocidadBala, BalaPTWController bala)
    {
        CrearExplosion(index, Posicion, ObjetoColision.collider.gameObject, Rotation, VelocidadBala, bala);
    }

    public void CrearExplosion(int index, Vector3 Posicion, Collision ObjetoColision, Quaternion Rotation, Vector3 VelocidadBala, BalaPTWController bala, bool balaraycast)
    {
        CrearExplosion(index, Posicion, ObjetoColision.collider.gameObject, Rotation, VelocidadBala, bala, balaraycast);
    }

    internal void MdsRemove(MeshDeformer meshDeformer)
    {
        this.MDs.Remove(meshDeformer);
    }

    public void CrearExplosion(int index, Vector3 Posicion, Quaternion Rotation, Vector3 VelocidadBala)
    {
        // Spawning stops at the cap. Example: with NumeroMaximoExplosiones 15 and 15 live effects,
        // nothing spawns until one expires and leaves the list.
        if (index != -1 && this.ExplosionesPrefab[index].ExplosionPrefab != null && this.ExplosionesActivas.Count < this.NumeroMaximoExplosiones)
        {
            ExplosionAutoDestruct explosion = ObjectPTW.Instantiate(this.ExplosionesPrefab[index].ExplosionPrefab, Posicion, Rotation).GetComponentInChildren<ExplosionAutoDestruct>();
            explosion.Init(this);
        }
    }

    void Bala_OnDestroyBala(BalaPTWController bala)
    {
        bala.OnColisionEnter -= Bala_OnColisionEnter;
    }

    void Bala_OnColisionEnter(BalaPTWController bala, Collision ObjetoColision, Vector3 VelocidadBala)
    {
        if (ObjetoColision.contacts.Length != 0)
        {
            // Uses the same placement rule as the shooter controllers: one unit behind the first
            // contact, or the bullet position when there are no contacts.
            this.CrearExplosion(bala.TipoExplosion, ObjetoColision.contacts[0].point - bala.transform.forward, ObjetoColision, bala.transform.rotation, VelocidadBala, bala);
        }
        else
        {
            this.CrearExplosion(bala.TipoExplosion, bala.transform.position, ObjetoColision, bala.transform.rotation, VelocidadBala, bala);
        }
    }

    public void EnterPlayMode()
    {
        this.enabled = true;
        this.IsPlaying = true;
    }

    public void ExitPlayMode()
    {
        this.enabled = false;
        this.IsPlaying = false;
        // Decals still listed are destroyed here so none outlive play mode.
        RemoveDecals();
    }

    void RemoveDecals()
    {
        for (int i = 0, len = Decals.Count; i < len; i++)
        {
            DestroyImmediate(Decals[i]);
        }
        Decals.Clear();
    }

    public float DañoArma(string NombreArma)
    {
        // Damage for a weapon looked up by name. Explosive weapons report their bullet prefab's
        // explosion deformation, and impulse and kick weapons report their attack impulse. Any
        // other attack type or an unknown name gives 0. Example: an Explosion weapon whose bullet
        // uses type 0 with the default field value returns -100.
        var arma = this.TiposdeArmas.Find(e => e.Nombre == NombreArma);
        if (arma!=null)
        {
            switch (arma.AttackSystem.attackType)
            {
                case AttackType.Explosion:
                    return this.ExplosionesPrefab[arma.BalaPrefab.TipoExplosion].ExplosionDeformation;
                case AttackType.Impulse:
                case AttackType.Kick:
                    return arma.AttackSystem.attackImpulse;                
                default:
                    return 0;
            }
        }
        return 0;
    }
}
