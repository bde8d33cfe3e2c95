/*
 * Reshapes a mesh by moving child objects, in edit mode as well as play mode. OnEnable creates one
 * tagged child handle at each vertex's world position. Every Update copies each handle's local
 * position back into its vertex and recalculates bounds and normals. OnDisable destroys the
 * handles with DestroyImmediate, which also works outside play mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class VertHandler : MonoBehaviour
{
    private Mesh mesh;
    private Vector3[] verts;
    private Vector3 vertPos;
    private GameObject[] handles;

    private void OnEnable()
    {
        mesh = GetComponent<MeshFilter>().mesh;
        verts = mesh.vertices;
        handles = new GameObject[verts.Length];
        int index = 0;
        foreach (Vector3 vert in verts)
        {
            vertPos = transform.TransformPoint(vert);
            GameObject handle = new GameObject("handle");
            handle.transform.position = vertPos;
            handle.transform.SetParent(transform);
            handle.tag = "handle";
            handles[index++] = handle;
            print(vertPos);
        }
    }

    private void OnDisable()
    {
        // Removes the handles created by this instance.
        foreach (GameObject handle in handles)
        {
            DestroyImmediate(handle);
        }
    }

    private void Update()
    {
        // Handles are matched to vertices by the order in which this instance created them.
        for (int i = 0; i < verts.Length; i++)
        {
            // A handle's local position equals its vertex position only while the handle stays a
            // direct child of this transform, as set in OnEnable.
            verts[i] = handles[i].transform.localPosition;
        }
        mesh.vertices = verts;
        mesh.RecalculateBounds();
        mesh.RecalculateNormals();
    }
}
