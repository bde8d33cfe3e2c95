/*
 * One row of a table or, when Definition is set, the row that describes the table's columns.
 * Fields is an ordered list of typed field objects, and values are looked up by IDField or by
 * position. ToXML and FromXML carry full field definitions in RF nodes. ToXML_Records and
 * FromXML_Record carry only the row ID and a '#'-separated list of values matched to Fields by
 * position, so the receiving record must already have the same fields in the same order. Selecting
 * a record through Seleccionado notifies its DataSource, which moves the cursor.
 */
using System.Collections.Generic;
using UnityEngine.Networking;
using UnityEngine;
using System;
using System.Text;
using PorralCore;

public class RecordPTW
{
    /// <summary>
    /// -1 only until Create runs, which both constructors call, so it is replaced by a generated
    /// key at construction.
    /// </summary>
    public long IDRecord = -1;
    public bool Definition;

    public DataSourcePTW DataSource;

    public List<RecordFieldDefinitionBase> Fields = new List<RecordFieldDefinitionBase>();

    public RecordPTW(DataSourcePTW DataSource, bool esDefinition)
    {
        Create(esDefinition, DataSource);
    }


    public RecordPTW(DataSourcePTW DataSource)
    {
        Create(false, DataSource);
    }

    public void Create(bool esDefinition, DataSourcePTW DataSource)
    {
        this.DataSource = DataSource;
        IDRecord = PTW_XML.DameKeyNumerica_SuperFast_Int64();
        Definition = esDefinition;
    }




    public void SetValue(long IDField, System.Object value)
    {
        // Finds the first field with that IDField; for an unknown ID it only logs and stores
        // nothing.
        var tmp = Fields.Find(e => e.IDField == IDField);
        if (tmp != null)
        {
            tmp.value = value;
        }
        else
        {
            DebugPTW.logError("Field No Encontrado en el RecordSIX!!! " + IDField);
        }
    }

    /// <summary>
    /// Returns null for an unknown ID, the same as for a field whose value is null.
    /// </summary>
    public System.Object GetValue(long Idfield)
    {
        var tmp = Fields.Find(e => e.IDField == Idfield);
        if (tmp != null)
        {
            return tmp.value;
        }
        else
        {
            DebugPTW.logError("Field No Encontrado en el RecordSIX!!! " + Idfield);
        }
        return null;
    }

    /// <summary>
    /// Copies name, type, visibility and value, but the new field gets its own IDField from its
    /// position in this record.
    /// </summary>
    public RecordFieldDefinitionBase AddField(RecordFieldDefinitionBase Record)
    {
        return AddField(Record.Name, Record.Tipo, Record.Visible, Record.value);
    }

    /// <summary>
    /// An unknown type returns null and adds nothing.
    /// </summary>
    public RecordFieldDefinitionBase AddField(string FieldName, TipoVariableSIX Tipo, bool visible, System.Object valorvariable)
    {
        RecordFieldDefinitionBase tmp;
        switch (Tipo)
        {
            case TipoVariableSIX.Boolean:
                tmp = new RecordFieldDefinitionBoolean();
                tmp.Create(Fields.Count, valorvariable);
                tmp.Visible = visible;
                tmp.Name = FieldName;
                Fields.Add(tmp);
                return tmp;

            case TipoVariableSIX.Number:
                tmp = new RecordFieldDefinitionNumber();
                tmp.Create(Fields.Count, valorvariable);
                tmp.Name = FieldName;
                tmp.Visible = visible;
                Fields.Add(tmp);
                return tmp;
            case TipoVariableSIX.String:
                tmp = new RecordFieldDefinitionString();
                tmp.Create(Fields.Count, valorvariable);
                tmp.Name = FieldName;
                tmp.Visible = visible;
                Fields.Add(tmp);
                return tmp;
            default:
                return null;
        }
    }

    public StringBuilder ToXML()
    {
        PTW_XML XML = new PTW_XML();
        XML.CrearNodo("IDr", IDRecord);
        int cont = Fields.Count;
        for (int i = 0; i < cont; i++)
        {
            XML.XML.Append(Fields[i].ToXML());
        }
        return XML.CrearNodoFinal("RS", XML.XML);
    }

    /// <summary>
    /// Booleans go through Bool2Int, numbers have ',' turned into '.' so that under a comma culture
    /// 2,5 is written as 2.5, and strings are compressed with QuickLZ. Every value, the last
    /// included, is followed by '#'. The (bool) cast unboxes the raw object field, so a real bool
    /// must be stored there.
    /// </summary>
    public StringBuilder ToXML_Records()
    {
        PTW_XML XML = new PTW_XML();
        XML.CrearNodo("IDr", IDRecord);

        StringBuilder values = new StringBuilder("");

        int cont = Fields.Count;
        for (int i = 0; i < cont; i++)
        {
            switch (Fields[i].Tipo)
            {
                case TipoVariableSIX.Boolean:
                    values.Append(XML.Bool2Int(((bool)Fields[i].value)));
                    break;
                case TipoVariableSIX.Number:
                    values.Append(Fields[i].value.ToString().Replace(",", "."));
                    break;
                case TipoVariableSIX.String:
                    values.Append(QuickLZ.compress((string)Fields[i].value));
                    break;
                default:
                    values.Append(QuickLZ.compress((string)Fields[i].value));
                    break;
            }
            values.Append("#");
        }
        XML.CrearNodo("Val", values);
        return XML.CrearNodoFinal("RS", XML.XML);
    }
    /// <summary>
    /// Replaces all fields. Repeats Nodo("RF") until the reader reports EOF, and each node read
    /// becomes one field, in order.
    /// </summary>
    public void FromXML(string xml)
    {
        Fields.Clear();

        PTW_XML XML = new PTW_XML(xml);
        IDRecord = XML.Nodo("IDr").ToLong();

        string tmp = XML.Nodo("RF");

        while (XML.EOF == false)
        {
            var Field = FromXML_Field(tmp);
            Fields.Add(Field);
            tmp = XML.Nodo("RF");
        }
    }

