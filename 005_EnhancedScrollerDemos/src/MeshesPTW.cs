/*
 * Gathers the meshes of one placed asset into an ordered list of entries, each pairing a mesh with
 * its transform and filter wrapper, or wraps a single ProBuilder object. The MeshInit overloads
 * turn their different inputs into an array of MeshFiltersLODPTW and pass it to the array
 * overload. That overload rebuilds the list, sets the kind, recomputes vertexCount and marks the
 * vertex caches dirty. vertices and verticesRealworld return the concatenated vertices in object
 * or world space from caches rebuilt only when empty or dirty. ToBytes switches on the asset's
 * kind to produce the bytes, the XML and the MallaToSave records used when saving.
 */
using MoonSharp.Interpreter;
using ProBuilder2.Common;
using UnityEngine;
using System.Collections.Generic;
using System;
[Serializable]
public class MeshFilterTransformMeshPTW
{
    public Mesh Mesh;
    public Transform Transform;
    public MeshFiltersLODPTW MeshFilter;
    /// <summary>
    /// The transform and sharedMesh are read once, here; a later change to the filter's mesh is not
    /// seen until a new entry is built.
    /// </summary>
    public MeshFilterTransformMeshPTW(MeshFiltersLODPTW meshfilter)
    {
        MeshFilter = meshfilter;
        Transform = meshfilter.transform;
        Mesh = MeshFilter.sharedMesh;
    }
}
[Serializable]
public class MeshesPTW
{
    /// <summary>
    /// The kind lives in AssetMesh.TipoMaya, so AssetMesh must be assigned before this property is
    /// read or written, including from inside the MeshInit overloads.
    /// </summary>
    public TipodeMayaMeshMaker TipodeMayaMeshMaker {
        get { return AssetMesh.TipoMaya; }
        set { AssetMesh.TipoMaya = value; }}
    public bool VerticesSoldados;
    public bool FromShape;
    private List<Light> Luces = new List<Light>();
    /// <summary>
    /// Order matters: entry 0 is the main mesh for Mesh(), verticesToLocalposition and ToBytes, and
    /// the vertex arrays are concatenated in this order.
    /// </summary>
    public List<MeshFilterTransformMeshPTW> Mallas = new List<MeshFilterTransformMeshPTW>();
    private pb_Object _pb_object;
    public AssetMesh AssetMesh;

    /// <summary>
    /// Only UpdateVertexCount changes this, so it reflects the meshes as they were at the last
    /// MeshInit, not later edits to them.
    /// </summary>
    public int vertexCount;

    public Mesh Mesh() {

        try {
            // Uses Unity's object truth test, so a destroyed ProBuilder object counts as absent
            // and the first list entry is used instead.
            if (pb_object)
                return pb_object.msh;

            else if (Mallas.Count > 0)
                return Mallas[0].Mesh;

            else
                return null;
        } catch (Exception e) {

            // The error is logged and the method falls through to return null.
            DebugPTW.logError("Error en Mesh(): ", e);
        }

        return null;

    }

    /// <summary>
    /// A null object is ignored. Otherwise the list is replaced by one entry that points at the
    /// ProBuilder mesh and transform, and the type is forced to Pb_object.
    /// </summary>
    public void MeshInit(pb_Object pb_Object1) {
        if (pb_Object1 != null)
        {
            Mallas.Clear();
            pb_object = pb_Object1;
            var mf = new MeshFilterTransformMeshPTW(new MeshFiltersLODPTW(pb_Object1.gameObject, null));
            mf.Mesh = pb_object.msh;
            mf.Transform = pb_object.transform;
            Mallas.Add(mf);
            TipodeMayaMeshMaker = TipodeMayaMeshMaker.Pb_object;
            UpdateVertexCount();
        }

     
    }
    public void MeshInit(MeshFilter[] Meshfilters, TipodeMayaMeshMaker TipodeMayaMeshMaker, AssetMesh AssetMesh) {
        // AssetMesh is assigned before delegating because the kind setter writes into it.
        this.AssetMesh = AssetMesh;
        MeshInit(Meshfilters, TipodeMayaMeshMaker);
       
    }
    public void MeshInit(List<MeshFilter> MeshFilters, AssetMesh AssetMesh) {

        if (MeshFilters != null)
        {
            this.AssetMesh = AssetMesh;
            // An existing kind is kept; only an unset kind defaults to NuevoXML.
            if (TipodeMayaMeshMaker == TipodeMayaMeshMaker.nulo)
                TipodeMayaMeshMaker = TipodeMayaMeshMaker.NuevoXML;

            int M = MeshFilters.Count;
            var mfs = new MeshFiltersLODPTW[M];
            for (int i = 0; i < M; i++)
            {
                // Unlike the array overload, null filters are not skipped here.
                mfs[i] = new MeshFiltersLODPTW(MeshFilters[i]);
            }
            MeshInit(mfs, TipodeMayaMeshMaker);
        }

    }

