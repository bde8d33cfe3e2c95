/*
 * Extension helpers for ProBuilder faces that read and write a face as a byte record, answer
 * geometric queries such as normals, area, centre and triangle lists, and compare faces against
 * other faces, edges or vertex indices. toBytes and FromBytes share one field layout and must be
 * changed together. GetAllTrianglesFaces feeds Area here and the UV grouping in pbUVOpsExtensions.
 * The face comparisons first check vertex counts, then compare summed vertex positions rather than
 * index lists.
 */
using ProBuilder2.Common;
using System;
using System.Collections.Generic;
using UnityEngine;
using static helperPTW_SA;


public static class pb_FaceExtensions
{
    /// <summary>
    /// Selecting this face takes the selection away from the faces of other objects when the
    /// object's rule says so (DrawPoligonPTW_Controller.SeleccionarCaraEliminarLasDeOtrosObjetos) and
    /// the face has triangles (CintaMain_MeshEditor.SelectFacesFromVertex).
    /// </summary>
    public static bool Selecciona(this pb_Face Cara, bool EliminarLasDeOtrosObjetos)
    {
        return EliminarLasDeOtrosObjetos && Cara.indices.Length > 0;
    }

    /// <summary>The editor has this face among its selected faces.</summary>
    public static bool CaraSeleccionadaa(this pb_Face Cara, CintaMain_MeshEditor Editor)
    {
        return Editor.CarasSeleccionadas.Exists(e => e.Face == Cara);
    }

    /// <summary>
    /// Rebuilds a face from one record in this order: int id, int material index, int element
    /// group, float rotation, Vector2 offset, Vector2 scale, then an int array record of indices.
    /// Any exception is caught and logged with the id read so far, which is -1 if the first read
    /// failed, and the partly filled face is still returned.
    /// </summary>
    public static pb_Face FromBytes(byte[] bytes, List<Material> Materiales, int MaterialesCount)
    {
        pb_Face Face = new pb_Face();
        pb_UV UV = new pb_UV();
        Face.uv = UV;
        int idcara = -1;
        try
        {
            // An empty material list is only logged here; the material lookup below then throws
            // and lands in the catch.
            if (Materiales == null || Materiales.Count == 0)
            {
                DebugPTW.LogError("Lista de materiales vacia en Face fromBytes, se deben cargar las caras despues de asignar los materiales al meshrenderer.");
            }

            ArrayBytesStreamPTW FaceReader = new ArrayBytesStreamPTW(bytes);

            idcara = FaceReader.ReadInt();

            Face.manualUV = false;

            int Matindex = FaceReader.ReadInt();

            // Clamps the index into 0..MaterialesCount-1: with MaterialesCount 3, an index of -4
            // becomes 0 and 7 becomes 2.
            if (Matindex < 0)
            {
                DebugPTW.LogError("IndexMat<0 pongo 0!!!");
                Matindex = 0;
            }
            else if (Matindex >= MaterialesCount)
            {
                DebugPTW.LogError("IndexMat>MaterialesCount pongo MaterialesCount-1!!!");
                Matindex = MaterialesCount - 1;
            }

            Face.material = Materiales[Matindex];
            Face.elementGroup = FaceReader.ReadInt(); //Le leemos el id de grupo de textura
            Face.uv.rotation = FaceReader.ReadFloat(); //Le leemos la rotacion en  la caraGuardada
            Face.uv.offset = FaceReader.ReadVector2();  //Le leemos su desplazamiento en  la caraGuardada
            Face.uv.scale = FaceReader.ReadVector2();  //Le leemos su escala en la caraGuardada.

            int[] Index = FaceReader.ReadRecordArray_Int();

            Face.SetIndices(Index);
        }
        catch (Exception)
        {
            DebugPTW.LogError("Error en Face.FromBytes(): Index Cara: " + idcara);
        }
        return Face;
    }

