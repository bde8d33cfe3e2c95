/*
 * Opens the lobby connection panel. A server shows its options and the active connection list, a
 * client shows the client options, and both fill the lobby ID, IP and port from the LobbyConexion.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LobbyOptionsConnectionController : MonoBehaviour
{
    public GameObject PanelOpcionesServidor;
    public ActiveConnectionsController ActiveConections;
    public GameObject PanelOpcionesCliente;

    public TMP_InputField IDLobby;
    public TMP_InputField YourIP;
    public TMP_InputField Port;

    public void Init(bool Servidor, LobbyConexion lobbyConexion)
    {
        if (Servidor)
        {
            PanelOpcionesServidor.SetActive(Servidor);
            ActiveConections.Init(HelperNetWork.NetworkControllerPTW.Servidor);
        }
        // This runs in both cases, so a client always has its options panel switched on.
        PanelOpcionesCliente.SetActive(!Servidor);


        IDLobby.text = lobbyConexion.IDLobby_IDInstancia;
        YourIP.text = lobbyConexion.IP;
        Port.text = lobbyConexion.Puerto;


        Show();
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }
    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
