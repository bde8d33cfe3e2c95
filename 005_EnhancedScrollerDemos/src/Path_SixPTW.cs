/*
 * Describes a measurement between two mesh vertices. CotaPTW holds two VerticeCotaPTW ends, and
 * each end names an asset by ID plus a mesh index and a vertex index. A vertex end looks up its
 * Asset lazily from the scene by ID and asks it for the vertex position. Both classes serialize to
 * nested XML.
 */
using PorralCore;
using System;
using System.Text;
using UnityEngine;

public class CotaPTW
{
    public Int64 IDCota;
    public VerticeCotaPTW From = new VerticeCotaPTW();
    public VerticeCotaPTW To = new VerticeCotaPTW();
    /// <summary>
    /// ToXML does not write IDCota, so an instance rebuilt through FromXML keeps the ID made here.
    /// </summary>
    public CotaPTW()
    {
        IDCota = helperPTW.DameKeyNumerica();
        
    }


    public StringBuilder ToXML()
    {
        PTW_XML PTW_XML = new PTW_XML();
        PTW_XML.CrearNodo("F", From.ToXML());
        PTW_XML.CrearNodo("T", To.ToXML());
        return PTW_XML.CrearNodoFinal("CotaPTW", PTW_XML.XML);
    }
    public void FromXML( string xml)
    {
        PTW_XML PTW_XML = new PTW_XML(xml);
        From.FromXML(PTW_XML.Nodo("F", "","0",true));
        To.FromXML(PTW_XML.Nodo("T", "", "0", true));
    }

}
public class VerticeCotaPTW
{
    public Int64 AssetID = -1;
    public int VertexIndex = 0;
    public int MeshIndex = 0;

    Asset _Asset = null;
    /// <summary>
    /// -1 means no asset. The getter fetches the asset from helperPTW.escena on first use and
    /// caches it, and a lookup that returns null is retried on the next read. The setter needs a
    /// non-null asset because it copies its IDAsset.
    /// </summary>
    public Asset Asset
    {
        get
        {
            if (AssetID != -1 && _Asset == null)
            {
                _Asset = helperPTW.escena.DameAsset(AssetID);
            } return _Asset;
        }
        set
        {
            _Asset = value;
            AssetID = _Asset.IDAsset;

        }
    }

    public Vector3 PosicionVertice()
    {
        if (Asset != null)
        {
            return Asset.PosicionVertice(MeshIndex, VertexIndex);
        }
        // Without an asset, the Valoresnulos.Vector3Nulo value is returned.
        return Valoresnulos.Vector3Nulo;
      
    }
    public StringBuilder ToXML()
    {
        
        PTW_XML PTW_XML = new PTW_XML();
        PTW_XML.CrearNodo("VI", VertexIndex);
        PTW_XML.CrearNodo("Aid", AssetID);
        PTW_XML.CrearNodo("Mi", MeshIndex);
      
        return PTW_XML.CrearNodoFinal("VerCot",PTW_XML.XML);
    }

    /// <summary>
    /// Missing nodes default to vertex 0, mesh 0 and asset -1, which leaves the end with no asset.
    /// </summary>
    public void FromXML(string xml)
    {
        PTW_XML PTW_XML = new PTW_XML(xml);
        VertexIndex =PTW_XML.ToINT(PTW_XML.Nodo("VI", "", "0", true));
        AssetID = PTW_XML.ToLong(PTW_XML.Nodo("Aid", "", "-1", true));
        MeshIndex = PTW_XML.ToINT(PTW_XML.Nodo("Mi", "", "0", true));
       
    }

}
