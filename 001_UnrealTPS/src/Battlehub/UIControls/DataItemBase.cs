/*
 * A serializable tree node that holds a name, an ID, a hidden flag and an ordered list of
 * children, with each child pointing back to its parent. ChildrenAdd and ChildrenRemove keep the
 * Padre link in step with the list. The name searches walk the subtree depth-first using
 * case-insensitive substring matching. The filtered clone uses that search to copy only the
 * branches that match. ColocarHijo moves a child within this node's list according to an
 * ItemDropAction.
 */
using System;
using System.Collections.Generic;

namespace Battlehub.UIControls
{
    [Serializable]
    public class DataItemBase
    {
        public string Nombre;
        /// <summary>
        /// New nodes start with NoMostrar set to true, and both clone methods copy the value
        /// across.
        /// </summary>
        public bool NoMostrar = true;
        private int _zorder;
        public DataItemBase Padre;
        /// <summary>
        /// Both constructors create this list, so the searches, ChildrenAdd and ColocarHijo index
        /// it without null checks.
        /// </summary>
        private List<DataItemBase> _Childrens;
        public long ID;
        
        public virtual int Zorder
        {
            get { return _zorder; }
            set { _zorder = value; }
        }

        public List<DataItemBase> Hijos
        {
            get
            {
                return _Childrens;
            }
        }
        public int ChildrenCount
        {
            get
            {
                if (_Childrens != null)
                {
                    return _Childrens.Count;
                }
                return 0;
            }
        }
        public DataItemBase()
        {
            _Childrens = new List<DataItemBase>();
        }
        public DataItemBase(string name)
        {
            Nombre = name;
            _Childrens = new List<DataItemBase>();            
        }
        /// <summary>
        /// Hijo is not checked for an existing parent or for membership here, so adding it twice
        /// lists it twice.
        /// </summary>
        public void ChildrenAdd(DataItemBase Hijo)
        {
            _Childrens.Add(Hijo);
            Hijo.Padre = this;

        }
        public override string ToString()
        {
            return Nombre;
        }

        /// <summary>
        /// Padre is cleared only if dataItem was actually in this list, so a node that was never a
        /// child keeps its parent link.
        /// </summary>
        internal void ChildrenRemove(DataItemBase dataItem)
        {
            if (_Childrens.Remove(dataItem))
            {
                dataItem.Padre = null;
            }
        }
        /// <summary>
        /// Each child's own name is tested before its subtree, and the search stops at the first
        /// hit. A child whose Nombre is null would make IndexOf throw.
        /// </summary>
        public bool ContineneAlgunhijoconNombre(string filtro)
        {
            if (ChildrenCount == 0)
            {
                return false;
            }

            int itemcount = ChildrenCount;
            
            for (int n = 0; n < itemcount; n++)
            {
                if (_Childrens[n].Nombre.IndexOf(filtro, StringComparison.InvariantCultureIgnoreCase) != -1)
                {
                    return true;
                }
                else if (_Childrens[n].ContineneAlgunhijoconNombre(filtro))
                {
                    return true;
                }
            }

            return false;
        }
        /// <summary>
        /// Returns the match reached last in pre-order, so a later or deeper match overrides
        /// earlier ones. For example, with children A("foo") holding B("foo"), then C("bar"), the
        /// filter "foo" gives B.
        /// </summary>
        public DataItemBase UltimohijoconNombre(string filtro)
        {
            DataItemBase ultimo = null;
            if (ChildrenCount == 0)
            {
                return null;
            }

            int itemcount = ChildrenCount;

            for (int n = 0; n < itemcount; n++)
            {
                if (_Childrens[n].Nombre.IndexOf(filtro, StringComparison.InvariantCultureIgnoreCase) != -1)
                {
                    ultimo = _Childrens[n];
                }
                DataItemBase algunhijo = _Childrens[n].UltimohijoconNombre(filtro);
                if (algunhijo != null)
                {
                    ultimo = algunhijo;
                }
            }
            return ultimo;
        }

        /// <summary>
        /// Makes a deep copy in which each copied child gets the new copy as its parent. The root
        /// copy keeps the source's Padre but is not added to that parent's list. Zorder is not
        /// copied.
        /// </summary>
        public virtual object clone()
        {
            DataItemBase ob = new DataItemBase(Nombre);
            ob.Nombre = Nombre;
            ob.Padre = Padre;
            int childrencount = ChildrenCount;
            if (childrencount > 0)
            {
                List<DataItemBase> hijos = new List<DataItemBase>();
                for (int i = 0; i < childrencount; i++)
                {
                    DataItemBase hijo = (DataItemBase)_Childrens[i].clone();
                    hijo.Padre = ob;
                    hijos.Add(hijo);
                }
                ob._Childrens = hijos;

            }
            ob.ID = ID;
            ob.NoMostrar = NoMostrar;

            return ob;
        }
        /// <summary>
        /// Returns null when neither this name nor any descendant's name contains filtro. Otherwise
        /// it copies this node and keeps only the children whose own filtered clone is not null.
        /// </summary>
        public virtual object clone(string filtro, bool RootFilter)
        {
            
            if (Nombre.IndexOf(filtro, StringComparison.InvariantCultureIgnoreCase) != -1 || ContineneAlgunhijoconNombre(filtro))
            {
                DataItemBase ob = new DataItemBase(Nombre);
                ob.Nombre = Nombre;
                ob.Padre = Padre;
                int childrencount = ChildrenCount;
                if (childrencount > 0)
                {
                    List<DataItemBase> hijos = new List<DataItemBase>();
                    for (int i = 0; i < childrencount; i++)
                    {
                        DataItemBase hijo = (DataItemBase)_Childrens[i].clone(filtro, RootFilter);
                        if (hijo != null)
                        {
                            hijo.Padre = ob;
                            hijos.Add(hijo);
                        }
                    }
                    ob._Childrens = hijos;

                }
                ob.ID = ID;
                ob.NoMostrar = NoMostrar;

                return ob;

            }

            return null;
        }
        
        /// <summary>
        /// HermanoAColocar is removed before the reference index is looked up, so that index
        /// reflects the shortened list.
        /// </summary>
        internal void ColocarHijo(DataItemBase HermanoAColocar, DataItemBase HermanoReferencia, ItemDropAction action)
        {
            int index;
            switch (action)
            {
                case ItemDropAction.None:
                    break;
                case ItemDropAction.SetLastChild:
                    Hijos.Remove(HermanoAColocar);
                    Hijos.Add(HermanoAColocar);
                    break;
                case ItemDropAction.SetNextSibling:
                    Hijos.Remove(HermanoAColocar);
                    // For example, with [A,B,C] and A placed after C, removal gives [B,C], C is at
                    // index 1, and inserting at 2 gives [B,C,A]. If the reference is missing,
                    // IndexOf returns -1 and the node goes to the front.
                    index = Hijos.IndexOf(HermanoReferencia);
                    Hijos.Insert(index+1, HermanoAColocar);
                    break;
                case ItemDropAction.SetPrevSibling:
                    Hijos.Remove(HermanoAColocar);
                    index = Hijos.IndexOf(HermanoReferencia);
                    // If the reference is missing here, the index is -1 and List.Insert throws
                    // ArgumentOutOfRangeException after the node has already been removed.
                    Hijos.Insert(index, HermanoAColocar);
                    break;
                default:

                    break;
            }
        }

    }
}
