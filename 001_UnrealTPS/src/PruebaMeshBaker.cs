/*
 * Merges the first MeshFilter found under each prefab in Enviroment.PrefabsCreados into one mesh
 * on this GameObject and hides the source objects. Each part is baked with its own
 * localToWorldMatrix, and 32-bit indices let the result pass 65535 vertices. The merged mesh gets
 * a single material: the sharedMaterial of the last prefab's renderer.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class PruebaMeshBaker : MonoBehaviour
{
    public EnviromentPTW_Controller Enviroment;




    public void Combinar()
    {
        UnityEngine.Material ShMat = null;

        List<MeshFilter> MeshFiltersToCombine = new List<MeshFilter>();

        // List of placed prefabs whose meshes are merged.
        int NumeroEnv = Enviroment.PrefabsCreados.Count;

        for (int i = 0; i < NumeroEnv; i++)
        {
            var MF = Enviroment.PrefabsCreados[i].transform.gameObject.GetComponentInChildren<MeshFilter>();

            // Overwritten on every pass, so the last prefab's material wins; this runs even when
            // that prefab has no MeshFilter.
            ShMat = Enviroment.PrefabsCreados[i].transform.gameObject.GetComponentInChildren<MeshRenderer>().sharedMaterial;

            if (MF != null)
            {
                MeshFiltersToCombine.Add(MF);
            }
        }
        
        CombineInstance[] combine = new CombineInstance[MeshFiltersToCombine.Count];
        for (int i = 0; i < MeshFiltersToCombine.Count; i++)
        {
            combine[i].mesh = MeshFiltersToCombine[i].sharedMesh;
            // Vertices land in world coordinates, and this object's own transform is applied on
            // top of them.
            combine[i].transform = MeshFiltersToCombine[i].transform.localToWorldMatrix;
            // Sources are disabled so the geometry does not draw twice.
            MeshFiltersToCombine[i].gameObject.SetActive(false);
        }

        transform.GetComponent<MeshFilter>().mesh = new Mesh();
        // The index format is set before CombineMeshes so large totals fit.
        transform.GetComponent<MeshFilter>().mesh.indexFormat = UnityEngine.Rendering.IndexFormat.UInt32;
        transform.GetComponent<MeshFilter>().mesh.CombineMeshes(combine);
        transform.GetComponent<MeshRenderer>().sharedMaterial = ShMat;
        transform.gameObject.SetActive(true);
    }

    void Update()
    {
       
    }
}
