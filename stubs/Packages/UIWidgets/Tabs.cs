// Stand-in for UIWidgets: Tabs and Tab, a row of tabs each showing one object. SelectTab shows the chosen tab's
// object, hides the others and raises OnTabSelect with its index.
using System;
using UnityEngine;
using UnityEngine.Events;

namespace UIWidgets
{
    [Serializable]
    public class Tab
    {
        public string Name;
        public GameObject TabObject;
    }

    public class Tabs : MonoBehaviour
    {
        [Serializable] public class TabSelectEvent : UnityEvent<int> { }

        public Tab[] TabObjects = new Tab[0];
        public TabSelectEvent OnTabSelect = new TabSelectEvent();
        public int SelectedIndex { get; private set; } = -1;
        bool _initialized;

        public void Init()
        {
            if (_initialized) return;
            _initialized = true;
            if (TabObjects.Length > 0 && SelectedIndex < 0) Show(0);
        }

        public void SelectTab(int index)
        {
            Init();
            Show(index);
            OnTabSelect.Invoke(index);
        }

        void Show(int index)
        {
            SelectedIndex = index;
            for (int i = 0; i < TabObjects.Length; i++)
                if (TabObjects[i] != null && TabObjects[i].TabObject != null) TabObjects[i].TabObject.SetActive(i == index);
        }
    }
}
