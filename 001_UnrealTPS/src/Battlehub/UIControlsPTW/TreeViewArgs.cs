// Stand-in for Battlehub UIControls (author-modified fork Battlehub.UIControlsPTW; not in the tree): the
// tree view's drop-action enum, item event delegate and the expanding and data-binding event arguments.
using System;
using System.Collections;
using UnityEngine.EventSystems;

namespace Battlehub.UIControlsPTW
{
    public enum ItemDropAction { None, SetLastChild, SetPrevSibling, SetNextSibling }

    public delegate void ItemEventHandler(ItemContainer sender, PointerEventData eventData);

    public class ItemExpandingArgs : EventArgs
    {
        /// <summary>The container (TreeViewItem) being expanded or collapsed.</summary>
        public object Item { get; private set; }
        /// <summary>Set by a handler to the data items to show under Item.</summary>
        public IEnumerable Children { get; set; }

        public ItemExpandingArgs(object item)
        {
            Item = item;
        }
    }

    public class TreeViewItemDataBindingArgs : ItemDataBindingArgs
    {
        /// <summary>Set by a handler: whether the row can be expanded.</summary>
        public bool HasChildren { get; set; }
    }
}
