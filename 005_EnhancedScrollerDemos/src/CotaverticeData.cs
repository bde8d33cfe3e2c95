/*
 * Ties a dimension to one point of a mesh: an asset id, a mesh index, and a vertex or face index.
 * It caches that vertex's mesh-space position and exposes it in world and local space through
 * Transformada. Every position getter returns Vector3.zero when there is no transform. Setting
 * PosicionRealVerticeenMaya writes into the mesh, notifies AvisarA and re-reads the vertex. Only
 * the identifying indices and the offset are saved to and loaded from XML.
 */
using UnityEngine;
using System.Text;
using ProBuilder2.Common;

[System.Serializable]
public class CotaverticeData
{
    public TipoCotaPTW TipoCota;
    public AssetMesh   AssetMesh;
    public long        IDAsset;
    public Mesh        Mesh;
    public Transform   Transformada;
    public int         Vertice_or_Face_Index = 0;
    public Vector3             PosicionReal;
    private Vector3            verticeposition;
    public Vector3             OffsetPosicion;
    internal int               IndexMesh = 0;
    public GameObject          AvisarA;

    /// <summary>
    /// Mesh, Transformada, AssetMesh, AvisarA and TipoCota are not written; a loaded entry has to
    /// get them again from its owner.
    /// </summary>
    public StringBuilder ToXML()
    {
        PTW_XML r = new PTW_XML();
        r.CrearNodo("IDAsset", IDAsset);
        r.CrearNodo("Vi", Vertice_or_Face_Index);
        r.CrearNodo("IM", IndexMesh);
        r.CrearNodo("of", OffsetPosicion);
        return r.CrearNodoFinal("V", r.XML);
    }

    public void FromXML(string xml)
    {
        PTW_XML c = new PTW_XML(xml);
        IDAsset               = c.Nodo("IDAsset").ToLong();
        Vertice_or_Face_Index = c.Nodo("Vi").ToINT();
        IndexMesh             = c.Nodo("IM").ToINT();
        OffsetPosicion        = c.Nodo("of").toVector3();
    }

    public Vector3 PosicionVertice
    {
        get
        {
            if (Transformada != null)
            {
                return (Transformada.localToWorldMatrix.MultiplyPoint3x4(verticeposition));
            }
            else
            {
                return (Vector3.zero);
            }
        }

    }

    /// <summary>
    /// Maps the cached vertex to world space and then subtracts OffsetPosicion, so it differs from
    /// PosicionVertice only by that offset.
    /// </summary>
    public Vector3 PosicionRealMundo
    {
        get
        {
            if (Transformada != null)
            {
                return (Transformada.localToWorldMatrix.MultiplyPoint3x4(PosicionRealVerticeenMaya) - OffsetPosicion);
            }
            else
            {
                return (Vector3.zero);
            }
        }
    }
    public Vector3 PosicionLocalReal
    {
        get
        {
            if (Transformada != null)
            {
                return (Transformada.worldToLocalMatrix.MultiplyPoint3x4( PosicionRealMundo));
            }
            else
            {
                return (Vector3.zero);
            }
        }
    }
    /// <summary>
    /// Maps the world position straight back through the inverse matrix, so the result is the
    /// cached vertex position itself.
    /// </summary>
    public Vector3 PosicionLocal
    {
        get
        {
            if (Transformada != null)
            {
                return (Transformada.worldToLocalMatrix.MultiplyPoint3x4(PosicionVertice));
            }
            else
            {
                return (Vector3.zero);
            }
        }
    }
    public Vector3 PosicionRealVerticeenMaya
    {
        get { return verticeposition; }
        // Needs Mesh, Transformada and AvisarA to be set. The current world position is taken
        // before anything changes, because DameIndices uses it to find which mesh indices to
        // overwrite. Only then is the vertex re-read.
        set
        {
            Vector3 pos = PosicionVertice;
            MeshExtensions.SetVertexValue(Mesh, value, MeshExtensions.DameIndices(Mesh,pos, Transformada.localToWorldMatrix));
            AvisarA.SendMessage("VerticeCambiado_MSG");
            UpdateVertexData();
        }
    }

    public bool Editable
    {
        get { return AssetMesh.Editable; }
    }

    public Vector3 WorldPosition(Vector3 LocalPosition)
    {
        if (Transformada != null)
        {
            return (Transformada.localToWorldMatrix.MultiplyPoint3x4(LocalPosition));
        }
        else
        {
            return (Vector3.zero);
        }
    }

    /// <summary>
    /// assetMesh must be non-null here because IDAsset is read from it. OffsetPosicion is reset
    /// after the first vertex read.
    /// </summary>
    public CotaverticeData(Mesh Mesh, Transform Transformada, int VerticeIndex, AssetMesh assetMesh, int IndexMesh,
        GameObject AvisarA, TipoCotaPTW TipoCota, Vector3 PosicionReal)
    {
        this.TipoCota       = TipoCota;
        this.Mesh           = Mesh;
        this.IndexMesh      = IndexMesh;
        this.AssetMesh      = assetMesh;
        this.IDAsset        = assetMesh.IDAsset;
        this.Transformada   = Transformada;
        Vertice_or_Face_Index = VerticeIndex;
        this.PosicionReal = PosicionReal;
        verticeposition        = Vector3.zero;
        this.AvisarA = AvisarA;
        UpdateVertexData();
        OffsetPosicion = Vector3.zero;
    }

    public CotaverticeData(MeshFilter Mesh, int VerticeIndex, AssetMesh assetMesh, int IndexMesh, GameObject AvisarA,
        TipoCotaPTW TipoCota)
    {
        Init(Mesh, VerticeIndex, assetMesh, IndexMesh, AvisarA, TipoCota);
    }

    /// <summary>
    /// A null MeshFilter leaves every field untouched. When assetMesh is null, IDAsset falls back
    /// to VerticeIndex.
    /// </summary>
    public void Init(MeshFilter Mesh, int VerticeIndex, AssetMesh assetMesh, int IndexMesh, GameObject AvisarA1,
        TipoCotaPTW TipoCota)
    {
        if (Mesh != null)
        {
            this.TipoCota       = TipoCota;
            this.Mesh           = Mesh.sharedMesh;
            this.IndexMesh      = IndexMesh;
            this.AssetMesh      = assetMesh;
            this.IDAsset        = (assetMesh != null) ? assetMesh.IDAsset : VerticeIndex;
            this.Transformada   = Mesh.transform;
            Vertice_or_Face_Index = VerticeIndex;
            verticeposition         = Vector3.zero;
            AvisarA = AvisarA1;
            UpdateVertexData();
        }
    }

    /// <summary>
    /// Superficie entries hold a face index, so they keep zero instead of indexing Mesh.vertices.
    /// Nothing is read when Mesh is null.
    /// </summary>
    internal void UpdateVertexData()
    {
        if (Mesh != null)
        {
            if (TipoCota != TipoCotaPTW.Superficie)
            {
                verticeposition = Mesh.vertices[Vertice_or_Face_Index];
            }
            else
            {
                verticeposition = Vector3.zero;
            }
        }
    }
}
