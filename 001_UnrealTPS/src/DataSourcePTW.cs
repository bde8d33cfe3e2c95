/*
 * Holds one editable table: a field schema in RecordDefinition and its rows in RecordSetPTW.
 * Create or FromXML must build both before Count, Cursor or any field edit is used. ToXML and
 * FromXML move the whole table to and from PTW_XML text. For User tables, FromXML runs
 * CargarDatosUser as a Timing coroutine, which posts the IDs to a web form and leaves its outcome
 * in the shared VariablesSIXMemory. Schema edits go to both the definition and the record set and
 * set Dirty, which raises DirtyChange only when the flag really flips. Filtrar removes rows after
 * keeping an XML snapshot that QuitarFiltro reloads.
 */
using System.Collections.Generic;
using UnityEngine.Networking;
using UnityEngine;
using System;
using System.Text;
using PorralCore;
using MovementEffects;

public class DataSourcePTW
{
    /// <summary>
    /// Left out of serialization by the NonSerialized attribute; the rows are written by ToXML
    /// instead.
    /// </summary>
    [NonSerialized]
    public RecordSetPTW RecordSetPTW;

    public long IDDataSource;

    public string Name;
    public string Descripcion;

    public DataSourceType DataSourceType = DataSourceType.ReadOnly;

    /// <summary>
    /// True for HiScore and User tables, the two types whose rows FromXML does not take from the
    /// saved XML; ReadOnly and any other value give false.
    /// </summary>
    public bool DataSourceServerSide
    {
        get
        {
            if (DataSourceType == DataSourceType.HiScore || DataSourceType == DataSourceType.User)
            {
                return true;
            }

            return false;
        }
    }
    public RecordPTW RecordDefinition;

    public delegate void Noargs();

    /// <summary>
    /// Written and read as the IDC node by ToXML and FromXML.
    /// </summary>
    internal long IDCursor;

    #region Variables Backup del six

    public delegate void intargs(int cursor, bool PorSeleccionDirecta);

    /// <summary>
    /// IDSix, IDPropietarioSIX and IDjugador pass through to static members of VariablesSIXMemory,
    /// so setting one on any instance changes it for every DataSourcePTW; CargarDatosUser sends all
    /// three.
    /// </summary>
    public string IDSix
    {
        get { return VariablesSIXMemory.IDSix; }
        set { VariablesSIXMemory.IDSix = value; }
    }

    public string IDPropietarioSIX
    {
        get { return VariablesSIXMemory.IDPropietarioSIX; }
        set { VariablesSIXMemory.IDPropietarioSIX = value; }
    }

    public string IDjugador
    {
        get { return VariablesSIXMemory.IDjugador; }
        set { VariablesSIXMemory.IDjugador = value; }
    }



    #endregion    

    bool _Dirty;
    /// <summary>
    /// Setting the same value again does nothing; only a real flip from false to true or back
    /// raises DirtyChange, so handlers see one call per change.
    /// </summary>
    public bool Dirty
    {
        set
        {
            if (value != _Dirty)
            {
                _Dirty = value;
                if (DirtyChange != null)
                {
                    DirtyChange();
                }
            }
        }
        get
        {
            return _Dirty;
        }
    }


    /// <summary>
    /// Count and Cursor forward to RecordSetPTW, which is null after the parameterless constructor
    /// until Create or FromXML builds it, so reading them earlier throws NullReferenceException.
    /// </summary>
    public int Count
    {
        get { return RecordSetPTW.Records.Count; }
    }
    public int Cursor
    {
        get { return RecordSetPTW.Cursor; }
        set { RecordSetPTW.Cursor = value; }
    }




    /// <summary>
    /// CursorMovido carries the new cursor position and whether it came from a record being
    /// selected; Seleccionado always passes true.
    /// </summary>
    public event intargs CursorMovido;
    public event Noargs AddRecordClick;
    public event Noargs DirtyChange;


