/*
 * Caches every MeshFilter under this GameObject, including inactive ones, whenever Init runs.
 */
using System.Collections.Generic;
using UnityEngine;

public class MeshFiltersPTW : MonoBehaviour
{

    public List<MeshFilter> MeshFilters = new List<MeshFilter>();

    public void Init()
    {
        MeshFilters = new List<MeshFilter>(gameObject.GetComponentsInChildren<MeshFilter>(true));
    }
}
