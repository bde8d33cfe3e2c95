/*
 * Refits a ProBuilder object's UVs one element group at a time and rebuilds one paint mesh per
 * texture group. FitUVbyMaterial strips each face's UV offset, scale and rotation and regenerates
 * the UVs. It gathers each group's faces through pbUVbyiDElementGroup, fits their UVs together
 * with pbUVOps.FitUVs and writes them back by vertex index. The triangle lists of groups other
 * than -1 then go to MakeMeshPaintUVFromTriangles, which replaces the controller's paint meshes,
 * and the face settings are restored last. Every new Mesh is registered through
 * helperPTW.escenaMM.AddMeshEliminar.
 */
using System.Collections.Generic;
using UnityEngine;
using ProBuilder2.Common;
using static helperPTW_SA;
using PorralCore;
using ProBuilder2.MeshOperations;

public static class pbUVOpsExtensions
{
    /// <summary>
    /// Returns null and changes nothing when every face is in group -1, which includes an object
    /// with no faces.
    /// </summary>
    public static Vector2[] FitUVbyMaterial(this pb_Object m_Mesh)
    {
        //POnemos el objeto en una variable temporal por si acaso
        pb_Object ObjetoTemp1 = m_Mesh;

        pb_Face[] Caras = ObjetoTemp1.faces;
        int CountCarastemp = Caras.Length;
        bool unGrupoGanador = true;

        for (int j = 0; j < CountCarastemp; j++)
        {
            if (Caras[j].elementGroup != -1)
            {
                unGrupoGanador = false;
                break;
            }
        }

        if (unGrupoGanador) return null;

        List<int> ElementsGroups = new List<int>();
        List<Vector2> OffSets = new List<Vector2>();
        List<Vector2> Escalas = new List<Vector2>();
        List<float> Rotaciones = new List<float>();
        // Saves each face's UV settings by face index and resets them to identity, so RefreshUV
        // yields the unscaled projection; the saved lists are read back by the same index at the
        // end.
        for (int i = 0; i < CountCarastemp; i++)
        {
            OffSets.Add(Caras[i].uv.offset); Escalas.Add(Caras[i].uv.scale); Rotaciones.Add(Caras[i].uv.rotation);
            Caras[i].uv.offset = Vector2.zero; Caras[i].uv.scale = Vector2.one; Caras[i].uv.rotation = 0f;
        }

        ObjetoTemp1.RefreshUV();
        Vector2[] UVs = ObjetoTemp1.uv;

        List<pbUVbyiDElementGroup> UvElementGroups = new List<pbUVbyiDElementGroup>();
        CountCarastemp = Caras.Length;
        for (int i = 0; i < CountCarastemp; i++)
        {
            //Me quedo con sus uvs
            pbUVbyiDElementGroup Element = new pbUVbyiDElementGroup(UVs, Caras[i]);
            UvElementGroups.Add(Element);

            //Me quedo con el iD
            ElementsGroups.AddIfnoExist(Caras[i].elementGroup);
        }

        // Each pass collects every face of one group and concatenates their UVs, vertex indices
        // and triangles in matching order, so the j-th fitted UV is written to the j-th collected
        // index. Group -1 is fitted too, but its triangles are not kept for a paint mesh.
        int CountGrupos = ElementsGroups.Count;
        List<List<int>> TriangulosTotales = new List<List<int>>();

        for (int i = 0; i < CountGrupos; i++)
        {
            List<pbUVbyiDElementGroup> ElementGrupo = UvElementGroups.FindAll(e => e.ElementGroup == ElementsGroups[i]);
            if (ElementGrupo != null)
            {
                List<Vector2> UvsDelMaterial = new List<Vector2>();
                List<int> indexsDelMaterial = new List<int>();
                List<Vector2> UvsFitsDelMaterial = new List<Vector2>();
                List<int> TrianglesDelMaterial = new List<int>();

                int CountList = ElementGrupo.Count;
                for (int j = 0; j < CountList; j++)
                {
                    UvsDelMaterial.AddRange(ElementGrupo[j].UVs);
                    indexsDelMaterial.AddRange(ElementGrupo[j].indexs);
                    TrianglesDelMaterial.AddRange(ElementGrupo[j].Triangles);
                }

                //Calcular Grupo
                Vector2[] FitUv = pbUVOps.FitUVs(UvsDelMaterial.ToArray());

                int Countuvsfollados = FitUv.Length;
                for (int j = 0; j < Countuvsfollados; j++)
                {
                    UVs[indexsDelMaterial[j]] = FitUv[j];
                }

                if (ElementsGroups[i] != -1)
                {
                    TriangulosTotales.Add(TrianglesDelMaterial);
                }
            }
        }

        //Sacar Uvs totales no operadas
        Mesh mesh = new Mesh();
        // This mesh holds the object's vertices with the fitted UVs and is the geometry that each
        // paint mesh copies.
        helperPTW.escenaMM.AddMeshEliminar(mesh);
        mesh.vertices = ObjetoTemp1.vertices;
        mesh.uv = UVs;


        //Añadir vertices solo de su materiales con DrawMeshPaint
        MakeMeshPaintUVFromTriangles(mesh, m_Mesh, TriangulosTotales, ElementsGroups);

        // Puts back each face's saved offset, scale and rotation; the returned array still holds
        // the fitted UVs.
        CountCarastemp = Caras.Length;
        for (int i = 0; i < CountCarastemp; i++)
        {
            Caras[i].uv.offset = OffSets[i];
            Caras[i].uv.scale = Escalas[i];
            Caras[i].uv.rotation = Rotaciones[i];
        }

        return UVs;
    }


