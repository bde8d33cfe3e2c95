/*
 * A clip row view bound to one LayerDataPTW_SelectSound at a time. SetData shows the row's name,
 * formatted clip length and Visible flag, and subscribes to its selectedChanged so the selection
 * panel recolors; rebinding first detaches from the previous row. A click calls the selected
 * delegate, which the controller sets to CellViewSelected, and Play/Stop use the controller's
 * shared AudioSource. Drag handling coordinates through two controller fields: BeguinDrag stores
 * the dragged cell in DropComoHijo, PointerEnter and PointerExit keep DropPadre on the hovered
 * cell, and EndDrag hands the drop to that cell.
 */
using EnhancedUI.EnhancedScroller;
using UnityEngine;
using UnityEngine.UI;
using PorralCore;

// A custom cell implementation, holds references to UI elements that will be updated by the scroller
// This example demonstrates a selectable cell.
namespace EnhancedScrollerDemos.SelectionDemo_PTW4
{
    public class LayerDataPTWCellView_SelectSound : EnhancedScrollerCellView
    {
        public LayerController_SelectSound Layers;
        /// <summary>
        /// Row currently bound; SetData swaps it and OnDestroy detaches from it.
        /// </summary>
        private LayerDataPTW_SelectSound _data;
        public Image selectionPanel;
        public Text itemNameText;
        public Text Duracion;

        public Toggle Editable;
        public Color selectedColor;
        public Color selectedDragColor = new Color(1f, 0.5f, 0, 1f);
        public Color unSelectedColor;
        public Color unSelectedDragColor = new Color(1f, 1,1, 1f);
        public Color DragColor;

        public SelectedDelegate selected;
        /// <summary>
        /// Index of the bound row in the controller's current _data, which CellViewSelected uses to
        /// pick the row.
        /// </summary>
        public int DataIndex { get; private set; }

        public void OnDisable()
        {
        }

        /// <summary>
        /// Detach so the row stops calling into a destroyed view.
        /// </summary>
        private void OnDestroy()
        {
            if (_data != null)
            {
                _data.selectedChanged -= SelectedChanged;
            }
        }

        public void SetData(int dataIndex, LayerDataPTW_SelectSound data, bool isVertical)
        {
            cellIdentifier = name;
            if (_data != null)
            {
                _data.selectedChanged -= SelectedChanged;
            }
            DataIndex = dataIndex;
            _data = data;
                FromDatatoView();
            Editable.isOn = _data.Visible;
            // Removing before adding keeps a single subscription even when the same row is bound
            // again.
            _data.selectedChanged -= SelectedChanged;
            _data.selectedChanged += SelectedChanged;
            // Selected only notifies on change, so the current state is applied directly.
            SelectedChanged(data.Selected);
        }

        void FromDatatoView()
        {
            itemNameText.text = _data.itemName;
            // Needs a clip; GetCellView routes header rows to the separator view, so they never
            // reach this line.
            Duracion.text = floatExtensions.Segundos2Tiempo( _data.AudioClip.Clip.length);
            Editable.isOn = _data.Visible;
        }

        public void FromViewToData_click()
        {
            FromViewToData();
        }

        /// <summary>
        /// Writes the shown name and toggle back into the row, so Visible is what the toggle shows
        /// on the next bind.
        /// </summary>
        public void FromViewToData()
        {
            _data.itemName = itemNameText.text;
            _data.Visible = Editable.isOn;
        }

        private void SelectedChanged(bool selected)
        {
            selectionPanel.color = selected ? selectedColor : unSelectedColor;
        }

        public override void RefreshCellView()
        {
            gameObject.SetActive(true);
        }

        /// <summary>
        /// Stores the dragged cell on the shared controller, which is how other cells know a drag
        /// is active.
        /// </summary>
        public void BeguinDrag(LayerDataPTWCellView_SelectSound DropComoHijo1)
        {
            Layers.DropComoHijo = DropComoHijo1;
        }

        /// <summary>
        /// Runs on the drop target: logs the pair, clears DropComoHijo to end the drag and resets
        /// this panel to the unselected color.
        /// </summary>
        public void DropComohijo_Drop()
        {
            if (Layers.DropComoHijo != null)
            {
                Debug.Log("Drop ME" + itemNameText.text + " hijo " + Layers.DropComoHijo.itemNameText.text);

                Layers.DropComoHijo = null;
                selectionPanel.color = unSelectedColor;
            }
        }

        public void EndDrag()
        {
            if (Layers.DropPadre != null)
            {
                Layers.DropPadre.DropComohijo_Drop();
            }
        }
        public void PointerEnter()
        {
            // Only while a drag is active does the hovered cell become the drop target.
            if (Layers.DropComoHijo != null)
            {
                Layers.DropPadre = this;
            }
        }

        public void PointerExit()
        {
            // Only the current target clears itself, and the dragged cell leaving its own spot
            // does not clear the target.
            if (Layers.DropComoHijo != null && Layers.DropComoHijo != this)
            {
                if (Layers.DropPadre == this)
                {
                    Layers.DropPadre = null;
                }
            }
        }


        // this function is called by the layer button in the Unity Inspector
        public void OnSelected()
        {
            if (selected != null)
            {
                selected(this);
            }
        }

        public void Play_Click()
        {
            // Every cell shares the controller's AudioSource, so playing one clip replaces
            // whatever was playing.
            Layers.AudioSource.clip = _data.AudioClip.Clip;
            Layers.AudioSource.Play();
        }
        public void Stop_Click()
        {
            Layers.AudioSource.clip = _data.AudioClip.Clip;
            Layers.AudioSource.Stop();
        }
    }
}