    /// <summary>
    /// Writes the face in the order FromBytes reads it and wraps the whole buffer in one more
    /// record. The material is looked up by name, then by name plus "(instance)", and falls back to
    /// index 0 with a warning when neither matches or the material is null.
    /// </summary>
    public static byte[] toBytes(this pb_Face cara, int index, List<Material> Materiales)
    {
        int matindex;
        if (cara.material != null)
        {
            string MaterialName = cara.material.name;
            matindex = Materiales.FindIndex(e => e.name == MaterialName);
            if (matindex == -1)
            {
                MaterialName = cara.material.name + "(instance)";
                matindex = Materiales.FindIndex(e => e.name == MaterialName);
                if (matindex == -1)
                {
                    if (Materiales.Count > 1 && MaterialName != "default_prototype")
                    {
                        DebugPTW.LogWarning("ATENCION: Cara con un material que no está en la lista,(" + MaterialName + ") TIP: se tiene que hacer siempre referencia a SharedMaterial para que no cree una (INSTANCE)");
                    }
                    matindex = 0;
                }
            }
        }
        else
        {
            DebugPTW.LogWarning("Cara.material==null asigno e material con ID=0");
            matindex = 0;
        }

        byte[] indicesnew = BytesHelper.MakeRecord(cara.indices);

        // The fixed part is three ints, one float and two Vector2, that is 12 + 4 + 16 bytes at 4
        // bytes per component, followed by the index record.
        byte[] byStrucGuardar = new byte[indicesnew.Length + 12 + 4 + 16];
        int desplazador = 0;

        //Le decimo su id
        Array.Copy(BytesHelper.toBytes(index), 0, byStrucGuardar, desplazador, BytesHelper.SizeInt);
        desplazador += BytesHelper.SizeInt;

        //Le decimos el material usado en esa Cara
        Array.Copy(BytesHelper.toBytes(matindex), 0, byStrucGuardar, desplazador, BytesHelper.SizeInt);
        desplazador += BytesHelper.SizeInt;

        //Le decimos su id de grupo de textura
        Array.Copy(BytesHelper.toBytes(cara.elementGroup), 0, byStrucGuardar, desplazador, BytesHelper.SizeInt);
        desplazador += BytesHelper.SizeInt;

        //Le decimos su rotacion en  la caraGuardada
        Array.Copy(BytesHelper.toBytes(cara.uv.rotation), 0, byStrucGuardar, desplazador, BytesHelper.Sizefloat);
        desplazador += BytesHelper.Sizefloat;

        //Le decimos su desplazamiento en  la caraGuardada
        Array.Copy(BytesHelper.toBytes(cara.uv.offset), 0, byStrucGuardar, desplazador, BytesHelper.SizeVector2);
        desplazador += BytesHelper.SizeVector2;

        //Le decimos su escala en el caraGuardada
        Array.Copy(BytesHelper.toBytes(cara.uv.scale), 0, byStrucGuardar, desplazador, BytesHelper.SizeVector2);
        desplazador += BytesHelper.SizeVector2;

        //Le decimos sus indices en la cara
        Array.Copy(indicesnew, 0, byStrucGuardar, desplazador, indicesnew.Length);
        desplazador += indicesnew.Length;

        return BytesHelper.MakeRecord(byStrucGuardar);
    }

    /// <summary>
    /// Gives out the normal, tangent and bitangent from pb_Math, plus the angle of 0 to 180 degrees
    /// between the first edge's direction (x minus y) and world forward. The return value is a
    /// separate vector: the mesh normal stored at the first edge's x vertex. A null face gives
    /// zeros everywhere.
    /// </summary>
    public static Vector3 NormalTangenteBitangenteCara(this pb_Face Cara, pb_Object m_Mesh, out Vector3 Normal, out Vector3 Tangente, out Vector3 BiTangente, out float AnguloVerticesSegmento0)
    {
        if (Cara != null)
        {
            //Sacamos Normales
            pb_Math.NormalTangentBitangent(m_Mesh, Cara, out Normal, out Tangente, out BiTangente);
            AnguloVerticesSegmento0 = Vector3.Angle(Vector3.zero, Normal);

            Vector3 VectorDirPrimerSegmento = m_Mesh.vertices[Cara.edges[0].x] - m_Mesh.vertices[Cara.edges[0].y];
            AnguloVerticesSegmento0 = Vector3.Angle(VectorDirPrimerSegmento, Vector3.forward);

            return m_Mesh.msh.normals[Cara.edges[0].x];
        }
        Normal = Vector3.zero;
        Tangente = Vector3.zero;
        BiTangente = Vector3.zero;
        AnguloVerticesSegmento0 = 0f;
        return Vector3.zero;
    }

