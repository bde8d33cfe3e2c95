/*
 * Tree nodes for a tree view. Each node keeps its child list Hijos and its parent Padre, while
 * top-level nodes sit in an ItemsDataRoot list that callers pass in. Zorder mirrors a node's index
 * among its siblings and is what CompareTo sorts by. SetPadre moves a node out of its current
 * sibling list and into another, and callers then refresh Zorder with UpdateZorder or
 * UpdateZorderHijos. ListaLineal and DameHijosLineal flatten a subtree depth-first, each parent
 * coming before its descendants.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class ItemDataTreeviewBase:IComparable<ItemDataTreeviewBase>
{
    public int Tipo=1;

    public bool CanDropOver = true;
    public bool CanRename = true;
    public bool CanAddCarpeta = true;
    public bool CanRemove = true;
    public bool CanDrag = true;

    public bool _IsExpanded=false;
    public string Nombre = "";
    public string ID = "";
    public bool VisibleconFiltro = true;
    /// <summary>
    /// Stays -1 until UpdateZorder or UpdateZorderHijos assigns the sibling index, and goes back to
    /// -1 if the node is not found in its list.
    /// </summary>
    public int Zorder = -1;

    public List<ItemDataTreeviewBase> Hijos;
    public ItemDataTreeviewBase Padre;
    public bool EsCarpeta = true;

     
    public Battlehub.UIControlsPTW.TreeViewItem PadreTreeView;
    public Battlehub.UIControlsPTW.TreeViewItem TreeViewItem;

    public bool IsExpanded
    {
        get
        {
            return _IsExpanded;
        }
        set
        { 
            this._IsExpanded = value;
        }
    }
    
    /// <summary>
    /// Sorts ascending by Zorder, and equal Zorder values compare as 0.
    /// </summary>
    public int CompareTo(ItemDataTreeviewBase that)
    {
        if (this.Zorder > that.Zorder)
        {
            return 1;
        }
        else
        {
            if (this.Zorder < that.Zorder)
            {
                return -1;
            }
        }
        return 0;
    }
    public ItemDataTreeviewBase()
    {
        // Hijos is always null here, so every new node starts with an empty child list.
        if(Hijos==null)
        {
            Hijos = new List<ItemDataTreeviewBase>();
        }
    }
    public bool TieneHijos
    {
        get
        {


            return Hijos != null && Hijos.Count > 0;
        }
    }
    /// <summary>
    /// With Directos the result is only Hijos.Count. Otherwise each child adds 1 plus its own
    /// descendants: children A (three leaf children) and B (leaf) give (1+3)+(1+0)=5. Any exception
    /// during the walk yields 0.
    /// </summary>
    public virtual int NumHijos(bool Directos)
    {
        if (!TieneHijos)
        {
            return 0;
        }
        try
        {
            int numHijos = 0;
            if (Directos)
            {
                return Hijos.Count;
            }
            else
            {
                for (int index = 0; index < Hijos.Count; index++)
                {
                    var item = Hijos[index];
                    numHijos += 1 + item.NumHijos(false);
                }
                return numHijos;
            }
        }
        catch (Exception)
        {
            return 0;
        }
    }
    
    /// <summary>
    /// Renumbers this node's siblings (its parent's Hijos, or ItemsDataRoot at top level) to
    /// 0..n-1. It does not renumber the node's own children.
    /// </summary>
    public void UpdateZorderHijos(List<ItemDataTreeviewBase> ItemsDataRoot)
    {
        if (Padre != null)
        {
            for (int i = 0; i < this.Padre.Hijos.Count; i++)
            {
                this.Padre.Hijos[i].Zorder = i;
            }
        }
        else
        {
            for (int i = 0; i < ItemsDataRoot.Count; i++)
            {
                ItemsDataRoot[i].Zorder = i;
            }
        }
    }
    /// <summary>
    /// Sets only this node's Zorder, by reference lookup in its sibling list.
    /// </summary>
    public void UpdateZorder(List<ItemDataTreeviewBase> ItemsDataRoot)
    {
        if (Padre != null)
        {
            this.Zorder = Padre.DameIndexHijo(this);
        }
        else
        {
            int index = ItemsDataRoot.FindIndex(e => e == this);
            Zorder = index;
        }
    }

    /// <summary>
    /// Returns this node followed by all its descendants in pre-order.
    /// </summary>
    internal List<ItemDataTreeviewBase> ListaLineal()
    {
        List<ItemDataTreeviewBase> Final = new List<ItemDataTreeviewBase>();
        Final.Add(this);
        for (int i = 0; i < Hijos.Count; i++)
        {
            List<ItemDataTreeviewBase> listItems = Hijos[i].ListaLineal();
            for (int j = 0; j < listItems.Count; j++)
            {
                Final.Add(listItems[j]);
            }
        }
        return Final;
    }

    public int DameIndexHijo(ItemDataTreeviewBase Hijo)
    {
        return Hijos.FindIndex(e => e == Hijo);
    }

    /// <summary>
    /// Unlike ListaLineal, this node is excluded. With IncluirDescendientes, each child is
    /// immediately followed by its own descendants.
    /// </summary>
    public List<ItemDataTreeviewBase> DameHijosLineal(bool IncluirDescendientes)
    {
        List<ItemDataTreeviewBase> Items = new List<ItemDataTreeviewBase>();
        for (int i = 0; i < Hijos.Count; i++)
        {
            Items.Add(Hijos[i]);
            if (IncluirDescendientes)
            {
                List<ItemDataTreeviewBase> HijosLineal = new List<ItemDataTreeviewBase>();
                HijosLineal = Hijos[i].DameHijosLineal(IncluirDescendientes);
                for (int j = 0; j < HijosLineal.Count; j++)
                {
                    Items.Add(HijosLineal[j]);
                }
            }
        }
        return Items;
    }

    public virtual void FromXML(string xml,ItemDataTreeviewBase Padre)
    {
       
    }
    public virtual StringBuilder ToXML()
    {
        return new StringBuilder("");
    }

    /// <summary>
    /// The node is removed from its old list first, so every index below refers to the target list
    /// without it.
    /// </summary>
    public virtual void SetPadre(ItemDataTreeviewBase NuevoPadre, int index, List<ItemDataTreeviewBase> ItemsDataRoot, ItemDataTreeviewBase DropTarget, bool Abajo)
    {
        if (Padre != null)
        {
            Padre.Hijos.Remove(this);
        }
        else
        {
            ItemsDataRoot.Remove(this);
        }
        if (NuevoPadre != null)
        {
            // With index -1 the DropTarget's index is used: Abajo inserts before the target,
            // otherwise after it. For children [A,B,C] and target B, Abajo gives [A,X,B,C] and not
            // Abajo gives [A,B,X,C].
            if (index == -1 && DropTarget != null)
            {
                int DropTargetIndex = NuevoPadre.Hijos.FindIndex(e => e == DropTarget);
                if(!Abajo)
                    DropTargetIndex++;
                index = DropTargetIndex;
            }
            // A negative index inserts at 0, and an index at or past Count appends.
            if (index < NuevoPadre.Hijos.Count)
            {
                NuevoPadre.Hijos.Insert(index<0?0: index, this);
            }
            else
            {
                NuevoPadre.Hijos.Add(this);
            }
        }
        else
        {
            if (index == -1 && DropTarget != null)
            {
                int DropTargetIndex = ItemsDataRoot.FindIndex(e => e == DropTarget);
                if (!Abajo)
                    DropTargetIndex++;
                index = DropTargetIndex;
            }
            if (index < ItemsDataRoot.Count)
            {
                ItemsDataRoot.Insert(index<0?0: index, this);
            }
            else
            {
                ItemsDataRoot.Add(this);
            }
        }
        // Padre is assigned only after the lists change, and Zorder is left for the caller to
        // refresh.
        Padre = NuevoPadre;
    }
}
