/*
 * Controls one UI row of the protocol test panel and binds it to a NetCoreClientPTW. The row
 * either builds and starts its own client or takes one that already exists. ToForm copies the
 * client's user ID, name and simulated ACK error flags into the widgets. ToData copies the two
 * toggles back to the client.
 */
using PorralCore;
using UnityEngine;
using UnityEngine.UI;

public class PanelClietePruebasItemController : MonoBehaviour
{
    public NetworkControllerPTW NetworkControllerPTW;
    public TMPro.TMP_InputField IPServer;
    public TMPro.TMP_InputField PuertoBase;
    public TMPro.TMP_InputField NombreJugdorServer;
    public TMPro.TMP_InputField IDUsuario;
    public TMPro.TMP_InputField NombreMicrofono;
    public Toggle SimularErrorEnvioACK;
    public Toggle SimularErrorRecepcionACK;

    /// <summary>
    /// While true, ToData ignores calls so the client is not changed while ToForm is filling the
    /// widgets.
    /// </summary>
    bool Cancel = false;
    static ushort _IDCliente = 0;
    /// <summary>
    /// Each read increments the shared static counter, so the first read returns 1, the next 2, and
    /// so on, and ushort wraps after 65535.
    /// </summary>
    public static ushort IDCliente
    {
        get
        {
            _IDCliente++;
            return _IDCliente;
        }
    }
    public NetCoreClientPTW Cliente;


    public void Init(long IDusuario, int Puerto, string IP, string NombreUsuario)
    {
        Cliente = new NetCoreClientPTW();
        // The port and IP go into the channels before InitClient starts the client on Canal200.
        Cliente.Canales.SetPortAndIP( Puerto, IP, true);
        Cliente.InitClient(CanalComunicacion.Canal200,IDCliente, TipoNetCoreConexion.Cliente,NombreUsuario, IDusuario);
        Init(Cliente);
    }

    public void Init( NetCoreClientPTW Cliente)
    {
        this.Cliente = Cliente;
        Init();
    }
    public void Init()
    {
        base.gameObject.SetActive(true);
        ToForm();

    }



    public void ToForm()
    {
        // Setting Toggle.isOn raises its change event; the flag keeps ToData from copying
        // half-filled toggles back to the client if that event calls ToData.
        Cancel = true;
        IDUsuario.text = Cliente.IDUsuario.ToString();
        NombreJugdorServer.text = Cliente.NombreUsuario;
        SimularErrorRecepcionACK.isOn = Cliente.SimularErrorACKRecibido;
        SimularErrorEnvioACK.isOn = Cliente.SimularErrorACKMandado;
        Cancel = false;
    }
    public void ToData()
    {
        if (!Cancel)
        {
            Cliente.SimularErrorACKRecibido = SimularErrorRecepcionACK.isOn;
            Cliente.SimularErrorACKMandado = SimularErrorEnvioACK.isOn;
        }

    }


}