    /// <summary>
    /// Adds up each triangle's cross-product magnitude, which is twice its area, and halves the
    /// total at the end: the triangle (0,0,0), (1,0,0), (0,1,0) gives 1, then 0.5. Centro is the
    /// middle of the bounding box of the triangle vertices, not an area-weighted centroid.
    /// </summary>
    public static float Area(this pb_Face Cara, Vector3[] vertices, out Vector3 Centro)
    {
        int[] indices = Cara.GetAllTrianglesFaces();
        Centro = Vector3.zero;
        var area = 0.0f;
        List<Vector3> ListaVertices = new List<Vector3>();
        for (int ii = 0; ii < indices.Length; ii += 3)
        {
            area += Vector3.Cross(vertices[indices[ii + 1]] - vertices[indices[ii]], vertices[indices[ii + 2]] - vertices[indices[ii]]).magnitude;
            ListaVertices.Add(vertices[indices[ii]]);
            ListaVertices.Add(vertices[indices[ii + 1]]);
            ListaVertices.Add(vertices[indices[ii + 2]]);
        }

        Centro = FindCentroid(ListaVertices);

        area *= 0.5f;
        return area;
    }

    /// <summary>
    /// Returns the midpoint of the points' axis-aligned bounds, so (0,0,0), (2,0,0), (0,4,0) give
    /// (1,2,0). The list must not be empty, because the bounds start from its first element.
    /// </summary>
    private static Vector3 FindCentroid(List<Vector3> targets)
    {
        var bounds_min = targets[0];
        var bounds_max = targets[0];
        int Count = targets.Count;
        for (int i = 1; i < Count; i++)
        {
            var t = targets[i];
            if (t.x < bounds_min.x)
                bounds_min.x = t.x;
            if (t.x > bounds_max.x)
                bounds_max.x = t.x;

            if (t.y < bounds_min.y)
                bounds_min.y = t.y;
            if (t.y > bounds_max.y)
                bounds_max.y = t.y;

            if (t.z < bounds_min.z)
                bounds_min.z = t.z;
            if (t.z > bounds_max.z)
                bounds_max.z = t.z;
        }
        return bounds_min + 0.5f * (bounds_max - bounds_min);
    }

    //Devuelve verdadero si la cara tiene cambios
    public static bool SeDebeGuardar(this pb_Face cara, string MaterialDefaultName)
    {
        // A face counts as changed when its group is not -1, when its rotation, offset or scale
        // differ from 0, zero and one, or when it has a material named other than
        // MaterialDefaultName. A null material alone is not a change.
        return (cara.elementGroup != -1 || cara.uv.rotation != 0 || cara.uv.offset.x != 0 || cara.uv.offset.y != 0 || cara.uv.scale.x != 1 || cara.uv.scale.y != 1 || (cara.material != null && cara.material.name != MaterialDefaultName));
    }

    //Elimina un vertice y pone el sigueinte
    internal static pb_Edge[] EliminarVertice(this pb_Face Cara1, int index)
    {
        // An edge with x == index leaves the vertex and one with y == index enters it. The
        // entering edge is removed and the leaving edge takes its start, so a→v and v→b become
        // a→b: edges (0,1), (1,2), (2,0) without vertex 1 give (0,2), (2,0). Both edges must
        // exist, otherwise an index stays -1 and the list access throws.
        pb_Edge[] EdgesCara1 = Cara1.edges;
        List<pb_Edge> EdgesCara1List = new List<pb_Edge>(EdgesCara1);
        int IndexCara1Corner1 = -1;
        int IndexCara1Corner2 = -1;

        pb_Edge CornerEliminado = new pb_Edge();

        int Count = EdgesCara1.Length;
        for (int i = 0; i < Count; i++)
        {
            if (EdgesCara1[i].x == index)
            {
                IndexCara1Corner1 = i;
            }
            else if (EdgesCara1[i].y == index)
            {
                CornerEliminado = EdgesCara1[i];
                IndexCara1Corner2 = i;
            }
        }

        pb_Edge edgeTemp = EdgesCara1List[IndexCara1Corner1];
        edgeTemp.x = CornerEliminado.x; //cambiamos el vertice de este
        EdgesCara1List[IndexCara1Corner1] = edgeTemp;
        EdgesCara1List.RemoveAt(IndexCara1Corner2); //eliminamos el siguiente
        return EdgesCara1List.ToArray();
    }

