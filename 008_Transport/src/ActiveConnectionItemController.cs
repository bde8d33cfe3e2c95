/*
 * Drives one row in the server's list of active connections. Init stores the connection and server
 * and copies the user ID, and it must run before UpdatePTW, which reads Conexion. Each UpdatePTW
 * call, while the row is active, refreshes the connection state, client ID and player name, and
 * shows the byte counters that the global network controller's server reports for that user ID.
 */
using PorralCore;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Unity.Networking.Transport;

public class ActiveConnectionItemController : MonoBehaviour
{
    public Toggle ConexionActiva;
    public TextMeshProUGUI ClientID;
    public TextMeshProUGUI NombreJugador;
    public TextMeshProUGUI BytesEnviados;
    public TextMeshProUGUI BytesRecibidos;
    public Toggle Enviando;
    public Toggle Recibiendo;
    public NetworkConnectionPTW Conexion;
    private NetCoreServerPTW Servidor;
    public float BytesEnviadosCiclo0 = 0;
    public float BytesRecibidosCiclo0 = 0;
    public long IDusuario = 0;

    public void Init(NetworkConnectionPTW Conexion, NetCoreServerPTW Servidor)
    {
        this.Conexion = Conexion;
        this.Servidor = Servidor;
        // The ID is copied here, so byte counters stay keyed to the user the row was last
        // initialised with.
        IDusuario = Conexion.IDUsuario;
    }

    public void UpdatePTW()
    {
        // Inactive rows skip the refresh and keep their last shown values.
        if (gameObject.activeInHierarchy)
        {
            ConexionActiva.isOn = Conexion.IsCreated;
            ClientID.text = Conexion.ClientID.ToString();
            NombreJugador.text = Conexion.NombreJugador;
            float BytesEnviados0 = 0;
            float BytesRecibidos0 = 0;
            // Both counters start at zero and are filled by reference, so zero is shown if nothing
            // is written.
            HelperNetWork.NetworkControllerPTW.Servidor.BytesEnviadosRecibidos(IDusuario, ref BytesEnviados0, ref BytesRecibidos0);
            Recibiendo.isOn = (BytesEnviados0 == 0);
            Enviando.isOn = (BytesRecibidos0 == 0);
            this.BytesEnviados.text = BytesEnviados0.ToStringSizeMemory(" ");
            this.BytesRecibidos.text = BytesRecibidos0.ToStringSizeMemory(" ");
        }
    }
}