    public void MeshInit(MeshFilter[] Meshfilters, TipodeMayaMeshMaker TipodeMayaMeshMaker) {

        var L = Meshfilters.Length;
        var mfs = new List<MeshFiltersLODPTW>();
        for (int i = 0; i < L; i++)
        {
            // Null filters are dropped, so the list can end up shorter than the input array.
            if (Meshfilters[i] != null)
            {
                mfs.Add(new MeshFiltersLODPTW(Meshfilters[i]));

            }


        }
        MeshInit(mfs.ToArray(), TipodeMayaMeshMaker);

    }

    public void MeshInit(MeshFilter MeshFilter, TipodeMayaMeshMaker TipodeMayaMeshMaker) {
        MeshInit(new MeshFiltersLODPTW(MeshFilter), TipodeMayaMeshMaker);
    }
    public void MeshInit(MeshFiltersLODPTW MeshFilter, TipodeMayaMeshMaker TipodeMayaMeshMaker) {
        MeshFiltersLODPTW[] M = { MeshFilter };
        MeshInit(M, TipodeMayaMeshMaker);

    }
    /// <summary>
    /// Every MeshInit path ends here: the list is cleared and refilled in input order. pb_object is
    /// not touched, so if one was set earlier Mesh() still returns its mesh.
    /// </summary>
    public void MeshInit(MeshFiltersLODPTW[] MeshFilters, TipodeMayaMeshMaker TipodeMayaMeshMaker) {

        Mallas.Clear();
        this.TipodeMayaMeshMaker = TipodeMayaMeshMaker;
        var L = MeshFilters.Length;
        for (int i = 0; i < L; i++)
        {
            MeshAdd(MeshFilters[i]);

        }

        UpdateVertexCount();
    }
    public void MeshInit(List<MeshFiltersLODPTW> MF, AssetMesh AssetMesh, TipodeMayaMeshMaker TipodeMayaMeshMaker) {
        this.AssetMesh = AssetMesh;
        // The kind is written here and again by the array overload; both writes go to
        // AssetMesh.TipoMaya.
        this.TipodeMayaMeshMaker = TipodeMayaMeshMaker;
        MeshInit(MF.ToArray(), TipodeMayaMeshMaker);
    }
    public void MeshInit(List<MeshFiltersLODPTW> MeshFilters, AssetMesh AssetMesh) {

        if (MeshFilters != null)
        {
            if (TipodeMayaMeshMaker == TipodeMayaMeshMaker.nulo)
                TipodeMayaMeshMaker = TipodeMayaMeshMaker.NuevoXML;

            MeshInit(MeshFilters, AssetMesh, TipodeMayaMeshMaker);
        }

    }

    private void MeshAdd(MeshFiltersLODPTW Meshfilter) {
        var mf = new MeshFilterTransformMeshPTW(Meshfilter);
        Mallas.Add(mf);

    }

    /// <summary>
    /// A new list is built on each read, one entry per list item in order, and it can contain null
    /// meshes.
    /// </summary>
    public List<Mesh> Meshes {
        get {
            List<Mesh> ms = new List<Mesh>();

            int T = Mallas.Count;
            for (int i = 0; i < T; i++)
            {
                MeshFilterTransformMeshPTW M = Mallas[i];
                ms.Add(M.Mesh);
            }

            return ms;
        }
    }

    public pb_Object pb_object {
        get => _pb_object;
        private set => _pb_object = value;
    }

