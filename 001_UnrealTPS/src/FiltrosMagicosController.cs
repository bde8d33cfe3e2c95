/*
 * Supplies an EnhancedScroller with the list of camera filters and keeps that list in step with
 * the currently applied FiltrosMagicos. Reload builds one FiltrosMagicosData per filter type and
 * keeps a full copy in _datosSinFiltrar. Buscar and VerFiltrosActivos narrow _data from that copy,
 * by name or by the active filters, and the scroller reads _data through the handler region.
 * MarcarFiltros takes a new FiltrosMagicos value, and RefreshFiltros marks each row Enabled,
 * Visible and MostarArribaAbajo from it. Cell views report clicks back through CellViewSelected,
 * which leaves Selected set on a single row.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using EnhancedUI.EnhancedScroller;
using System;

public class FiltrosMagicosController : MonoBehaviour, IEnhancedScrollerDelegate
{
    bool _activa = true;
    /// <summary>
    /// Setting this to false shows the TaparListaInactiva cover. MarcarFiltros also ignores new
    /// values while it is false.
    /// </summary>
    public bool Activa { 
        get { 
            return _activa; }
        set { _activa = value;


            TaparListaInactiva.gameObject.SetActive(!_activa);
        }
    }
    public Toggle VerActivos;
    public Toggle QueComiencePor;
    public GameObject TaparLista;
    public GameObject TaparListaInactiva;
    public GameObject Items;
    public InputField BuscarItem;

    /// <summary>
    /// The rows the scroller currently shows: either every item or a narrowed list. The narrowed
    /// list holds the same objects as _datosSinFiltrar, so edits made through one are visible
    /// through the other.
    /// </summary>
    public List<FiltrosMagicosData> _data;

    /// <summary>
    /// Snapshot of every row taken in Reload. Narrowed views are rebuilt from it whenever
    /// _data.Count differs from its length.
    /// </summary>
    private FiltrosMagicosData[] _datosSinFiltrar;
    public EnhancedScroller vScroller;
    public Scrollbar VerticalScrollBar;
    public EnhancedScrollerCellView vCellViewPrefab;
    public EnhancedScrollerCellView hCellViewPrefab;
    public event DameElementosDelegate DameElementos;
    bool CancelJumpTo;

    public FiltrosMagicos FiltrosActuales;
    private bool inicializado;
    private GameObject ObjetoSeleccionado0;
    float porcentajeEdicionFiltros = -1f;
    /// <summary>
    /// The getter always returns true, so every call that passes this property to RefreshFiltros
    /// forces a full refresh. The setter ignores the assigned value and only records
    /// SIX2D.Porcentaje.
    /// </summary>
    public bool CambiadoelPorcentajedePathBar_U_ObjetoSeleccionado
	{
		get
		{
            return true;
		}
		set
		{
            porcentajeEdicionFiltros = SIX2D.Porcentaje;
        }
	}

    /// <summary>
    /// CellViewSelected(null) only resets CancelJumpTo and the property above. The flag set at the
    /// end lets Show run Awake itself if Unity has not called it yet.
    /// </summary>
    public void Awake()
    {
        Items.SetActive(false);
        CellViewSelected(null);
        vCellViewPrefab.gameObject.SetActive(false);
        inicializado = true;
    }
    void Start()
    {
        vScroller.Delegate = this;
    }

    public void Show()
    {
        if (!inicializado) { Awake(); }
        this.gameObject.SetActive(true);
        if (vScroller.Delegate == null) { vScroller.Delegate = this; }
        // The list is only built on first show or when it is empty, so search and active-filter
        // views survive hide/show.
        if (_data == null || _data.Count == 0)
        {
                Reload();
            }
        RefreshFiltros(CambiadoelPorcentajedePathBar_U_ObjetoSeleccionado);
    }

    internal void Clear()
    {
        FiltrosActuales = null;
    }

    public void Hide()
    {
        this.gameObject.SetActive(false);

    }

    public void Reload()
    {
        if (_data != null)
        {
            for (int i = 0; i < _data.Count; i++)
            {
                // Drops the cell views' subscriptions on the old items before the list is
                // replaced.
                _data[i].selectedChanged = null;
            }
           
        }
        _data = new List<FiltrosMagicosData>();
        // Starts at enum value 1, so with FiltrosCamara_Count 5 the rows are types 1 to 4. Alto
        // comes from the prefab height and is returned by GetCellViewSize.
        for (int i = 1; i < SIX2D.FiltrosCamara_Count; i++)
        {
            _data.Add(new FiltrosMagicosData
            {
                itemName = SIX2D.Traducir(((FiltrosCameraHelperPTW.FiltrosCamaraPTW_Type)i).ToString()),
                Alto = vCellViewPrefab.gameObject.Alto(),
                TipoFiltro = (FiltrosCameraHelperPTW.FiltrosCamaraPTW_Type)i,
            });
        }

        _datosSinFiltrar = new FiltrosMagicosData[_data.Count];
        _data.CopyTo(_datosSinFiltrar);
        if (_data.Count != 0)
        {
            TaparListaVisible(false);
            vScroller.ReloadData();
            // Discards pooled cell views after the reload, so the next GetCellView calls create
            // fresh rows from the prefab.
            vScroller.ClearRecycled();
          
        }
        else
        {
            TaparListaVisible(true);
        }
        if (vScroller.Delegate == null) { vScroller.Delegate = this; }

    }
	public void Buscar_Cancel()
	{
        BuscarItem.text = "";
        Buscar();
    }

	public void VerFiltrosActivos()
	{
        // Restores the full list first, so the active-only view is always built from every row and
        // never from an earlier search result.
        if(_datosSinFiltrar == null) { _datosSinFiltrar = new FiltrosMagicosData[_data.Count]; _data.CopyTo(_datosSinFiltrar); }
        if (_data.Count != _datosSinFiltrar.Length)
        {
            _data.Clear();
            for (int i = 0; i < _datosSinFiltrar.Length; i++)
            {
                _data.Add(_datosSinFiltrar[i]);
            }
        }

        if (VerActivos.isOn)
        {
            // Rows are re-added in the order of FiltrosActuales.Filtros_CameraFilterPack, not list
            // order. For example, with the pack [C, A] and both enabled, the view shows C then A.
            var list = _data.FindAll(e => e.Enabled);
            _data.Clear();
            if (list != null && list.Count > 0)
            {
                for (int i = 0; i < FiltrosActuales.Filtros_CameraFilterPack.Count; i++)
                {
                    var index = list.FindIndex(e => e.TipoFiltro == FiltrosActuales.Filtros_CameraFilterPack[i].Tipo);
                    if (index != -1)
                        _data.Add(list[index]);

                }
            }
        
        }
	
        if (_data != null && _data.Count != 0)
        {
            TaparListaVisible(false);
            vScroller.ReloadData();
            vScroller.ClearRecycled();
        }
        else
        {
            TaparListaVisible(true);
        }
    }

    private string BuscarText0;
    public void Buscar()
    {
        if (VerActivos.isOn)
        {
            // Searching and the active-only view are exclusive, so a search switches the toggle
            // off.
            VerActivos.isOn = false;
        }

        // Repeating the last text does nothing. BuscarText0 is reset to null on empty text, so
        // clearing and then retyping the same text searches again.
        if (BuscarText0 == BuscarItem.text)
            return;

        if (_datosSinFiltrar == null) { _datosSinFiltrar = new FiltrosMagicosData[_data.Count]; _data.CopyTo(_datosSinFiltrar); }
        if (_data.Count != _datosSinFiltrar.Length)
        {
            _data.Clear();
            for (int i = 0; i < _datosSinFiltrar.Length; i++)
            {
                _data.Add(_datosSinFiltrar[i]);
            }
        }

        // TEXTO DE BUSQUEDA ACTUAL
        if (BuscarItem.text != "")
        {
            BuscarText0 = BuscarItem.text; 

            if (QueComiencePor.isOn)
            {
                // Both matches are ordinal and ignore case. "x" finds "Blur X" only in contains
                // mode, because IndexOf returns 5, not 0.
                _data = _data.FindAll(e => (e.itemName.IndexOf(BuscarItem.text, StringComparison.OrdinalIgnoreCase) == 0
                        ));
            }
            else
            {
                _data = _data.FindAll(e => (!(e.itemName.IndexOf(BuscarItem.text, StringComparison.OrdinalIgnoreCase) == -1)
                        ));
            }
        }
        else
        {
            BuscarText0 = null;
        }


        // An empty result shows the TaparLista cover and hides the scrollbar instead of an empty
        // list.
        if (_data != null && _data.Count != 0)
        {
            TaparListaVisible(false);
            vScroller.ReloadData();
        }
        else
        {
            TaparListaVisible(true);
        }
    }

    internal void MarcarFiltros(FiltrosMagicos interpoladoValor)
    {
        // While inactive, the incoming value is dropped and FiltrosActuales keeps its old value.
        if (!Activa)
        {
            TaparListaInactiva.gameObject.SetActive(true);
            return;
        }
        else
        {
            TaparListaInactiva.gameObject.SetActive(false);
        }
        // Only a different value triggers a full rebuild. An equal value just refreshes the
        // visible cells.
        if (FiltrosActuales == null|| !FiltrosActuales.Equals(interpoladoValor))
        {
            FiltrosActuales = interpoladoValor;
            RefreshFiltros(CambiadoelPorcentajedePathBar_U_ObjetoSeleccionado);
        }
        else
        {
            if(CambiadoelPorcentajedePathBar_U_ObjetoSeleccionado)
            vScroller.RefreshActiveCellViews();
        }
    }

    public void RefreshFiltros(bool Obligar)
    {
        vScroller.RefreshActiveCellViews();

        // Unless forced or in active-only view, only the visible cells are redrawn and the row
        // flags are left as they were.
        if (!Obligar &&!VerActivos.isOn)
        {
            return;
        }
        CambiadoelPorcentajedePathBar_U_ObjetoSeleccionado = false;

        bool Alguno = false;
        if (_datosSinFiltrar == null) { _datosSinFiltrar = new FiltrosMagicosData[_data.Count]; _data.CopyTo(_datosSinFiltrar); }
        if (_data.Count != _datosSinFiltrar.Length)
        {
            _data.Clear();
            for (int i = 0; i < _datosSinFiltrar.Length; i++)
            {
                _data.Add(_datosSinFiltrar[i]);
            }
        }

        if (FiltrosActuales != null)
		{
            // Every row is reset and then marked from the pack. For example, if the pack holds
            // type 3 with Visible false, row 3 ends up Enabled, not Visible, and showing its
            // arrows.
            for (int i = 0; i < _data.Count; i++)
            {
                _data[i].Enabled = false;
                _data[i].Visible = true;
                _data[i].MostarArribaAbajo = false;
                for (int j = 0; j < FiltrosActuales.Filtros_CameraFilterPack.Count; j++)
                {
                    if (_data[i].TipoFiltro == FiltrosActuales.Filtros_CameraFilterPack[j].Tipo)
                    {
                        _data[i].Enabled = true;
                        _data[i].Visible = FiltrosActuales.Filtros_CameraFilterPack[j].Visible;
                        _data[i].MostarArribaAbajo = true;
                        Alguno = true;
                    }
                }

            }
        }
        else
		{
			for (int i = 0; i < _data.Count; i++)
			{
                _data[i].Enabled = false;
                _data[i].Visible = true;
                _data[i].MostarArribaAbajo = false;
            }
            FiltrosActuales = null;
        }


        // The active-only toggle is shown only when at least one row matched. Hiding it does not
        // change its isOn.
        if (Alguno)
        {
            VerActivos.gameObject.SetActive(true);
            VerFiltrosActivos();
        }
        else
        {
                VerActivos.gameObject.SetActive(false);
            vScroller.ReloadData();
            vScroller.ClearRecycled();
        }
    }
    /// <summary>
    /// The cover and the scrollbar are always shown opposite to each other.
    /// </summary>
    public void TaparListaVisible(bool Tapar)
    {
        TaparLista.SetActive(Tapar);
        VerticalScrollBar.gameObject.SetActive(!Tapar);
    }

    void CellViewSelected(EnhancedScrollerCellView cellView)
    {
        // While this stays true, any SeleccionarFiltrodelaLista call made during the selection
        // skips JumpToDataIndex.
        CancelJumpTo = true;
        CambiadoelPorcentajedePathBar_U_ObjetoSeleccionado = false;
        if (cellView != null)
        {
            // DataIndex indexes the current _data, so it is only valid while the list is unchanged
            // since the row was bound.
            int index = (cellView as FiltrosMagicosCellView).DataIndex;
            (cellView as FiltrosMagicosCellView).FromDatatoView();
            for (int i = 0; i < _data.Count; i++)
            {
                // The Selected setter raises selectedChanged only on rows whose value changes, so
                // at most two cell views recolour.
                _data[i].Selected = (index == i);
            }
            FiltroSeleccionado(_data[index]);
        }

        CancelJumpTo = false;
    }

    public void FiltroSeleccionado(FiltrosMagicosData  Filtroseleccionado)
    {
        SIX2D.Refresh();
    }

    public void MaskToggle_OnValueChanged(bool val)
    {
        vScroller.GetComponent<Mask>().enabled = val;
    }

    public void LoopToggle_OnValueChanged(bool val)
    {
        vScroller.Loop = val;
    }
    #region EnhancedScroller Handlers

    /// <summary>
    /// This tells the scroller the number of cells that should have room allocated. This should be the length of your data array.
    /// </summary>
    /// <param name="scroller">The scroller that is requesting the data size</param>
    /// <returns>The number of cells</returns>
    public int GetNumberOfCells(EnhancedScroller scroller)
    {
        if (_data != null)
        { return _data.Count; }
        else
        { return 0; }
    }

    /// <summary>
    /// This tells the scroller what the size of a given cell will be. Cells can be any size and do not have
    /// to be uniform. For vertical scrollers the cell size will be the height. For horizontal scrollers the
    /// cell size will be the width.
    /// </summary>
    /// <param name="scroller">The scroller requesting the cell size</param>
    /// <param name="dataIndex">The index of the data that the scroller is requesting</param>
    /// <returns>The size of the cell</returns>
    public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
    {
        // Vertical rows use the per-item Alto stored in Reload. Any other scroller gets a fixed
        // 150.
        if (scroller == vScroller)
        {
            return _data[dataIndex].Alto;
        }

        return 150f;
    }

    /// <summary>
    /// Gets the cell to be displayed. You can have numerous cell types, allowing variety in your list.
    /// Some examples of this would be headers, footers, and other grouping cells.
    /// </summary>
    /// <param name="scroller">The scroller requesting the cell</param>
    /// <param name="dataIndex">The index of the data that the scroller is requesting</param>
    /// <param name="cellIndex">The index of the list. This will likely be different from the dataIndex if the scroller is looping</param>
    /// <returns>The cell for the scroller to use</returns>
	public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
    {

        // first, we get a cell from the scroller by passing a prefab.
        // if the scroller finds one it can recycle it will do so, otherwise
        // it will create a new cell.
        FiltrosMagicosCellView cellView = scroller.GetCellView(scroller == vScroller ? vCellViewPrefab : hCellViewPrefab) as FiltrosMagicosCellView;
        cellView.name = (scroller == vScroller ? "Vertical" : "Horizontal") + " " + _data[dataIndex].itemName;
        cellView.gameObject.SetActive(true);

        // we pass the data to our cell's view which will update its UI
        cellView.selected = CellViewSelected;
        cellView.SetData(dataIndex, _data[dataIndex], scroller == vScroller);

        // return the cell to the scroller
        return cellView;
    }

	internal void SeleccionarFiltrodelaLista(FiltrosCameraHelperPTW.FiltrosCamaraPTW_Type Filtro)
	{
        // Searches the current, possibly narrowed, list. When the type is not shown, selection and
        // scroll position stay as they were.
        int index= _data.FindIndex(e => e.TipoFiltro == Filtro);
        
        if (index != -1)
        {
            for (int i = 0; i < _data.Count; i++)
            {
                if (i != index)
                    _data[i].Selected = false;
                else
                {
                    _data[i].Selected = true;
                }
            }
            if (!CancelJumpTo)
                vScroller.JumpToDataIndex(index);
        }
    }

    public void DameMasElementos(EnhancedScroller scroller, int LastCellIndex, int numeroelementos)
    {

    }

	public bool PaginadorVirtualActivo()
	{
        return false;
	}
	#endregion

}


[System.Serializable]
public class FiltrosMagicosData
{
    /// <summary>
    /// Called with the new value only when Selected actually changes. Reload sets it to null to
    /// detach the cell views.
    /// </summary>
    public SelectedChangedDelegate selectedChanged;
    bool _selected;

    /// <summary>
    /// Focused color or images: true or false
    /// </summary>
    public bool Selected
    {
        get { return _selected; }
        set
        {
            if (_selected != value)
            {
                _selected = value;
                if (selectedChanged != null)
                {
                    selectedChanged(_selected);
                }
                // Any selection change clears a pending "U"/"D" order request.
                OrdenarFiltro = "";
            }
        }
    }
    public bool Enabled;
    public bool Visible;
	internal string OrdenarFiltro="";
	/// <summary>
	/// Row height in scroller units, copied from the cell prefab.
	/// </summary>
	internal float Alto;
	public FiltrosCameraHelperPTW.FiltrosCamaraPTW_Type TipoFiltro;
	public string itemName;
	internal bool MostarArribaAbajo;
}
