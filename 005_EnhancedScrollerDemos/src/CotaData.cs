/*
 * Holds one dimension (cota): its kind, display settings and a list of CotaverticeData points, and
 * turns them into a value. Valor picks the stored Distancia or Angulo, or the lazily computed
 * Superficie, according to TipoCota. UpdateMeshDataCotas and SetDirty raise the dirty flag, and
 * the next read of Superficie recomputes it. ToXML and FromXML write and read the same tags.
 * UpdateValor searches for a new position of the second vertex so that its distance to the first
 * matches a requested value, and writes that position back into the mesh.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ProBuilder2.Common;
using UnityEngine;

[System.Serializable]
public class CotaData
{
    public Vector3 OffsetCota = Vector3.zero;
    public Vector3 ScalaOffset = new Vector3(0.01f, 0.01f, 0.01f);
    public TipoMirarAPTW TipoMirarA;
    public TipoCotaPTW TipoCota;
    public Color     color = Color.green;
    public bool LookAtCamera = false;
    internal float Distancia = 0;
    public List<CotaverticeData> Vertices = new List<CotaverticeData>();
    public bool               ErrorCota = false;
    internal float            Angulo;
    float _superficie = 0f;
    /// <summary>
    /// Distancia and Angulo are returned as stored and are not computed in this class. Any TipoCota
    /// outside the three listed cases falls back to Distancia.
    /// </summary>
    public float Valor
    {
        get
        {
            switch (TipoCota)
            {
                case TipoCotaPTW.Distancia:
                    return Distancia;
                case TipoCotaPTW.Angulo:
                    return Angulo;
                case TipoCotaPTW.Superficie:
                    return Superficie;
                default:
                    return Distancia;
            }
        }
    }

    /// <summary>
    /// Cached value. It is recomputed only while dirty is true, and dirty starts true, so the first
    /// read always computes. Reading it is also what refreshes PosicionSuperficie, NormalCara,
    /// Tangente and BiTangente.
    /// </summary>
    public float Superficie
    {
        get
        {
            if (dirty)
            {
                _superficie = CalcularSuperficie();
                dirty = false;
            }
            return _superficie;
        }
    }

    /// <summary>
    /// Treats each entry's Vertice_or_Face_Index as a face index into the ProBuilder object, not as
    /// a vertex index. It sums AreadeCara over those faces and averages the returned face
    /// positions. For example, two faces at (0,0,0) and (2,0,0) give PosicionSuperficie (1,0,0).
    /// </summary>
    private float CalcularSuperficie()
    {
        int verticescount = Vertices.Count;
        if (verticescount > 0)
        {
            float suma = 0;
            PosicionSuperficie = Vector3.zero;
            for (int i = 0; i < verticescount; i++)
            {
                pb_Object pbo = Vertices[i].AssetMesh.Controller.m_Mesh;
                Vector3   PosicionCara = Vector3.zero;
                suma += pb_ObjectExtensions.AreadeCara(pbo, pbo.faces[Vertices[i].Vertice_or_Face_Index],
                    pbo.transform.localToWorldMatrix, out PosicionCara);
                // NormalCara, Tangente and BiTangente are overwritten on each pass, so after the
                // loop they describe the last face in the list, in world directions.
                pb_Math.NormalTangentBitangent(pbo, pbo.faces[Vertices[i].Vertice_or_Face_Index],
                    out NormalCara, out Tangente, out BiTangente);
                NormalCara  = pbo.transform.TransformDirection(NormalCara);
                Tangente    = pbo.transform.TransformDirection(Tangente);
                BiTangente  = pbo.transform.TransformDirection(BiTangente);
                PosicionSuperficie += PosicionCara;
            }

            PosicionSuperficie /= verticescount;
            return suma;
        }

        // An empty list flags the error and yields 0. Because Superficie clears dirty anyway, that
        // 0 is kept until the flag is raised again.
        ErrorCota = true;
        return 0f;
    }
    internal Vector3          DireccionRecta;
    float                     DistanciaNueva;
    public bool Invertir = false;
    public Vector3 PosicionSuperficie = Vector3.zero;
    public Vector3 NormalCara;
    public Vector3 Tangente;
    public Vector3 BiTangente;
    //AlphaFondo
    public float AlphaFondo = 0.2f;
    //MultiplicadorEnPantalla
    internal float MultiplicadorEnPantalla = 1; 
    //DecimalesEnPantalla
    internal float _DecimalesEnPantalla = 2;
    public float DecimalesEnPantalla
    {
        get { return _DecimalesEnPantalla; }
        // Rebuilds the numeric format string with one "0" per whole step of value. For example, 3
        // gives "0.000" and 0 gives "0".
        set
        {
            _DecimalesEnPantalla = value;
            if (value != 0)
            {
                string q = "0.";
                for (int i = 0; i < value; i++)
                {
                    q += "0";
                }

                DecimalesEnPantallaFormatString = q;
            }
            else
            {
                DecimalesEnPantallaFormatString = "0";
            }
        }
    }
    //SufijoEnPantalla
    internal string SufijoEnPantalla = "";    
    internal string DecimalesEnPantallaFormatString = "0.00";
    bool dirty = true;
    string _vp = "0";
    public string ValorEnPantalla
    {
        get { return _vp; }
        set { _vp = value; }        
    }
    public void FromXML(string xml)
    {
        PTW_XML c = new PTW_XML(xml);
        // TipoCota is read before the vertices because VerticesFromXML hands it to each new
        // vertex.
        TipoCota = (TipoCotaPTW) c.ToINT(c.Nodo("T"));
        OffsetCota = StringExtensions.toVector3(c.Nodo("Ofs"));
        ScalaOffset = StringExtensions.toVector3(c.Nodo("SOf"));
        color = c.XMLtoColor(c.Nodo("C"));
        Vertices = VerticesFromXML(c.Nodo("Vs"), TipoCota);
        AlphaFondo = c.Nodo("Af").ToFloat();
        // MP, Dp and Sp use the three-argument Nodo with "1", "2" and "", which match the field
        // initializers. Dp goes through the property so the format string is rebuilt.
        MultiplicadorEnPantalla = c.Nodo("MP", "", "1").ToFloat();
        DecimalesEnPantalla = c.Nodo("Dp", "", "2").ToFloat();
        SufijoEnPantalla = c.Nodo("Sp", "", "");
        LookAtCamera = c.Nodo("LC").toBool();
        ValorEnPantalla = c.Nodo("VP");
    }

    /// <summary>
    /// Reads the first "V" node before the loop and the next one at the end of each pass. Each
    /// entry is built with a null MeshFilter, so Init sets nothing and only the fields that
    /// CotaverticeData.FromXML reads are filled. Mesh and Transformada stay null until
    /// UpdateMeshDataCotas supplies them.
    /// </summary>
    public List<CotaverticeData> VerticesFromXML(string xml,TipoCotaPTW tipoCota)
    {
        PTW_XML c = new PTW_XML(xml);
        List<CotaverticeData> tempList = new List<CotaverticeData>();
        string s = c.Nodo("V");
        while (!c.EOF)
        {
            CotaverticeData avertice = new CotaverticeData(null,0,null, 0, null, tipoCota);
            avertice.FromXML(s);
            tempList.Add(avertice);
            s = c.Nodo("V");
        }

        return tempList;
    }
    
    public StringBuilder ToXML()
    {
        PTW_XML r = new PTW_XML();
        r.CrearNodo("T", (int) TipoCota);
        r.CrearNodo("Ofs", OffsetCota);
        r.CrearNodo("SOf", ScalaOffset);
        r.CrearNodo("C", color);
        r.XML.Append(VerticesToXML());
        r.CrearNodo("Af",this.AlphaFondo);
        r.CrearNodo("MP",this.MultiplicadorEnPantalla);
        // Writes the backing field directly; FromXML routes the value back through the property
        // setter.
        r.CrearNodo("Dp",this._DecimalesEnPantalla);
        r.CrearNodo("Sp",this.SufijoEnPantalla);
        r.CrearNodo("LC",this.LookAtCamera);
        r.CrearNodo("VP",this.ValorEnPantalla);
        
        
        return r.CrearNodoFinal("CD", r.XML);
    }

    public StringBuilder VerticesToXML()
    {
        PTW_XML r = new PTW_XML();
        int vertexCount = Vertices.Count;
        for (int i = 0; i < vertexCount; i++)
        {
            r.XML.Append(Vertices[i].ToXML());
        }

        return r.CrearNodoFinal("Vs", r.XML);
    }

    /// <summary>
    /// Copies display settings only. TipoCota and Vertices on the target are left as they are.
    /// </summary>
    public void CopyTo(CotaData Target)
    {
        Target.AlphaFondo = AlphaFondo;
        Target.color = color;
        Target.OffsetCota = OffsetCota;
        Target.ScalaOffset = ScalaOffset;
        Target.MultiplicadorEnPantalla = MultiplicadorEnPantalla;
        Target.DecimalesEnPantalla = DecimalesEnPantalla;
        Target.SufijoEnPantalla = SufijoEnPantalla;
        Target.LookAtCamera = LookAtCamera;
        Target.ValorEnPantalla = ValorEnPantalla;
    }

    /// <summary>
    /// An entry matching on IDAsset, Vertice_or_Face_Index and IndexMesh is replaced in place, so
    /// its order in the list is kept; otherwise the entry is appended.
    /// </summary>
    public void AddVertice(CotaverticeData CotaData)
    {
        int v = Vertices.FindIndex(e =>
            e.IDAsset == CotaData.IDAsset && e.Vertice_or_Face_Index == CotaData.Vertice_or_Face_Index &&
            e.IndexMesh == CotaData.IndexMesh);
        if (v == -1)
        {
            Vertices.Add(CotaData);
        }
        else
        {
            Vertices[v] = CotaData;
        }
    }

    public void AddVerticeCotas(MeshFilter Mesh, int Vertice_or_Face_Index, AssetMesh AssetMesh, int indexMesh,
        GameObject AvisarA, TipoCotaPTW Tipocota)
    {
        // Duplicates are detected by index: the same vertex of the same mesh is added only once.
        if (Vertices.FindIndex(e => e.IDAsset == AssetMesh.IDAsset && e.IndexMesh == indexMesh &&
                                    e.Vertice_or_Face_Index == Vertice_or_Face_Index) == -1)
        {
            Vertices.Add(new CotaverticeData(Mesh, Vertice_or_Face_Index, AssetMesh, indexMesh, AvisarA, Tipocota));
        }
    }

    public void AddVerticeCotas(MeshFilter Mesh, int Vertice_or_Face_Index, AssetMesh AssetMesh, int indexMesh,
        GameObject AvisarA, TipoCotaPTW Tipocota, Vector3 PosicionReal)
    {
        // Unlike the other overload, duplicates here are matched by PosicionReal rather than by
        // index.
        if (Vertices.FindIndex(e => e.IDAsset == AssetMesh.IDAsset && e.IndexMesh == indexMesh &&
                                    e.PosicionReal == PosicionReal) == -1)
        {
            CotaverticeData avertice = new CotaverticeData(Mesh.sharedMesh, Mesh.transform, Vertice_or_Face_Index,
                AssetMesh, indexMesh, AvisarA, Tipocota, PosicionReal);
            Vertices.Add(avertice);
        }
    }

    internal void Refresh()
    {
        int verticescount = Vertices.Count;
        for (int i = 0; i < verticescount; i++)
        {
            Vertices[i].UpdateVertexData();
        }
    }

    /// <summary>
    /// Supplies a mesh and transform only to matching entries that have none yet, so references
    /// that are already set are kept. It then re-reads each matching vertex and marks Superficie
    /// for recomputation.
    /// </summary>
    internal void UpdateMeshDataCotas(Mesh meshModificado, Transform Transformada, long IDAsset, int IndexMesh)
    {
        int count = Vertices.Count;
        for (int i = 0; i < count; i++)
        {
            if (Vertices[i].IDAsset == IDAsset && Vertices[i].IndexMesh == IndexMesh)
            {
                if (Vertices[i].Mesh == null)
                {
                    Vertices[i].Mesh = meshModificado;
                    Vertices[i].Transformada = Transformada;
                }

                Vertices[i].UpdateVertexData();
            }
        }

        dirty = true;
    }

    /// <summary>
    /// Only distance dimensions with at least two vertices are handled. signo is -1 when the
    /// current value exceeds the target, which flips the direction of each step. Each pass moves
    /// Pos by NuevoValor and measures how far its distance to Pos0 is from the target.
    /// </summary>
    internal void UpdateValor(float nuevovalor1, int IteraconesMaximas)
    {
        if (TipoCota == TipoCotaPTW.Distancia && Vertices.Count >= 2)
        {
            Vector3 Dir = DireccionRecta;
            double nuevovalor = nuevovalor1;
            int signo = 1;
            if (Valor > nuevovalor)
            {
                signo = -1;
            }

            Vector3 NuevaPosicionPaR = Vertices[1].PosicionRealVerticeenMaya;
            Dir = Vertices[0].PosicionRealVerticeenMaya.Direccion(NuevaPosicionPaR);
            Vector3DD AntNuevoValor = new Vector3DD(Vector3.zero);
            Vector3DD NuevoValor    = new Vector3DD(Dir * 0.0000005f * signo);
            double Diferencia = Valor;
            int ContadorInteraciones = 0;
            bool finiterador = false;
            Vector3DD Pos = new Vector3DD(Vertices[1].PosicionRealVerticeenMaya);
            Vector3DD Pos0 = new Vector3DD(Vertices[0].PosicionRealVerticeenMaya);
            bool primerabajada = false;
            double DiferenciaActualDelta = 0;
            while (!finiterador)
            {
                Pos -= NuevoValor;
                DiferenciaActualDelta = System.Math.Abs(Vector3DD.Distance(Pos, Pos0) - nuevovalor);
                // While the gap is above 0.2, the step is rebuilt from Dir with a factor of
                // gap*0.001*signo, so a gap of 2 gives 0.002. If the new step is infinite, the
                // previous step is reused.
                if (DiferenciaActualDelta > 0.2f)
                {
                    NuevoValor = new Vector3DD(Dir,DiferenciaActualDelta * 0.001 * signo);
                    if (NuevoValor.isInfinity())
                    {
                        NuevoValor = AntNuevoValor;
                    }
                }
                else if(!primerabajada)
                {
                    NuevoValor = new Vector3DD(Dir * 0.0000001f * signo);
                    if (NuevoValor.isInfinity())
                    {
                        NuevoValor = AntNuevoValor;
                    }

                    primerabajada = true;
                }

                // The loop stops when the gap is below 0.00001 or the pass count exceeds
                // IteraconesMaximas.
                if ((DiferenciaActualDelta < 0.00001f) || (ContadorInteraciones > IteraconesMaximas))
                {
                    finiterador = true;
                }

                ContadorInteraciones += 1;
                AntNuevoValor = NuevoValor;
            }

            // The position is written back only when the loop stopped within the cap. Writing it
            // goes through the PosicionRealVerticeenMaya setter, which edits the mesh and notifies
            // AvisarA.
            if (ContadorInteraciones <= IteraconesMaximas)
            {
                Vertices[1].PosicionRealVerticeenMaya = Pos.Vector3;
            }
            else
            {
                Vertices[1].AvisarA.SendMessage("VerticeCambiadoError_MSG",
                    "Can´t Calculate the correct position,  try you another number.!!!");

            }
        }
        else
        {
            Vertices[0].AvisarA.SendMessage("VerticeCambiadoError_MSG",
                "Can only change the value of the distance dimensions.!!!");

        }
    }

    /// <summary>
    /// Swaps the first two vertices, which reverses the direction UpdateValor uses. It requires at
    /// least two entries.
    /// </summary>
    internal void CambiarDireccion()
    {
        CotaverticeData temp = Vertices[0];
        Vertices[0] = Vertices[1];
        Vertices[1] = temp;
    }

    internal void SetDirty()
    {
        dirty = true;
    }

    internal void Clear()
    {
        Vertices.Clear();
    }
}
