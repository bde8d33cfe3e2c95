/*
 * Wraps one pivot GameObject and the stack of asset instances under it. Instances move between
 * GameObjects (active) and GameObjectsReciclados (inactive, kept for reuse), always taking the
 * last element, so release and reuse behave like a stack. PivotVisible mirrors the pivot's active
 * state so redundant SetActive calls are skipped, and transformposition caches the pivot's world
 * position for distance checks.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class AssetSplineGameObject
{
    public List<AssetsSplineGameObjectyMeshDeformers> GameObjects = new List<AssetsSplineGameObjectyMeshDeformers>();

    public List<AssetsSplineGameObjectyMeshDeformers> GameObjectsReciclados = new List<AssetsSplineGameObjectyMeshDeformers>();

    private GameObject _Pivot;
    private Transform _transform;
    public bool PivotVisible = false;
    public Vector3 transformposition;
    internal float Upseparacion;

    public GameObject Pivot
    {
        get
        {
            return _Pivot;
        }
        set
        {
            _Pivot = value;
            // Reads activeInHierarchy from the new value, so assigning a null pivot throws here.
            PivotVisible = _Pivot.activeInHierarchy;
        }

    }
    public Transform transform
    {
        get
        {
            return _transform;
        }
    }

    internal bool GameObjectNulo
    {
        get
        {
            return GameObjects == null || GameObjects.Count == 0;
        }
    }

    public void SetTransform(Transform t)
    {
        _transform = t;
    }

    /// <summary>
    /// Adds a new instance as active and stores Upseparacion for AssetSplineData's change test;
    /// recycled instances come back through DameGameObjectReciclado instead.
    /// </summary>
    public void SetGameObject(GameObject GO, MeshDeformer[] MDs,float Upseparacion)
    {
        AssetsSplineGameObjectyMeshDeformers A = new AssetsSplineGameObjectyMeshDeformers(GO, MDs);
        GameObjects.Add(A);
        A.SetActive(true);
        this.Upseparacion = Upseparacion;
    }

    public void ExitPlayMode(RoadSplinePTW Road)
    {
        int CC = GameObjects.Count;
        for (int i = 0; i < CC; i++)
        {
            GameObjects[i].ExitPlayMode(Road);
        }
    }

    public void InicializarColliderControllers(RoadSplinePTW Road)
    {
        int CC = GameObjects.Count;
        for (int i = 0; i < CC; i++)
        {
            GameObjects[i].InicializarColliderControllers(Road);
        }
    }

    internal void OnDestroy(RoadSplinePTW Road)
    {
        int CC = GameObjects.Count;
        for (int i = 0; i < CC; i++)
        {
            GameObjects[i].OnDestroy(Road);
        }
    }

    public void EnterPlayMode(TipoControllerPlayer TipoControllerPlayer)
    {
        int CC = GameObjects.Count;
        for (int i = 0; i < CC; i++)
        {
            GameObjects[i].EnterPlayMode(TipoControllerPlayer);
        }
    }

    /// <summary>
    /// Returns true only when the state changed, such as hiding a visible pivot; asking for the
    /// current state does nothing and returns false.
    /// </summary>
    internal bool SetActive(bool v)
    {
        if (PivotVisible != v)
        {

            _Pivot.SetActive(v);
            PivotVisible = v;
            return true;
        }
        return false;
    }


    public void Init()
    {
    }

    internal void SetPropiedadesAssetMesh(PropiedadesAssetMesh propiedadesAssetMesh)
    {
        int CC = GameObjects.Count;
        for (int i = 0; i < CC; i++)
        {
            GameObjects[i].SetPropiedadesAssetMesh(propiedadesAssetMesh);
        }
    }

    internal void UpdateTransformPosition()
    {
        // Requires SetTransform to have run first; the cached value goes stale when the pivot
        // moves, until this is called again.
        transformposition = _transform.position;
    }

    internal void RelaseLastGameObject()
    {
        // Expects at least one instance; on an empty list the index -1 makes the List indexer
        // throw.
        AssetsSplineGameObjectyMeshDeformers A = GameObjects[GameObjects.Count - 1];
        GameObjectsReciclados.Add(A);
        GameObjects.Remove(A);
        A.SetActive(false);
    }

    internal GameObject DameGameObjectReciclado()
    {
        // Returns null when nothing is recycled, which tells the caller to instantiate a new
        // instance.
        if(GameObjectsReciclados.Count > 0)
        {
          AssetsSplineGameObjectyMeshDeformers A = GameObjectsReciclados[GameObjectsReciclados.Count - 1];
            GameObjects.Add(A);
            A.SetActive(true);
            GameObjectsReciclados.Remove(A);
            return A.GameObject;
        }
        return null;
    }
}
