/*
 * Keeps an ordered list of records with a movable cursor, much like a database recordset, plus a
 * template record whose XML seeds every new record. A cursor below zero means BOF, one at or past
 * the count means EOF, and an empty list is both. The value, CursorOK and SetField members pull a
 * stray cursor back to the first or last record, or add a fresh record when the list is empty. New
 * records take their IDRecord from the data source's IDCursor counter, and lookups and removals
 * match on IDRecord.
 */
using System.Collections.Generic;
using System.Text;
public class RecordSetPTW
{
    private List<RecordPTW> _Records;
    public RecordPTW RecordSeleccionado;
    /// <summary>
    /// Starts at -1, which reads as BOF; MoveFirst and MoveLast set int.MaxValue on an empty set.
    /// </summary>
    public int Cursor = -1;
    private long _idRecord = -1;
    /// <summary>
    /// Template record: its XML seeds each new record and its DataSource supplies IDs; FromXML
    /// replaces it.
    /// </summary>
    private RecordPTW RecordDefinition;

    public RecordPTW value
    {
        // Reading clamps the cursor. For example, with three records and Cursor 5 it returns
        // Records[2] and leaves Cursor at 2, and with Cursor -1 it sets Cursor to 0; an empty set
        // logs and returns null.
        get
        {
            if (EOF)
            {
                if (!Empty)
                {
                    MoveLast();
                    return Records[Cursor];
                }
                else
                {
                    DebugPTW.logError("Recordset Lower Out of index!!!");
                    return null;
                }
            }
            else if (!BOF)
                return Records[Cursor];
            else
            {
                if (!Empty)
                {
                    Cursor = 0;
                    return Records[Cursor];
                }
                else
                {
                    DebugPTW.logError("Recordset Upper Out of index!!!");
                    return null;
                }
            }
        }
        // Writing clamps the same way before overwriting; on an empty set the value is appended
        // and the cursor placed on it.
        set
        {
            if (!EOF && !BOF)
            {
                Records[Cursor] = value;
            }
            else
            {
                if (!Empty)
                {
                    if (Cursor < 0)
                    {
                        MoveFirst();
                    }
                    else
                    {
                        MoveLast();
                    }
                    Records[Cursor] = value;
                }
                else
                {
                    AddRecord(value, true);
                }
            }
        }
    }
    public void MoveLast()
    {
        if (!Empty)
        {
            Cursor = Records.Count - 1;
        }
        else
        {
            Cursor = int.MaxValue;
        }
    }

    public void MoveFirst()
    {
        if (!Empty)
        {
            Cursor = 0;
        }
        else
        {
            Cursor = int.MaxValue;
        }
    }

    public void MoveNext()
    {
        // Stops once EOF holds, so repeated calls leave the cursor at Count at most.
        if (!EOF)
        {
            Cursor++;
        }
    }

    public void MovePrevius()
    {
        // Stops once BOF holds, so repeated calls leave the cursor at -1 at most.
        if (!BOF)
        {
            Cursor--;
        }
    }
    public bool CursorOK
    {

        // Returns true on every path; its work is the side effect of adding a template record when
        // empty or clamping a stray cursor.
        get
        {
            if (Empty)
            {
                AddNewRecord(RecordDefinition.DataSource);
                return true;
            }
            else if (BOF)
                MoveFirst();
            else if (EOF)
                MoveLast();
            return true;
        }
    }
    public bool Empty
    {
        get
        {
            return _Records.Count == 0;
        }
    }
    public bool BOF
    {
        get
        {
            // An empty set is both BOF and EOF.
            return Empty || Cursor < 0;
        }
    }
    public bool EOF
    {
        get
        {
            if (!Empty)
            {
                if (Cursor >= _Records.Count)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return true;
            }
        }
    }
    public List<RecordPTW> Records
    {
        get
        {
            return _Records;
        }

        set
        {
            _Records = value;
        }
    }

    public string RecordPrefabXML
    {
        get
        {
            return RecordDefinition.ToXML().ToString();
        }
    }

    public int Count
    {
        get
        {
            if (Records != null)
            {
                return Records.Count;
            }
            else
            {
                return 0;
            }
        }
    }

    public RecordPTW AddNewRecord(DataSourcePTW dataSource)
    {
        RecordPTW tmp = new RecordPTW(dataSource);
        tmp.FromXML(RecordPrefabXML);
        // Post-increment: with IDCursor 7 the record gets IDRecord 7 and the counter moves on to
        // 8.
        tmp.IDRecord = dataSource.IDCursor++;
        AddRecord(tmp, true);
        return tmp;
    }
    public void AddRecord(RecordPTW Record)
    {
        AddRecord(Record, false);

    }

    public void AddRecord(RecordPTW Record, bool UpdateCursor)
    {
        Records.Add(Record);
        if (UpdateCursor)
        {
            SetCursorAtRecord(Record);
        }

    }

    public void SetCursorAtRecord(RecordPTW Record)
    {
        // A record not in the list leaves Cursor at -1, which reads as BOF.
        Cursor = RecordIndex(Record);
    }


