/*
 * Holds one mesh's save record (kind, flags, optional asset entry, byte buffers, counts and XML),
 * which MeshesPTW.ToBytes and the mesh serializers it calls fill in, and compares two such
 * records.
 */
using I2.Loc;
using System.Collections.Generic;
using UnityEngine;
using PorralCore;
using System.Linq;

public class MallaToSave
{
    public bool VerticesSoldados;
    public bool FromShape;
    public AssetDB AssetDB;
    public TipodeMayaMeshMaker Tipo;
    public List<byte> bytes = new List<byte>();
    internal int uvs;
    internal int shareID;
    internal int faces;
    internal int submeshes;
    public List<byte> verticesBytes = new List<byte>();
    internal System.Text.StringBuilder xml;
    internal string xmlTotal;

    /// <summary>
    /// When both records carry an asset entry, only the asset IDs decide. Otherwise every listed
    /// field must match, but bytes is compared by length alone, so two buffers of equal length with
    /// different contents still count as equal here.
    /// </summary>
    internal bool EsIgual(MallaToSave otro)
        { if (AssetDB != null && otro.AssetDB != null)
          return  AssetDB.IDAssetDB == otro.AssetDB.IDAssetDB;
      

        if (bytes.Count != otro.bytes.Count) return false;
        if (Tipo != otro.Tipo) return false;
        if (uvs != otro.uvs) return false;
        if (shareID != otro.shareID) return false;
        if (faces != otro.faces) return false;
        if (submeshes != otro.submeshes) return false;
        if (!verticesBytes.EsIgual(otro.verticesBytes)) return false;
        if (xmlTotal != otro.xmlTotal) return false;
        if (xml?.ToString() != otro.xml?.ToString()) return false;
        return true;





    }
}