    /// <summary>
    /// Returns the world-space vertex nearest to PosicionVertice across all meshes, with the filter
    /// that owns it and the vertex's index within that filter's mesh.
    /// </summary>
    public Vector3 SelectNearVertexPosition(Vector3 PosicionVertice, DrawPoligonoPTWObjeto_Controller Llamador, out MeshFilter MeshFilter, out int VertexIndex) {
        float Distance = float.MaxValue;
        Vector3 ChangedPosition = Vector3.zero;
        // Rebuilds the list from the ProBuilder object first so the search sees its current mesh.
        if (pb_object != null)
            MeshInit(pb_object);
        if (Mallas.Count > 0)
        { // si tiene más de 1 mesh, hay que hacer la distancia luego
            VertexIndex = 0; ChangedPosition = Vector3.zero;
            int T = Mallas.Count;
            MeshFilterTransformMeshPTW Menor = null;
            for (int i = 0; i < T; i++)
            {

                // Each mesh is searched in world space through its own transform, so meshes under
                // different transforms can be compared by distance.
                Vector3 v = Mallas[i].Mesh.SelectNearVertexPosition(PosicionVertice, Mallas[i].Transform.localToWorldMatrix, out int vi);
                float d = Vector3.Distance(v, PosicionVertice);
                // The strict comparison keeps the earlier entry on a tie. Example: nearest
                // vertices at 0.5 in entry 0 and 0.2 in entry 1 select entry 1 and its vertex
                // index.
                if (Distance > d)
                {
                    Distance = d;
                    ChangedPosition = v;
                    Menor = Mallas[i];
                    VertexIndex = vi;
                }

            }
            MeshFilter = Menor.MeshFilter.MF;
            return ChangedPosition;
        }
        else
        {
            VertexIndex = 0;
            // This branch runs only with an empty list, so it returns the caller's position and
            // the caller's filter with index 0.
            ChangedPosition = Mallas.Count == 0 ? Llamador.transform.position : Mallas[0].Mesh.SelectNearVertexPosition(PosicionVertice, Mallas[0].Transform.localToWorldMatrix, out VertexIndex);
            MeshFilter = Llamador.MeshFilter;
            return ChangedPosition;
        }
    }

    public Vector3[] verticesToLocalposition(Vector3[] Vertices) {
        
        // Uses entry 0's transform for every vertex, so the list must be non-empty. The input
        // array is overwritten in place and returned.
        Matrix4x4 matrix = Mallas[0].Transform.worldToLocalMatrix;
        var L = Vertices.Length;
        for (int v = 0; v < L; v++)
            Vertices[v] = matrix.MultiplyPoint3x4(Vertices[v]);

        return Vertices;
    }

    /// <summary>
    /// Concatenates each mesh's object-space vertices in list order. Example: meshes of 4 and 6
    /// vertices give 10 entries, and the second mesh's vertex 0 sits at index 4.
    /// </summary>
    public Vector3[] vertices() {
  
        // Vertices en objeto
        if (_vertices.Length == 0 || dirty)
        {
            List<Vector3> vertices = new List<Vector3>();
            // Entry 0 takes the ProBuilder object's current mesh, which requires the list to hold
            // at least one entry.
            if (pb_object != null)
                Mallas[0].Mesh = pb_object.msh;
            var L = Mallas.Count;
            for (int i = 0; i < L; i++)
            {
                // A null entry is removed and collection restarts from the first entry with the
                // vertices gathered so far discarded.
                if (Mallas[i] == null)
                {
                    Mallas.RemoveAt(i);
                    L = Mallas.Count;
                    i = 0;
                    vertices.Clear();
                }

                var verts = Mallas[i] != null ? Mallas[i].Mesh.vertices(): null;
                
                vertices.AddRange(verts);

            }
            _vertices = vertices.ToArray();
            // A change consumed here also empties the world-space cache, so it is rebuilt too.
            if (dirty)
                _verticesRealworld = new Vector3[0];
            
            dirty = false;
        }

        return _vertices;
    }

