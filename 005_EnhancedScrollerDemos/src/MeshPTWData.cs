/*
 * Holds vertex, normal, UV, face and shared-index arrays read from a ProBuilder pb_Object or a
 * MeshesPTW source, and maps vertex indices to positions. FromMesh loads the data, first repairing
 * an object that lacks shared indices, and RefreshMayaFromData writes VerticesMalla back into the
 * pb_Object and rebuilds it.
 */
using ProBuilder2.Common;
using System;
using System.Collections.Generic;
using UnityEngine;

public class MeshPTWData
{
    public long IDMesh = PTW_XML.DameKeyNumerica_SuperFast_Int64();

    public Vector3[] VerticesMalla;
    public Vector3[] Normals;
    public Vector2[] UV;
    public pb_Face[] Faces;
    public pb_IntArray[] sharedIndices = new pb_IntArray[0];
    public pb_Object m_Mesh;
    internal List<pb_Face> CarasConMateriales;

    /// <summary>
    /// Maps indices to positions in order, e.g. [2, 0] gives VerticesMalla[2] then
    /// VerticesMalla[0]; an index outside the array throws.
    /// </summary>
    public Vector3[] VertexIndexs2Vertices(List<int> VertexIndexs)
    {
        Vector3[] Vertices = new Vector3[VertexIndexs.Count];
        for (int i = 0, Len = VertexIndexs.Count; i < Len; i++)
        {
            Vertices[i] = VerticesMalla[VertexIndexs[i]];
        }

        return Vertices;
    }

    public Vector3[] VertexIndexs2Vertices()
    {
        // Returns the field itself, so edits to the result change VerticesMalla.
        return VerticesMalla;
    }

    public void RefreshMayaFromData()
    {
        if (m_Mesh != null)
        {
            m_Mesh.SetVertices(VerticesMalla);
            m_Mesh.ToMesh();
            m_Mesh.Refresh();
        }
    }

    public void FromMesh(pb_Object mesh, AssetMesh AssetMesh)
    {
        if (mesh == null || mesh.msh ==null )
        {
            return;
        }

        // A pb_Object without shared indices is rebuilt from its Unity mesh as a single submesh;
        // any error is logged with the asset name and loading continues.
        if (mesh.sharedIndices == null)
        {
            try
            {
                MeshFilter meshFilter = mesh.GetComponentInChildren<MeshFilter>();
                if (meshFilter != null)
                {
                    meshFilter.mesh = mesh.msh;
                }

                meshFilter.mesh.subMeshCount = 1;
                meshFilter.mesh.SetTriangles(meshFilter.mesh.Vertex2Triangles(meshFilter.mesh.vertices), 0);
                
                ProBuilder2.MeshOperations.pbMeshOps.ResetPbObjectWithMeshFilter(mesh);
            }catch(Exception ex){
                DebugPTW.LogError("Error intentanto Arreglar Pb_Object: '" + AssetMesh.Nombre+ "' ::  " + ex.Message);
            }

            // The asset is renamed once, e.g. "Casa" becomes "FIX_Casa", a name already starting
            // with "FIX_" is kept, and Fixit is set.
            if (AssetMesh.Nombre.IndexOf("FIX_") != 0)
            {
                AssetMesh.Nombre = "FIX_" + AssetMesh.Nombre;
                AssetMesh.Fixit = true;
            }
        }

        this.m_Mesh = mesh;
        VerticesMalla = new Vector3[mesh.vertices.Length];
        // The fields end up holding the arrays returned by the pb_Object; the allocations just
        // above are replaced.
        VerticesMalla = mesh.vertices;
        Normals = new Vector3[mesh.msh != null ? mesh.msh.normals.Length : 0];
        Normals = mesh.GetNormals();
        UV = new Vector2[mesh.uv.Length];
        UV = mesh.uv;
        Faces = mesh.faces;
        sharedIndices = mesh.sharedIndices;

    }

    public void FromMesh(MeshesPTW mesh)
    {
        // Only vertices and shared indices are loaded; Normals, UV, Faces and m_Mesh keep their
        // previous values.
        VerticesMalla = new Vector3[mesh.vertexCount];
        VerticesMalla = mesh.vertices();
        sharedIndices = mesh.Mesh().sharedIndices();

    }

    public Vector3 sharedIndicesValue(pb_IntArray index)
    {
        // A shared group resolves to the position of its first vertex index.
        return sharedIndicesValue(index[0]);
    }
    public Vector3  sharedIndicesValue(int index)
    { 
        return VerticesMalla[index];
    }
}
