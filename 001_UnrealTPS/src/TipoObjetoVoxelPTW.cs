/*
 * Describes one kind of object scattered over the voxel terrain, built from a principal prefab and
 * optional secondary prefabs. On the first InstanciarEntity call it builds a set of disabled
 * variant entities, through CrearEntidadesHierva for grass or CrearEntidades otherwise. Later
 * calls pick a variant by noise at the cell's x and z and instantiate a copy through the entity
 * manager, and copies that are not grass also get cloned colliders. Dispose tears the variants
 * down and clears the built flag, so the next request builds them again.
 */
using System.Collections.Generic;
using Unity.Entities;
using UnityEngine;
using Voxeland5;

[System.Serializable]
public class TipoObjetoVoxelPTW
{
    public string AssetName;
    public byte ID;
    public Texture2D foto;
    public GameObject ItemPrincipal;
    public List<GameObject> Secundarios = new List<GameObject>();
    public Entity ItemPrincipalE;
    public List<Entity> SecundariosE = new List<Entity>();
    public TipoObjetoVoxel TipoObjetoVoxel;
    public bool onlyTopLevel;
    public bool SecundariosComoPrincipales;
    public bool SelectByUser;

    private bool creadasEntidades;

    /// <summary>
    /// These are the built variants, indexed by the noise pick in InstanciarEntity, so indices 0 to
    /// NumeroVariantes - 1 must exist.
    /// </summary>
    public List<ObjetoVoxelInstancido> Variantes = new List<ObjetoVoxelInstancido>();
    public int NumeroVariantes = 4;
    public List<Unity.Entities.Entity> VariantesEntity = new List<Unity.Entities.Entity>();
    private Noise noise;
    #region AssetDB
    public string AssetDB_Bundle_IDBundle;
    internal string IDAssetDB;
    public string AssetDB_NombreDB
    {
        get
        {
            // For example, bundle id B and asset id 7 give B_7.
            return AssetDB_Bundle_IDBundle + "_" + IDAssetDB;
        }
    }
    #endregion

    public GameObject Instanciar(Transform PadreHierva)
    {
        // The principal and the secondaries are grouped under one new holder, which the build
        // methods then bake or convert as a single hierarchy. A null PadreHierva leaves the holder
        // at the scene root.
        Transform Holder = new GameObject("Principal").GetComponent<Transform>();
        Holder.SetParent(PadreHierva);
        GameObject newObstacle = GameObject.Instantiate(ItemPrincipal, Holder);
        // y is zeroed, so the principal gets a random horizontal offset of at most 0.5; the
        // secondaries below get up to 1 and are turned to face it.
        Vector3 r = Random.insideUnitSphere * 0.5f;
        r.y = 0;
        newObstacle.transform.localPosition = r;
        int Len = Secundarios.Count;
        for (int e = 0; e < Len; e++)
        {
            GameObject Secundario = GameObject.Instantiate(Secundarios[e], Holder);
            Vector3 q = Random.insideUnitSphere;
            q.y = 0;
            Secundario.transform.localPosition = q;
            Secundario.transform.LookAt(newObstacle.transform);
        }
        // The holder moves to the world origin after its children are placed, so their local
        // offsets are kept.
        Holder.position = Vector3.zero;
        return Holder.gameObject;
    }
    /// <summary>
    /// Instancia el Objeto como principal
    /// </summary>
    public GameObject InstanciarComoPrincipal(GameObject Objeto)
    {
        return GameObject.Instantiate(Objeto);
    }
    internal static int FastRand(int Seed, int MaxN)
    {
        // A linear congruential step on a local copy, so the caller's seed does not advance. With
        // Seed 1: 214013 + 2531011 = 2745024; shifted right by 16 this is 41, masking with 32767
        // leaves 41, and for MaxN 10 the result is 1.
        Seed = 214013 * Seed + 2531011;
        return (Seed >> 16 & 32767) % MaxN;
    }

