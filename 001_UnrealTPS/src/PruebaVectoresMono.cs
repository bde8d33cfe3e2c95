/*
 * Times two ways of adding a one-vector five times to every mesh vertex. One way uses a Mono.Simd
 * Vector4f array built once in Start, the other the Vector3 array read from Mesh.vertices on each
 * call. Update runs both ten times per frame, and Start logs SimdRuntime.AccelMode.
 */
using Mono.Simd;
using UnityEngine;


public class PruebaVectoresMono : MonoBehaviour
{
    public Mesh Mesh;
    Vector4f[] Vertices;

    void Start()
    {
        Vertices = Mesh.Vectices4F();
        DebugPTW.Log(SimdRuntime.AccelMode);
    }

    public void Fast()
    {
        // The Vector4f array keeps its sums between calls, so each vertex grows by 5 per call and
        // by 50 per frame.
        int c = Vertices.Length;
        Vector4f add = Vector4f.One;
        for (int i = 0; i < c; i++)
        {
            Vertices[i] += add;
            Vertices[i] += add;
            Vertices[i] += add;
            Vertices[i] += add;
            Vertices[i] += add;
        }

        Vertices.ToVector3Array(Vertices);
    }

    public void Slow()
    {
        // Mesh.vertices hands back a fresh array on each read, so this loop works on that copy.
        Vector3[] vertices = Mesh.vertices;
        int c = vertices.Length;
        Vector3 add = Vector3.one;
        for (int i = 0; i < c; i++)
        {
            vertices[i] += add;
            vertices[i] += add;
            vertices[i] += add;
            vertices[i] += add;
            vertices[i] += add;
        }
    }

    void Update()
    {
        for (int j = 0; j < 10; j++)
        {
            Fast();
            Slow();
        }
    }

}
