/*
 * A tree node that wraps an AssetMesh for the layers tree view. Nodes are ordered by the asset's
 * Zorder, and two nodes count as equal when their assets share an IDAsset. Each AssetsAdd overload
 * sets the child's parent and links the asset's controller back to the child node. The node
 * overload replaces any existing child that has the same IDAsset instead of appending a second
 * one.
 */
using Battlehub.UIControls;
using SolvotoCore;
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Contenedor de datos,que son representados en el treeview (nombre,icono y subelementos (más carpetas))
/// </summary>
public class TreeViewAssetMeshData : ItemDataTreeviewBase, IComparable<TreeViewAssetMeshData>, IEquatable<TreeViewAssetMeshData>
{
    public AssetMesh _Asset;
    public AssetMesh Asset
    {
        get { return _Asset; }
        set
        {
            _Asset = value;
            // Zorder is copied only when the asset is assigned; CompareTo reads the asset's live
            // Zorder instead.
            this.Zorder = _Asset.Zorder;
        }
    }

    /// <summary>
    /// Sorts by ascending Zorder: a node whose asset has Zorder 3 returns -1 against one with 5,
    /// and 0 against another with 3.
    /// </summary>
    public int CompareTo(TreeViewAssetMeshData that)
    {
        if (that == null || that.Asset == null)
        {
            return 1;
        }
        if (this.Asset == null)
        {
            return 1;
        }

        if (this.Asset.Zorder > that.Asset.Zorder)
        {
            return  1;
        }
        if (this.Asset.Zorder < that.Asset.Zorder)
        {
            return -1;
        }

        return 0;        
    }

    public bool Equals(TreeViewAssetMeshData other)
    {
        return this.Asset.IDAsset == other.Asset.IDAsset;
    }

    internal void AssetsAdd(AssetMesh AssetMesh)
    {
        // Builds a fresh node from the asset's name and folder flag and always appends it, without
        // checking for duplicates.
        var hijo = new TreeViewAssetMeshData();
        hijo.Asset = AssetMesh;
        hijo.EsCarpeta = AssetMesh.EsCarpeta_OLD;
        hijo.Nombre = AssetMesh.Nombre;
        hijo.Padre = this;
        hijo.Asset.Controller.TreeViewAssetMeshData = hijo;

        Hijos.Add(hijo);
    }

    internal void AssetsAdd(TreeViewAssetMeshData hijo)
    {   
        hijo.Padre = this;
        hijo.Asset.Controller.TreeViewAssetMeshData = hijo;

        // With children whose IDs are A, B and C, adding a node for B overwrites index 1 in place
        // and the count stays at 3.
        var count = Hijos.Count;
        var yaExiste = false;
        for (int i = 0; i < count; i++)
        {
            if (((TreeViewAssetMeshData)Hijos[i]).Asset.IDAsset == hijo.Asset.IDAsset)
            {
                yaExiste = true;
                Hijos[i] = hijo;
                break;
            }
        }
        if (!yaExiste)
        {
            Hijos.Add(hijo);
        }
    }
}
