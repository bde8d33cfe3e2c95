/*
 * Keeps a list of asset GameObjects for spawning and registers itself with ManadaPatrol in Awake.
 * Each new asset is deactivated, parented under this object, given layer 1 through
 * SetLayerRecursivo and placed 2000 units above it. Duplicates are ignored. Removal destroys the
 * object, whether or not it was in the list.
 */
using System;
using FIMSpace.Basics;
using System.Collections.Generic;
using UnityEngine;
using PorralCore;

public class SystemSpawnObjectsController : MonoBehaviour
{
    public List<GameObject> SpawnAsset = new List<GameObject>();

    public Camera CameraBehaviorOption;
    private void Awake()
    {
        ManadaPatrol.SystemSpawnObjectsController = this;
    }

    public void AddSpawnAsset(GameObject Asset)
    {
        if (SpawnAsset.Contains(Asset) == false)
        {
            SpawnAsset.Add(Asset);
            Asset.SetActive(false);
            Asset.transform.SetParent(transform);
            Asset.SetLayerRecursivo(1);
            Asset.transform.localPosition = Vector3.up * 2000f;
        }
    }

    public void RemoveSpawnAsset(GameObject Asset)
    {
        SpawnAsset.Remove(Asset);
        UnityEngine.MonoBehaviour.Destroy(Asset);
    }
}
