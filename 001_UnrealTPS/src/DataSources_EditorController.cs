/*
 * Lists each data source of a VariableMemoryState as a pooled toggle item and opens the selected
 * one in DataSourceEditor. When the current source is server-side and has unsent changes,
 * switching or hiding first sends it through the editor. The matching OK_ServerChange or
 * OK_ServerExit then finishes the switch or the hide, and KO_Server shows an error.
 */
using UnityEngine;

public class DataSources_EditorController : MonoBehaviour
{
    public  DataSourceItem_Controller            		DataSourceItem;
    public  List1_GameObjects_PollingPTW         		DataSourcesList;
    public  VariableMemoryState                  		VariableMemoryState;
    public  DataSource_EditorController          		DataSourceEditor;

    DataSourceItem_Controller                    		_ItemSeleccionado;
    ConectandoServidorDataSource 						ConectandoalServidor;
    bool                        						Inicializado;
    bool                         						Cancel;

    /// <summary>
    /// Item picked while a send was pending. OK_ServerChange makes it current.
    /// </summary>
    DataSourceItem_Controller              				ItemSeleccionadoBeforeSendServer;
    
    string    IDSix;
    string	  IDPropietario;
    
    public DataSourceItem_Controller     				ItemSeleccionado
    {
        get { return _ItemSeleccionado; }
        set
        {
            _ItemSeleccionado                           = value;
            // Each selection clears DontSave, so an earlier close-without-saving does not carry
            // over to it.
            _ItemSeleccionado.DataSource.DontSave       =false;
            DataSourceEditor.Init(_ItemSeleccionado.DataSource,IDSix,IDPropietario);
        }
    }
    private void Awake()
    {
        // Lets Init run Awake when the object has not been activated yet, without wiring the
        // handlers twice.
        if (Inicializado) return;
        Inicializado = true;
        DataSourcesList             = new List1_GameObjects_PollingPTW(DataSourceItem.gameObject, DataSourceItem.gameObject.transform.parent);
		DataSourceEditor.Cambiado  += DataSourceEditor_Cambiado;
        ConectandoalServidor        = DataSourceEditor.ConectandoalServidor;
    }

    void DataSourceEditor_Cambiado(DataSourcePTW item)
    {
        if (ItemSeleccionado!=null)
        {
            ItemSeleccionado.ToForm();
        }
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void  Hide()
    {

        // Sending is needed only for a selected server-side source with unsent changes. Otherwise
        // the panel just hides.
        if (ItemSeleccionado != null  && ItemSeleccionado.DataSource!=null && ItemSeleccionado.DataSource.Dirty && ItemSeleccionado.DataSource.DataSourceServerSide)
        {
            // The user chose to close without saving, so the send is skipped.
            if (ItemSeleccionado.DataSource.DontSave)
            {
                gameObject.SetActive(false);
                return;
            }
            // The panel stays open until OK_ServerExit hides it.
            DataSourceEditor.EnviarDataSource(this.gameObject,"OK_ServerExit", "KO_Server");
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    public void OK_ServerExit()
    {
        ConectandoalServidor.Hide();
        ItemSeleccionado.DataSource.Dirty=false;  
        gameObject.SetActive(false);
    }

    public void KO_Server()
    {
        ConectandoalServidor.ShowError("Error to send data to Server. Check internet Connection and Try Again!!!");
    }

    public  void Init(VariableMemoryState VariableMemoryState,string IDSix, string IDPropietario)
	{
        if (!Inicializado)
        {
            Awake();
        }
        this.IDSix = IDSix;
        this.IDPropietario = IDPropietario;
        this.VariableMemoryState = VariableMemoryState;
        ToForm();
        Show();
		
    }

    public void Refresh_Click()
    {
        if (VariableMemoryState == null)
        {
            // Reloads only when no state is bound, taking the state from VariablesSIXMemory.
            VariableMemoryState =VariablesSIXMemory.VariableMemoryState;
            Init(VariableMemoryState, IDSix, IDPropietario);
        }
    }
	
    public void AddEvents(DataSourceItem_Controller tmp)
    {
        if (tmp.InicializadoEvento) return;

        tmp.Seleccionado                += Tmp_Seleccionado;
    }

    public void OK_ServerChange()
    {
        ConectandoalServidor.Hide();
        ItemSeleccionado.DataSource.Dirty = false;
        ItemSeleccionado = ItemSeleccionadoBeforeSendServer;
        Cancel = true;
        // Cancel is raised so that turning the new item's toggle on does not re-enter
        // Tmp_Seleccionado.
        ItemSeleccionado.Item.isOn = true;
        Cancel = false;
    }

    void Tmp_Seleccionado(DataSourceItem_Controller item)
    {
        if (Cancel) return;
        Cancel = true;
        if (ItemSeleccionado != null && ItemSeleccionado.DataSource.Dirty && ItemSeleccionado.DataSource.DataSourceServerSide)
        {
            // The send runs first. The old item's toggle is kept on and the new one's turned off,
            // with Cancel blocking re-entry, until OK_ServerChange completes the switch.
            DataSourceEditor.EnviarDataSource(gameObject,"OK_ServerChange", "KO_Server");
            ItemSeleccionado.Item.isOn = true;
            item.Item.isOn = false;
            ItemSeleccionadoBeforeSendServer = item;
        }
        else
        {
            ItemSeleccionado = item;
        }
        Cancel = false ;


    }

    public void ToForm()
    {

        int count = VariableMemoryState.DataSources.Count;
        DataSourcesList.ReleaseObjects(true);
        for (int i = 0; i < count; i++)
        {
            DataSourceItem_Controller tmp = DataSourcesList.DameObjetoLibre<DataSourceItem_Controller>();
            tmp.Init(VariableMemoryState.DataSources[i]);
            // An item whose toggle is already on becomes the selection while the list is refilled.
            if (tmp.Item.isOn)
            {
                Tmp_Seleccionado(tmp);
            }
            AddEvents(tmp);


        }


    }

    public void ADD_Datasorce_click()
    {
        DataSourcePTW item = new DataSourcePTW();
        item.Create();
        VariablesSIXMemory.AddDataSource(item);


        DataSourceItem_Controller tmp = DataSourcesList.DameObjetoLibre<DataSourceItem_Controller>();
        tmp.Init(item);
        AddEvents(tmp);

        // Turning the toggle on raises Seleccionado, which selects the new source through
        // Tmp_Seleccionado.
        tmp.Item.isOn = true;
    }
}
