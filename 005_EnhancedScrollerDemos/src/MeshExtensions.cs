/*
 * Extension methods on Unity meshes. They map between triangle index lists and vertex positions,
 * move vertices into world space, find the nearest or extreme vertices, edit vertex positions,
 * clone meshes and serialize a mesh to bytes plus an XML description. ToBytes appends the byte
 * blocks in a fixed order: vertices, UVs, an optional shared-index and face pair, then each
 * submesh's indices and each submesh's triangles. It records each block's length in the XML.
 * FromBytes reads those lengths back in that same order and pulls exactly that many bytes from the
 * stream, so the two must change together. CloneByBytes copies a mesh by running a full round trip
 * through both.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Polybrush;
using PorralCore;

using static Polybrush.z_Util;

using ProBuilder2.Common;

using static BytesHelper;


public static partial class MeshExtensions
{
    /// <summary>
    /// Produces one position per index, so vertices shared between triangles repeat; e.g. vertices
    /// A,B,C,D with triangles {0,1,2,2,1,3} give A,B,C,C,B,D.
    /// </summary>
    public static List<Vector3> Triangles2Vertex(this Mesh Mesh, Vector3[] vertices, int[] triangles)
    {
        List<Vector3> list = new List<Vector3>();
        int triangle;
        int length = triangles.Length;
        for (triangle = 0; triangle < length; triangle++)
        {
            list.Add(vertices[triangles[triangle]]);
        }
        return list;
    }

    public static int[] Vertex2Triangles(this Mesh Mesh, Vector3[] Vertex)
    {
        return Mesh.Vertex2Triangles(new List<Vector3>(Vertex));
    }

    /// <summary>
    /// Inverse of Triangles2Vertex: each position is matched by exact float equality against the
    /// mesh vertices. It yields the first matching index, so coincident vertices collapse to the
    /// lowest index, and -1 when nothing matches.
    /// </summary>
    public static int[] Vertex2Triangles(this Mesh Mesh, List<Vector3> Vertex)
    {
        List<int> list = new List<int>();
        List<Vector3> meshVertices = new List<Vector3>(Mesh.vertices);
        int count = Vertex.Count;
        for (int i = 0; i < count; i++)
        {
            int item = meshVertices.FindIndex((Vector3 t) => t.x == Vertex[i].x && t.y == Vertex[i].y && t.z == Vertex[i].z);
            list.Add(item);
        }
        return list.ToArray();
    }

    public static Vector3[] vertices(this Mesh Mesh)
    {
        return Mesh.vertices;
    }

    /// <summary>
    /// Delegates with a zero pivot offset, so the result is the plain world-space positions.
    /// </summary>
    public static Vector3[] vertices(this Mesh Mesh, Matrix4x4 localToWorldMatrix)
    {
        return vertices(Mesh, localToWorldMatrix, Vector3.zero);
    }

    /// <summary>
    /// Cera una malla igual a la que se le pasa pero vacia de triangulos y con los vertex colores en transparente
    /// </summary>
    public static Mesh CreateOverlayMesh(this Mesh src, int submesh, string IDAsset)
    {
        Mesh mesh = new Mesh();

        try
        {
            mesh.name = "Overlay Mesh: _" + IDAsset;
            mesh.vertices = src.vertices;
            mesh.normals = src.normals;
            // One fully transparent color per vertex, so the color array length matches
            // vertexCount.
            mesh.colors = Fill(new Color(0f, 0f, 0f, 0f), mesh.vertexCount);
            List<int> indi = new List<int>(); indi.AddRange(src.GetIndices(submesh));
            // The submesh's indices are reused as a line list in submesh 0, so each consecutive
            // pair of indices becomes one segment; e.g. 0,1,2,3 draws segments 0-1 and 2-3.
            mesh.SetIndices(indi.ToArray(), MeshTopology.Lines, 0);
        }
        catch (Exception e)
        {
            // The exception is only logged, so the caller still gets the partially filled mesh.
            DebugPTW.LogError("Error en CreateOverlayMesh: " + e.Message);
        }

        return mesh;
    }

    /// <summary>
    /// Each vertex goes through the affine MultiplyPoint3x4 and then has PivotOffset subtracted;
    /// e.g. local (1,0,0), a translation of (5,0,0) and an offset of (2,0,0) give (4,0,0).
    /// Mesh.vertices returns a copy, so the mesh itself is untouched. A non-readable mesh yields an
    /// empty array.
    /// </summary>
    public static Vector3[] vertices(this Mesh Mesh, Matrix4x4 localToWorldMatrix, Vector3 PivotOffset)
    {
        if (Mesh.isReadable)
        {
            Vector3[] positions = Mesh.vertices;
            int length = positions.Length;
            for (int i = 0; i < length; i++)
            {
                positions[i] = localToWorldMatrix.MultiplyPoint3x4(positions[i]) - PivotOffset;
            }
            return positions;
        }
        return new Vector3[0];


    }


    /// <summary>
    /// Linear scan in world space. The strict comparison keeps the earliest vertex on ties. A
    /// non-readable mesh returns Index 0 with positiveInfinity as the position, and an empty
    /// readable mesh returns Vector3.zero with Index 0.
    /// </summary>
    public static Vector3 SelectNearVertexPosition(this Mesh Mesh, Vector3 Posicion, Matrix4x4 localToWorldMatrix, out int Index)
    {
        if (Mesh.isReadable)
        {
            Index = 0;
            Vector3 result = Vector3.zero;
            float minDistance = float.MaxValue;
            Vector3[] positions = Mesh.vertices;
            int length = positions.Length;
            for (int i = 0; i < length; i++)
            {
                Vector3 worldPosition = localToWorldMatrix.MultiplyPoint3x4(positions[i]);
                float distance = Vector3.Distance(worldPosition, Posicion);
                if (minDistance > distance)
                {
                    Index = i;
                    result = worldPosition;
                    minDistance = distance;
                }
            }
            return result;
        }
        Index = 0;
        return Vector3.positiveInfinity;
    }


    /// <summary>
    /// Uses PivotNearGizmo as a probe instead of a matrix. Its parent is set to the offset
    /// transform, and it is moved to each vertex as a local position, so the world position it
    /// reports includes the whole parent hierarchy.
    /// </summary>
    public static Vector3 SelectNearVertexPosition(this Mesh Mesh, Vector3 Posicion, Transform gameobjectOffsettransform, Transform PivotNearGizmo)
    {
        // Side effect: the gizmo stays parented here and ends up sitting at the last vertex.
        PivotNearGizmo.transform.SetParent(gameobjectOffsettransform.transform);
        Vector3 result = Vector3.zero;
        float minSqrDistance = float.MaxValue;
        Vector3[] vertices = Mesh.vertices;
        int length = vertices.Length;
        for (int i = 0; i < length; i++)
        {
            PivotNearGizmo.transform.localPosition = vertices[i];
            // Squared distances avoid a square root and keep the same ordering as true distances.
            float sqrDistance = Vector3.SqrMagnitude(PivotNearGizmo.transform.position - Posicion);
            if (minSqrDistance > sqrDistance)
            {
                result = PivotNearGizmo.transform.position;
                minSqrDistance = sqrDistance;
            }
        }
        return result;
    }



    /// <summary>
    /// Collects every vertex whose world position matches within 0.001, which catches split copies
    /// of one corner, such as copies on hard edges or UV seams. The result is empty for a
    /// non-readable mesh, because vertices() then returns nothing.
    /// </summary>
    public static List<int> DameIndices(this Mesh Mesh, Vector3 PosicionVertice, Matrix4x4 localToWorldMatrix)
    {
        List<int> list = new List<int>();
        Vector3[] positions = vertices(Mesh, localToWorldMatrix);
        int length = positions.Length;
        for (int i = 0; i < length; i++)
        {
            if (PosicionVertice.EsExatamenteIgual(positions[i], true, 0.001f))
            {
                list.Add(i);
            }
        }
        return list;
    }

    /// <summary>
    /// Writes the same position into every listed index; repeated indices are harmless. Bounds and
    /// normals are not recalculated here.
    /// </summary>
    public static void SetVertexValue(this Mesh Mesh, Vector3 Valor, List<int> Indices)
    {
        int count = Indices.Count;
        List<Vector3> list = new List<Vector3>(Mesh.vertices);
        for (int i = 0; i < count; i++)
        {
            list[Indices[i]] = Valor;
        }
        Mesh.SetVertices(list);
    }

    public static void desplazarVertices(this Mesh Mesh, Vector3 offset)
    {
        Vector3[] positions = Mesh.vertices;
        int length = positions.Length;
        for (int i = 0; i < length; i++)
        {
            // Subtracting moves the geometry opposite to offset; e.g. an offset of (1,0,0) shifts
            // every vertex one unit toward -x.
            positions[i] -= offset;
        }
        Mesh.SetVertices(new List<Vector3>(positions));
        Mesh.RecalculateBounds();
        // Recalculation replaces any authored normals and tangents with computed ones.
        Mesh.RecalculateNormals();
        Mesh.RecalculateTangents();
    }

    /// <summary>
    /// Rebuilds the mesh from only the positions the given triangles use. Vertices with equal
    /// positions merge, and each keeps the UV of the first corner that introduced it.
    /// </summary>
    public static Mesh RemoveUnusedVertex(this Mesh Mesh, int[] triangles)
    {
        Vector3[] vertices = Mesh.vertices;
        // Per-corner positions must be captured before Clear, which empties the mesh data they
        // come from.
        List<Vector3> source = Mesh.Triangles2Vertex(vertices, triangles);
        Vector2[] uv = Mesh.uv;
        List<Vector3> list = new List<Vector3>();
        List<Vector2> newUv = new List<Vector2>();
        int triangle;

        int length = triangles.Length;
        for (triangle = 0; triangle < length; triangle++)
        {

            // A position is added and its UV taken only on the first occurrence; e.g. corners
            // A,B,C,C,B,D give vertices [A,B,C,D].
            if (list.AddIfnoExist(vertices[triangles[triangle]]))
            {
                newUv.Add(uv[triangles[triangle]]);
            }
        }
        Mesh.Clear();
        Mesh.vertices = list.ToArray();
        Mesh.uv = newUv.ToArray();
        // Looks each saved corner up in the new vertex array; the example above becomes triangles
        // [0,1,2,2,1,3], set on submesh 0 only.
        triangles = Mesh.Vertex2Triangles(source);
        Mesh.SetTriangles(triangles, 0);
        Mesh.RecalculateBounds();
        Mesh.RecalculateNormals();
        Mesh.RecalculateTangents();
        return Mesh;
    }

    public static Mesh Clone(this Mesh Mesh, bool ClonarColorsYNormales)
    {
        Mesh mesh = new Mesh();
        // Copying the index format first lets the clone hold as many vertices as a 32-bit indexed
        // source.
        mesh.indexFormat = Mesh.indexFormat;

        if (Mesh)
        {
            int subMeshCount = Mesh.subMeshCount;
            // The submesh count must be set before SetIndices can address submesh i.
            mesh.subMeshCount = subMeshCount;
            mesh.vertices = Mesh.vertices;

            mesh.SetUVs(0, new List<Vector2>(Mesh.uv));

            mesh.name = Mesh.name + "_clone";
            for (int i = 0; i < subMeshCount; i++)
            {
                try
                {
                    int[] indices = Mesh.GetIndices(i);
                    // Each submesh keeps its own topology. Triangle submeshes are then set again
                    // through SetTriangles, while other topologies skip that step.
                    mesh.SetIndices(indices, Mesh.GetTopology(i), i);
                    if (Mesh.GetTopology(i) != MeshTopology.Triangles) continue;
                    int[] triangles = Mesh.GetTriangles(i);
                    mesh.SetTriangles(triangles, i);
                }
                catch (Exception)
                {
                    // Any failure stops the copy of this and all later submeshes, but the clone is
                    // still returned.
                    break;
                }
            }

            // Without this flag the clone carries no colors, normals or tangents.
            if (ClonarColorsYNormales)
            {
                mesh.colors = Mesh.colors;
                mesh.normals = Mesh.normals;
                mesh.tangents = Mesh.tangents;
            }

        }
        return mesh;
    }

    public static Mesh CloneByBytes(this Mesh Mesh, TipodeMayaMeshMaker TipodeMayaMeshMaker, bool GenerarUVpintarRealTime)
    {
        Mesh mesh = new Mesh();

        string ValoresMalla;
        // With no renderer and no face flag, the shared-index and face blocks are never written.
        // The material names, faces and shared IDs that FromBytes reports are therefore discarded.
        ArrayBytesStreamPTW Bytes = new ArrayBytesStreamPTW(Mesh.ToBytes(out ValoresMalla, TipodeMayaMeshMaker, GenerarUVpintarRealTime));

        string[] MaterialesName;
        byte[] Faces, ShareID;

        mesh.FromBytes(ValoresMalla, ref Bytes, out TipodeMayaMeshMaker, out MaterialesName, out Faces, out ShareID, out GenerarUVpintarRealTime);

        return mesh;
    }

    /// <summary>
    /// Convenience overload: no renderer, no face blocks, and a throwaway MallaToSave.
    /// </summary>
    public static byte[] ToBytes(this Mesh Mesh, out string xml, TipodeMayaMeshMaker TipodeMayaMeshMaker, bool GenerarUVpintarRealTime)
    {
        int sizebytes;
        MallaToSave MallaToSave = new MallaToSave();
        return Mesh.ToBytes(out xml, out sizebytes, null, false, ref MallaToSave, TipodeMayaMeshMaker, GenerarUVpintarRealTime);
    }

    /// <summary>
    /// Pasa la malla a bytes OJO!!! Los nombres de materiales en la malla IDAsse3DMesh_MatName
    /// </summary>
    public static byte[] ToBytes(this Mesh Mesh, out string xml, out int sizebytes, MeshRenderer meshRenderer, bool GuardarCarasParaCargardeNuevoenSixMeshMaker, ref MallaToSave MallaToSave,
        TipodeMayaMeshMaker TipodeMayaMeshMaker, bool GenerarUVpintarRealTime)
    {
        sizebytes = 0;

        List<byte> list = new List<byte>();

        PTW_XML XXML = new PTW_XML();
        XXML.CrearNodo("n", Mesh.name);
        XXML.CrearNodo("GUVpRT", GenerarUVpintarRealTime);

        // A name containing "MeshPaintUV_" forces QUADS into the XML and for the rest of this
        // call.
        if (Mesh.name.IndexOf("MeshPaintUV_") != -1)
        {

            XXML.CrearNodo("T", (int)TipodeMayaMeshMaker.QUADS);
            TipodeMayaMeshMaker = TipodeMayaMeshMaker.QUADS;
        }
        else if (meshRenderer != null)
        {

            if (meshRenderer.GetComponent<pb_Object>() != null)
            {
                XXML.CrearNodo("T", (int)TipodeMayaMeshMaker);
            }
            else
            {

                XXML.CrearNodo("T", (int)TipodeMayaMeshMaker);
            }
        }
        else
        {
            XXML.CrearNodo("T", (int)TipodeMayaMeshMaker);
        }

        // Block order from here on is what FromBytes expects: vertices, UVs, optional shared
        // indices and faces, indices per submesh, and triangles per submesh.
        byte[] bytes = Mesh.Vertices2Bytes();
        MallaToSave.verticesBytes = new List<byte>(bytes);

        list.AddRange(bytes);
        sizebytes += bytes.Length;

        XXML.CrearNodo("v", bytes.Length);
        MallaToSave.uvs = bytes.Length;

        bytes = Mesh.Uvs2Bytes();
        list.AddRange(bytes);

        XXML.CrearNodo("uvs", bytes.Length);
        MallaToSave.uvs = bytes.Length;
        sizebytes += bytes.Length;

        // The shared-index and face blocks need both the flag and Pb_object, and they read from
        // the renderer's pb_Object component.
        if (GuardarCarasParaCargardeNuevoenSixMeshMaker && TipodeMayaMeshMaker == TipodeMayaMeshMaker.Pb_object)
        {
            string xml2 = "";
            bytes = SharedIndices2Bytes(Mesh, meshRenderer, out xml2);
            list.AddRange(bytes);
            sizebytes += bytes.Length;

            XXML.CrearNodo("", xml2);
            MallaToSave.shareID = bytes.Length;

            string xml3 = "";
            bytes = Faces2Bytes(Mesh, meshRenderer, out xml3);
            list.AddRange(bytes);
            sizebytes += bytes.Length;

            XXML.CrearNodo("", xml3);
            MallaToSave.faces = bytes.Length;
        }
        else
        {
            // Empty nodes stand in for the skipped blocks, so FromBytes sees a zero length and
            // returns null for them.
            XXML.CrearNodo("shareID", "");
            XXML.CrearNodo("faces", "");
        }


        string xmln = SubmeshesMaterialsToXML(Mesh, meshRenderer);
        XXML.CrearNodo("", xmln);



        string xmlit;
        // Every submesh is stored twice: once through GetIndices and once through GetTriangles.
        // FromBytes reads both loops in this order.
        byte[][] bytesIndices = Mesh.Indices2Bytes(out xmlit);
        MallaToSave.submeshes = bytesIndices.Length;

        int length = bytesIndices.Length;
        for (int i = 0; i < length; i++)
        {
            list.AddRange(bytesIndices[i]);
            sizebytes += bytesIndices[i].Length;
        }

        XXML.CrearNodo("inds", xmlit);

        string xmltt;
        byte[][] bytesTriangles = Mesh.Triangles2Bytes(out xmltt);
        MallaToSave.submeshes = bytesTriangles.Length;

        length = bytesTriangles.Length;

        for (int i = 0; i < length; i++)
        {
            list.AddRange(bytesTriangles[i]);
            sizebytes += bytesTriangles[i].Length;
        }

        XXML.CrearNodo("tri", xmltt);

        XXML.CrearNodo("VS", MallaToSave.VerticesSoldados);
        XXML.CrearNodo("FS", MallaToSave.FromShape);

        // The sizebytes node, the sum of all block lengths and so the length of the returned
        // array, is placed before the other nodes inside the root "mesh" node.
        xml = XXML.CrearNodoFinal("mesh", XXML.CrearNodo("sizebytes", sizebytes, false).Append(XXML.XML)).ToString();


        MallaToSave.bytes = list;
        return list.ToArray();
    }

    /// <summary>
    /// Dice que vertices estan soldados
    /// </summary>
    /// <returns>The common vertices.</returns>
    public static List<List<int>> GetCommonVertices(Mesh mesh)
    {
        var v = mesh.vertices;
        return Enumerable.Range(0, v.Length)
                  .ToLookup(x => (z_RndVec3)v[x])// usando el vertex3 comparator
                  .Select(y => y.ToList())
                  .ToList();
    }

    /// <summary>
    /// Wraps each group of coincident vertices from GetCommonVertices in a pb_IntArray.
    /// </summary>
    public static pb_IntArray[] sharedIndices(this Mesh mesh)
    {
        var sharedIndicesLut = new List<pb_IntArray>();

        var lut = GetCommonVertices(mesh);

        int length = lut.Count;

        for (int i = 0; i < length; i++)
        {
            pb_IntArray array = new pb_IntArray(lut[i].ToArray());
            sharedIndicesLut.Add(array);
        }

        return sharedIndicesLut.ToArray();
    }

    /// <summary>
    /// Shifts every index by offset, as when appending to a combined vertex buffer; e.g. an offset
    /// of 100 turns 0,1,2 into 100,101,102. Mesh.triangles is a copy, so the mesh keeps its own
    /// indices.
    /// </summary>
    public static int[] triangles(this Mesh mesh, int offset)
    {
        int[] temp = mesh.triangles;

        int length = temp.Length;

        for (int i = 0; i < length; i++)
        {
            temp[i] += offset;
        }

        return temp;
    }


    /// <summary>
    /// Requires meshRenderer to carry a pb_Object, which does the actual encoding.
    /// </summary>
    public static byte[] SharedIndices2Bytes(this Mesh mesh, MeshRenderer meshRenderer, out string xml)
    {
        return meshRenderer.GetComponent<pb_Object>().SharedIndices2Bytes(out xml);
    }

    public static byte[] Faces2Bytes(this Mesh mesh, MeshRenderer meshRenderer, out string xml)
    {
        return meshRenderer.GetComponent<pb_Object>().Faces2Bytes(out xml);
    }

    /// <summary>
    /// Returns one byte array per submesh. The XML gets the count "sm", then one "TC" byte length
    /// per submesh in the same order, which is the sequence FromBytes reads back.
    /// </summary>
    public static byte[][] Triangles2Bytes(this Mesh Mesh, out string xml)
    {
        List<byte[]> list = new List<byte[]>();

        PTW_XML XXML = new PTW_XML();


        int sm = Mesh.subMeshCount;
        XXML.CrearNodo("sm", sm);

        for (int m = 0; m < sm; m++)
        {
            List<byte> triangleBytes = new List<byte>();

            triangleBytes.AddRange(Mesh.GetTriangles(m).toBytes());
            XXML.CrearNodo("TC", triangleBytes.Count);

            list.Add(triangleBytes.ToArray());
        }

        xml = XXML.CrearNodoFinal("trian", XXML.XML).ToString();

        return list.ToArray();
    }

    /// <summary>
    /// Collects the renderer's shared material names as "mn" nodes, one per material slot, or
    /// returns an empty string with no renderer.
    /// </summary>
    public static string SubmeshesMaterialsToXML(this Mesh Mesh, MeshRenderer meshRenderer)
    {
        PTW_XML XXMLn = new PTW_XML();

        if (meshRenderer != null)
        {
            int materialCount = meshRenderer.sharedMaterials.Length;

            for (int n0 = 0; n0 < materialCount; n0++)
            {
                string MatName = meshRenderer.sharedMaterials[n0].name;
                MatName = MatName.Replace("(Instance)", "").Trim();

                // "_Disolver_Invert" must be removed before "_Disolver", or "_Invert" would be
                // left behind; e.g. "Rock_Disolver_Invert (Instance)" becomes "Rock".
                MatName = MatName.Replace("_Disolver_Invert", "").Trim();
                MatName = MatName.Replace("_Disolver", "").Trim();

                XXMLn.CrearNodo("mn", MatName);


            }

            return XXMLn.CrearNodoFinal("sub", XXMLn.XML).ToString();
        }

        return "";
    }

    /// <summary>
    /// Same layout as Triangles2Bytes, using GetIndices so that each submesh keeps its native
    /// topology, wrapped in an "indices" node.
    /// </summary>
    public static byte[][] Indices2Bytes(this Mesh Mesh, out string xml)
    {
        List<byte[]> list = new List<byte[]>();

        PTW_XML XXML = new PTW_XML();

        int sm = Mesh.subMeshCount;
        XXML.CrearNodo("sm", sm);

        for (int m = 0; m < sm; m++)
        {
            List<byte> indexBytes = new List<byte>();

            indexBytes.AddRange(Mesh.GetIndices(m).toBytes());
            XXML.CrearNodo("TC", indexBytes.Count);

            list.Add(indexBytes.ToArray());
        }

        xml = XXML.CrearNodoFinal("indices", XXML.XML).ToString();
        return list.ToArray();
    }

    public static Vector3 VerticeMas(this Mesh Mesh, TipoVerticeMas TipoVerticeMas, Matrix4x4 localToWorldMatrix)
    {
        // The starting values lose to any real vertex, so the first vertex sets both. Ties keep
        // the earliest vertex because the comparisons are strict.
        Vector3 Bottom = new Vector3(0, float.MaxValue, 0);
        Vector3 Top = new Vector3(0, float.MinValue, 0);
        Vector3 Mid = Vector3.zero;

        // On an empty mesh Abajo returns (0, MaxValue, 0), Arriba returns (0, MinValue, 0) and
        // Centro returns zero.
        var verticesMalla = Mesh.vertices;

        int Num = verticesMalla.Length;

        for (int i = 0; i < Num; i++)
        {
            Vector3 v = localToWorldMatrix.MultiplyPoint3x4(verticesMalla[i]);

            if (v.y > Top.y)
            {
                Top = v;
            }
            if (v.y < Bottom.y)
            {
                Bottom = v;
            }
            Mid += v;
        }

        switch (TipoVerticeMas)
        {
            case TipoVerticeMas.Abajo:
                return Bottom;

            case TipoVerticeMas.Centro:
                // Centroid as the plain average; e.g. world vertices (0,0,0) and (2,4,0) give
                // (1,2,0).
                return Num > 0 ? Mid / Num : Vector3.zero;

            case TipoVerticeMas.Arriba:
                return Top;


            default:
                break;
        }
        return Vector3.zero;
    }

    public static byte[] Uvs2Bytes(this Mesh Mesh)
    {
        List<byte> list = new List<byte>();
        list.AddRange(Mesh.uv.toBytes());
        return list.ToArray();
    }

    /// <summary>
    /// The Bytes2 loaders log and return false instead of throwing, so FromBytes can combine their
    /// results.
    /// </summary>
    public static bool Bytes2UVs(this Mesh Mesh, byte[] bytes)
    {
        try
        {
            Vector2[] UVs = bytes.Bytes2Vectors2();
            Mesh.SetUVs(0, new List<Vector2>(UVs));
            return true;
        }
        catch (Exception e)
        {
            DebugPTW.Log("Error Bytes2UVs: " + e.Message);
            return false;
        }
    }

    public static bool Bytes2Vertices(this Mesh Mesh, byte[] bytes)
    {
        try
        {
            Vector3[] v = bytes.Bytes2Vectors3();
            Mesh.vertices = v;
            return true;
        }
        catch (Exception e)
        {
            DebugPTW.Log("Error Bytes2Vertices: " + e.Message);
            return false;
        }
    }

    public static bool Bytes2Indices(this Mesh Mesh, byte[] bytes, int submesh)
    {
        try
        {
            int[] ints = bytes.Bytes2Ints();
            // Loads the ints as quad indices for this submesh.
            Mesh.SetIndices(ints, MeshTopology.Quads, submesh);
            return true;
        }
        catch (Exception e)
        {
            DebugPTW.Log("Error Bytes2Indices: " + e.Message);
            return false;
        }
    }

    public static bool Bytes2Triangles(this Mesh Mesh, byte[] bytes, int submesh)
    {
        try
        {
            int[] ints = bytes.Bytes2Ints();
            Mesh.SetTriangles(ints, submesh);
            return true;
        }
        catch (Exception e)
        {
            DebugPTW.Log("Error Bytes2Triangles: " + e.Message);
            return false;
        }
    }

    /// <summary>
    /// Devuelve los vertices en un array de bytes
    /// </summary>
    public static byte[] Vertices2Bytes(this Mesh Mesh)
    {
        List<byte> list = new List<byte>();
        list.AddRange(Mesh.vertices.toBytes());
        return list.ToArray();
    }

    /// <summary>
    /// Reads the XML nodes and byte blocks in the order ToBytes wrote them. The stream must be
    /// positioned at the first byte of this mesh's vertex block.
    /// </summary>
    public static bool FromBytes(this Mesh Mesh, string xml, ref ArrayBytesStreamPTW BytesStream, out TipodeMayaMeshMaker TipodeMayaMeshMaker, out string[] MaterialsName, out byte[] Faces, out byte[] SharedIndices, out bool GenerarUVpintarRealTime)
    {
        bool Valido = true;

        PTW_XML XXML = new PTW_XML(xml);

        Mesh.name = XXML.Nodo("n");//Nombre malla

        GenerarUVpintarRealTime = XXML.Tobool(XXML.Nodo("GUVpRT", "", "1"));

        TipodeMayaMeshMaker = (TipodeMayaMeshMaker)XXML.ToINT16(XXML.Nodo("T"));

        int x = XXML.ToINT32(XXML.Nodo("v"));
        byte[] pointer = new byte[x];
        // Exactly the recorded length is consumed, which leaves the stream at the start of the
        // next block.
        BytesStream.Read(pointer);
        // The && short-circuit skips later loaders once one fails, but their bytes are still read,
        // so the stream stays aligned with the recorded lengths.
        Valido = Valido && Mesh.Bytes2Vertices(pointer);

        x = XXML.ToINT32(XXML.Nodo("uvs"));
        pointer = new byte[x];
        BytesStream.Read(pointer);
        Valido = Valido && Mesh.Bytes2UVs(pointer);

        x = XXML.ToINT32(XXML.Nodo("shareID"));
        // A zero length marks a block that was not written, and the output becomes null.
        if (x != 0)
        {
            SharedIndices = new byte[x];
            BytesStream.Read(SharedIndices);
        }
        else
        {
            SharedIndices = null;
        }

        x = XXML.ToINT32(XXML.Nodo("faces"));
        if (x != 0)
        {
            Faces = new byte[x];
            BytesStream.Read(Faces);
        }
        else
        {
            Faces = null;
        }

        List<string> NombresMateriales = new List<string>();
        PTW_XML XXMLn = new PTW_XML(XXML.Nodo("sub"));
        string mn = XXMLn.Nodo("mn", "", "");
        // Blank names are skipped and duplicates are dropped, so the result holds distinct names
        // in first-seen order.
        while (!XXMLn.EOF)
        {
            if (mn != "")
            {
                NombresMateriales.AddIfnoExist(mn);
            }
            mn = XXMLn.Nodo("mn", "", "");
        }
        MaterialsName = NombresMateriales.ToArray();



        // The first "sm" lookup reads the index section and the second reads the triangle section,
        // relying on repeated Nodo lookups moving forward through the XML.
        int sm = XXML.ToINT32(XXML.Nodo("sm"));
        Mesh.subMeshCount = sm;

        for (int m = 0; m < sm; m++)
        {
            x = XXML.ToINT32(XXML.Nodo("TC"));
            pointer = new byte[x];
            BytesStream.Read(pointer); // Se pasan los indices de los triangulos o quads
            Valido = Valido && Mesh.Bytes2Indices(pointer, m); //Aqui carga los Quads
        }

        sm = XXML.ToINT32(XXML.Nodo("sm"));
        for (int m = 0; m < sm; m++)
        {
            x = XXML.ToINT32(XXML.Nodo("TC"));
            pointer = new byte[x];
            BytesStream.Read(pointer); // Se pasan los indices de los triangulos o quads
            // Runs after the index loop, so each submesh ends up with the triangle list replacing
            // the quad indices loaded above.
            Valido = Valido && Mesh.Bytes2Triangles(pointer, m);
        }

        return Valido;
    }


}
