/*
 * A header row view bound to one LayerDataPTW_SelectSound, showing only its name. SetData detaches
 * from the previous row's selectedChanged, subscribes to the new row's and applies its current
 * Selected state so the selection panel color matches. It has no duration, toggle, drag or
 * playback handling; a click only calls the selected delegate set by the controller.
 */
using EnhancedUI.EnhancedScroller;
using UnityEngine;
using UnityEngine.UI;
using PorralCore;

// A custom cell implementation, holds references to UI elements that will be updated by the scroller
// This example demonstrates a selectable cell.
namespace EnhancedScrollerDemos.SelectionDemo_PTW4
{
    public class SeparadorDataPTWCellView_SelectSound : EnhancedScrollerCellView
    {
        public LayerController_SelectSound Layers;
        private LayerDataPTW_SelectSound _data;
        public Image selectionPanel;
        public Text itemNameText;

        public Color selectedColor;
        public Color selectedDragColor = new Color(1f, 0.5f, 0, 1f);
        public Color unSelectedColor;
        public Color unSelectedDragColor = new Color(1f, 1, 1, 1f);
        public Color DragColor;

        public SelectedDelegate selected;
        public int DataIndex { get; private set; }

        public void OnDisable()
        {
        }

        private void OnDestroy()
        {
            if (_data != null)
            {
                _data.selectedChanged -= SelectedChanged;
            }
        }

        public void SetData(int dataIndex, LayerDataPTW_SelectSound data, bool isVertical)
        {
            // Copies the GameObject name, which GetCellView does not set for header rows, so it
            // keeps the prefab-derived name.
            cellIdentifier = name;
            if (_data != null)
            {
                _data.selectedChanged -= SelectedChanged;
            }
            DataIndex = dataIndex;
            _data = data;
            FromDatatoView();
            // Removing before adding keeps one subscription when the same row is rebound.
            _data.selectedChanged -= SelectedChanged;
            _data.selectedChanged += SelectedChanged;
            // Selected notifies only on change, so the panel color is set here from the current
            // value.
            SelectedChanged(data.Selected);
        }

        public override void RefreshCellView()
        {
            gameObject.SetActive(true);
        }

        void FromDatatoView()
        {
            itemNameText.text = _data.itemName;
        }

        public void FromViewToData_click()
        {
            FromViewToData();
        }

        public void FromViewToData()
        {
            // Writes the shown header text back into the row's itemName.
            _data.itemName = itemNameText.text;
        }

        private void SelectedChanged(bool selected)
        {
            selectionPanel.color = selected ? selectedColor : unSelectedColor;
        }

        // this function is called by the layer button in the Unity Inspector
        public void OnSelected()
        {
            if (selected != null)
            {
                selected(this);
            }
        }

    }
}