    public static bool VerticesIguales(this ProBuilder2.Common.pb_Face Cara1, ProBuilder2.Common.pb_Object Objeto, ProBuilder2.Common.pb_Face CaraAComparar)
    {
        // Faces with different vertex counts never match; otherwise the test is exact equality of
        // summed vertex positions, so index order does not matter.
        if (Cara1.distinctIndices.Length != CaraAComparar.distinctIndices.Length) return false;
        Vector3 SumveccaraComp = Vector3.zero, Sumveccara = Vector3.zero;

        int Count = CaraAComparar.distinctIndices.Length;
        for (int i = 0; i < Count; i++)
        {
            Sumveccara += Objeto.vertices[Cara1.distinctIndices[i]];
            SumveccaraComp += Objeto.vertices[CaraAComparar.distinctIndices[i]];
        }
        if (Sumveccara == SumveccaraComp)
        {
            return true;
        }
        else { return false; }
    }

    public static bool CaraConEdge(this pb_Face Cara, pb_Object Objeto, pb_Edge edge)
    {
        // Both edges are converted through EdgetoEdgePTW before EdgePTW.SonIguales compares them,
        // and the first matching face edge returns true.
        EdgePTW edgeMio = Objeto.EdgetoEdgePTW(edge);

        int caraEdgesCount = Cara.edges.Length;
        for (int i = 0; i < caraEdgesCount; i++)
        {
            if (EdgePTW.SonIguales(Objeto.EdgetoEdgePTW(Cara.edges[i]), edgeMio))
            {
                return true;
            }
        }

        return false;
    }

    public static bool CaraConEdeges(this pb_Face Cara, List<pb_Edge> edges)
    {
        int Count = Cara.edges.Length;
        // Edges are compared pairwise at the same positions, so the same edges in another order or
        // from another starting point give false.
        if (Count != edges.Count) return false;

        for (int i = 0; i < Count; i++)
        {
            if (Cara.edges[i] != edges[i])
                return false;
        }
        return true;
    }


    //Esta funcion comprueba si la cara contiene todos los indices dados
    public static bool CaraExantamenteConIndices(this pb_Face Cara1, pb_Object Objeto, List<int> VertexIndexs)
    {
        //Si no tienen la misma cantidad de vertices no son la misma cara
        if (Cara1.distinctIndices.Length != VertexIndexs.Count) return false;

        // Uses the same summed-position test as VerticesIguales, with the given index list in
        // place of the second face.
        Vector3 SumveccaraComp = Vector3.zero, Sumveccara = Vector3.zero;

        int Count = Cara1.distinctIndices.Length;
        for (int i = 0; i < Count; i++)
        {
            Sumveccara += Objeto.vertices[Cara1.distinctIndices[i]];
            SumveccaraComp += Objeto.vertices[VertexIndexs[i]];
        }

        return (Sumveccara == SumveccaraComp);
    }

    public static bool CaraContieneEstosIndices(this pb_Face Cara1, Vector3[] verticesSeleccionadosObjeto, Vector3[] VerticesTodoelObjeto, List<int> VertexIndexs, out List<int> Indices)
    {
        // Delegates to a FacePTW built from the object's full vertex array and this face.
        FacePTW Ficara = new FacePTW(VerticesTodoelObjeto, Cara1);
        return Ficara.CaraContieneEstosIndices(verticesSeleccionadosObjeto, VerticesTodoelObjeto, out Indices);
    }

    //Funcion que consigue todos los triangulos de una cara
    public static int[] GetAllTrianglesFaces(this pb_Face Face)
    {
        // Asks for triangle 0, 1, 2 and so on in turn and stops at the first null or empty result.
        List<int> TrianglesCara = new List<int>();
        bool FinTriangulos = false;
        int Index = 0;
        while (!FinTriangulos)
        {
            int[] TrianglesTemp = Face.GetTriangle(Index);
            if (TrianglesTemp != null && TrianglesTemp.Length != 0)
            {
                TrianglesCara.AddRange(TrianglesTemp);
            }
            else
            {
                FinTriangulos = true;
            }

            Index++;
        }

        return TrianglesCara.ToArray();
    }
}