    public ObjetoVoxelInstancido Instanciar(int index)
    {

        ObjetoVoxelInstancido OA = new ObjetoVoxelInstancido();
        OA.Entity = HelperCache.entityManager.Instantiate(Variantes[index].Entity);
        // Grass copies get no colliders; other types clone the variant's colliders and copy its
        // flag.
        if (this.TipoObjetoVoxel != TipoObjetoVoxel.hierva)
        {
            OA.CollidersPadre = Variantes[index].CloneColliders();
            OA.tienecolliders = Variantes[index].tienecolliders;
        }
        else
        {
            OA.CollidersPadre = null;
            OA.tienecolliders = false;
        }
        return OA;
    }
    public ObjetoVoxelInstancido InstanciarEntity(CoordDir coord, Transform PadreHierva, Transform PadreColliders)
    {

        if (this.TipoObjetoVoxel == TipoObjetoVoxel.hierva)


        {
            if (!creadasEntidades)
            {
                CrearEntidadesHierva(PadreColliders);
            }

            // If noise.Random returns values in [0, 1), this gives 0 to NumeroVariantes - 1; with
            // 4 variants a value of 0.6 picks index 2.
            int index = (int)(noise.Random(coord.x, coord.z) * NumeroVariantes);
            return Instanciar(index);
        }
        else
        {
            if (!creadasEntidades)
            {
                CrearEntidades(PadreColliders);
            }
            int index = (int)(noise.Random(coord.x, coord.z) * NumeroVariantes);
            return Instanciar(index);
        }
    }
    /// <summary>
    /// Este metodo crea una serie de objetos variantes con los que luego se rellenara el voxeland...
    /// </summary>
    /// <param name="PadreColliders">Coliders</param>
    public void CrearEntidadesHierva(Transform PadreColliders)
    {

        // noise is created only here and in CrearEntidades, so InstanciarEntity can pick a variant
        // only after a build has run.
        noise = new Noise(12345, 64);

        creadasEntidades = true;
        for (int i = 0; i < NumeroVariantes; i++)
        {
            // Each variant is a fresh random layout from Instanciar. Colliders are taken from that
            // hierarchy before MeshBaker replaces it, and the baked object is destroyed once
            // converted, leaving only the disabled entity.
            GameObject newOrigen = Instanciar(null);
            ObjetoVoxelInstancido NuevoObjeto = new ObjetoVoxelInstancido();
            NuevoObjeto.InitCOlliders(newOrigen, PadreColliders);
            newOrigen = newOrigen.MeshBaker(true, HelperCache.CalidadGrafica == 5);
            BlobAssetStore blobAssetStore = new BlobAssetStore();
            GameObjectConversionSettings settings = GameObjectConversionSettings.FromWorld(HelperCache.entityManager.World, blobAssetStore);
            NuevoObjeto.Entity = GameObjectConversionUtility.ConvertGameObjectHierarchy(newOrigen, settings);
            NuevoObjeto.Entity.DisabledPTW();
            Variantes.Add(NuevoObjeto);
            GameObject.Destroy(newOrigen);
        }
    }
    /// <summary>
    /// Este metodo crea una serie de objetos variantes con los que luego se rellenara el voxeland...
    /// </summary>
    /// <param name="PadreColliders">Coliders</param>
    public void CrearEntidades(Transform PadreColliders)
    {
        noise = new Noise(12345, 64);
        creadasEntidades = true;
        Entity newEntity;

        // Without SecundariosComoPrincipales, each variant is a grouped layout. The source
        // GameObject is kept, inactive under PadreColliders, instead of being destroyed as for
        // grass.
        if (!SecundariosComoPrincipales)
            for (int i = 0; i < NumeroVariantes; i++)
            {
                GameObject newOrigen = Instanciar(null);
                ObjetoVoxelInstancido NuevoObjeto = new ObjetoVoxelInstancido();
                NuevoObjeto.InitCOlliders(newOrigen, PadreColliders);
                BlobAssetStore blobAssetStore = new BlobAssetStore();
                GameObjectConversionSettings settings = GameObjectConversionSettings.FromWorld(HelperCache.entityManager.World, blobAssetStore);
                newEntity = GameObjectConversionUtility.ConvertGameObjectHierarchy(newOrigen, settings);
                newEntity.DisabledPTW();

                NuevoObjeto.Entity = newEntity;
                Variantes.Add(NuevoObjeto);
                newOrigen.transform.SetParent(PadreColliders);
                newOrigen.SetActive(false);
            }
        else
        {
            // Here the principal and each secondary become one variant each, so NumeroVariantes is
            // reset below. With 2 secondaries there are 3 variants, and index 0 is the principal.
            GameObject newOrigen = InstanciarComoPrincipal(ItemPrincipal);
            ObjetoVoxelInstancido NuevoObjeto = new ObjetoVoxelInstancido();
            NuevoObjeto.InitCOlliders(newOrigen, PadreColliders);
            BlobAssetStore blobAssetStore = new BlobAssetStore();
            GameObjectConversionSettings settings = GameObjectConversionSettings.FromWorld(HelperCache.entityManager.World, blobAssetStore);
            newEntity = GameObjectConversionUtility.ConvertGameObjectHierarchy(newOrigen, settings);
            newEntity.DisabledPTW();
            NuevoObjeto.Entity = newEntity;
            Variantes.Add(NuevoObjeto);
            newOrigen.transform.SetParent(PadreColliders);
            newOrigen.SetActive(false);
            GameObject newOrigenS;
            int lenS = Secundarios.Count;
            for (int i = 0; i < lenS; i++)
            {
                newOrigenS = InstanciarComoPrincipal(Secundarios[i]);
                NuevoObjeto = new ObjetoVoxelInstancido();
                NuevoObjeto.InitCOlliders(newOrigenS, PadreColliders);
                new BlobAssetStore();
                settings = GameObjectConversionSettings.FromWorld(HelperCache.entityManager.World, blobAssetStore);
                newEntity = GameObjectConversionUtility.ConvertGameObjectHierarchy(newOrigenS, settings);
                newEntity.DisabledPTW();
                NuevoObjeto.Entity = newEntity;
                Variantes.Add(NuevoObjeto);
                newOrigenS.transform.SetParent(PadreColliders);
                newOrigenS.SetActive(false);
            }

            NumeroVariantes = Secundarios.Count + 1;
        }
    }
    internal void Dispose()
    {
        // Variantes is cleared after disposal, so a later build appends from index 0 again.
        int count = Variantes.Count;
        for (int i = 0; i < count; i++)
        {
            Variantes[i].Dispose();
            Object.DestroyImmediate(Variantes[i].Objeto.gameObject);
        }
        creadasEntidades = false;
        Variantes.Clear();
    }
}