    /// <summary>
    /// Snapshot of one face: its distinct vertex indices, the UVs at those indices, its element
    /// group and its triangles. UvFits is sized to the whole UV array passed in, not to this face.
    /// </summary>
    public struct pbUVbyiDElementGroup
    {
        public int ElementGroup;
        public int[] indexs;
        public Vector2[] UVs;
        public Vector2[] UvFits;
        public int[] Triangles;

        public pbUVbyiDElementGroup(Vector2[] UVs, pb_Face Face)
        {
            //Guardamos los uvs
            List<Vector2> UvsTemp = new List<Vector2>();
            List<int> IndexsTemp = new List<int>();
            int[] distinctIndex = Face.distinctIndices;
            int Count = distinctIndex.Length;
            for (int i = 0; i < Count; i++)
            {
                //Guardamos sus uvs
                UvsTemp.Add(UVs[distinctIndex[i]]);
                IndexsTemp.Add(distinctIndex[i]);
            }

            this.ElementGroup = Face.elementGroup;

            this.UVs = UvsTemp.ToArray();
            this.indexs = IndexsTemp.ToArray();
            this.Triangles = Face.GetAllTrianglesFaces();
            this.UvFits = new Vector2[UVs.Length];
        }


    }

    /// <summary>
    /// Clears the controller's paint meshes, then builds one mesh per triangle list from the
    /// MeshFilter's shared mesh. List j always takes the material of TexturesGroups[j + 1], one
    /// slot past its own index.
    /// </summary>
    public static void MakeMeshPaintUVFromTriangles(pb_Object m_Mesh, List<List<int>> TriangulosTotales, List<int> TexturesGroups)
    {
        MeshFilter m_target = m_Mesh.GetComponent<MeshFilter>();
        DrawPoligonoPTWObjeto_Controller DrawObjetmComp = m_Mesh.GetComponent<DrawPoligonoPTWObjeto_Controller>();
        DrawObjetmComp.DestroyMeshPaintUV();

        int Count = TriangulosTotales.Count;
        for (int j = 0; j < Count; j++)
        {
            int[] Triangles = TriangulosTotales[j].ToArray();
            Mesh mesh = new Mesh();
            helperPTW.escenaMM.AddMeshEliminar(mesh);

            // Vertices are set before triangles because Unity checks triangle indices against the
            // current vertex count when triangles are assigned.
            mesh.vertices = m_target.sharedMesh.vertices;
            mesh.uv = m_target.sharedMesh.uv;
            mesh.normals = m_target.sharedMesh.normals;
            mesh.triangles = Triangles;
            mesh = MeshExtensions.RemoveUnusedVertex(mesh, TriangulosTotales[j].ToArray());
            DrawObjetmComp.AddMeshPaintUV(mesh, m_Mesh.DamePaintUVmaterial(TexturesGroups[j + 1]));
        }
    }

    /// <summary>
    /// Same as the overload above, but the geometry comes from the given mesh. The group offset
    /// depends on which slot holds the -1 group, if any.
    /// </summary>
    public static void MakeMeshPaintUVFromTriangles(Mesh Mesh, pb_Object m_Mesh, List<List<int>> TriangulosTotales, List<int> TexturesGroups)
    {
        DrawPoligonoPTWObjeto_Controller DrawObjetmComp = m_Mesh.GetComponent<DrawPoligonoPTWObjeto_Controller>();
        DrawObjetmComp.DestroyMeshPaintUV();

        // Example: with TexturesGroups [3, -1, 5] this is 1 and two lists arrive, so list 0 takes
        // group 3 and list 1 takes slot 2, group 5. With no negative id it is -1, and list j takes
        // slot j.
        int indiceSinGrupo = TexturesGroups.FindIndex(g => g < 0);
        int Count = TriangulosTotales.Count;
        for (int j = 0; j < Count; j++)
        {
            int[] Triangles = TriangulosTotales[j].ToArray();
            Mesh mesh = new Mesh();
            helperPTW.escenaMM.AddMeshEliminar(mesh);

            mesh.vertices = Mesh.vertices;
            mesh.uv = Mesh.uv;
            mesh.normals = Mesh.normals;
            mesh.triangles = Triangles;
            mesh = MeshExtensions.RemoveUnusedVertex(mesh, TriangulosTotales[j].ToArray());
            // A negative id marks the slot of the ungrouped faces, which have no triangle
            // list, so the lists from that slot onwards line up with the next slot.
            if (indiceSinGrupo >= 0 && j >= indiceSinGrupo)
            {
                DrawObjetmComp.AddMeshPaintUV(mesh, m_Mesh.DamePaintUVmaterial(TexturesGroups[j + 1]));
            }
            else
            {
                DrawObjetmComp.AddMeshPaintUV(mesh, m_Mesh.DamePaintUVmaterial(TexturesGroups[j]));
            }
        }
    }
}
