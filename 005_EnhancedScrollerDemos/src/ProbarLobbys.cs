/*
 * Test hook for lobby creation. A click turns on the network object and copies the user id into
 * the network controller. It then starts the lobby with the public name, that id and the base
 * port, and subscribes to accepted server connections, whose handler only logs a line.
 */
using UnityEngine;
using PorralCore;
using Unity.Networking.Transport;

public class ProbarLobbys : MonoBehaviour
{
    public GameObject Network;
    public NetworkControllerPTW NetworkController;
    public LobbyManagerPTW LobbyManager;

    public int PuertoBase = 7777;

    public long IDusuario = 2;
    public string NombrePublico="Invitado";
    // Start is called before the first frame update
    public void Start()
    {

    }

    public void MakeLobby_Click()
    {
        Network.gameObject.SetActive(true);
        NetworkController.IDusuario = IDusuario;
        // Init reads the id from the controller, so the copy on the previous line must come first.
        LobbyManager.Init(NombrePublico, NetworkController.IDusuario, PuertoBase);
       
// Activamos la escucha
       NetworkController.ServidorConexionAceptada += this.NetworkController_ServidorConexionAceptada;
    }

    private void NetworkController_ServidorConexionAceptada(NetCoreBasePTW Core, CanalBase Canal, NetworkConnectionPTW c)
    {
        Debug.Log("ddd");
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
