/*
 * Draws one row of the scrollable filter list. SetData binds the row to a FiltrosMagicosData item,
 * copies its fields into the label, the toggles and the up/down buttons, and subscribes to the
 * item's selectedChanged so the selection panel colour follows it. The click handlers write back
 * into that same data object and then call the selected delegate with this row. The scroller
 * recycles rows, so the subscription moves off the previous item on every SetData and is removed
 * on destroy.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using EnhancedUI.EnhancedScroller;
internal class FiltrosMagicosCellView : EnhancedScrollerCellView
{
    public FiltrosMagicosController FiltrosMagicos;
    private FiltrosMagicosData _data;
    public GameObject Arriba;
    public GameObject Abajo;
    public Image selectionPanel;
    public Text itemNameText;
    [SerializeField] Toggle Enabled;
    [SerializeField] Toggle Visible;
    public Color selectedDragColor = new Color(1f, 0.5f, 0f, 1f);
    public Color unSelectedDragColor = new Color(1f, 1f, 1f, 1f);
    public Color selectedColor;
    public Color unSelectedColor;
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
    public void SetData(int dataIndex, FiltrosMagicosData data, bool isVertical)
    {
        // A recycled row is still subscribed to its previous item; without this it would recolour
        // when that other item's selection changes.
        if (this._data != null)
        {
            this._data.selectedChanged -= SelectedChanged;
        }

        DataIndex = dataIndex;
        this._data = data;

        FromDatatoView();

        // Removing before adding keeps exactly one subscription, even when SetData is called again
        // with the same item.
        _data.selectedChanged -= SelectedChanged;
        _data.selectedChanged += SelectedChanged;
        // The event fires only when Selected changes, so the current state is applied by hand
        // here.
        SelectedChanged(data.Selected);
    }

    public void FromDatatoView()
    {
        itemNameText.text= _data.itemName;
        Enabled.isOn= _data.Enabled;
        Visible.isOn = _data.Visible;
        Arriba.SetActive(_data.MostarArribaAbajo);
        Abajo.SetActive(_data.MostarArribaAbajo);
        // The Visible toggle is only shown while the filter is enabled.
        Visible.gameObject.SetActive(Enabled.isOn);

    }
    public void Arriba_Click()
    {
        // "U" or "D" stays in OrdenarFiltro until the item's Selected changes, which resets it to
        // "".
        _data.OrdenarFiltro = "U";
        if (this.selected != null)
        {
            this.selected(this);
        }
    }
    public void Abajo_click()
    {
        _data.OrdenarFiltro = "D";
        if (this.selected != null)
        {
            this.selected(this);
        }
    }

    public void FromViewToData_click()
	{
        FromViewToData();
	}

    public void FromViewToData()
    {
        _data.itemName = itemNameText.text;
        _data.Enabled = Enabled.isOn;
        _data.Visible = Visible.isOn;
    }

    private void SelectedChanged(bool selected)
    {
        selectionPanel.color = selected ? selectedColor : unSelectedColor;
    }

    public void PointerEnter()
    {
    }

    public void PointerExit() { }

    /// <summary>
    /// Flips the toggle in code, then takes the same path as a click on the Enabled toggle.
    /// </summary>
    public void OnSelected()
    {
        Enabled.isOn = !Enabled.isOn;

        Enabled_Click();



    }
    public void Enabled_Click()
	{
        _data.Enabled = Enabled.isOn;
        if (this.selected != null)
        {
            this.selected(this);
        }
    }
    public void Visible_Click()
    {
        _data.Visible = Visible.isOn;
        if (this.selected != null)
        {
            this.selected(this);
        }
    }

}
