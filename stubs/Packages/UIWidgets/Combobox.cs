// Stand-in for UIWidgets: Combobox (a string list that opens from a button) and ComboboxIcons (an icon list).
// Selecting in the list view raises the combobox's OnSelect with the index and text.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UIWidgets
{
    public class Combobox : MonoBehaviour
    {
        [Serializable] public class ComboboxSelectEvent : UnityEvent<int, string> { }

        [SerializeField] ListView listView;
        public Button ToggleButton;
        public ComboboxSelectEvent OnSelect = new ComboboxSelectEvent();
        bool _hooked;

        public ListView ListView
        {
            get { Hook(); return listView; }
            set { listView = value; _hooked = false; Hook(); }
        }

        void Awake() { Hook(); }

        void Hook()
        {
            if (_hooked || listView == null) return;
            _hooked = true;
            listView.SelectedChanged += i => OnSelect.Invoke(i, i >= 0 && i < listView.DataSource.Count ? listView.DataSource[i] : null);
        }
    }

    public class ComboboxIcons : MonoBehaviour
    {
        [SerializeField] ListViewIcons listView;

        public ListViewIcons ListView { get { return listView; } set { listView = value; } }

        /// <summary>Selects the item (adding it to the list when it is not there).</summary>
        public int Set(ListViewIconsItemDescription item)
        {
            int index = listView.DataSource.IndexOf(item);
            if (index < 0) index = listView.Add(item);
            listView.Select(index);
            return index;
        }
    }
}
