/*
 * Sends MensajeSIXBase messages through NetworkController's client and optionally logs each send.
 */
using UnityEngine;
using UnityEngine.UI;
using Debug = DebugPTW;

public class PruebaMandarMensajesSIX : MonoBehaviour
{
    public NetworkControllerPTW NetworkController = null;

	public void DisparoOK_Click () 
	{
	}

    public void SendMensaje(MensajeSIXBase Mensaje)
    {
        // Sends on NUEVAS_ZONAS as UNICAST with no target user, which the rewrite below turns into
        // MULTICAST.
        SendMensaje(Mensaje, CanalComunicacion.NUEVAS_ZONAS, TipoDatagrama.UNICAST, 0);
    }

   public void SendMensaje(MensajeSIXBase Mensaje, CanalComunicacion Canal, TipoDatagrama Tipo, long IDUsuarioDestino = 0)
   {
       // When the controller is not initialized, the message is dropped without any error or log.
       if (NetworkController.Inicializado)
        {
            // With no target user (IDUsuarioDestino 0), UNICAST becomes MULTICAST and DIRECTSEND
            // becomes DIRECT; other types pass through unchanged.
            if (IDUsuarioDestino == 0)
            {
                switch (Tipo)
                {
                    case TipoDatagrama.UNICAST:
                        Tipo = TipoDatagrama.MULTICAST;
                        break;
                    case TipoDatagrama.DIRECTSEND:
                        Tipo = TipoDatagrama.DIRECT;
                        break;
                }
            }

           DatagramasPTW d = NetworkController.Cliente.SendMensaje(Mensaje, Canal, Tipo, IDUsuarioDestino);
           if(MetaversoController.LogSendMensajes)
               Debug.Log("EnviandoMensajeSIX:" + Mensaje.TipoMensajeSIXBase + " subtipo " + Mensaje.TipoSubMensaje + " en el datagrama " + d.DatagramaActivo.NumeroDatagrama);
           
        }
	}
}
