/*
 * Wraps one placed grass or object instance: a Transform on the plain GameObject path, or an ECS
 * Entity plus an optional copy of the source prefab reduced to its colliders. Setting
 * WorldPosition or Rotacion writes the Translation or Rotation component through
 * HelperCache.entityManager and, when colliders exist, moves and activates CollidersPadre with it.
 * InitCOlliders decides tienecolliders, so it has to run before the setters, CloneColliders or
 * Dispose can act on colliders. DisabledPTW parks an instance for reuse, and Dispose destroys it
 * for good.
 */
using Unity.Entities;
using Unity.Transforms;
using UnityEngine;

public class ObjetoVoxelInstancido
{
    /// <summary>
    /// In InitCOlliders this becomes the stripped, inactive copy kept under PadreColliders and used
    /// as the template for CloneColliders, or null when no collider survived.
    /// </summary>
    public GameObject ColliderGO; //el GO collider original de la hierva y el recicjador
    /// <summary>
    /// Only touched when tienecolliders is true: the setters move and show it, and DisabledPTW
    /// hides it.
    /// </summary>
    public GameObject CollidersPadre;
    public Voxeland5.Chunk chunk;
    /// <summary>
    /// Backing field of LocalOffset; writing it directly skips moving Objeto.
    /// </summary>
    public Vector3 _LocalOffset;
    /// <summary>
    /// Holds the last value written through WorldPosition; it is not read back from the entity.
    /// </summary>
    Vector3 _WP;
    public TipoObjetoVoxelPTW tipo;
    public Transform Objeto;
    public Entity Entity;

    /// <summary>
    /// The ECS placement paths set this to true, DisabledPTW clears it, and the sweep in
    /// VoxelGrassPTW recycles instances left at false.
    /// </summary>
    internal bool usado = false;
    /// <summary>
    /// Filled from coord.hashhierva for grass or coord.hash for objects, and later used to remove
    /// the entry from the owner's hash list.
    /// </summary>
    public ulong hashhierva;
    /// <summary>
    /// Set only in InitCOlliders; every collider step in this class is skipped while it is false.
    /// </summary>
    public bool tienecolliders = false;

    public Vector3 LocalOffset
    {

        get
        {

            return _LocalOffset;
        }
        set
        {
            _LocalOffset = value;
            // Objeto can be unset on the entity path, where only the offset is stored.
            if (!Objeto.IsNull())
            {

                Objeto.transform.localPosition = _LocalOffset;
            }
        }
    }




    public Vector3 WorldPosition
    {
        get
        {
            return _WP;
        }
        set
        {

            _WP = value;
            HelperCache.entityManager.SetComponentData(Entity, new Translation { Value = _WP });
            if (tienecolliders)
            {
                CollidersPadre.transform.position = _WP;
                // Activating here shows colliders again after DisabledPTW hid them.
                CollidersPadre.SetActive(true);
            }
        }

    }
    public Quaternion Rotacion
    {

        set
        {

            // There is no getter; the rotation lives only in the entity component and the collider
            // parent.
            HelperCache.entityManager.SetComponentData(Entity, new Rotation { Value = value });
            if (tienecolliders)
            {
                CollidersPadre.transform.rotation = value;
                CollidersPadre.SetActive(true);
            }
        }
    }


    public void DisabledPTW()
    {

        Entity.DisabledPTW();
        if (tienecolliders)
        {
            CollidersPadre.SetActive(false);
        }
        usado = false;

    }

    /// <summary>
    /// Strips a fresh copy of the prefab. On each transform, every component that is neither a
    /// collider nor a Transform is destroyed, and a transform with no collider on itself or below
    /// has its whole GameObject destroyed. For example, a root holding a renderer with one child
    /// holding a BoxCollider ends up as a bare root over a child with only the collider. An
    /// exception on one transform is swallowed, and the loop moves on to the next.
    /// </summary>
    public void InitCOlliders(GameObject Objeto, Transform PadreColliders)
    {
        GameObject objetoinstanciado = GameObject.Instantiate(Objeto);

        Transform[] TransformArray = objetoinstanciado.GetComponentsInChildren<Transform>(true);
        // Objeto points at the source prefab's transform, not at the stripped copy.
        this.Objeto = Objeto.transform;

        int transformCount = TransformArray.Length;
        for (int i = 0; i < transformCount; i++)
        {
            bool ColliderOn = false;
            try
            {
                Component[] Componentes = TransformArray[i].GetComponents<Component>();
                int ComponentCount = Componentes.Length;
                for (int ic = 0; ic < ComponentCount; ic++)
                {


                    if (Componentes[ic].IsCollider())
                    {
                        tienecolliders = true;
                        ColliderOn = true;
                    }

                    else
                    {
                        // A Transform cannot be removed from its GameObject, so it is exempt.
                        if (Componentes[ic].GetType() != typeof(Transform))
                        {

                            GameObject.DestroyImmediate(Componentes[ic]);
                        }

                    }
                }
                if (!ColliderOn)
                {

                    // Keeps parents of collider objects so the children keep their place in the
                    // hierarchy.
                    if (TransformArray[i].GetComponentInChildren<Collider>() == null)
                    {
                        GameObject.DestroyImmediate(TransformArray[i].gameObject);
                    }
                }
            }
            catch (System.Exception)
            {
            }
        }
        if (tienecolliders)
        {
            ColliderGO = objetoinstanciado;
            ColliderGO.name += "_Colldier";
            ColliderGO.SetActive(false);
            // The template stays inactive and renamed under the shared collider parent until
            // CloneColliders copies it.
            ColliderGO.transform.SetParent(PadreColliders);
        }
        else
        {
            ColliderGO = null;
        }
    }

    /// <summary>
    /// Returns a new, active copy of the template under the template's parent, or null when there
    /// are no colliders; the caller owns the copy.
    /// </summary>
    internal GameObject CloneColliders()
    {
        if (!tienecolliders)
        {
            return null;
        }
        GameObject nuevogo = GameObject.Instantiate(ColliderGO, ColliderGO.transform.parent);
        nuevogo.SetActive(true);
        return nuevogo;
    }

    /// <summary>
    /// Destroys the entity and, when colliders exist, both collider objects; any exception is
    /// swallowed so a partly built instance can still be disposed.
    /// </summary>
    internal void Dispose()
    {
        try
        {

            HelperCache.entityManager.DestroyEntity(Entity);
            if (tienecolliders)
            {
                GameObject.DestroyImmediate(CollidersPadre);
                GameObject.DestroyImmediate(ColliderGO);
            }
        }
        catch (System.Exception)
        {

        }
    }



}
