// Stand-in for Battlehub UIControls (Battlehub.UIControls): the event-argument classes and the drop-action enum of
// the (virtualizing) tree view. The tree view itself is the author's modified copy and works on the scripts' own
// DataItemBase, so it belongs with the scripts, not here.
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Battlehub.UIControls
{
    public enum ItemDropAction { None, SetLastChild, SetPrevSibling, SetNextSibling }

    public class ItemArgs : EventArgs
    {
        public object[] Items { get; }
        public PointerEventData PointerEventData { get; }

        public ItemArgs(object[] items, PointerEventData eventData = null)
        {
            Items = items;
            PointerEventData = eventData;
        }
    }

    public class SelectionChangedArgs : EventArgs
    {
        public object[] OldItems { get; }
        public object[] NewItems { get; }

        public SelectionChangedArgs(object[] oldItems, object[] newItems)
        {
            OldItems = oldItems ?? new object[0];
            NewItems = newItems ?? new object[0];
        }
    }

    public class ItemsRemovedArgs : EventArgs
    {
        public object[] Items { get; }

        public ItemsRemovedArgs(object[] items)
        {
            Items = items ?? new object[0];
        }
    }

    public class ItemDropArgs : EventArgs
    {
        /// <summary>The author's fork lets a handler replace the dragged items (drop only some of them).</summary>
        public object[] DragItems { get; set; }
        public object DropTarget { get; }
        public ItemDropAction Action { get; }
        public bool IsExternal { get; }

        public ItemDropArgs(object[] dragItems, object dropTarget, ItemDropAction action, bool isExternal)
        {
            DragItems = dragItems ?? new object[0];
            DropTarget = dropTarget;
            Action = action;
            IsExternal = isExternal;
        }
    }

    public class ItemDropCancelArgs : ItemDropArgs
    {
        /// <summary>Set by a handler to stop the drop.</summary>
        public bool Cancel { get; set; }

        public ItemDropCancelArgs(object[] dragItems, object dropTarget, ItemDropAction action, bool isExternal)
            : base(dragItems, dropTarget, action, isExternal) { }
    }

    public class VirtualizingItemExpandingArgs : EventArgs
    {
        public object Item { get; }
        /// <summary>Set by a handler to the children to show under Item.</summary>
        public IEnumerable Children { get; set; }

        public VirtualizingItemExpandingArgs(object item)
        {
            Item = item;
        }
    }

    public class VirtualizingItemCollapsedArgs : EventArgs
    {
        public object Item { get; }

        public VirtualizingItemCollapsedArgs(object item)
        {
            Item = item;
        }
    }

    public class VirtualizingTreeViewItemDataBindingArgs : EventArgs
    {
        public object Item { get; set; }
        /// <summary>The object that shows Item in the tree.</summary>
        public GameObject ItemPresenter { get; set; }
        public bool HasChildren { get; set; }
        public bool CanDrag { get; set; } = true;
    }
}