    /// <summary>
    /// The T node picks the subclass, and an unknown type becomes a String field; the subclass then
    /// reads the full node itself.
    /// </summary>
    public RecordFieldDefinitionBase FromXML_Field(string nodo)
    {
        PTW_XML bb = new PTW_XML(nodo);
        int Tipo = bb.Nodo("T").ToINT();

        RecordFieldDefinitionBase Camp;

        switch ((TipoVariableSIX)Tipo)
        {
            case TipoVariableSIX.Boolean:
                Camp = new RecordFieldDefinitionBoolean();
                Camp.FromXML(nodo);
                break;
            case TipoVariableSIX.Number:
                Camp = new RecordFieldDefinitionNumber();
                Camp.FromXML(nodo);
                break;
            case TipoVariableSIX.String:
                Camp = new RecordFieldDefinitionString();
                Camp.FromXML(nodo);
                break;
            default:
                Camp = new RecordFieldDefinitionString();
                Camp.FromXML(nodo);
                break;
        }
        return Camp;
    }

    /// <summary>
    /// The converted field takes the old one's place in the list, which keeps column order. If no
    /// field has that IDField, the list is left alone and the original field is returned.
    /// </summary>
    internal RecordFieldDefinitionBase ChangeFieldType(RecordFieldDefinitionBase field, TipoVariableSIX Nuevotipovaraible)
    {
        RecordFieldDefinitionBase tmp = field.CreateField_ChangeType(Nuevotipovaraible);
        int cual = Fields.FindIndex(e => e.IDField == field.IDField);
        if (cual != -1)
        {
            Fields[cual] = tmp;
            return tmp;
        }
        return field;
    }

    /// <summary>
    /// Only fills values of fields the record already has, and a Val of "0" keeps the current
    /// values. The trailing '#' leaves an empty last element that the loop never reaches. A missing
    /// element or a bad value throws inside the try, which logs it and leaves that field unchanged.
    /// </summary>
    internal void FromXML_Record(string nodo)
    {
        PTW_XML tmp = new PTW_XML(nodo);
        IDRecord = tmp.Nodo("IDr").ToLong();
        string values = tmp.Nodo("Val");
        if (values == "0")
        {
            return;
        }

        string[] ValoresList = values.Split("#".ToCharArray());

        int cont = Fields.Count;
        for (int i = 0; i < cont; i++)
        {
            try
            {
                switch (Fields[i].Tipo)
                {
                    case TipoVariableSIX.Boolean:
                        Fields[i].value = ValoresList[i].toBool();
                        break;
                    case TipoVariableSIX.Number:
                        Fields[i].value = ValoresList[i].ToFloat();
                        break;
                    case TipoVariableSIX.String:
                        Fields[i].value = QuickLZ.decompress(ValoresList[i], true);
                        break;
                    default:
                        Fields[i].value = ValoresList[i];
                        break;
                }
            }
            catch (Exception ex)
            {
                DebugPTW.logError("Error FromXML_Record: " + ex.Message);
            }
        }
    }
    bool CancelEvent;
    bool _Seleccionado;
    /// <summary>
    /// Only a change from false to true notifies DataSource, which raises CursorMovido; clearing
    /// the flag notifies nobody.
    /// </summary>
    public bool Seleccionado
    {
        get { return _Seleccionado; }
        set
        {
            if (_Seleccionado != value)
            {
                _Seleccionado = value;
                if (_Seleccionado)
                {
                    if (!CancelEvent)
                    {
                        DataSource.Seleccionado(this);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Sets the backing field without going through the property, so no notification reaches
    /// DataSource.
    /// </summary>
    internal void SetSeleccionadoint(bool valor)
    {
        CancelEvent = true;
        try
        {
            _Seleccionado = valor;
        }
        catch (Exception)
        {

        }
        CancelEvent = false;
    }

    internal bool Visible = true;

    /// <summary>
    /// Uses an exact, case-sensitive name match, and the first match wins. A missing name is logged
    /// and -1 is returned, which makes Filtrar skip filtering.
    /// </summary>
    internal int FieldIndex(string fieldName)
    {
        int index = Fields.FindIndex(field => field.Name == fieldName);

        if (index == -1)
        {
            DebugPTW.logError("Field '" + fieldName + "' no encontrado!!!");
        }

        return index;

    }
}