    public int RecordIndex(RecordPTW Record)
    {
        // Returns the first match, so a later record sharing an IDRecord is never found.
        int TheIndex = Records.FindIndex(e => e.IDRecord == Record.IDRecord);
        return TheIndex;
    }

    public void RemoveRecordAt(int index)
    {
        // Indexes at or past Count are ignored; removal goes through the ID overload so the cursor
        // is adjusted.
        if (index < Records.Count)
        {
            RemoveRecord(Records[index].IDRecord);

        }
    }

    public void RemoveRecord(RecordPTW Record)
    {
        int TheIndex = Records.IndexOf(Record);
        // The cursor steps back when the removed record sat at or before it. For example, removing
        // index 1 with Cursor 3 gives Cursor 2, which still points at the same record.
        if (Records.Remove(Record) && Cursor >= TheIndex)
        {
            Cursor--;
        }
    }

    public void Ocultar(RecordPTW Record)
    {
        Record.Visible = false;
    }

    public void RemoveRecord(long IDRecord)
    {

        int TheIndex = Records.FindIndex(e => e.IDRecord == IDRecord);

        if (TheIndex != -1)
        {

            Records.RemoveAt(TheIndex);
            if (Cursor >= TheIndex)
            {
                Cursor--;
            }
        }
    }

    public void SetField(long IdField, object valor)
    {
        // A cursor off the list, or an empty set, first appends a template record and moves onto
        // it, so the write always lands on a record.
        if (Empty || EOF || BOF)
        {
            AddNewRecord(RecordDefinition.DataSource);
        }

        Records[Cursor].SetValue(IdField, valor);

    }
    public void GetField(long IdField)
    {
        if (!Empty)
        {
            Records[Cursor].GetValue(IdField);
        }
    }
    public RecordSetPTW(RecordPTW RecordDefinition)
    {
        Records = new List<RecordPTW>();

        this.RecordDefinition = RecordDefinition;
    }

    public StringBuilder ToXML()
    {

        return ToXML_Records(true);
    }
    public StringBuilder ToXML_Records(bool crearnodoFinal)
    {

        PTW_XML XML = new PTW_XML();

        for (int i = 0, c = Records.Count; i < c; i++)
        {
            XML.XML.Append(Records[i].ToXML_Records());
        }
        if (crearnodoFinal)
        {
            // Passing false returns the bare record XML, to be embedded in an outer node.
            return XML.CrearNodoFinal("RECs", XML.XML);
        }
        else
        {
            return XML.XML;
        }
    }

    public void FromXML(string xml, RecordPTW RecordDefinition)
    {
        // Clears first so old records are not mixed with records built from the new template.
        ClearRecordSets();
        this.RecordDefinition = RecordDefinition;
        FromXML_Records(xml);
    }

    public void FromXML_Records(string xml)
    {
        // Each record first takes the template's fields, then its own RS node's data.
        string RecordPrefab = RecordPrefabXML;
        PTW_XML XML = new PTW_XML(xml);

        string DataRecord = XML.Nodo("RS", "", "0", true, false, false);
        // Reads RS nodes one after another; the loop stops when the reader reports EOF.
        while (!XML.EOF)
        {
            RecordPTW tmp = new RecordPTW(RecordDefinition.DataSource);
            tmp.FromXML(RecordPrefab);
            tmp.FromXML_Record(DataRecord);
            AddRecord(tmp, false);
            DataRecord = XML.Nodo("RS", "", "0", true, false, false);
        }
        // Set to 0 even when no node was read, leaving an empty set that still reports EOF.
        Cursor = 0;
    }

    public void ClearRecordSets()
    {

        if (Records == null)
        {
            Records = new List<RecordPTW>();
        }
        Records.Clear();
    }

    internal void ChangeFieldType(RecordFieldDefinitionBase field, TipoVariableSIX nuevotipovaraible)
    {
        for (int i = 0, c = Records.Count; i < c; i++)
        {
            Records[i].ChangeFieldType(field, nuevotipovaraible);

        }
    }

    internal void AddField(RecordFieldDefinitionBase tmp)
    {
        for (int i = 0, c = Records.Count; i < c; i++)
        {
            Records[i].AddField(tmp);
        }
    }

    internal void ChangeDefaultValue(RecordFieldDefinitionBase field, object value)
    {
        for (int i = 0, c = Records.Count; i < c; i++)
        {
            // Only records whose value for this field is null take the new default.
            if (Records[i].GetValue(field.IDField) == null)
            {
                Records[i].SetValue(field.IDField, value);
            }
        }
    }

    internal int Seleccionado(RecordPTW Record)
    {
        if (RecordSeleccionado != null)
        {
            RecordSeleccionado.Seleccionado = false;
        }

        // With no match, Cursor becomes -1 and the value getter below moves it to 0, so the first
        // record is flagged and 0 is returned, while RecordSeleccionado still takes the given
        // record.
        int TheIndex = Records.FindIndex(e => e.IDRecord == Record.IDRecord);

        Cursor = TheIndex;

        value.Seleccionado = true;
        RecordSeleccionado = Record;




        return Cursor;
    }
}
