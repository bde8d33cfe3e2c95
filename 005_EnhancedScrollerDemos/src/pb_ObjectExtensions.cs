/*
 * Adds extension methods to ProBuilder's pb_Object that find faces, edges and vertices, swap face
 * materials, build separate Unity meshes from chosen faces, turn faces and shared indices into
 * bytes and back, and rebuild the Unity mesh from the pb data. Operations that change topology
 * (flipping faces, inserting vertices on edges) first turn faces and edges into position-based
 * FacePTW/EdgePTW values. Afterwards they find the resulting faces again by comparing edge
 * positions, because deleted or rebuilt faces can no longer be found by reference or index.
 * Several editing paths end in RefreshAll, which can save painted UVs around the rebuild. The
 * static PaintersUVs list is shared by every object.
 */
using MovementEffects;
using PorralCore;
using ProBuilder2.Common;
using ProBuilder2.MeshOperations;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class pb_ObjectExtensions
{

    /// <summary>
    /// Static, so all pb_Objects share it; PaintUVID returns a material's position in this list and
    /// DamePaintUVmaterial reads by that position, so the list order sets the texture group
    /// numbers.
    /// </summary>
    public static List<Material> PaintersUVs = new List<Material>();
    public static bool ShowPaintUVs = true;
    /// <summary>
    /// Returns the first face, in face order, that pb_FaceExtensions.VerticesIguales matches
    /// against Cara1, or null. ReferenceEquals skips Cara1 itself, so a face never matches itself.
    /// DuplicateandFlip uses this to skip faces that already have a match, and EliminarCara uses it
    /// to delete the match together with the face.
    /// </summary>
    public static pb_Face DameCaraInvertida(this pb_Object Objeto, pb_Face Cara1)
    {
        int lenCaras = Objeto.faceCount;
        for (int i = 0; i < lenCaras; i++)
        {
            if (!ReferenceEquals(Objeto.faces[i], Cara1) && pb_FaceExtensions.VerticesIguales(Cara1, Objeto, Objeto.faces[i]))
            {
                return Objeto.faces[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Swaps the renderer's current shared material for a new one. Every face whose material is
    /// that same instance (UnityEngine.Object equality) is reassigned, and then the renderer's
    /// sharedMaterial is replaced. DefaultMaterial must be read before the final line overwrites
    /// it. Faces with any other material keep it. Nothing here calls ToMesh, so submeshes only
    /// change at a later refresh.
    /// </summary>
    public static void AplicarDefaultMaterial(this pb_Object Objeto, Material NuevoDefaultMaterial)
    {
        MeshRenderer m_meshrenderer = Objeto.GetComponent<MeshRenderer>();
        Material DefaultMaterial = m_meshrenderer.sharedMaterial;
        int faceCount = Objeto.faces.Length;
        for (int f = 0; f < faceCount; f++)
            if (Objeto.faces[f].material == DefaultMaterial)
            {
                Objeto.faces[f].material = NuevoDefaultMaterial;
            }

        m_meshrenderer.sharedMaterial = NuevoDefaultMaterial;
    }

    /// <summary>
    /// Runs the name-based overload with the flag off, so only faces whose material name equals
    /// AntiguoNombre change.
    /// </summary>
    public static void CambiarMaterialEnCaras(this pb_Object Objeto, string AntiguoNombre, Material NuevoDefaultMaterial)
    {
        CambiarMaterialEnCaras(Objeto, AntiguoNombre, NuevoDefaultMaterial, false);
    }


    /// <summary>
    /// Matches by material name, not by reference, so separate material instances that share a name
    /// are all replaced. When AplicarATodaslasCaras is true, the || short-circuits and every face
    /// is set without reading its material. When it is false, each face needs a non-null material,
    /// because its name is read.
    /// </summary>
    public static void CambiarMaterialEnCaras(this pb_Object Objeto, string AntiguoNombre, Material NuevoDefaultMaterial,bool AplicarATodaslasCaras)
    {
        int faceCount = Objeto.faces.Length;
        for (int f = 0; f < faceCount; f++)
        {
            if (AplicarATodaslasCaras || Objeto.faces[f].material.name == AntiguoNombre)
                Objeto.faces[f].material = NuevoDefaultMaterial;
        }
    }


    
    /// <summary>
    /// Measures the area in world space with the transform's current localToWorldMatrix; Centro
    /// receives the centre that pb_FaceExtensions.Area computes from the same vertices.
    /// </summary>
    public static float AreadeCara(this pb_Object objeto, pb_Face cara, out Vector3 Centro)
    {
        return AreadeCara(objeto, cara, objeto.transform.localToWorldMatrix, out Centro);
    }

    /// <summary>
    /// Same world-space area, but the computed centre is thrown away.
    /// </summary>
    public static float AreadeCara(this pb_Object objeto, pb_Face cara)
    {
        Vector3 Centro = Vector3.zero;
        return AreadeCara(objeto, cara, objeto.transform.localToWorldMatrix, out Centro);
    }

    /// <summary>
    /// Transforms every mesh vertex by the given matrix through MeshExtensions.vertices, then hands
    /// the whole array to pb_FaceExtensions.Area. Passing Matrix4x4.identity, for example, gives
    /// the area in local units.
    /// </summary>
    public static float AreadeCara(this pb_Object objeto, pb_Face cara, Matrix4x4 localToWorldMatrix, out Vector3 Centro)
    {
        return pb_FaceExtensions.Area(cara, MeshExtensions.vertices(objeto.msh, localToWorldMatrix), out Centro);
    }

    /// <summary>
    /// Copies the face list before duplicating, and faceCount is read once, so faces appended by
    /// DuplicateandFlip are not visited in the same call. Faces that already have a match from
    /// DameCaraInvertida are skipped inside DuplicateandFlip.
    /// </summary>
    public static void CrearCarasInternas(this pb_Object m_Mesh)
    {
        List<pb_Face> Caras = new List<pb_Face>();

        int Carasduplicar = m_Mesh.faceCount;
        for (int s = 0; s < Carasduplicar; s++)
        {
            Caras.Add(m_Mesh.faces[s]);
        }

        DuplicateandFlip(m_Mesh, Caras);
    }

    /// <summary>
    /// Maps each listed index to its world-space position, keeping input order and repeats.
    /// VerticesInWorldSpace transforms the whole mesh once, so the cost grows with the vertex count
    /// even for a short list. Every index must lie inside the vertex array.
    /// </summary>
    public static Vector3[] VertexIndexs2Vertices(this pb_Object m_Mesh, List<int> VertexIndexs)
    {
        Vector3[] v = new Vector3[VertexIndexs.Count];

        int Ccount = VertexIndexs.Count;

        Vector3[] verticesmundo = m_Mesh.VerticesInWorldSpace();

        for (int i = 0; i < Ccount; i++)
        {
            v[i] = verticesmundo[VertexIndexs[i]];
        }

        return v;
    }

    /// <summary>
    /// Returns the world positions of the face's distinct indices, each corner once, or null when
    /// indexcara is not below the face count.
    /// </summary>
    public static Vector3[] VerticesCara(this pb_Object m_Mesh, int indexcara)
    {
        if (indexcara < m_Mesh.faces.Length)
        {
            List<int> VertexIndexs = new List<int>(m_Mesh.faces[indexcara].distinctIndices);

            return VertexIndexs2Vertices(m_Mesh, VertexIndexs);
        }
        return null;
    }

    /// <summary>
    /// Concatenates the triangle indices of the given faces. The mesh first gets the full vertex,
    /// uv and normal arrays of msh so those indices stay valid. RemoveUnusedVertex then receives
    /// the same index array and its result is returned. The new Mesh is passed to
    /// helperPTW.escenaMM.AddMeshEliminar right after creation.
    /// </summary>
    public static Mesh MakeFaceMesh(this pb_Object m_Mesh, List<pb_Face> Faces)
    {
        //Aquí guardamos todos los indices de las caras que tienen ese material.
        var facesForMaterial = new List<int>();

        for (int j = 0, cc = Faces.Count; j < cc; j++)
        {
            //Leer los indices de la cara
            int[] sideIndices = Faces[j].GetAllTrianglesFaces();
            facesForMaterial.AddRange(sideIndices);
        }
        int[] allMaterialIndices = facesForMaterial.ToArray();

        Mesh submesh = new Mesh();
        helperPTW.escenaMM.AddMeshEliminar(submesh);
        submesh.vertices = m_Mesh.msh.vertices; //Si copias los shared me da error
        submesh.uv = m_Mesh.msh.uv;
        submesh.normals = m_Mesh.msh.normals;
        submesh.triangles = allMaterialIndices;

        submesh = submesh.RemoveUnusedVertex(allMaterialIndices);
        
        return submesh;
    }
    /// <summary>
    /// Collects faces whose material is exactly submeshMaterial (instance equality). Returns an
    /// empty list, never null, when none match.
    /// </summary>
    public static List<pb_Face> DameCarasdelSubMesh(this pb_Object src, Material submeshMaterial)
    {
        List<pb_Face> Faces = new List<pb_Face>();
        int cc = src.faces.Length;
        for (int i = 0; i < cc; i++)
        {
            if (src.faces[i].material == submeshMaterial)
            {
                Faces.Add(src.faces[i]);
            }
        }
        return Faces;
    }
    /// <summary>
    /// Unlike MakeFaceMesh, this keeps every vertex of the object, so face indices are used without
    /// remapping. Only the triangles of the given faces go into submesh 0. Colours are filled with
    /// transparent black, one per vertex, and the mesh name carries IDAsset.
    /// </summary>
    public static Mesh CreateOverlayMesh(this pb_Object src, List<pb_Face> Faces, string IDAsset)
    {
        Mesh m = new Mesh();
        helperPTW.escenaMM.AddMeshEliminar(m);
        m.name = "Overlay Mesh: _" + IDAsset;
        m.vertices = src.vertices;
        m.normals = src.GetNormals();
        m.colors = Polybrush.z_Util.Fill(new Color(0f, 0f, 0f, 0f), m.vertexCount);

        List<int> tris = new List<int>();
        pb_Face[] cc = Faces.ToArray();
        int faceCount = cc.Length;
        for (int j = 0; j < faceCount; j++)
            tris.AddRange(cc[j].GetAllTrianglesFaces()); 

        m.SetIndices(tris.ToArray(), MeshTopology.Triangles, 0);

        return m;
    }

    /// <summary>
    /// Returns pb_Object.vertices, the local positions, unlike the index-list overload, which
    /// returns world positions.
    /// </summary>
    public static Vector3[] VertexIndexs2Vertices(this pb_Object m_Mesh)
    {
        return m_Mesh.vertices;
    }

    /// <summary>
    /// Only faces for which DameCaraInvertida finds no match are passed to
    /// pb_AppendDelete.DuplicateAndFlip, all in one call. If every face already has a match, the
    /// mesh is left untouched and no refresh runs. Otherwise RefreshAll runs with the Collisions
    /// mask and its default of keeping painted UVs.
    /// </summary>
    public static void DuplicateandFlip(this pb_Object m_Mesh, List<pb_Face> Carasaduplicar)
    {
        List<pb_Face> Caras = new List<pb_Face>();
        for (int s = 0; s < Carasaduplicar.Count; s++)
        {
            pb_Face[] v = new pb_Face[1];
            v[0] = Carasaduplicar[s];

            if (m_Mesh.DameCaraInvertida(Carasaduplicar[s]) == null)
            {
                Caras.Add(Carasaduplicar[s]);
            }
        }

        if (Caras.Count > 0)
        { 
            pb_AppendDelete.DuplicateAndFlip(m_Mesh, Caras.ToArray());

            m_Mesh.RefreshAll(RefreshMask.Collisions);
        }
    }

    /// <summary>
    /// Flips faces by duplicating them flipped and deleting the originals, so the passed references
    /// no longer belong to the mesh afterwards. That is why FacetoFacePTW must run first and
    /// capture edge positions. After ConformNormals over all faces and a full refresh, the new
    /// faces are found by those positions. Faces that cannot be matched are left out, and
    /// duplicates are dropped.
    /// </summary>
    public static List<pb_Face> FlipFaces(this pb_Object m_Mesh, pb_Face[] Caras)
    {
        List<FacePTW> FacePTwCaras = m_Mesh.FacetoFacePTW(Caras);

        pb_AppendDelete.DuplicateAndFlip(m_Mesh, Caras);

        pb_AppendDelete.DeleteFaces(m_Mesh, Caras);              // delete original faces

        pb_ConformNormals.ConformNormals(m_Mesh, m_Mesh.faces);  // conform normals of all faces

        m_Mesh.RefreshAll(RefreshMask.All);

        return m_Mesh.FacePTWtoFace(FacePTwCaras.ToArray());
    }

    /// <summary>
    /// Returns the material's position in PaintersUVs by instance equality, or -1 when it is not in
    /// the list.
    /// </summary>
    public static int PaintUVID(this pb_Object m_mesh, Material Material)
    {
        return PaintersUVs.FindIndex(e => e == Material);
    }

    /// <summary>
    /// Reads PaintersUVs at TextureGroup; when the list is empty it logs through DebugPTW and
    /// returns null.
    /// </summary>
    public static Material DamePaintUVmaterial(this pb_Object m_mesh, int TextureGroup)
    {
        if (PaintersUVs.Count != 0 )
            return PaintersUVs[TextureGroup];

        DebugPTW.LogError("Error no se ha inicializado PaintersUV");
        return null;
    }
    

    /// <summary>
    /// Returns the first face, in face order, with an edge that has indice as an endpoint, or null.
    /// It compares raw vertex indices, so a coincident vertex stored under another index does not
    /// count.
    /// </summary>
    public static pb_Face DameCaraConVerticeIndex(this pb_Object m_mesh, int indice)
    {
        pb_Face[] Caras = m_mesh.faces;

        int lenCaras = Caras.Length;
        for (int i = 0; i < lenCaras; i++)
        {
            int lenEdges = Caras[i].edges.Length;
            for (int e = 0; e < lenEdges; e++)
            {
                if (Caras[i].edges[e].x == indice || Caras[i].edges[e].y == indice)
                    return Caras[i];
            }
        }
        return null;
    }
    /// <summary>
    /// Compares each component with exact float equality, so 1.0000001 does not match 1. Positions
    /// come from pb_Object.vertices, so posicion must be in the same local space. The indices come
    /// back in ascending order; no match gives an empty array.
    /// </summary>
    public static int[] DameVerticesIndiceFromPosition(this pb_Object m_mesh,Vector3 posicion)
    {
        List<Vector3> VerticesMundoMesh = new List<Vector3>(m_mesh.vertices);

        List<int> LstIndices = new List<int>();

        int vertexcount = VerticesMundoMesh.Count;

        for (int i = 0; i < vertexcount; i++)
        {
            if (VerticesMundoMesh[i].x == posicion.x && VerticesMundoMesh[i].y == posicion.y && VerticesMundoMesh[i].z == posicion.z)
            {
                LstIndices.Add(i);
            }
        }
        return LstIndices.ToArray();
    }
    
    /// <summary>
    /// Null or empty input returns at once and leaves the current shared indices as they are.
    /// Otherwise each ReadInts call until EOF becomes one pb_IntArray group, and the full set
    /// replaces the object's shared indices.
    /// </summary>
    public static void SharedIndicesFromBytes(this pb_Object m_Mesh, byte[] SharedIndicesBytes)
    {
        if (SharedIndicesBytes != null)
        {
            if (SharedIndicesBytes.Length == 0) return;

            List<pb_IntArray> ListaIntArray = new List<pb_IntArray>();

            ArrayBytesStreamPTW Lector = new ArrayBytesStreamPTW(SharedIndicesBytes);

            while (!Lector.EOF)
            {
                pb_IntArray newindex = new pb_IntArray(Lector.ReadInts());
                ListaIntArray.Add(newindex);
            }

            m_Mesh.SetSharedIndices(ListaIntArray.ToArray());
        }
    }

    /// <summary>
    /// Null or empty input leaves the faces unchanged. Each raw record is turned into a pb_Face
    /// with the renderer's sharedMaterials list, and SetFaces replaces every face at once.
    /// Faces2Bytes also takes its material list from the renderer's sharedMaterials.
    /// </summary>
    public static void FacesFromBytes(this pb_Object m_Mesh, byte[] FacesBytes)
    {
        if (FacesBytes != null)
        {
            if (FacesBytes.Length == 0) return;

            List<pb_Face> CaraPts = new List<pb_Face>();

            List<Material> mateial = new List<Material>(m_Mesh.GetComponent<MeshRenderer>().sharedMaterials);
            int lenmaterial = mateial.Count;

            ArrayBytesStreamPTW Lector = new ArrayBytesStreamPTW(FacesBytes);

            while (!Lector.EOF)
            {
                //Creamos una nueva pb_Face 
                byte[] build = Lector.ReadRawRecord();

                pb_Face newface = pb_FaceExtensions.FromBytes(build, mateial, lenmaterial);

                CaraPts.Add(newface);
            }

            m_Mesh.SetFaces(CaraPts);
        }
    }

    /// <summary>
    /// Appends each group's toBytesRecord output in order and adds up the byte count in Len. The
    /// xml out value is a "shareID" node holding Len as text, with xm.XML appended. With no groups
    /// it returns an empty array and Len 0.
    /// </summary>
    public static byte[] SharedIndices2Bytes(this pb_Object m_Mesh, out string xml)
    {
        PTW_XML xm = new PTW_XML();
        pb_IntArray[] ShareIndices = m_Mesh.sharedIndices;
        int Len = 0;

        List<byte> listabytes = new List<byte>();

        int cc = ShareIndices.Length;
        for (int i = 0; i < cc; i++)
        {
            byte[] build = ShareIndices[i].toBytesRecord();

            listabytes.AddRange(build);
            Len += build.Length;
        }
        xml = xm.CrearNodo("shareID", Len.ToString()).Append (xm.XML).ToString();
        return listabytes.ToArray();
    }

    /// <summary>
    /// Same layout as SharedIndices2Bytes: each face's toBytes receives its position i and the
    /// renderer's material list. Len is the total byte count reported in the "faces" node.
    /// </summary>
    public static byte[] Faces2Bytes(this pb_Object m_Mesh, out string xml)
    {
        List<Material> mateial = new List<Material>(m_Mesh.GetComponent<MeshRenderer>().sharedMaterials);

        PTW_XML xm = new PTW_XML();
        pb_Face[] cacars = m_Mesh.faces;
        int Len = 0;

        List<byte> listabytes = new List<byte>();

        int cc = cacars.Length;
        for (int i = 0; i < cc; i++)
        {
            byte[] build = cacars[i].toBytes(i,mateial);

            listabytes.AddRange(build);
            Len += build.Length;
        }
        xml = xm.CrearNodo("faces", Len.ToString()).Append(xm.XML).ToString();
        return listabytes.ToArray();
    }

    /// <summary>
    /// Builds each copy with the pb_Face copy constructor and does not assign the copies back to
    /// the mesh.
    /// </summary>
    public static pb_Face[] CloneFaces(this pb_Object m_Mesh)
    {
        pb_Face[] cacars = m_Mesh.faces;

        pb_Face[] ListaNewFaces = new pb_Face[cacars.Length];

        int cc = cacars.Length;
        for (int i = 0; i < cc; i++)
        {
            ListaNewFaces[i] = new pb_Face(cacars[i]);          
        }
        return ListaNewFaces;
    }

    /// <summary>
    /// Rebuilds the Unity mesh in one of two modes. By default, painted UVs are saved if
    /// RespetarUVs is set. Then come ToMesh, refreshes chosen by the mask, an optional RefreshUV,
    /// restoring the saved UVs, and a final ToMesh. With GenerarUVpintarRealTime, nothing is saved;
    /// UVs are fitted by material, normals conformed, and RefreshUV always runs. The current frame
    /// number is stored as "frameRefresh", and a "_clone" name suffix is handled around the
    /// rebuild.
    /// </summary>
    public static void RefreshAll(this pb_Object m_Mesh, RefreshMask RefreshMask = RefreshMask.Collisions, bool RefreshUVTotales = false, bool RespetarUVs = true, bool GenerarUVpintarRealTime = false)
    {
        if (m_Mesh == null)
            return;

        m_Mesh.SetValue("frameRefresh", Time.frameCount);

        // Records whether the mesh name held "_clone" before the rebuild, so the suffix can be
        // appended again at the end.
        bool esclone = false;
        if (!(m_Mesh.msh.name.IndexOf("_clone") == -1))
        {
            esclone = true;
        }

        UVS_PTW UvsfromPTW = null;

        //Conservamos las UVS que nos han pintado. 
        if (RespetarUVs && !GenerarUVpintarRealTime)
        {
            // The snapshot is taken before ToMesh and RefreshUV below, and toPbObject puts it back
            // after them, so UVs produced by those calls are replaced by the saved ones.
            UvsfromPTW = new UVS_PTW(m_Mesh);
        }

        if (!GenerarUVpintarRealTime)
        {
            m_Mesh.ToMesh();


            // RefreshMask.All runs the colour, collision, normal and tangent refreshes one by one
            // instead of passing the mask to Refresh.
            if (RefreshMask == RefreshMask.All)
            {
                m_Mesh.RefreshColors();
                m_Mesh.RefreshCollisions();
                m_Mesh.RefreshNormals();
                m_Mesh.RefreshTangents();
            }
            else
            {
                // Any other mask goes to Refresh, and collisions are always refreshed in addition.
                m_Mesh.Refresh(RefreshMask);
                m_Mesh.RefreshCollisions();
            }
        }
        if (RefreshUVTotales && !GenerarUVpintarRealTime)
        { 
            m_Mesh.RefreshUV();
        }

        //Si los habia pintado recuperamos la UVS Pintadas
        if (RespetarUVs && UvsfromPTW != null && !GenerarUVpintarRealTime)
        {
            // Passed by ref because toPbObject takes the object by reference.
            UvsfromPTW.toPbObject(ref m_Mesh);
        }
        

        // Real-time path: ToMesh, fit UVs per material, then conform normals across all faces
        // before the refreshes, and RefreshUV always runs last.
        if (GenerarUVpintarRealTime)
        {
            m_Mesh.ToMesh();
            m_Mesh.FitUVbyMaterial();

            ProBuilder2.MeshOperations.pb_ConformNormals.ConformNormals(m_Mesh, m_Mesh.faces);

            if (RefreshMask == RefreshMask.All)
            {
                m_Mesh.RefreshColors();
                m_Mesh.RefreshCollisions();
                m_Mesh.RefreshNormals();
                m_Mesh.RefreshTangents();

            }
            else
            {
                m_Mesh.Refresh(RefreshMask);
                m_Mesh.RefreshCollisions();
            }
            m_Mesh.RefreshUV();
        }
        else
        {
            // Default path: final ToMesh so the restored UVs reach the Unity mesh.
            m_Mesh.ToMesh();
        }

        // Appends the suffix whenever the name held it at the start.
        if (esclone)
        {
            m_Mesh.msh.name = m_Mesh.msh.name + "_clone";
        }
    }

    /// <summary>
    /// Each entry's indexFace selects a face. The faces are collected first, then RefreshUV runs
    /// once per face with a one-element list, so each face's UVs are recomputed on their own.
    /// ToMesh runs once at the end. A null or empty list changes nothing, and a repeated indexFace
    /// is refreshed twice.
    /// </summary>
    public static void RecalcularCarasConMaterialPropio(this pb_Object m_Mesh, List<pb_FaceMaetrialPropioPTW> FacesConCarasconMaterialPropio)
    {
        if (FacesConCarasconMaterialPropio!=null && FacesConCarasconMaterialPropio.Count > 0)
        {
            
            List<pb_Face> Carasdify = new List<pb_Face>();

            for (int i = 0; i < FacesConCarasconMaterialPropio.Count; i++)
            {
                m_Mesh.faces[FacesConCarasconMaterialPropio[i].indexFace].uv = m_Mesh.faces[FacesConCarasconMaterialPropio[i].indexFace].uv;

                Carasdify.Add(m_Mesh.faces[FacesConCarasconMaterialPropio[i].indexFace]);
           }

            int lenface = Carasdify.Count;
            for (int i = 0; i < lenface; i++)
            {
                List<pb_Face> Carasundidaxis = new List<pb_Face>();

                Carasundidaxis.Add(Carasdify[i]);

                m_Mesh.RefreshUV(Carasundidaxis);
            }
            m_Mesh.ToMesh();
        }
    }

    /// <summary>
    /// Calls ToMesh first so msh matches the pb data, then builds box-projected UVs per triangle
    /// from local positions, with no scale, and returns them without assigning them.
    /// </summary>
    public static Vector2[] CreateUV(this pb_Object m_Mesh)
    {
        m_Mesh.ToMesh();

        Mesh changeTiling = m_Mesh.msh;

        int j = 0;
        Vector3 arbitraryAxis = Vector3.up;
        Vector3 u = Vector3.Cross(arbitraryAxis,Vector3.forward);

        //Evitar que la U sea 0 solo X e Y 
        if (Vector3.Dot(u, u) < 0.001f)
            u = Vector3.right;
        else
            u = Vector3.Normalize(u);

        Vector3 v = Vector3.Normalize(Vector3.Cross(arbitraryAxis, u));

        Vector3[] vertices = changeTiling.vertices;
        int[] tris = changeTiling.triangles;

        Vector2[] UVs = new Vector2[vertices.Length];

        // Each triangle picks a projection plane from the largest component of its absolute
        // normal. For example, (0,0,0),(0,1,0),(0,0,1) gives the cross product (1,0,0), so X
        // dominates and UVs are (z,y): (0,0),(0,1),(1,0).
        for (j = 0; j < tris.Length; j += 3)
        {
            Vector3 p1 = vertices[tris[j]];
            Vector3 p2 = vertices[tris[j + 1]];
            Vector3 p3 = vertices[tris[j + 2]];

            Vector3 Ucombi = p2 - p1;
            Vector3 Vcombi = p3 - p1;

            Vector3 Normal = Vector3.Cross(Ucombi, Vcombi);
            // Taking absolute values makes opposite-facing triangles use the same plane.
            Normal = new Vector3(Mathf.Abs(Normal.normalized.x), Mathf.Abs(Normal.normalized.y), Mathf.Abs(Normal.normalized.z));

            // Only a strict maximum chooses a branch. A tie such as (0.707,0.707,0) writes
            // nothing, so those vertices keep a value set by another triangle or (0,0). A vertex
            // shared by several triangles takes the value of the last one processed.
            if (Normal.x > Normal.y && Normal.x > Normal.z)
            {
                UVs[tris[j]] = new Vector2(vertices[tris[j]].z, vertices[tris[j]].y);
                UVs[tris[j + 1]] = new Vector2(vertices[tris[j + 1]].z, vertices[tris[j + 1]].y);
                UVs[tris[j + 2]] = new Vector2(vertices[tris[j + 2]].z, vertices[tris[j + 2]].y);
            }else if (Normal.y > Normal.x && Normal.y > Normal.z)
            {
                UVs[tris[j]] = new Vector2(vertices[tris[j]].x, vertices[tris[j]].z);
                UVs[tris[j + 1]] = new Vector2(vertices[tris[j + 1]].x, vertices[tris[j + 1]].z);
                UVs[tris[j + 2]] = new Vector2(vertices[tris[j + 2]].x, vertices[tris[j + 2]].z);
            }
            else if(Normal.z > Normal.x && Normal.z > Normal.y)
            {
                UVs[tris[j]] = new Vector2(vertices[tris[j]].x, vertices[tris[j]].y);
                UVs[tris[j + 1]] = new Vector2(vertices[tris[j + 1]].x, vertices[tris[j + 1]].y);
                UVs[tris[j + 2]] = new Vector2(vertices[tris[j + 2]].x, vertices[tris[j + 2]].y);
            }

        }
        return UVs;
    }

    /// <summary>
    /// Dado un vertice eleginado buscaremos todos los indices que tienen ese vertice
    /// </summary>
    /// <param name="vertexindex"></param>
    /// <returns></returns>
    public static int[] Indices(this pb_Object m_Mesh, int vertexindex = -1)
    {
        if (vertexindex == -1)
        {
            List<int> indices = new List<int>();


            pb_IntArray[] vertices = m_Mesh.sharedIndices;

            int lendsh = vertices.Length;
            for (int j = 0; j < lendsh; j++)
            {
                int[] sharedvertices = vertices[j].array; //El array de IDxs que comparten el mismo vertice

                int lendistinct = sharedvertices.Length;
                for (int k = 0; k < lendistinct; k++)
                {
                    indices.Add(sharedvertices[k]);
                }
            }
            return indices.ToArray();
        }
        else
        {
            List<int> indices = new List<int>();

            int[] sharedvertices = m_Mesh.sharedIndices[vertexindex].array; //El array de IDxs que cumparten el mismo vertice

            int lendistinct = sharedvertices.Length;
            for (int k = 0; k < lendistinct; k++)
            {
                indices.Add(sharedvertices[k]);
            }

            return indices.ToArray();
        }
    }

    /// <summary>
    /// Smooths normals on the Unity mesh. Each triangle's normal from z_Math.Normal is added to all
    /// three of its vertices, then each sum is normalised. For example, normals (0,1,0) and (1,0,0)
    /// meeting at a vertex give (0.707,0.707,0). Coincident vertices with different indices are not
    /// averaged together, so split edges stay hard. Tangents are refreshed after the normals are
    /// assigned because they depend on them.
    /// </summary>
    public static void RecalculateNormals(this pb_Object m_Mesh)
    {

        m_Mesh.ToMesh();

        m_Mesh.RefreshCollisions();
        int v = m_Mesh.vertexCount;

        Vector3[] normals = new Vector3[v];
        int[] smoothed = new int[v];


        int[] Triangles = m_Mesh.msh.triangles;
        Vector3[] vertices = m_Mesh.msh.vertices;
        Vector3[] meshnormals = m_Mesh.msh.normals;

        for (int i = 0; i < Triangles.Length; i += 3)
        {
            int index1 = Triangles[i];
            int index2 = Triangles[i + 1];
            int index3 = Triangles[i + 2];

            Vector3 perpendicular = Polybrush.z_Math.Normal(vertices[index1], vertices[index2], vertices[index3]);

            normals[index1].x += perpendicular.x;
            normals[index2].x += perpendicular.x;
            normals[index3].x += perpendicular.x;

            normals[index1].y += perpendicular.y;
            normals[index2].y += perpendicular.y;
            normals[index3].y += perpendicular.y;

            normals[index1].z += perpendicular.z;
            normals[index2].z += perpendicular.z;
            normals[index3].z += perpendicular.z;

            smoothed[index1]++;
            smoothed[index2]++;
            smoothed[index3]++;
        }
        for (int i = 0; i < v; i++)
        {
            meshnormals[i].x = normals[i].normalized.x;
            meshnormals[i].y = normals[i].normalized.y;
            meshnormals[i].z = normals[i].normalized.z;
        }
        m_Mesh.msh.normals = meshnormals;

        m_Mesh.RefreshTangents();
    }

    /// <summary>
    /// Builds a new GameObject with its own pb_Object and copies vertices, faces, shared indices,
    /// shared UV indices and colours into fresh arrays, so the copy's edits do not touch the
    /// source's arrays. UV channels are passed to SetUV/SetUVs directly. The source's transform and
    /// materials are not copied here. The mesh is named "new mesh", so RefreshAll's "_clone"
    /// handling does not apply to it.
    /// </summary>
    public static pb_Object Clone(this pb_Object m_mesh)
    {
        GameObject Pieza = new GameObject();
        pb_Object PiezaComp = Pieza.AddComponent<pb_Object>();
        PiezaComp.Clear();
        PiezaComp.msh = new Mesh();
        PiezaComp.msh.name = "new mesh";

        //Copiamos los Vertices que es un array
        int LenVertices = m_mesh.vertices.Length;
        Vector3[] VertcoresOriginales = m_mesh.vertices;
        Vector3[] VerticesPieza = new Vector3[LenVertices];

        for (int i = 0; i < LenVertices; i++)
        {
            VerticesPieza[i] = VertcoresOriginales[i];
        }     
        PiezaComp.SetVertices(VerticesPieza);

        //Copiamos array de caras
        LenVertices = m_mesh.faces.Length;
        pb_Face[] CaraIndices = m_mesh.faces;

        pb_Face[] CaraPts = new pb_Face[LenVertices];

        for (int i = 0; i < LenVertices; i++)
        {
            pb_Face newface = new pb_Face(CaraIndices[i]);
            CaraPts[i] = newface;
        }

        PiezaComp.SetFaces(CaraPts);

        //Copiamos sharedindices
        LenVertices = m_mesh.sharedIndices.Length;
        pb_IntArray[] ShareIndices = m_mesh.sharedIndices;
        pb_IntArray[] ShareIndicesPts = new pb_IntArray[LenVertices];

        for (int i = 0; i < LenVertices; i++)
        {
            pb_IntArray newindex = new pb_IntArray(ShareIndices[i].array);
            ShareIndicesPts[i] = newindex;
        }
        PiezaComp.SetSharedIndices(ShareIndicesPts);

        //Shared UVs
        LenVertices = m_mesh.sharedIndicesUV.Length;
        pb_IntArray[] ShareIndicesUV = m_mesh.sharedIndicesUV;

        pb_IntArray[] ShareIndicesUVPts = new pb_IntArray[LenVertices];

        for (int i = 0; i < LenVertices; i++)
        {
            pb_IntArray newindex = new pb_IntArray(ShareIndicesUV[i].array);
            ShareIndicesUVPts[i] = newindex;
        }

        PiezaComp.SetSharedIndicesUV( ShareIndicesUVPts);
        // Colours are copied only when the source has them; otherwise the clone keeps whatever
        // Clear left.
        if (m_mesh.colors != null) {
            Color[] Coloresorigen = m_mesh.colors;
            Color[] ColorDestino = new Color[Coloresorigen.Length];

            LenVertices = Coloresorigen.Length;
            for (int i = 0; i < LenVertices; i++)
            {
                ColorDestino[i] = Coloresorigen[i];
            }
            PiezaComp.SetColors(ColorDestino);
        }


        PiezaComp.SetUV(m_mesh.uv);
        PiezaComp.SetUVs( 2,m_mesh.uv3);
        PiezaComp.SetUVs( 3, m_mesh.uv4);
        PiezaComp.ToMesh();
        PiezaComp.RefreshNormals();
        PiezaComp.RefreshAll();
        return PiezaComp;
    }

    /// <summary>
    /// Returns true as soon as any face matches the index list according to
    /// CaraExantamenteConIndices.
    /// </summary>
    public static bool ExisteCara(this pb_Object Objeto, List<int> Verticesindex)
    {
        int lencaras = Objeto.faceCount;
        for (int i = 0; i < lencaras; i++)
        {
            if (Objeto.faces[i].CaraExantamenteConIndices(Objeto, Verticesindex))
                return true;
        }
        return false;
    }

    /// <summary>
    /// Sorts the list in place, then places values from largest down, alternating between the end
    /// moving inward and the start moving outward. For example, [1,2,3,4,5] becomes [4,2,1,3,5].
    /// The same list instance is overwritten and returned.
    /// </summary>
    public static List<int> OrdenarVerticesIndex(List<int> VerticesIndex)
    {
        int lenght = VerticesIndex.Count;
        int[] ordered = new int[lenght];

        VerticesIndex.Sort();

        int count = 0, count2 = 0;
        bool abajoarriba = true;
        for (int i = lenght - 1; i >= 0; i--)
        {
            if (abajoarriba)
            {
                ordered[lenght - 1 - count] = VerticesIndex[i];
                count++;
            }
            else
            {
                ordered[count2] = VerticesIndex[i];
                count2++;
            }
            abajoarriba = !abajoarriba;
        }
        for (int i = 0; i < lenght; i++)
        {
            VerticesIndex[i] = ordered[i];
        }
        return VerticesIndex;
    }
    /// <summary>
    /// Utilizamos el metodo de ProBuilder, con los vertices indices si son circulares, añadimos la cara, si existen los vertices, devuelve error.
    /// </summary>
    /// <param name="Objeto"></param>
    /// <param name="Verticesindex"></param>
    /// <param name="WindingOrder"></param>
    /// <returns></returns>
    public static pb_ActionResult AddCaraFromVertices(this pb_Object Objeto, List<int> Verticesindex, out WindingOrder WindingOrder,bool CrearCaraInterna = false)
    {
        pb_Face nuevacara = new pb_Face();

        /////Contrar cara existente con esos vertices.
        if (!Objeto.ExisteCara(Verticesindex))
        {
            pb_ActionResult UVChannelnuevo = pb_AppendPolygon.CreatePolygon(Objeto, Verticesindex, true, out nuevacara);

            if (UVChannelnuevo.status == Status.Success)
            {
                nuevacara.elementGroup = -1;
            }
            WindingOrder = pbTriangleOps.GetWindingOrder(Objeto, nuevacara);

            return UVChannelnuevo;
        }
        else
        {
            pb_ActionResult Error = new pb_ActionResult( Status.Canceled, "Face Exist.Can't create two identicals faces.");

            WindingOrder = WindingOrder.Clockwise;

            return Error;
        }
    }
    #region Borrar Caras
    /// <summary>
    /// The matching face is looked up before deletion, while Cara still belongs to the object. Then
    /// both faces are deleted, inner faces are optionally recreated for all remaining faces, and a
    /// full refresh runs.
    /// </summary>
    public static void EliminarCara(this pb_Object Objeto, pb_Face Cara, bool CrearCarasInternas)
    {
        pb_Face CaraInvertida = Objeto.DameCaraInvertida(Cara);
        pb_AppendDelete.DeleteFace(Objeto, Cara);
        if (CaraInvertida != null)
        { 
            pb_AppendDelete.DeleteFace(Objeto, CaraInvertida);
        }
        if (CrearCarasInternas)
                Objeto.CrearCarasInternas();

        Objeto.RefreshAll(RefreshMask.All);
    }
    #endregion

    #region Seleccion Cara

    //Localizar el centro de la cara más cercana al raton.

    public static Vector3 FaceCenter(this pb_Object pb, pb_Face face)
    {
        Vector3[] verts = pb.vertices;

        Vector3 c = Vector3.zero;

        int ccindices = face.distinctIndices.Length;
        for (int i = 0; i < ccindices; i++)
        {
            int ind = face.distinctIndices[i];
            c.x += verts[ind].x;
            c.y += verts[ind].y;
            c.z += verts[ind].z;
        }

        float one_over_count = 1f / face.distinctIndices.Length;
        c.x *= one_over_count;
        c.y *= one_over_count;
        c.z *= one_over_count;

        return c;

    }

    /// <summary>
    /// Seleccionamos la cara del mouse, en objetos grandes con muchas caras devolvemos la cara (ajustada por centro y posición del rayo)
    /// </summary>
    /// <param name="Objeto"></param>
    /// <param name="hit"></param>
    /// <param name="indexface"></param>
    /// <returns></returns>
    public static pb_Face FaceOver(this pb_Object Objeto, RaycastHit hit, out int indexface)
    {
        indexface = -1;
        pb_Object pbo = Objeto;
        if (pbo == null || pbo.faces == null)
            return null;


        Mesh m = Objeto.msh;

        int[] tri = new int[3] { m.triangles[hit.triangleIndex * 3], m.triangles[hit.triangleIndex * 3 + 1], m.triangles[hit.triangleIndex * 3 + 2] };

        pb_Face Faceover; 

        if (pb_Object_Utility.FaceWithTriangle(Objeto, tri, out Faceover))
        {
            pb_Object_Utility.FaceWithTriangle(Objeto, tri, ref indexface);
        }
        return Faceover;
    }


    /// <summary>
    /// Converts the point to local space and picks the face with the nearest FaceCenter; it starts
    /// from faces[0], and on equal distance the earlier face wins.
    /// </summary>
    public static pb_Face FaceOver_OLD(this pb_Object Objeto, Vector3 position)
    {
        pb_Object pbo = Objeto;
        if (pbo == null || pbo.faces == null)
            return null;

        Vector3 mousepoint = Objeto.transform.InverseTransformPoint(position);

        float distance = float.PositiveInfinity;
        pb_Face Facelocate = pbo.faces[0];
        int LenCaras = pbo.faces.Length;
        for (int i = 0; i < LenCaras; i++)
        {
            Vector3 center = Objeto.FaceCenter( pbo.faces[i]);
            float distt = Vector3.Distance(mousepoint, center);
            if (distt < distance)
            {
                distance = distt;
                Facelocate = pbo.faces[i];
            }
        }
        return Facelocate;

    }


    #endregion

    #region Seleccion Edge
    /// <summary>
    /// Compares the local point with the midpoint of every edge gathered per face, so an edge
    /// shared by two faces is tested twice. The nearest midpoint wins, and the -1 initial value is
    /// replaced by the first edge before the loop.
    /// </summary>
    public static bool EdgeOver(this pb_Object objeto, Vector3 position, out pb_Edge edge)
    {
        edge = new pb_Edge();
        edge.x = -1;
        edge.y = -1;

        List<pb_Edge> Edgexs = objeto.DameTodoslosEdges();

        Vector3 mousepoint = objeto.transform.InverseTransformPoint(position);

        int LenCaras = Edgexs.Count;

        float distance = float.PositiveInfinity;
        edge = Edgexs[0];

        for (int i = 0; i < LenCaras; i++)
        {
            Vector3 center = objeto.EdgeCenter(Edgexs[i]);

            float distt = Vector3.Distance(mousepoint, center);
            if (distt < distance)
            {
                distance = distt;
                edge = Edgexs[i];
            }
        }

       
        return true;
    }


    /// <summary>
    /// Linear interpolation between the two endpoints in local space: Point 0 gives vertex x, 1
    /// gives vertex y, 0.5 the midpoint.
    /// </summary>
    public static Vector3 EdgeCenter(this pb_Object objeto, pb_Edge pb, float Point = 0.5f)
    {
        return Vector3.Lerp(objeto.vertices[pb.x], objeto.vertices[pb.y], Point);
    }

    /// <summary>
    /// El peso de la seleccion es de 1 por seleccion, por tanto e se añaden los edges encontrados a la seleccion actual
    /// </summary>
    /// <param name="Objeto"></param>
    /// <param name="edgesSeleccionados"></param>
    /// <returns></returns>
    public static pb_Edge[] GetEdgeLoop(this pb_Object Objeto, pb_Edge[] edgesSeleccionados)
    {
        pb_Edge[] LoopEdges;

        if (pbMeshUtils.GetEdgeLoop(Objeto, edgesSeleccionados, out LoopEdges))
        {
                return LoopEdges;
        }
        return null;
    }
   
    public static pb_ActionResult EdgesConnect(this pb_Object Objeto, List<pb_Edge> edges, out pb_Face[] Carascreadas)
    {
        return pb_ConnectEdges.Connect(Objeto, edges, out Carascreadas);
    }
    /// <summary>
    /// Materialises the ring as an array, or returns null when pbMeshUtils returns null.
    /// </summary>
    public static pb_Edge[] GetEdgeRing(this pb_Object Objeto, pb_Edge[] edgesSeleccionados)
    {
        IEnumerable<pb_Edge> select = null;
        select = pbMeshUtils.GetEdgeRing(Objeto, edgesSeleccionados);
        if (select != null)
        {
            return select.ToArray();
        }
        return null;
    }
  
    #endregion
    #region Conversiones
    /// <summary>
    /// Convierte un EdgePTW Serializable en un Edge que necesita las operaciones de Object.
    /// </summary>
    /// <param name="objeto"></param>
    /// <param name="pb"></param>
    /// <returns></returns>
    public static EdgePTW EdgetoEdgePTW(this pb_Object objeto, pb_Edge pb)
    {
        try
        {
            Vector3[] V = objeto.EdgetoVertices(pb);
            return new EdgePTW(V[0], V[1]) { IsValid = true };
        }
        catch (Exception e) { return new EdgePTW(-1 * Vector3.one, -1 * Vector3.one) { IsValid = false }; }
    }

    /// <summary>
    /// Resolves each position edge on its own and keeps the input order.
    /// </summary>
    public static List<pb_Edge> EdgePTWtoEdge(this pb_Object objeto,EdgePTW[] pb, bool PuedeSerEdgeInverso)
    {
        List<pb_Edge> Lst = new List<pb_Edge>();
        int cc = pb.Length;
        for (int i = 0; i < cc; i++)
        {
            pb_Edge E = objeto.EdgePTWtoEdge(pb[i], PuedeSerEdgeInverso);
            Lst.Add(E);
        }
        return Lst;
    }

    /// <summary>
    /// Always asks for a match in the same direction (PuedeSerEdgeInverso false).
    /// </summary>
    public static List<pb_Edge> EdgePTWtoEdge(this pb_Object objeto,List<EdgePTW> pb)
    {
        List<pb_Edge> Lst = new List<pb_Edge>();
        int cc = pb.Count;
        for (int i = 0; i < cc; i++)
        {
            pb_Edge E = objeto.EdgePTWtoEdge(pb[i],false);
            Lst.Add(E);
        }
        return Lst;
    }

    /// <summary>
    /// Scans every face's edges and collects those that EdgePTW.EsExactamenteIgual matches. An edge
    /// shared by two faces can therefore be collected twice, and the first in face order is
    /// returned. With no match, Res[0] throws ArgumentOutOfRangeException.
    /// </summary>
    public static pb_Edge EdgePTWtoEdge(this pb_Object objeto, EdgePTW pb, bool PuedeserEdgeInverso = false)
    {   
        List<pb_Edge> Res = new List<pb_Edge>();

        int cc = objeto.faces.Length;
        for (int i = 0; i < cc; i++)
        {
            pb_Face Face = objeto.faces[i];
            int len = Face.edges.Length;
            for (int j = 0; j < len; j++)
            {
                if (EdgePTW.EsExactamenteIgual(objeto.EdgetoEdgePTW(Face.edges[j] ), pb, PuedeserEdgeInverso))
                    Res.Add(Face.edges[j]);
            }
        }
        return Res[0];
    }
    /// <summary>
    /// Dado un edge halla los vertices
    /// </summary>
    /// <param name="objeto"></param>
    /// <param name="pb"></param>
    /// <returns></returns>
    public static Vector3[] EdgetoVertices(this pb_Object objeto,pb_Edge pb)
    {

        Vector3[] P = new Vector3[2];

            P[0] = objeto.vertices[pb.x];
            P[1] = objeto.vertices[pb.y];

            return P;

        
    }

    /// <summary>
    /// Converts each edge in order; edges that fail conversion are kept with IsValid false.
    /// </summary>
    public static List<EdgePTW> EdgetoEdgePTW(this pb_Object objeto, List<pb_Edge> pb)
    {
        List<EdgePTW> Lst = new List<EdgePTW>();
        int cc = pb.Count;
        for (int i = 0; i < cc; i++)
        {
            EdgePTW E = objeto.EdgetoEdgePTW(pb[i]);
            Lst.Add(E);
        }
        return Lst;
    }

    /// <summary>
    /// Captures each face's positions through the FacePTW constructor and marks the result valid.
    /// </summary>
    public static List<FacePTW> FacetoFacePTW(this pb_Object m_Mesh, pb_Face[] Caras)
    {
        List<FacePTW> Caraspropias = new List<FacePTW>();
        for (int y = 0; y < Caras.Length; y++)
        {
            FacePTW F = new FacePTW(m_Mesh, Caras[y]);
            F.IsValid = true;
            Caraspropias.Add(F);
        }
        return Caraspropias;
    }

    /// <summary>
    /// Convierte caras propias en caras que están referenciadas a los edges de una cara y se pueden localizar entre si.
    /// </summary>
    /// <param name="m_Mesh"></param>
    /// <param name="Caras"></param>
    /// <returns></returns>
    public static List<pb_Face> FacePTWtoFace(this pb_Object m_Mesh, FacePTW[] Caras)
    {
        List<pb_Face> CarasReconstruidas = new List<pb_Face>();

        for (int y = 0; y < Caras.Length; y++)
        {
            pb_Face Face = m_Mesh.DameCaraqueContieneEdgesPTW(Caras[y].Edges, false);

            if (Face != null)
            {
                CarasReconstruidas.AddIfnoExist(Face);
            }
        }
        return CarasReconstruidas;
    }

   
    /// <summary>
    /// Same lookup for a single face; returns null when no face has exactly these edges.
    /// </summary>
    public static pb_Face FacePTWtoFace(this pb_Object m_Mesh, FacePTW Cara)
    {
        pb_Face Face = m_Mesh.DameCaraqueContieneEdgesPTW(Cara.Edges, false);

        if (Face != null)
        {
            return Face;
        }
        return null;
    }

    /// <summary>
    /// Returns the first face, in face order, that CaraConEdgesPTW accepts, or null.
    /// </summary>
    public static pb_Face DameCaraqueContieneEdgesPTW(this pb_Object objeto, EdgePTW[] edges, bool EdgesParciales)
    {
        int cc = objeto.faceCount;
        for (int i = 0; i < cc; i++)
        {
            if (objeto.CaraConEdgesPTW(objeto.faces[i], edges, EdgesParciales))
                return objeto.faces[i];
        }
        return null;
    }

    /// <summary>
    /// Necesitamos saber que Edges están en la misma cara. 
    /// </summary>
    /// <param name="objeto"></param>
    /// <param name="edge"></param>
    /// <param name="EdgesParciales">EdgesParciales si solo necesitamos que las caras contengan los edges parcialmente</param>
    /// <returns></returns>
    public static List<pb_Face> DameCarasqueContieneEdgePTW(this pb_Object objeto, EdgePTW edge, bool EdgesParciales)
    {
        EdgePTW[] Ed = new EdgePTW[1] { edge };
       
        return objeto.DameCarasqueContieneEdgesPTW(Ed, EdgesParciales);
    }

    /// <summary>
    /// Necesitamos saber que Edges están en la misma cara. 
    /// </summary>
    /// <param name="objeto"></param>
    /// <param name="edges"></param>
    /// <param name="EdgesParciales">EdgesParciales si solo necesitamos que las caras contengan los edges parcialmente</param>
    /// <returns></returns>
    public static List<pb_Face> DameCarasqueContieneEdgesPTW(this pb_Object objeto, EdgePTW[] edges, bool EdgesParciales)
    {
        List<pb_Face> Caras = new List<pb_Face>();

        int cc = objeto.faceCount;
        for (int i = 0; i < cc; i++)
        {
            if (objeto.CaraConEdgesPTW(objeto.faces[i], edges, EdgesParciales))
                Caras.Add(objeto.faces[i]);
        }
        if(Caras.Count>0)
            return Caras;
        return null;
    }

    #endregion
    #region Funciones Editadoras
    /// <summary>
    /// Converts the selected edges to positions first, because every insertion rebuilds faces and
    /// can make stored pb_Edge values stale. Each edge is resolved again just before its own
    /// insertion. The resulting edges are gathered as positions and converted back at the end with
    /// same-direction matching. NuevaCara ends up holding the value from the last insertion.
    /// </summary>
    public static List<pb_Edge> AppendVerticesToFace(this pb_Object Objeto, List<pb_Edge> EdgesSeleccionados, ref pb_Face NuevaCara)
    {
        List<EdgePTW> PTWselecionadas = new List<EdgePTW>();
        List<EdgePTW> CompletaPTWSeleccionados = new List<EdgePTW>();

        CompletaPTWSeleccionados = Objeto.EdgetoEdgePTW(EdgesSeleccionados);
        int ccPTW = CompletaPTWSeleccionados.Count;
        for (int j = 0; j < ccPTW; j++)
        {
            List<pb_Edge> Selecionadas = Objeto.AppendVerticesToFace(CompletaPTWSeleccionados[j], ref NuevaCara);
            List<EdgePTW> PTW = Objeto.EdgetoEdgePTW(Selecionadas);
            PTWselecionadas.AddRange(PTW);
        }
        return Objeto.EdgePTWtoEdge(PTWselecionadas);
    }

    /// <summary>
    /// Resolves the position edge to a current pb_Edge, same direction only, before inserting.
    /// </summary>
    public static List<pb_Edge> AppendVerticesToFace(this pb_Object Objeto, EdgePTW EdgesSeleccionado, ref pb_Face NuevaCara)
    {
        return pb_ObjectExtensions.AppendVerticesToFace(Objeto, Objeto.EdgePTWtoEdge(EdgesSeleccionado,false), ref NuevaCara);
    }


    /// <summary>
    /// Inserts the edge's midpoint into every face that contains the edge (partial match). The
    /// touched faces are captured as FacePTW before the loop, and each iteration looks its face up
    /// again by edges, since the previous insertion may have replaced faces. UVs are saved before
    /// each insertion and restored after, followed by a full refresh with UV regeneration. It
    /// returns every edge that now contains the midpoint.
    /// </summary>
    public static List<pb_Edge> AppendVerticesToFace(this pb_Object Objeto, pb_Edge EdgesSeleccionado, ref pb_Face NuevaCara)
    {
        EdgePTW CompletaPTWSeleccionados = Objeto.EdgetoEdgePTW(EdgesSeleccionado);

        Vector3[] PuntosSeleccionnados = new Vector3[1];

        List<pb_Face> CarasTocadas = new List<pb_Face>();
        CarasTocadas = Objeto.DameCarasqueContieneEdgePTW(CompletaPTWSeleccionados, true);

        List<FacePTW> Caraspropias = Objeto.FacetoFacePTW(CarasTocadas.ToArray());

        Color[] Ocludo = new Color[1];

        NuevaCara = null;

        PuntosSeleccionnados[0] = Objeto.EdgeCenter(EdgesSeleccionado);
        Ocludo[0] = Color.black;
        for (int j = 0; j < Caraspropias.Count; j++)
        {
            pb_Face CaraoVerticepb_Face = Objeto.FacePTWtoFace(new FacePTW[] { Caraspropias[j] })[0];

            UVS_PTW prueba = new UVS_PTW(Objeto);

            pbVertexOps.AppendVerticesToFace(Objeto, CaraoVerticepb_Face, PuntosSeleccionnados, Ocludo, ref NuevaCara);

            prueba.toPbObject(ref Objeto);
            Objeto.RefreshAll(RefreshMask.All,true);
        }

        return Objeto.EdgesQueContienenPuntos(PuntosSeleccionnados);
    }
    /// <summary>
    /// Inserts all edge midpoints at once into each touched face. Only collisions are refreshed,
    /// and no UV snapshot is taken around the insertion.
    /// </summary>
    public static List<pb_Edge> AppendVerticesToFace_old(this pb_Object Objeto, List<pb_Edge> EdgesSeleccionados, out pb_Face NuevaCara)
    {
        List<EdgePTW> CompletaPTWSeleccionados = Objeto.EdgetoEdgePTW(EdgesSeleccionados);
        Vector3[] PuntosSeleccionnados = new Vector3[EdgesSeleccionados.Count];

        List<pb_Face> CarasTocadas = new List<pb_Face>();
        int ccPTW = CompletaPTWSeleccionados.Count;
        for (int j = 0; j < ccPTW; j++)
        {
            CarasTocadas = Objeto.DameCarasqueContieneEdgePTW(CompletaPTWSeleccionados[j], true);
        }
        List<FacePTW> Caraspropias = Objeto.FacetoFacePTW(CarasTocadas.ToArray());

        Color[] Ocludo = new Color[EdgesSeleccionados.Count];

        NuevaCara = null;

        for (int i = 0; i < EdgesSeleccionados.Count; i++)
        {
            PuntosSeleccionnados[i] = Objeto.EdgeCenter(EdgesSeleccionados[i]);
            Ocludo[i] = Color.black;
        }

        for (int j = 0; j < Caraspropias.Count; j++)
        {
            pb_Face CaraoVerticepb_Face = Objeto.FacePTWtoFace(new FacePTW[] { Caraspropias[j] })[0];

            pbVertexOps.AppendVerticesToFace(Objeto, CaraoVerticepb_Face, PuntosSeleccionnados, Ocludo, ref NuevaCara);
          
            
            Objeto.RefreshAll(RefreshMask.Collisions);
        }

        return Objeto.EdgesQueContienenPuntos(PuntosSeleccionnados);
    }
    #endregion


    /// <summary>
    /// Unites, without repeats, the edges found for each point.
    /// </summary>
    public static List<pb_Edge> EdgesQueContienenPuntos(this pb_Object Objeto, Vector3[] puntos)
    {
        List<pb_Edge> EdgesporPuntos = new List<pb_Edge>();
        for (int i = 0; i < puntos.Length; i++)
        {
            List<pb_Edge> Edges = Objeto.EdgesQueContienenPunto(puntos[i]);
            for (int j = 0; j < Edges.Count; j++)
            {
                EdgesporPuntos.AddIfnoExist(Edges[j]);
            }
        }
        return EdgesporPuntos;
    }

    /// <summary>
    /// Tests every per-face edge by its endpoint positions with EdgePTW.ContienePunto and adds
    /// matches through AddIfnoExist.
    /// </summary>
    public static List<pb_Edge> EdgesQueContienenPunto(this pb_Object Objeto, Vector3 punto)
    {
        List<pb_Edge> Edges = Objeto.DameTodoslosEdges();
        List<pb_Edge> SelectionadasEdge = new List<pb_Edge>();

        int cc = Edges.Count;
        for (int i = 0; i < cc; i++)
        {
            if (EdgePTW.ContienePunto(Objeto.EdgetoEdgePTW(Edges[i]), punto))
                SelectionadasEdge.AddIfnoExist(Edges[i]);
        }

        return SelectionadasEdge;
    }
    /// <summary>
    /// Concatenates each face's edges in face order without removing repeats, so an edge shared by
    /// two faces appears once per face.
    /// </summary>
    public static List<pb_Edge> DameTodoslosEdges(this pb_Object Objeto)
    {
        List<pb_Edge> Edges = new List<pb_Edge>();

        int cc = Objeto.faceCount;
        for (int i = 0; i < cc; i++)
        {
            int len = Objeto.faces[i].edges.Length;
            for (int j = 0; j < len; j++)
            {
                Edges.Add(Objeto.faces[i].edges[j]);
            }
        }
        return Edges;
    }

    /// <summary>
    /// Uses Unity's Vector3 ==, which treats points closer than about 1e-5 as equal, unlike the
    /// exact component test in DameVerticesIndiceFromPosition.
    /// </summary>
    public static bool CaraConVertice(this pb_Object Objeto, pb_Face Cara, Vector3 Vertice)
    {
        pb_Face Cara1 = Cara;
        int LenEdge = Cara1.edges.Length;
        for (int i = 0; i < LenEdge; i++)
        {
            if (Objeto.vertices[Cara1.edges[i].x] == Vertice || Objeto.vertices[Cara1.edges[i].y] == Vertice)
                return true;
        }
        return false;
    }
    #region Buscar Cara.
    /// <summary>
    /// Cycles through the faces that contain the edge: numero modulo their count picks one. For
    /// example, with two faces, 0 gives face 0, 1 gives face 1, and 2 gives face 0 again with
    /// SuperadaUltimaCara true. With no faces it returns null, -1 and true.
    /// </summary>
    public static pb_Face DameCaraConEdge(this pb_Object Objeto, pb_Edge Edge, int numero, out bool SuperadaUltimaCara, out int CaraNumeroSeleccionada)
    {
        int lenCaras = Objeto.faceCount;
        List<pb_Face> CaraeCtractadas = new List<pb_Face>();
        for (int i = 0; i < lenCaras; i++)
        {
            if (Objeto.faces[i].CaraConEdge(Objeto, Edge))
                CaraeCtractadas.Add(Objeto.faces[i]);
        }
        if (CaraeCtractadas.Count > 0)
        {
            SuperadaUltimaCara = (numero >= CaraeCtractadas.Count);
            CaraNumeroSeleccionada = numero % CaraeCtractadas.Count;
            return CaraeCtractadas[CaraNumeroSeleccionada];
        }
        CaraNumeroSeleccionada = -1;
        SuperadaUltimaCara = true;

        return null;
    }
    #endregion

    /// <summary>
    /// In exact mode the face must have as many edges as given, both before and after dropping
    /// edges whose conversion failed. In partial mode both counts are ignored, and the final
    /// comparison is left to EdgePTW.TienenlaMismaNormalizacion.
    /// </summary>
    public static bool CaraConEdgesPTW(this pb_Object Objeto, pb_Face Cara, EdgePTW[] edges, bool EdgesParciales)
    {
        if (!EdgesParciales && Cara.edges.Length != edges.Length)
            return false;
        List<EdgePTW> CompletaPTW = new List<EdgePTW>();
        int len = Cara.edges.Length;
        for (int j = 0; j < len; j++)
        {
            EdgePTW E = Objeto.EdgetoEdgePTW(Cara.edges[j]);
            if (E.IsValid)
            {
                CompletaPTW.Add(E);
            }
        }
        if(!EdgesParciales && CompletaPTW.Count != edges.Length)
        { 
            
            return false;
        }

        return EdgePTW.TienenlaMismaNormalizacion(edges, CompletaPTW, EdgesParciales);
    }
 
    /// <summary>
    /// Every index in a shared-index group points at the same position, so the first entry's local
    /// position stands for the whole group.
    /// </summary>
    public static Vector3 sharedIndicesValue(this pb_Object objeto,pb_IntArray shareindice)
    {
        return objeto.vertices[shareindice.array[0]];
    }
}
