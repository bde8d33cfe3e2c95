/*
 * Mesh helpers that identify a mesh by vertex count and name, copy vertices into SIMD Vector4f
 * form with W set to 0, and estimate volume. ComputeVolume sums the signed tetrahedron volumes
 * formed by each triangle and the bounds centre. It then scales the absolute total by the
 * transform's absolute lossy scale, and MasaBounds multiplies that volume by 100. Unreadable
 * meshes and any exception give 0.
 */
using System;
using UnityEngine;
using Mono.Simd;

public static partial class MeshExtensions
{
    public static bool EsEstaMalla(this Mesh mesh, int vertexcount, string meshname)
    {
        return (mesh.vertexCount == vertexcount && mesh.name == meshname);
    }
    
    public static Vector4f[] Vectices4F(this Mesh mesh)
    {
        var vertices = mesh.vertices;
        int lp = vertices.Length;
        Vector4f[] VerticesArray = new Vector4f[lp];
        for (int a =0;a< lp; a++)
        {
            VerticesArray[a] = new Vector4f(vertices[a].x, vertices[a].y, vertices[a].z, 0);
        }
        return VerticesArray;
    }

    public static float MasaBounds(this Mesh that, Transform transform)
    {
        return that.ComputeVolume(transform) * 100;
    }
    
    /// <summary>
    /// calcula el volumen en metros cubicosS
    /// </summary>
    public static float ComputeVolume(this Mesh that, Transform transform)
    {
        try
        {
            float v = 0;
            Mesh mesh = that;
            if (mesh.isReadable)
            {
                
                Vector3[] vertices = mesh.vertices;
                int[] triangles = mesh.triangles;
                int j = triangles.Length;
                // For a closed mesh, the signed sum does not depend on this reference point,
                // because the volumes outside the mesh cancel.
                Vector3 center = transform.InverseTransformPoint(that.bounds.center);
                // Each pass of the loop body reads three indices, so it handles one triangle.
                for (int i = 0; i < j;)
                {
                    Vector3 p1 = vertices[triangles[i++]] - center;
                    Vector3 p2 = vertices[triangles[i++]] - center;
                    Vector3 p3 = vertices[triangles[i++]] - center;
                    v += SignedVolumeOfTriangle(p1, p2, p3);
                }
               

                // Multiplying by the product of the absolute scale axes turns local volume into
                // world volume; for example, a unit cube scaled (2,-1,3) gives 1*2*1*3 = 6.
                // Rotation does not change the result.
                Vector3 lossySize = new Vector3(Math.Abs(transform.lossyScale.x), Math.Abs(transform.lossyScale.y), Math.Abs(transform.lossyScale.z));
                return Mathf.Abs(v) * lossySize.x * lossySize.y * lossySize.z;
            }
            else
            {
                
                DebugPTW.LogError("Mesh '" + mesh.name + "' no tiene los vertices Read/Write");
                return 0;
            }
        }
        catch (Exception)
        {
            return 0;
        }
    }

    /// <summary>
    /// Returns one sixth of the scalar triple product p1·(p2×p3), which is the signed volume of the
    /// tetrahedron from the origin to the triangle. Its sign follows the winding order; for
    /// example, (1,0,0),(0,1,0),(0,0,1) gives v123 = 1 and the rest 0, so the result is 1/6.
    /// </summary>
    public static float SignedVolumeOfTriangle(Vector3 p1, Vector3 p2, Vector3 p3)
    {
        float v321 = p3.x * p2.y * p1.z;
        float v231 = p2.x * p3.y * p1.z;
        float v312 = p3.x * p1.y * p2.z;
        float v132 = p1.x * p3.y * p2.z;
        float v213 = p2.x * p1.y * p3.z;
        float v123 = p1.x * p2.y * p3.z;
        return (1.0f / 6.0f) * (-v321 + v231 + v312 - v132 - v213 + v123);
    }
}
