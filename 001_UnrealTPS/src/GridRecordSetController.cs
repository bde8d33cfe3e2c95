/*
 * Shows a DataSourcePTW's records in a virtualised EnhancedScroller grid, with one caption item
 * per field definition. Init moves event handlers from any previous data source to the new one,
 * rebuilds the captions from a pool and reloads the scroller. The scroller then asks for the row
 * count, a fixed row height and the row views through the delegate methods. Each row is a
 * RecordRowItemController bound to one record. Cursor moves, added records and dirty changes from
 * the data source become selection updates, reloads and this grid's own DirtyChange event.
 */
using System;
using EnhancedUI.EnhancedScroller;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class GridRecordSetController : MonoBehaviour
, IEnhancedScrollerDelegate
{
    public EnhancedScrollerPTW scroller;
    public EnhancedScrollerCellView cellViewPrefab;

    public RecordCaptionItemController RecordCaptionItem;
    /// <summary>
    /// Pool of caption items cloned from RecordCaptionItem under its parent. Rows look captions up
    /// in it by field index.
    /// </summary>
    public List1_GameObjects_PollingPTW RecordCaptionItems;

    public DataSourcePTW DataSource;

    public RectTransform ContentCaption;

    string DataSourceXML;

    bool Inicializado = false;

    public delegate void noargs();
    public event noargs DirtyChange;
    public event DameElementosDelegate DameElementos;

    /// <summary>
    /// Guarded by Inicializado so Init can run it before Unity does. The template caption is hidden
    /// so only pooled copies show.
    /// </summary>
    public void Awake()
    {
        if (!Inicializado)
        {
            Inicializado = true;
            scroller.Delegate = this;
            RecordCaptionItems = new List1_GameObjects_PollingPTW(RecordCaptionItem.gameObject, RecordCaptionItem.gameObject.transform.parent);
            RecordCaptionItem.gameObject.SetActive(false);
        }
    }

    internal void Refresh()
    {
        scroller.ReloadData(0f, false);
    }

    public void Clear()
    {
    }

    public void Init(DataSourcePTW DataSource)
    {
        Awake();// por si lo invocan sin haber sido inicializado

        // Unsubscribing from the previous source first means a repeated Init neither leaves
        // handlers on an old source nor adds them twice to the same one.
        if(this.DataSource != null)
        {
            this.DataSource.AddRecordClick -= DataSource_AddRecordClick;
            this.DataSource.CursorMovido -= DataSource_CursorMovido;
            this.DataSource.DirtyChange -= DataSource_DirtyChange;
        }

        this.DataSource = DataSource;
        this.DataSource.AddRecordClick += DataSource_AddRecordClick;
        this.DataSource.CursorMovido += DataSource_CursorMovido;
        this.DataSource.DirtyChange += DataSource_DirtyChange;

        int count = DataSource.RecordDefinition.Fields.Count;
        // All pooled captions are released before one is taken per field, so the number of
        // captions matches the number of fields.
        RecordCaptionItems.ReleaseObjects(true);
        for (int i = 0; i < count; i++)
        {
            RecordCaptionItemController recordCaptionItem = RecordCaptionItems.DameObjetoLibre<RecordCaptionItemController>();

            recordCaptionItem.Init(DataSource.RecordDefinition.Fields[i]);
        }

        scroller.ReloadData(0f, false);
    }

    /// <summary>
    /// Re-raises the data source's DirtyChange to listeners of this grid.
    /// </summary>
    private void DataSource_DirtyChange()
    {
        DirtyChange?.Invoke();
    }

    public void Scroll(BaseEventData eventdata)
    {
    }    
    
    /// <summary>
    /// Handles only cursor moves not caused by direct selection. The record is marked selected, and
    /// if its row is on screen its toggle is set. Otherwise every visible toggle is cleared and the
    /// scrollbar is moved. For example, cursor 25 of 51 records gives 1 − 25/50 = 0.5.
    /// </summary>
    public void DataSource_CursorMovido(int cursor, bool PorSeleccionDirecta)
    {
        if (!PorSeleccionDirecta)
        {
            DataSource.RecordSetPTW.Records[cursor].SetSeleccionadoint(true);
            EnhancedScrollerCellView Cell = scroller.GetCellByIndex(cursor);
            if (Cell != null)
            {
                Cell.GetComponent<RecordRowItemController>().SelectToogle(true);
            }
            else
            {
                int b = scroller._activeCellViews.Count;
                for (int i = 0; i < b; i++)
                {
                    if (scroller._activeCellViews[i] != null)
                    {
                        scroller._activeCellViews[i].GetComponent<RecordRowItemController>().SelectToogle(false);
                    }

                }
                scroller._scrollbar.value = 1 - ((float)cursor / (float)(DataSource.RecordSetPTW.Records.Count-1)) ;
            }
        }
    }

    /// <summary>
    /// The new record comes from RecordSetPTW.AddNewRecord, after which the scroller reloads with
    /// position factor 1.
    /// </summary>
    private void DataSource_AddRecordClick()
    {
        AddRecord(DataSource.RecordSetPTW.AddNewRecord(DataSource));
    }

    public void AddRecord(RecordPTW Record, List1_GameObjects_PollingPTW RecordCaptionItems)
    {
        scroller.ReloadData(1f, false);
    }

    internal void AddRecord(RecordPTW Record)
    {
        AddRecord(Record, RecordCaptionItems);
    }

    public int GetNumberOfCells(EnhancedScroller scroller)
    {
        return DataSource.RecordSetPTW.Records.Count;
    }

    /// <summary>
    /// Every row has the same height of 37, whatever the record holds.
    /// </summary>
    public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
    {
        return 37;
    }

    /// <summary>
    /// Takes a recycled or new cell from the scroller and rebinds it to the record at dataIndex. It
    /// passes the caption pool and caption width so the field panels get widths that match their
    /// headers.
    /// </summary>
    public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
    {
        RecordRowItemController CellView = scroller.GetCellView(cellViewPrefab) as RecordRowItemController;

        RecordPTW Record = DataSource.RecordSetPTW.Records[dataIndex];
        CellView.Init(DataSource.RecordDefinition, Record, RecordCaptionItems, ContentCaption.rect.width, this);

        return CellView;
    }

    public void DameMasElementos(EnhancedScroller scroller, int LastCellIndex, int numeroelementos)
    {
    }

    public bool PaginadorVirtualActivo()
    {
        return false;
    }
}