    /// <summary>
    /// Vertex in global position
    /// </summary>
    public Vector3[] verticesRealworld(bool ignorarTraslacion = false) {

        

        // Same cache rule as vertices(), but each mesh goes through its transform's
        // localToWorldMatrix.
        if (_verticesRealworld.Length == 0 || dirty)
        {
            List<Vector3> vertices = new List<Vector3>();
            if (pb_object != null)
                Mallas[0].Mesh = pb_object.msh;
            var L = Mallas.Count;
            for (int i = 0; i < L; i++)
            {
                if (Mallas[i] == null || Mallas[i].Mesh == null)
                {
                    Mallas.RemoveAt(i);
                    L = Mallas.Count;
                    i = 0;
                    vertices.Clear();
                }
                var p = Mallas[i].Transform.position;
                // Moving the transform to the origin drops the translation from the matrix,
                // leaving rotation and scale. The cache does not record this flag, so a cached
                // array is returned as built until dirty is set.
                if (ignorarTraslacion)
                    Mallas[i].Transform.position = Vector3.zero;

                var verts = Mallas[i] != null ? Mallas[i].Mesh.vertices(Mallas[i].Transform.localToWorldMatrix) : null;
              
                // The saved position is put back so the scene object is left where it was.
                if (ignorarTraslacion)
                    Mallas[i].Transform.position = p;


                vertices.AddRange(verts);

            }
            _verticesRealworld = vertices.ToArray();
            // A change consumed here also empties the object-space cache, so it is rebuilt too.
            if (dirty)
                _vertices = new Vector3[0];
            dirty = false;
        }
       
        return _verticesRealworld;
    }

    /// <summary>
    /// Sums the vertex counts of entries whose mesh is set, and marks both caches for rebuild.
    /// </summary>
    private void  UpdateVertexCount() {
        vertexCount = 0;
        int T = Mallas.Count;
        for (int i = 0; i < T; i++)
        {

         if (Mallas[i].Mesh != null)
            vertexCount += Mallas[i] != null ? Mallas[i].Mesh.vertexCount : 0;
        }
        dirty = true;
    }

