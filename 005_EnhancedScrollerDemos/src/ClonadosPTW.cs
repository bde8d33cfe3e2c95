/*
 * Gathers clone records that pair a cloned asset or path with its new copy. Add skips an item when
 * a stored record of the same Type already compares equal, and equality means the New objects
 * share an IDAsset or a PathID. AddRange appends without that check. Each concrete record's
 * Postclonado passes the whole record list on to its New object's PostClonado.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ClonadosPTW
{
    public int Count
    {
        get
        {
            return Clonados.Count;
        }
    }

    public List<ClonadoDataBase> Clonados=new List<ClonadoDataBase>();

    public void Clear()
    {
        Clonados.Clear();
    }

    /// <summary>
    /// Example: if a Path record for PathID 7 is stored, adding another Path record whose New has
    /// PathID 7 returns with no change. Records whose Type differs are never compared.
    /// </summary>
    public void Add(ClonadoDataBase item)
    {
        var count= Clonados.Count;
        for (int i = 0; i < count; i++)
        {
            if(Clonados[i].Type==item.Type)
            {
                if (Clonados[i].Equals(item))
                {
                    return;
                }
            }
        }
        Clonados.Add(item);
    }

    internal void AddRange(List<ClonadoDataBase> lists)
    {
        Clonados.AddRange(lists);
    }
}

public class ClonadoDataBase
{
    public enum ClonadoDataType
    {
        Nulo = -1,
        Path = 0,
        Asset = 1,
    }
    /// <summary>
    /// Stays Nulo until a subclass constructor assigns the type passed to it.
    /// </summary>
    public ClonadoDataType Type= ClonadoDataType.Nulo;
    public virtual void Postclonado(List<ClonadoDataBase> Clonados)
    {
        
    }
}
public class ClonadoDataAsset: ClonadoDataBase,IEquatable<ClonadoDataAsset>
{
    public Asset Old;
    public Asset New;
    public ClonadoDataAsset(ClonadoDataType tipo):base()
    {
        Type = tipo;
    }
    public override void Postclonado(List<ClonadoDataBase> Clonados)
    {
        base.Postclonado(Clonados);
        New.PostClonado(Clonados);
    }
    public override bool Equals(object other)
    {
        return (other as ClonadoDataAsset).New.IDAsset == New.IDAsset;
    }
    /// <summary>
    /// Hashes the same IDAsset that Equals compares, or gives 0 when New is null.
    /// </summary>
    public override int GetHashCode()
    {
        return New != null ? New.IDAsset.GetHashCode() : 0;
    }

    public bool Equals(ClonadoDataAsset other)
    {
        return other.New.IDAsset == New.IDAsset;
    }
}
public class ClonadoDataPath : ClonadoDataBase, IEquatable<ClonadoDataPath>
{
    /// <summary>
    /// Keeps only the original path's ID, whereas the asset record keeps the old Asset object
    /// itself.
    /// </summary>
    public long OldID;
    public PathGameObject New;
    public ClonadoDataPath(ClonadoDataType tipo) : base()
    {
        Type = tipo;
    }
    public override void Postclonado(List<ClonadoDataBase> Clonados)
    {
        base.Postclonado(Clonados);
        New.PostClonado(Clonados);
    }
    public override bool Equals(object other)
    {
        return (other as ClonadoDataPath).New.PathID == New.PathID;
    }
    public override int GetHashCode()
    {
        return New != null ? New.PathID.GetHashCode() : 0;
    }

    public bool Equals(ClonadoDataPath other)
    {
        return other.New.PathID == New.PathID;
    }
}
