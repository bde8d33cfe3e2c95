// Stand-in for UIWidgets: the list views. ListViewBase holds the selection (Select, SelectedIndex) and raises
// OnSelect; ListView lists strings (the list of a Combobox); ListViewIcons lists icon+name items; ListViewItem is
// the component of one shown item.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UIWidgets
{
    [Serializable] public class ListViewBaseEvent : UnityEvent<int, ListViewItem> { }

    public class ListViewItem : MonoBehaviour
    {
    }

    public abstract class ListViewBase : MonoBehaviour
    {
        public ListViewBaseEvent OnSelect = new ListViewBaseEvent();
        int selectedIndex = -1;

        /// <summary>Raised with the new index after a selection (for the owning combobox).</summary>
        internal event Action<int> SelectedChanged;

        public int SelectedIndex => selectedIndex;

        protected abstract int ItemCount { get; }

        public void Select(int index)
        {
            if (index < 0 || index >= ItemCount || selectedIndex == index) return;
            selectedIndex = index;
            OnSelect.Invoke(index, null);
            SelectedChanged?.Invoke(index);
        }

        protected void ClearSelection() { selectedIndex = -1; }
    }

    public class ListView : ListViewBase
    {
        public List<string> DataSource = new List<string>();

        protected override int ItemCount => DataSource.Count;
    }

    [Serializable]
    public class ListViewIconsItemDescription
    {
        public Sprite Icon;
        public string Name;
    }

    public class ListViewIconsItemComponent : ListViewItem
    {
        public Image Icon;
    }

    public class ListViewIcons : ListViewBase
    {
        public List<ListViewIconsItemDescription> DataSource = new List<ListViewIconsItemDescription>();

        protected override int ItemCount => DataSource.Count;

        /// <summary>Adds the item and returns its index.</summary>
        public int Add(ListViewIconsItemDescription item)
        {
            DataSource.Add(item);
            return DataSource.Count - 1;
        }

        public void Clear()
        {
            DataSource.Clear();
            ClearSelection();
        }
    }
}
