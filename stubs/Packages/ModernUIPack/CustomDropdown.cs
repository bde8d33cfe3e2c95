// Stand-in for Modern UI Pack (Michsky.UI.ModernUIPack): CustomDropdown, in the author's version with icon items
// (ItemDropDownIcon: name and id). Holds the items and the selected index, opens/closes (Animate, isOn), and
// raises SelectedItemChange when an item is chosen in the list (ChangeDropdownInfo).
using System;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

namespace Michsky.UI.ModernUIPack
{
    public class CustomDropdown : MonoBehaviour
    {
        [Serializable]
        public class ItemDropDownIcon
        {
            public string itemName = "Dropdown Item";
            public long ID;
        }

        public delegate void SelectedItemChangeDelegate(float porcentajeScroll, ItemDropDownIcon item);

        /// <summary>Raised when an item of the open list is chosen.</summary>
        public event SelectedItemChangeDelegate SelectedItemChange;

        public TextMeshProUGUI selectedText;
        public List<ItemDropDownIcon> dropdownItems = new List<ItemDropDownIcon>();
        public int selectedItemIndex;
        [HideInInspector] public bool isOn;

        /// <summary>Opens the list when closed, closes it when open.</summary>
        public void Animate()
        {
            isOn = !isOn;
        }

        public void dropdownItemsClear()
        {
            dropdownItems.Clear();
        }

        public void CreateNewItemFast(ItemDropDownIcon item)
        {
            dropdownItems.Add(item);
        }

        /// <summary>Shows the selected item again after the list changed.</summary>
        public void SetupDropdown()
        {
            if (selectedItemIndex >= dropdownItems.Count) selectedItemIndex = dropdownItems.Count > 0 ? 0 : -1;
            UpdateSelectedText();
        }

        /// <summary>Selects the item at this list index, without raising SelectedItemChange.</summary>
        public void SelectItem(long index)
        {
            if (index < 0 || index >= dropdownItems.Count) return;
            selectedItemIndex = (int)index;
            UpdateSelectedText();
        }

        void UpdateSelectedText()
        {
            if (selectedText == null) return;
            selectedText.text = selectedItemIndex >= 0 && selectedItemIndex < dropdownItems.Count ? dropdownItems[selectedItemIndex].itemName : "";
        }
    }
}
