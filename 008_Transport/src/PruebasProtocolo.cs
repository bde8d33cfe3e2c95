/*
 * Provides a test screen that starts the network controller as a host from values typed into input
 * fields and hands its client to the clients panel. Start prepares the controller with AwakeINT.
 * Conectar_Click subscribes handlers to server events, calls Init with the form values, and only
 * then passes the controller's Cliente to the panel.
 */
using PorralCore;

using UnityEngine;
using Unity.Networking.Transport;


public class PruebasProtocolo : MonoBehaviour {

 
    public NetworkControllerPTW NetworkControllerPTW;

    public TMPro.TMP_InputField IPServer;
    public TMPro.TMP_InputField PuertoBase;
    public TMPro.TMP_InputField NombreJugdorServer;
    public TMPro.TMP_InputField IDUsuarioServer;
    public TMPro.TMP_InputField NombreMicrofono;
    public PanelClientesPruebaProtocolo PanelClientesPruebaProtocolo;



    void Start()
    {
        NetworkControllerPTW.AwakeINT();
    }
    public void Conectar_Click()
    {
        // Handlers are attached before Init, so events raised while the host starts are received.
        NetworkControllerPTW.ServidorConexionAceptada += Servidor_ConexionAceptada;
        NetworkControllerPTW.ServidorPuertoEscuchando += Servidor_EscuchandoOK;
        NetworkControllerPTW.ServidorErrorPuerto += NetworkControllerPTW_ServidorErrorPuerto;
        // Send errors share the port-error handler because both events pass core, channel, message
        // and status code.
        NetworkControllerPTW.ServidorErrorSend += NetworkControllerPTW_ServidorErrorPuerto;
        NetworkControllerPTW.SonidoGrabadoenDatagramas += NetworkControllerPTW_SonidoGrabadoenDatagramas;
        NetworkControllerPTW.Init(TipoNetCoreConexion.Host, PuertoBase.text.ToInt(0), IPServer.text, NombreJugdorServer.text, IDUsuarioServer.text.ToLong(), NombreMicrofono.text);
        // The host's own client becomes the panel's first item, which the panel's Update loop
        // skips.
        PanelClientesPruebaProtocolo.Init(NetworkControllerPTW, PuertoBase.text.ToInt(0), IPServer.text,NetworkControllerPTW.Cliente);
    }

    private void NetworkControllerPTW_SonidoGrabadoenDatagramas(DatagramasPTW Datagramas)
    {
    }

    private void NetworkControllerPTW_ServidorErrorPuerto(NetCoreBasePTW Core, CanalBase Canal, string mensaje, Unity.Networking.Transport.Error.StatusCode StatusCode)
    {
    }

    private void Servidor_EscuchandoOK(NetCoreBasePTW Core, CanalBase Canal, string mensaje)
    {
    }

    private void Servidor_ConexionAceptada(NetCoreBasePTW Core, CanalBase Canal, NetworkConnectionPTW c)
    {
    }




    private void Update()
    {

    }

}
