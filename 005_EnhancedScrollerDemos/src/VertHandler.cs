using UnityEngine;

[ExecuteInEditMode]
public class VertHandler : MonoBehaviour
{
    private Mesh mesh;
    private Vector3[] verts;
    private Vector3 vertPos;
    private GameObject[] handles;

    /// <summary>
    /// Creates one tagged child handle per mesh vertex at its world position; it also runs in edit
    /// mode.
    /// </summary>
    private void OnEnable()
    {
        mesh = GetComponent<MeshFilter>().mesh;
        verts = mesh.vertices;
        foreach (Vector3 vert in verts)
        {
            vertPos = transform.TransformPoint(vert);
            GameObject handle = new GameObject("handle");
            handle.transform.position = vertPos;
            handle.transform.SetParent(transform);
            handle.tag = "handle";
            print(vertPos);
        }
    }

    private void OnDisable()
    {
        // Removes every object tagged "handle" in the scene, including handles of other instances.
        foreach (GameObject handle in GameObject.FindGameObjectsWithTag("handle"))
        {
            DestroyImmediate(handle);
        }
    }

    private void Update()
    {
        // Handles are matched to vertices by the order the search returns, and the scene must
        // contain at least as many tagged handles as vertices.
        handles = GameObject.FindGameObjectsWithTag("handle");
        for (int i = 0; i < verts.Length; i++)
        {
            verts[i] = handles[i].transform.localPosition;
        }
        mesh.vertices = verts;
        mesh.RecalculateBounds();
        mesh.RecalculateNormals();
    }
}
