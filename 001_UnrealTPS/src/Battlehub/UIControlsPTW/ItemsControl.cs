/*
 * Event argument types for an items control: selection changes, removed items, data binding of an
 * item to its presenter GameObject, and drag and drop. The closing ItemsControl class fixes the
 * generic base's binding arguments to ItemDataBindingArgs.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
namespace Battlehub.UIControlsPTW
{
    public class SelectionChangedEventArgs : EventArgs
    {
        public object[] OldItems
        {
            get;
            private set;
        }

        public object[] NewItems
        {
            get;
            private set;
        }

        /// <summary>
        /// Returns only the first old item, or null when no array was given.
        /// </summary>
        public object OldItem
        {
            get { return OldItems == null ? null : OldItems[0]; }
        }

        public object NewItem
        {
            get { return NewItems == null ? null : NewItems[0]; }
        }

        public SelectionChangedEventArgs(object[] oldItems, object[] newItems)
        {
            OldItems = oldItems;
            NewItems = newItems;
        }

        /// <summary>
        /// Wraps each item in a one-element array, so OldItem and NewItem return them; a null item
        /// gives an array holding null, not a null array.
        /// </summary>
        public SelectionChangedEventArgs(object oldItem, object newItem)
        {
            OldItems = new[] { oldItem };
            NewItems = new[] { newItem };
        }
    }

    public class ItemsRemovedArgs : EventArgs
    {
        public object[] Items
        {
            get;
            private set;
        }

        public ItemsRemovedArgs(object[] items)
        {
            Items = items;
        }
    }

    public class ItemDataBindingArgs: EventArgs
    {
        public object Item { get; set; }
        public GameObject ItemPresenter { get; set; }
    }

    public class ItemDragArgs : EventArgs
    {
        public object DragItem
        {
            get;
            private set;
        }

        /// <summary>
        /// Containers of the dragged rows, kept alongside the data items.
        /// </summary>
        public ItemContainer[] TreeViewItem;

        public ItemDragArgs(object[] dragItem, ItemContainer[] TreeViewItem)
        {
            // The whole array is stored in an object-typed property, so readers cast DragItem back
            // to object[].
            DragItem = dragItem;
            this.TreeViewItem = TreeViewItem;
        }
    }

    public class ItemDropArgs : EventArgs
    {
        public object[] DragItems
        {
            get;
            private set;
        }

        public object DropTarget
        {
            get;
            private set;
        }

        public ItemDropAction Action
        {
            get;
            private set;
        }

        public bool IsExternal
        {
            get;
            private set;
        }

        public ItemDropArgs(object[] dragItems, object dropTarget, ItemDropAction action, bool isExternal)
        {
            DragItems = dragItems;
            DropTarget = dropTarget;
            Action = action;
            IsExternal = isExternal;
        }
    }

    /// <summary>
    /// Adds no members; it only binds the generic ItemsControl to ItemDataBindingArgs.
    /// </summary>
    public class ItemsControl : ItemsControl<ItemDataBindingArgs>
    {

    }
}