    /// <summary>
    /// Returns the mesh bytes and, through the out values, the XML node, the total byte size and
    /// the records to save. Which of these get filled depends on the asset's kind.
    /// </summary>
    internal byte[] ToBytes(out string xmlTotal, out int sizeinBytes,
        bool guardarCarasParaCargardeNuevoenSixMeshMaker, 
        out List<MallaToSave> MallaToSave, bool GenerarUVpintarRealTime) {
        MallaToSave =new List<MallaToSave>();    
        List<byte> bytes = new List<byte>();
        xmlTotal = "";
        sizeinBytes = 0;
        switch (AssetMesh.TipoMaya)
        {
            // These kinds produce nothing: empty bytes, empty XML and no records.
            case TipodeMayaMeshMaker.nulo:
            case TipodeMayaMeshMaker.mayamalla:
            case TipodeMayaMeshMaker.Configuradory3kt:
            case TipodeMayaMeshMaker.Ned:
                return bytes.ToArray();
            case TipodeMayaMeshMaker.Pb_object:
                {
                    var MS = new MallaToSave();
                    MS.Tipo = AssetMesh.TipoMaya;
                    MS.VerticesSoldados = VerticesSoldados;
                    MS.FromShape = FromShape;
               
                    // The ProBuilder mesh serializer fills MS through ref and returns the bytes;
                    // its XML becomes the record's xmlTotal.
                    bytes.AddRange(pb_object.msh.ToBytes(out xmlTotal, out sizeinBytes,
                        pb_object.GetComponent<MeshRenderer>(), guardarCarasParaCargardeNuevoenSixMeshMaker, ref MS, this.TipodeMayaMeshMaker, GenerarUVpintarRealTime));

                    MallaToSave.Add(MS);

                    MS.xmlTotal = xmlTotal;

                    
                    return bytes.ToArray();
                }
            // Every case that breaks continues after the switch into the generic record built
            // below.
            case TipodeMayaMeshMaker.MallaCuerpo:
            case TipodeMayaMeshMaker.MallaAnidada:
            case TipodeMayaMeshMaker.CuerpoEnemigosConcreto:
                break;
            case TipodeMayaMeshMaker.markPos:
                break;
            case TipodeMayaMeshMaker.posFinal:
                break;
            case TipodeMayaMeshMaker.WPP:
                break;
            case TipodeMayaMeshMaker.WPP_Controller:
                break;
            case TipodeMayaMeshMaker.PuntosFinReset:
            case TipodeMayaMeshMaker.PuntosViaje:
                break;
            case TipodeMayaMeshMaker.MallaGratis:
                break;
            case TipodeMayaMeshMaker.Objetos:
            case TipodeMayaMeshMaker.QUADS:
                break;
            // A store object (CintaMain .CargarFichero CrearObjetoFromAsset) is saved as its AssetDB and bundle XML, under the kind
            // LoadMeshMakerFile.CargarMallas reads back (MeshMakerPTWSinMesh) and CintaMain .CargarObjetosFichero instances from its bundle.
            case TipodeMayaMeshMaker.SingleObject_FromAsset:
            case TipodeMayaMeshMaker.NuevoXML:
                {
                    // Assets from the game folder are not written out, so no record is added.
                    if (AssetMesh.IsGameFolder)
                        return bytes.ToArray();

                    var MS = new MallaToSave();
                    MS.Tipo = AssetMesh.TipoMaya;
                    MS.AssetDB = AssetMesh.AssetDB;
                    MallaToSave.Add(MS);

                    PTW_XML XML = new PTW_XML();
                    var assetDbxml = AssetMesh.AssetDB.ToXML();
                    // No mesh bytes are written for this kind, so the size node is zero and the
                    // written kind is MeshMakerPTWSinMesh rather than the asset's own.
                    XML.CrearNodo("sizebytes", "0");
                    XML.CrearNodo("n", AssetMesh.AssetDB.AssetName);
                    XML.CrearNodo("T", (int)TipodeMayaMeshMaker.MeshMakerPTWSinMesh);
                    XML.XML.Append(assetDbxml);
                    XML.CrearNodo("XMLAssetDB", AssetMesh.XMLAssetDB);
                    xmlTotal = XML.CrearNodoFinal("mesh", XML.XML).ToString();
                    MS.xmlTotal = xmlTotal;
                }
                return bytes.ToArray();
            case TipodeMayaMeshMaker.BolasK3MU:
            case TipodeMayaMeshMaker.PanelDiabule:
                {
                    string xmlTotaltemp = "";
                    int sizebytestemp = 0;
                    var MS = new MallaToSave();
                    MS.Tipo = AssetMesh.TipoMaya;

                    // The first mesh is serialized as the main mesh; its XML is kept aside to be
                    // unwrapped below.
                    bytes.AddRange(Mallas[0].Mesh.ToBytes(out xmlTotaltemp, out sizebytestemp,
                                        Mallas[0].Transform.GetComponent<MeshRenderer>(),
                                        guardarCarasParaCargardeNuevoenSixMeshMaker,
                                        ref MS,
                                        this.TipodeMayaMeshMaker, GenerarUVpintarRealTime));
                    MallaToSave.Add(MS);

                    sizeinBytes += sizebytestemp;


                    var childs = Mallas.Count;
                    var sb = new System.Text.StringBuilder();
                    string xmlPart = "";

                    // Diferente al original porque ponemos los otros dentro de meshs,
                    // para que así lo pueda añadir cuando carga variables, soporte para
                    // la bala y el panel del diabule

                    for (int a = 1; a < childs; a++)
                    {
                        // Each further mesh adds its bytes and size, and its XML is collected for
                        // the meshs node.
                        bytes.AddRange(Mallas[a].Mesh.ToBytes(out xmlPart, out sizebytestemp,
                            Mallas[a].Transform.GetComponent<MeshRenderer>(),
                            guardarCarasParaCargardeNuevoenSixMeshMaker,
                            ref MS,
                            this.TipodeMayaMeshMaker, GenerarUVpintarRealTime));

                        MallaToSave.Add(MS);


                        sizeinBytes += sizebytestemp;
                        sb.Append(xmlPart);
                    }
                    PTW_XML XML = new PTW_XML();
                    // The main mesh's wrapper tags are stripped so that the other meshes can sit
                    // inside the same node. Example: with 3 meshes, mesh 0's content is at the top
                    // level and meshes 1 and 2 are inside meshs, all wrapped in one mesh node.
                    xmlTotaltemp = xmlTotaltemp.Replace("<mesh>", "");
                    xmlTotaltemp = xmlTotaltemp.Replace("</mesh>", "");
                    xmlTotaltemp += XML.CrearNodo("meshs", sb, false)?.ToString();
                    xmlTotal = XML.CrearNodoFinal("mesh", xmlTotaltemp).ToString();
                    MS.xmlTotal = xmlTotal;

                }
                return bytes.ToArray();

            case TipodeMayaMeshMaker.Road:
                // The road's own serializer is given the list first, then one more record with the
                // controller's XML is appended.
                AssetMesh.Controller.Road.Tobytes(ref MallaToSave);
                
                MallaToSave MSR = new MallaToSave();
                MSR.AssetDB = AssetMesh.AssetDB;
                MSR.Tipo = AssetMesh.TipoMaya;
                MSR.xml =  AssetMesh.Controller.EspecificoToXML();
                MallaToSave.Add(MSR);

                PTW_XML R = new PTW_XML();
                R.CrearNodo("sizebytes", "0");
                // Like VW and City, this writes a fixed name, the kind and the controller XML,
                // with no mesh bytes and size zero.
                R.CrearNodo("n", "Spline_Road");
                R.CrearNodo("T", (int)(TipodeMayaMeshMaker.Road));
                R.CrearNodo("XMLAssetDB", MSR.xml);
                xmlTotal = R.CrearNodoFinal("mesh", R.XML).ToString();
                MSR.xmlTotal = xmlTotal;

                return bytes.ToArray();

            case TipodeMayaMeshMaker.nextSceneCollider:
                break;
            case TipodeMayaMeshMaker.VW:
               { 
                MallaToSave MSV = new MallaToSave();
                MSV.AssetDB = AssetMesh.AssetDB;
                MSV.Tipo = AssetMesh.TipoMaya;
                MSV.xml = AssetMesh.Controller.EspecificoToXML();
                MallaToSave.Add(MSV);

                PTW_XML V = new PTW_XML();
                V.CrearNodo("sizebytes", "0");
                V.CrearNodo("n", "VW");
                V.CrearNodo("T", (int)(TipodeMayaMeshMaker.VW));
                V.CrearNodo("XMLAssetDB", MSV.xml);
                xmlTotal = V.CrearNodoFinal("mesh", V.XML).ToString();
                MSV.xmlTotal = xmlTotal;

                }
                return bytes.ToArray();
            case TipodeMayaMeshMaker.City:
                {
                    MallaToSave MSV = new MallaToSave();
                    MSV.AssetDB = AssetMesh.AssetDB;
                    MSV.Tipo = AssetMesh.TipoMaya;
                    MSV.xml = AssetMesh.Controller.EspecificoToXML();
                    MallaToSave.Add(MSV);

                    PTW_XML V = new PTW_XML();
                    V.CrearNodo("sizebytes", "0");
                    V.CrearNodo("n", "City");
                    V.CrearNodo("T", (int)(TipodeMayaMeshMaker.City));
                    V.CrearNodo("XMLAssetDB", MSV.xml);
                    xmlTotal = V.CrearNodoFinal("mesh", V.XML).ToString();
                    MSV.xmlTotal = xmlTotal;

                }
                return bytes.ToArray();
        }

        // The warning is logged for every kind that reaches this point, including those listed
        // with a plain break above.
        DebugPTW.LogWarning(AssetMesh.TipoMaya.ToString() + " :: MeshesPTW.ToBytes default!!!");
        {
            var MS = new MallaToSave();
            MS.AssetDB = AssetMesh.AssetDB;
            MS.Tipo = AssetMesh.TipoMaya;
            // This is null when the asset has no controller, and the node is still written. A lake
            // has none: it carries its water's XML, which its load reads (EnviromentPTW.CrearAguaFromXML).
            MS.xml = AssetMesh.TipoMaya == TipodeMayaMeshMaker.Water ? AssetMesh.Controller.Objeto.GetComponentInChildren<AguaVolumetricaPTW>(true).ToXML() : AssetMesh.Asset.ControllerAsset?.ToXML_Especifico();
            MallaToSave.Add(MS);

            PTW_XML X = new PTW_XML();
            X.CrearNodo("sizebytes", "0");
            X.CrearNodo("n", "DefaultMesh");
            // Unlike NuevoXML, the node here carries the asset's own kind.
            X.CrearNodo("T", (int)AssetMesh.TipoMaya);
            X.CrearNodo("XMLAssetDB", MS.xml);
            xmlTotal = X.CrearNodoFinal("mesh", X.XML).ToString();
            MS.xmlTotal = xmlTotal;

            return bytes.ToArray();
        }
    }

    /// <summary>
    /// Object-space and world-space vertex caches; an empty array means the cache has not been
    /// built yet.
    /// </summary>
    private Vector3[] _vertices  = new Vector3[0];
    private Vector3[] _verticesRealworld = new Vector3[0];

    /// <summary>
    /// Starts true so the first read builds a cache. Reading one cache clears this flag and empties
    /// the other cache, so the other is rebuilt on its next read because its length is zero.
    /// </summary>
    public bool dirty = true; 
}
