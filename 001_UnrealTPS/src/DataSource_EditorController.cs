/*
 * Editor for one data source. Init binds it, ToForm fills the name, type toggles and current tab,
 * and edits flow back through ToPath and DataSourceType_Change. Tab 0 fills field rows from a
 * pooled list, and tab 1 shows the record grid. EnviarDataSource raises EnviarDataSourceEvent with
 * a target object and the names OK and KO, which match methods here. A coroutine fetches the user
 * list from a server into DataSourceJugadores for the search grid. The status panel's TryAgain and
 * CloseAndDontSave act on the search or on the send, depending on BuscandoUsuarios.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using System.Collections;

public class DataSource_EditorController : MonoBehaviour
{
    public ConectandoServidorDataSource			ConectandoalServidor;
    public GridRecordSetController              GridRecordSet;
    public RecordSetControlPTW					RecordSetControl;
    public DataSourcePTW 						DataSource;
    /// <summary>
    /// Account identifiers set by Init and sent with the user search through
    /// StringExtensions.Encode64.
    /// </summary>
    string                                      IDSix;
    string										IDPropietario;
    public InputField 							Nombre;
    public Toggle 								UserDataSourceType;
    public Toggle 								HiStoreType;
    public Toggle								ReadOnlyType;
	public GameObject							Paneles;
	public GameObject							CambiosNoActualizados;
	/// <summary>
	/// Pool of field rows cloned from FieldItem under its parent. ToForm_RecordSetFields releases
	/// it and refills it.
	/// </summary>
	List1_GameObjects_PollingPTW				Fields;
    public DataSourceFieldItem_Controller		FieldItem;
    public GridBuscarDataSourceUsuaurioPTW      GridBuscarUsuario;
    public DataSourcePTW                        DataSourceJugadores;
    public  int                                 TabIndex;
    /// <summary>
    /// Set while ToForm fills the controls, so ToPath and DataSourceType_Change return early during
    /// that time.
    /// </summary>
    bool                                        Cancel;
    /// <summary>
    /// True from the start of a user search until it succeeds or is closed. It routes the status
    /// panel's TryAgain and CloseAndDontSave.
    /// </summary>
    public bool                                 BuscandoUsuarios;
    
    public event SeleccionadoDelegado   Cambiado;
    public event CambiadoDelegado       CambiadoDataSourceType;
    public event EnviarDataSourceDelegado  EnviarDataSourceEvent;
    public event SeleccionadoDelegadoCancel BeforeCambiadoDataSourceType;
    private void Awake()
    {
        // FieldItem is the pool's template and is hidden, so only pooled copies appear.
        Fields = new List1_GameObjects_PollingPTW(FieldItem.gameObject, FieldItem.gameObject.transform.parent);
        FieldItem.gameObject.SetActive(false);
        ConectandoalServidor.CloseAndDontSave += ConectandoalServidor_CloseAndDontSave;
        ConectandoalServidor.TryAgain += ConectandoalServidor_TryAgain;
        GridRecordSet.DirtyChange += GridRecordSet_DirtyChange;
    }

    public void BuscarUsuario_Click()
    {
        StartCoroutine(BuscarUsuarioCorutina(DataSource, ConectandoalServidor));
    }
    IEnumerator BuscarUsuarioCorutina(DataSourcePTW item,ConectandoServidorDataSource ConectServer)
    {
        BuscandoUsuarios = true;
        if (ConectServer != null)
        {
            ConectServer.Show("Conect to Server, please wait...");
        }
        WWWForm    form = new WWWForm();
        form.AddField("Idsix", StringExtensions.Encode64(IDSix));
        form.AddField("idpropietario", StringExtensions.Encode64(IDPropietario));
        string Url = "https://www.dataserver.example/Formularios/Account/Database/DataSourceDameUsuarios.aspx";
        UnityWebRequest w = UnityWebRequest.Post(Url, form);
        w.SendWebRequest();
        
        // Checks once per frame until the request is done or reports an HTTP error. Only a Success
        // result is parsed after that.
        while (!w.isDone && !w.isHttpError)
        {

            yield return new WaitForEndOfFrame();
        }
        if (w.result == UnityWebRequest.Result.Success)
        {

            // The response is split on '#'. A first part of "OK" means the second part is the user
            // XML for Decode64toString; any other first part shows the second part as an error.
            string[] credenciales = w.downloadHandler.text.Split("#".ToCharArray());
            if (credenciales[0] == "OK")
            {
                UpdateJugadores(StringExtensions.Decode64toString(credenciales[1]));
               
                GridBuscarUsuario.Init(DataSourceJugadores);
                ConectServer.Hide();
                // On any error BuscandoUsuarios stays true, so TryAgain reruns the search.
                BuscandoUsuarios = false;
            }
            else
            {

                ConectServer.ShowError("Error:" + credenciales[1]);
            }
        }
        else
        {
            ConectServer.ShowError("Error:" + w.error);
        }
    }
    private void UpdateJugadores(string  XMLDataJugadores)
    {
        DataSourcePTW item = new DataSourcePTW();
        // Built once with a hidden ID column and a "User Name" column whose AnchoPorcentaje is 1.
        // Later calls only clear and refill its records.
        if (DataSourceJugadores==null)
        {
            DataSourceJugadores = new DataSourcePTW(true);
            RecordFieldDefinitionString tmp = new RecordFieldDefinitionString();
            tmp.value = "";
            tmp.Visible = false;
            tmp.Name = "ID";
            DataSourceJugadores.RecordDefinition.AddField(tmp);
            tmp = new RecordFieldDefinitionString();
            tmp.Name = "User Name";
            tmp.value = "";
            tmp.AnchoPorcentaje = 1f;
            DataSourceJugadores.RecordDefinition.AddField(tmp);

        }
        DataSourceJugadores.ClearRecordSet();
        PTW_XML root = new PTW_XML(XMLDataJugadores);
        // Reads "Fic" nodes one at a time until root.EOF. Each node's "id" and "N--T" values fill
        // the two fields of a new record.
        string Nodo = root.Nodo("Fic", "", "0", true, false, false);
        while (!root.EOF)
        {
            PTW_XML Jugador                 = new PTW_XML(Nodo);
            RecordPTW record                = DataSourceJugadores.CreateNewRecord();

            record.Fields[0].value          = Jugador.Nodo("id", "", "0", true, false, false);
            record.Fields[1].value          = Jugador.Nodo("N--T", "", "0", true, false, false);
            Nodo = root.Nodo("Fic", "", "0", true, false, false);
        }
    }

    private void GridRecordSet_DirtyChange()
    {
        // The unsaved-changes marker applies only to server-side data sources.
        if (DataSource.DataSourceServerSide)
        {
            CambiosNoActualizados.SetActive(DataSource.Dirty) ;
        }
        else
        {
            CambiosNoActualizados.SetActive(false);
        }
    }

    private void ConectandoalServidor_TryAgain()
    {
        if (!BuscandoUsuarios)
        {
            EnviarDataSource();
        }
        else
        {
            BuscarUsuario_Click();
        }
    }

    private void ConectandoalServidor_CloseAndDontSave()
    {
        if (!BuscandoUsuarios)
        {
            // DontSave lets the outer editor's Hide close without sending.
            DataSource.DontSave = true;
        }
        else
        {
            // Closing during a search only leaves search mode and flags nothing.
            BuscandoUsuarios = false;
        }
    }

    public void Init(DataSourcePTW DataSource,string IDSix, string IDPropietario)
	{
        this.DataSource = DataSource;
        this.IDSix = IDSix;
        this.IDPropietario = IDPropietario;
        // The panels are hidden when no data source is given. ToForm's errors on a null source are
        // then swallowed by its try.
        Paneles.SetActive(DataSource!=null);
        ToForm();
    }
	
    public void Nombre_EndEdit()
    {
        ToPath();
    }

    public void OnTabSelect(int index)
    {
        switch (index)
        {
            case 0:
                ToForm_RecordSetFields();
                break;

            case 1:
                // Tab 1 rebinds both the record-set control and the grid to the current source on
                // each selection.
                RecordSetControl.DataSource = DataSource;
                GridRecordSet.Init(DataSource);
                break;
            default:
                break;
        }
        // Kept so that ToForm reopens the same tab after Init.
        TabIndex = index;
    }
    public void AddField_Click()
    {
        // Adds a string field named "new fieldname" and shows it in a pooled row with its toggle
        // on.
        RecordFieldDefinitionBase tmp = DataSource.AddField("new fieldname",TipoVariableSIX.String,null);
        DataSourceFieldItem_Controller item = Fields.DameObjetoLibre<DataSourceFieldItem_Controller>();
        item.Init(DataSource, tmp);
        item.Item.isOn = true;
    }

    public void EnviarDataSource()
    {
        EnviarDataSource(gameObject, "OK_Server", "KO_Server");
    }

    internal void EnviarDataSource(GameObject AvisarA, string OK, string KO)
	{
        // The type toggles are copied to the data source first. If it is not Dirty afterwards,
        // nothing is sent and no event is raised.
        From_ToDataSourceType();
        if (!DataSource.Dirty) return;
        EnviarDataSourceEvent?.Invoke(DataSource, ConectandoalServidor,AvisarA,OK, KO);
       

    }

    public void AddRecord_Click()
    {
        // The new record is created through the record set and then handed to the grid.
        GridRecordSet.AddRecord(DataSource.RecordSetPTW.AddNewRecord(DataSource));
    }

    public void ToForm()
    {
        // A nested call while the controls are being filled is skipped.
        if (!Cancel)
        {
            Cancel = true;
            try
            {
                Nombre.text = DataSource.Name;
                DataSourceType_ToForm();
               
                OnTabSelect(TabIndex);

            }
            catch (System.Exception )
            {


            }

            Cancel = false;
        }
    }

    void DataSourceType_ToForm()
    {
        switch (DataSource.DataSourceType)
        {
            // Other types leave the toggles and the marker as they are.
            default:
                break;
            case DataSourceType.ReadOnly:
                ReadOnlyType.isOn = true;
                CambiosNoActualizados.SetActive(false);
                break;
            case DataSourceType.User:
                UserDataSourceType.isOn = true;
                CambiosNoActualizados.SetActive(DataSource.Dirty);

                break;
            case DataSourceType.HiScore:
                HiStoreType.isOn = true;
                CambiosNoActualizados.SetActive(DataSource.Dirty);

                break;
           
        }
    }
    void From_ToDataSourceType()
    {
        // Checked in the order ReadOnly, User, HiScore. When none is on, the type is kept.
        if (ReadOnlyType.isOn)
        {
            DataSource.DataSourceType = DataSourceType.ReadOnly;
            return;
        }
        if (UserDataSourceType.isOn)
        {

            DataSource.DataSourceType = DataSourceType.User;
            return;
        }
        if (HiStoreType.isOn)
        {
            DataSource.DataSourceType = DataSourceType.HiScore;
            return;
        }
       
    }

    public void ToForm_RecordSetFields()
    {
        // All rows are released before refilling, one per field in the record definition.
        Fields.ReleaseObjects(true);
        
        int count = DataSource.RecordDefinition.Fields.Count;
        for (int i = 0; i < count; i++)
        {
            RecordFieldDefinitionBase field = DataSource.RecordDefinition.Fields[i];
            DataSourceFieldItem_Controller item = Fields.DameObjetoLibre<DataSourceFieldItem_Controller>();
            item.Init(DataSource,field);
        }
    }

    public void ToPath()
    {
        if (Cancel) return;

        DataSource.Name = Nombre.text;
        Cambiado?.Invoke(DataSource);

    }

    public void DataSourceType_Change(Toggle Item)
    {
        // Only the toggle being turned on acts. A BeforeCambiadoDataSourceType handler can stop
        // the change by setting Cancela.
        if (!Item.isOn || Cancel) return;
        bool Cancela = false;
        BeforeCambiadoDataSourceType?.Invoke(DataSource, ref Cancela);
        if (Cancela) return;

        From_ToDataSourceType();
        CambiadoDataSourceType?.Invoke(DataSource);
        // Sends at once, with this object's OK_Server and KO_Server named as the callbacks.
        EnviarDataSource();
    }
   
    public void OK_Server()
    {
        ConectandoalServidor.Hide();
        // Dirty is cleared only here, after the OK callback.
        DataSource.Dirty = false;
    }

    public void KO_Server()
    {
        ConectandoalServidor.ShowError("Error to send data to Server.Check internet Connection and Try Again!!!");
    }

    public delegate void SeleccionadoDelegado(DataSourcePTW item);
    public delegate void CambiadoDelegado(DataSourcePTW item);
    public delegate void SeleccionadoDelegadoCancel(DataSourcePTW item, ref bool Cancel);
    /// <summary>
    /// OK and KO default to the method names used by this editor.
    /// </summary>
    public delegate void EnviarDataSourceDelegado(DataSourcePTW item, ConectandoServidorDataSource ConectadoalServidor, GameObject AvisaA,string OK="OK_Server", string KO="KO_Server");
    
}