    /// <summary>
    /// Leaves RecordDefinition and RecordSetPTW null; call Create or FromXML before anything that
    /// touches them.
    /// </summary>
    public DataSourcePTW()
    {
    }
    /// <summary>
    /// With true, builds an empty schema record and a record set bound to it; with false it behaves
    /// like the parameterless constructor. Unlike Create, the schema record here has Definition
    /// false, and no ID or name is assigned.
    /// </summary>
    public DataSourcePTW(bool CrearRecordSetDefinition)
    {
        if (CrearRecordSetDefinition)
        {
            RecordDefinition = new RecordPTW(this);
            RecordSetPTW = new RecordSetPTW(RecordDefinition);
        }
    }

    internal bool DontSave;

    public void Refresh()
    {



    }

    /// <summary>
    /// Requires RecordDefinition and RecordSetPTW to exist. Wraps IDDS, IDC, N--T, DST, D--T, the
    /// schema under RecDef and the record set's own XML in one DatS node; DataSourceType is stored
    /// as its int value.
    /// </summary>
    public StringBuilder ToXML()
    {
        PTW_XML XML = new PTW_XML();
        XML.CrearNodo("IDDS", IDDataSource);
        XML.CrearNodo("IDC", IDCursor);
        XML.CrearNodo("N--T", Name);
        XML.CrearNodo("DST", (int)DataSourceType);
        XML.CrearNodo("D--T", Descripcion);
        XML.CrearNodo("RecDef", RecordDefinition.ToXML());
        XML.CrearNodo(RecordSetPTW.ToXML());
        return XML.CrearNodoFinal("DatS", XML.XML);
    }

    /// <summary>
    /// Being an iterator, calling it alone does nothing: it must be driven as a coroutine, for
    /// example through Timing.RunCoroutine. It yields only while a User table waits for
    /// CargarDatosUser, so the object stays half loaded until the coroutine ends. The schema is
    /// loaded before the record set is built, because RecordSetPTW is constructed from
    /// RecordDefinition and its FromXML needs the same definition.
    /// </summary>
    public IEnumerator<float> FromXML(string xml)
    {

        // Runs before any download so VariablesSIXMemory is prepared for CargarDatosUser to store
        // RecsCargados or an error, which this method reads afterwards.
        VariablesSIXMemory.InitCargarDato();

        PTW_XML XML = new PTW_XML(xml);

        IDDataSource = XML.Nodo("IDDS").ToLong();
        IDCursor = XML.Nodo("IDC").ToLong();

        // A missing N--T node gives the name "New DataSource", and a missing DST node gives the
        // type whose value is 0.
        Name = XML.Nodo("N--T", "", "New DataSource");
        DataSourceType = (DataSourceType)XML.Nodo("DST", "", "0").ToINT();
        Descripcion = XML.Nodo("D--T");

        RecordDefinition = new RecordPTW(this);
        RecordDefinition.FromXML(XML.Nodo("RecDef"));
        RecordSetPTW = new RecordSetPTW(RecordDefinition);

        // recs stays empty for HiScore, for unknown types and for a failed User load, so
        // RecordSetPTW.FromXML is handed an empty string in those cases.
        string recs = "";
        switch (DataSourceType)
        {
            case DataSourceType.ReadOnly:
                recs = XML.Nodo("RECs");
                break;
            case DataSourceType.User:
                // Waits for the download coroutine to finish before reading its result from
                // VariablesSIXMemory.
                yield return Timing.WaitUntilDone(Timing.RunCoroutine(CargarDatosUser()));
                if (VariablesSIXMemory.ErrorEnCargarDato == false)
                {
                    recs = VariablesSIXMemory.RecsCargados;
                }
                break;
            case DataSourceType.HiScore:
                break;
            default:
                break;
        }


        RecordSetPTW.FromXML(recs, RecordDefinition);

        // Cleared last so that loading never leaves the table marked changed; DirtyChange fires
        // here only if the flag was true before.
        Dirty = false;

    }








