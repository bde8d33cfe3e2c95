/*
 * Scroller cell showing one record as a row, with a pooled PanelValorFieldController for each
 * visible field and a toggle for the record's Seleccionado. Init rebuilds the panels only when the
 * record definition differs from the last one used; otherwise it reuses them in order. Each panel
 * is registered with its column's caption item so it follows the column's width. Cancel blocks
 * Seleccionado while the toggle is set from code.
 */
using System;
using EnhancedUI.EnhancedScroller;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class RecordRowItemController : EnhancedScrollerCellView
{
    public GridRecordSetController GridRecord;

    public PanelValorFieldController fielditem;
    public List1_GameObjects_PollingPTW fields;

    public Toggle Selec;

    bool Inicializado = false;
    public RecordPTW Record;

    /// <summary>
    /// Definition the panels were last built for. Dispose clears it so the next Init rebuilds.
    /// </summary>
    RecordPTW RecordDef0;

    bool Cancel = false;
   
    public void Awake()
    {
        if (!Inicializado)
        {
            Inicializado = true;
            fields = new List1_GameObjects_PollingPTW(fielditem.gameObject, fielditem.gameObject.transform.parent);
            fielditem.gameObject.SetActive(false);
        }
    }

    public void Dispose()
    {
        RecordDef0 = null;
        fields.ReleaseObjects(true);
    }

    /// <summary>
    /// Any edit in the row marks the grid's data source as dirty.
    /// </summary>
    public void RecordEditado_Action()
    {
        GridRecord.DataSource.Dirty = true;
    }

    /// <summary>
    /// Ignored while Cancel is raised, and the record is written only when the value differs.
    /// Errors, such as no record being bound yet, are swallowed.
    /// </summary>
    public void Seleccionado(bool valor)
    {
        if (!Cancel)
        {
            Cancel = true;
            try
            {
                if (Record.Seleccionado != valor)
                {
                    Record.Seleccionado = valor;
                }
            }
            catch (Exception) { }
            Cancel = false;
        }
    }

    /// <summary>
    /// Sets the toggle without passing the change on to the record.
    /// </summary>
    public void SelectToogle(bool valor)
    {
        Cancel = true;
        Selec.isOn = valor;
        Cancel = false;
    }

    internal void Init(RecordPTW RecordDef, RecordPTW Record, List1_GameObjects_PollingPTW RecordCaptionItems, float Ancho, GridRecordSetController Grid)
    {
        Cancel = true;
        try
        {
            // Run here so the pool exists even before Unity has called Awake.
            Awake();
            GridRecord = Grid;
            if (RecordDef0 != RecordDef)
            {
                Dispose();
                // The loop bound is Record.Fields.Count, while visibility and width come from
                // RecordDef, so both must list fields in the same order.
                for (int i = Record.Fields.Count, j = 0; j < i; j++)
                {
                    if (RecordDef.Fields[j].Visible)
                    {
                        PanelValorFieldController field = fields.DameObjetoLibre<PanelValorFieldController>();
                        field.Init(Record.Fields[j]);
                        // Width is caption width × field fraction; for example, 600 × 0.3 = 180.
                        field.Ancho = (float)(Ancho * RecordDef.Fields[j].AnchoPorcentaje);

                        RecordCaptionItems.Item<RecordCaptionItemController>(j).AddPanelValue(field);
                    }
                }

                RecordDef0 = RecordDef;
            }
            else
            {
                // k counts visible fields only, so the k-th pooled panel is reused for the k-th
                // visible field, matching the order of the rebuild branch.
                int k = 0;
                for (int i = Record.Fields.Count, j = 0; j < i; j++)
                {
                    if (RecordDef.Fields[j].Visible)
                    {
                        PanelValorFieldController field = fields.Item<PanelValorFieldController>(k++);
                        field.Init(Record.Fields[j]);
                        RecordCaptionItems.Item<RecordCaptionItemController>(j).AddPanelValue(field);
                    }
                }
            }
            this.Record = Record;
            Selec.isOn = Record.Seleccionado;
        }
        catch (Exception e)
        {
            // The error is logged and Cancel is still cleared afterwards.
            DebugPTW.logError("Error en RecrodRowItemController.Init: " + e.Message);
        }
        Cancel = false;
    }
}