    public IEnumerator<float> CargarDatosUser()
    {
        WWWForm form = new WWWForm();
        form.AddField("Idsix", StringExtensions.Encode64(IDSix));
        form.AddField("idpropietario", StringExtensions.Encode64(IDPropietarioSIX));
        form.AddField("idjugador", StringExtensions.Encode64(IDjugador));
        form.AddField("IDDataSource", StringExtensions.Encode64(IDDataSource.ToString()));

        string url = "https://www.data-service.example/Formularios/Account/Database/DataSourceDameDatos.aspx";
        UnityWebRequest www = UnityWebRequest.Post(url, form);
        www.SendWebRequest();
        // The loop ends when the request completes or reports an HTTP error; yielding 0 resumes on
        // the next Timing update.
        while (!www.isDone && !www.isHttpError)
        {
            yield return 0;
        }

        if (www.result == UnityWebRequest.Result.Success)
        {
            DebugPTW.Log(www.downloadHandler.text);
            // Splitting on '#' means a reply with no '#' gives a one-element array, and reading
            // split[1] then throws.
            string[] split = www.downloadHandler.text.Split("#".ToCharArray());
            if (split[0] == "OK")
            {
                VariablesSIXMemory.CargarDatosCorrecto(split[1].Decode64toString());
            }
            else
            {
                VariablesSIXMemory.CargarDatosError(split[1]);
            }
        }
        else
        {
            VariablesSIXMemory.CargarDatosError(www.error);
        }
    }

    /// <summary>
    /// Starts a new empty table: a fresh numeric ID, the default name, a schema record flagged as
    /// the definition and a record set built on it. Dirty is set so the new table counts as
    /// unsaved.
    /// </summary>
    internal void Create()
    {
        IDDataSource = PTW_XML.DameKeyNumerica_SuperFast_Int64();
        Name = "New DataSource";
        RecordDefinition = new RecordPTW(this, true);
        RecordSetPTW = new RecordSetPTW(RecordDefinition);

        Dirty = true;

    }

    /// <summary>
    /// Converts the field in the schema first, which yields the replacement field, then asks the
    /// record set to convert the same field in its records. The original Field is passed to both so
    /// each can match it. Choosing the current type returns Field unchanged but still sets Dirty.
    /// </summary>
    internal RecordFieldDefinitionBase ChageFieldType(RecordFieldDefinitionBase Field, TipoVariableSIX Nuevotipovaraible)
    {

        RecordFieldDefinitionBase result;

        if (Field.Tipo != Nuevotipovaraible)
        {
            result = RecordDefinition.ChangeFieldType(Field, Nuevotipovaraible);
            RecordSetPTW.ChangeFieldType(Field, Nuevotipovaraible);
        }
        else
        {
            result = Field;
        }

        Dirty = true;

        return result;
    }

    /// <summary>
    /// Adds a visible field named "new fieldname" with no initial value to the schema, where its
    /// position becomes its IDField, then passes that field to the record set.
    /// </summary>
    internal RecordFieldDefinitionBase AddField(string v, TipoVariableSIX TipoVariableSIX, object p)
    {
        RecordFieldDefinitionBase field = RecordDefinition.AddField("new fieldname", TipoVariableSIX, true, null);

        RecordSetPTW.AddField(field);

        Dirty = true;

        return field;
    }


    /// <summary>
    /// Only the record set is told; the schema field itself is not changed here.
    /// </summary>
    internal void ChangeDefaultValue(RecordFieldDefinitionBase Field, object value)
    {
        RecordSetPTW.ChangeDefaultValue(Field, value);
        Dirty = true;
    }

    /// <summary>
    /// Called by a RecordPTW when it becomes selected. The record set returns that record's cursor
    /// position, which is then announced through CursorMovido with PorSeleccionDirecta true.
    /// </summary>
    internal void Seleccionado(RecordPTW recordDef)
    {
        int cursor = RecordSetPTW.Seleccionado(recordDef);
        CursorMovidoInt(cursor, true);
    }

    public void CursorMovidoInt(int cursor, bool PorSeleccionDirecta)
    {
        if (CursorMovido != null)
        {
            CursorMovido(cursor, PorSeleccionDirecta);
        }
    }

    /// <summary>
    /// Only notifies listeners and marks the table changed; the record itself is made by
    /// CreateNewRecord.
    /// </summary>
    public void AddNewRecord_click()
    {
        if (AddRecordClick != null)
        {
            AddRecordClick();
        }
        Dirty = true;
    }

    public RecordPTW CreateNewRecord()
    {
        return RecordSetPTW.AddNewRecord(this);
    }

    internal void ClearRecordSet()
    {
        RecordSetPTW.ClearRecordSets();
    }

    /// <summary>
    /// Narrows the rows in place to those whose FieldName value matches ValoraBuscar. An unknown
    /// field name, for which FieldIndex returns -1 and logs, leaves everything as is. Calling it
    /// again filters the already filtered rows, and QuitarFiltro brings back the rows from before
    /// the first call.
    /// </summary>
    internal void Filtrar(string FieldName, System.Object ValoraBuscar, DataSourceFilter TipoFiltro)
    {

        int index = RecordDefinition.FieldIndex(FieldName);
        if (index != -1)
        {


            // The snapshot is taken only on the first filter, so stacked filters all restore to
            // the unfiltered rows.
            if (Filtrado == false)
            {
                RecordSetOriginalXML = RecordSetPTW.ToXML().ToString();
            }

            Filtrado = true;

            // Matches are collected first and removed after the scan, since removing inside the
            // index loop would shift later records and skip some.
            List<RecordPTW> Borrar = new List<RecordPTW>();


            switch (RecordDefinition.Fields[index].Tipo)
            {
                case TipoVariableSIX.Boolean:
                    {
                        bool valor = ValoraBuscar.Tobool();

                        int cont = RecordSetPTW.Count;
                        for (int i = 0; i < cont; i++)
                        {
                            // The cast assumes every record's field at index has the schema's
                            // type; a mismatch throws InvalidCastException. Distinto drops rows
                            // equal to the value, and every other filter type drops rows that
                            // differ.
                            RecordFieldDefinitionBoolean VarTemporal = ((RecordFieldDefinitionBoolean)RecordSetPTW.Records[i].Fields[index]);
                            if (TipoFiltro == DataSourceFilter.Distinto ? VarTemporal.value == valor : VarTemporal.value != valor)
                            {
                                Borrar.Add(RecordSetPTW.Records[i]);
                            }
                        }

                    }
                    break;
                case TipoVariableSIX.Number:
                    {

                        // For numbers, Igual and Contiene both keep only exact matches. With
                        // Menorque and valor 10, a row holding 10 is dropped (10 >= 10) while 9.5
                        // is kept; MenoroIgual would keep both.
                        float valor = ValoraBuscar.ToNumber();

                        int cont = RecordSetPTW.Count;
                        for (int i = 0; i < cont; i++)
                        {
                            RecordFieldDefinitionNumber VarTemporal = ((RecordFieldDefinitionNumber)RecordSetPTW.Records[i].Fields[index]);
                            switch (TipoFiltro)
                            {
                                case DataSourceFilter.Igual:
                                case DataSourceFilter.Contiene:
                                    if (VarTemporal.value != valor)
                                    {
                                        Borrar.Add(RecordSetPTW.Records[i]);
                                    }
                                    break;
                                case DataSourceFilter.Distinto:
                                    if (VarTemporal.value == valor)
                                    {
                                        Borrar.Add(RecordSetPTW.Records[i]);
                                    }
                                    break;
                                case DataSourceFilter.Menorque:
                                    if (VarTemporal.value >= valor)
                                    {
                                        Borrar.Add(RecordSetPTW.Records[i]);
                                    }
                                    break;
                                case DataSourceFilter.MenoroIgual:
                                    if (VarTemporal.value > valor)
                                    {
                                        Borrar.Add(RecordSetPTW.Records[i]);
                                    }
                                    break;
                                case DataSourceFilter.Mayorque:
                                    if (VarTemporal.value <= valor)
                                    {
                                        Borrar.Add(RecordSetPTW.Records[i]);
                                    }
                                    break;
                                case DataSourceFilter.MayoroIgual:
                                    if (VarTemporal.value < valor)
                                    {
                                        Borrar.Add(RecordSetPTW.Records[i]);
                                    }
                                    break;
                                default:
                                    break;
                            }
                        }

                    }
                    break;
                case TipoVariableSIX.String:
                    {
                        // Strings are compared in lowercase, so searching "Ana" with Igual keeps
                        // "ana" and "ANA". Igual and Distinto compare whole strings, while
                        // Contiene and the four ordering filters keep rows whose text contains the
                        // value.
                        string valor = ValoraBuscar.ToString().ToLower();

                        int cont = RecordSetPTW.Count;
                        for (int i = 0; i < cont; i++)
                        {
                            RecordFieldDefinitionString VarTemporal = ((RecordFieldDefinitionString)RecordSetPTW.Records[i].Fields[index]);
                            string buscar = VarTemporal.value.ToLower();
                            switch (TipoFiltro)
                            {
                                case DataSourceFilter.Igual:
                                    if (buscar != valor)
                                    {
                                        Borrar.Add(RecordSetPTW.Records[i]);
                                    }
                                    break;
                                case DataSourceFilter.Contiene:
                                    if (!buscar.Contains(valor))
                                    {
                                        Borrar.Add(RecordSetPTW.Records[i]);
                                    }
                                    break;
                                case DataSourceFilter.Distinto:
                                    if (buscar == valor)
                                    {
                                        Borrar.Add(RecordSetPTW.Records[i]);
                                    }
                                    break;
                                case DataSourceFilter.Menorque:
                                    if (!buscar.Contains(valor))
                                    {
                                        Borrar.Add(RecordSetPTW.Records[i]);
                                    }
                                    break;
                                case DataSourceFilter.MenoroIgual:
                                    if (!buscar.Contains(valor))
                                    {
                                        Borrar.Add(RecordSetPTW.Records[i]);
                                    }
                                    break;
                                case DataSourceFilter.Mayorque:
                                    if (!buscar.Contains(valor))
                                    {
                                        Borrar.Add(RecordSetPTW.Records[i]);
                                    }
                                    break;
                                case DataSourceFilter.MayoroIgual:
                                    if (!buscar.Contains(valor))
                                    {
                                        Borrar.Add(RecordSetPTW.Records[i]);
                                    }
                                    break;
                                default:
                                    break;
                            }
                        }

                    }
                    break;
            }


            int cont1 = Borrar.Count;
            for (int i = 0; i < cont1; i++)
            {
                RecordSetPTW.RemoveRecord(Borrar[i]);
            }

        }
    }


    /// <summary>
    /// XML of the record set from before the first filter; QuitarFiltro empties it again.
    /// </summary>
    private string RecordSetOriginalXML;

        

    /// <summary>
    /// True from the first Filtrar call on a known field until QuitarFiltro restores the rows.
    /// </summary>
    internal bool Filtrado;

    /// <summary>
    /// Does nothing unless a filter is active. Rebuilds the record set from the snapshot using the
    /// current RecordDefinition, then clears both the flag and the snapshot.
    /// </summary>
    internal void QuitarFiltro()
    {
        if (Filtrado)
        {
            if (RecordSetOriginalXML != "")
            {
                RecordSetPTW.FromXML(RecordSetOriginalXML, RecordDefinition);
                Filtrado = false;
                RecordSetOriginalXML = "";
            }
        }
    }

    /// <summary>
    /// Puts all rows back when a filter is active, so the full record set, not the filtered view,
    /// is in place afterwards.
    /// </summary>
    public void AntesdeMandaralServidor()
    {
        if (Filtrado)
        {
            QuitarFiltro();
        }
    }
}
