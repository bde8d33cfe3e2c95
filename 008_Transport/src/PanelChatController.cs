/*
 * Chat panel. Typed text is sent as a NetMensajeChat on CanalEnvio with an acknowledgement request
 * and is added to the local history. Incoming chat messages are handed to the sending user's
 * avatar. Awake subscribes to the network controller once, and OnDestroy unsubscribes only if that
 * subscription succeeded.
 */
using System;
using UnityEngine;
using PorralCore;
using TMPro;
public class PanelChatController : PanelNetworkBase
{
    public TMP_InputField Texto;
    public TMP_InputField Historial;

    public override void Show()
    {
        base.Show();
        // Must follow base.Show, which resets CanalEnvio to Canal200; the limit is then read for
        // that channel.
        Texto.characterLimit = HelperNetWork.ConexionesConfig.LogitudCanal(CanalEnvio);
    }
    public void Awake()
    {
        if (!Inicializado)
        {
            // Fails if the network controller is not set yet. The error is logged and rethrown, so
            // Inicializado stays false.
            try
            {
                HelperNetWork.NetworkControllerPTW.MensajeRecibido += NetworkControllerPTW_MensajeRecibido;
            }
            catch (Exception)
            {
                Debug.LogError("El Script NetworkControllerPTW.cs tiene que ejecutarse en el orden -666. Configuralo en el Project Settings -> Script Execution Order");
                throw;
            }

            Inicializado = true;
        }
    }

    private void OnDestroy()
    {
        if (Inicializado)
            HelperNetWork.NetworkControllerPTW.MensajeRecibido -= NetworkControllerPTW_MensajeRecibido;
    }

    private void NetworkControllerPTW_MensajeRecibido(NetMensajeBase Mensaje, DatagramaPTW DatagramaContenedor, CanalBase Canal)
    {
        if (Mensaje.Tipo == TipoMensajeNetworkPTW.NetMensajeChat)
        {
            NetMensajeChat MensajeVivo = (NetMensajeChat)Mensaje;
            var Avatar = HelperNetWork.DameAvatar(Mensaje.IDusuario);
            // Messages from users without an avatar are dropped.
            if (Avatar != null)
                Avatar.MensajeRecibidoRaise(Mensaje, DatagramaContenedor, Canal);

        }
    }



    public void Texto_EndEdit()
    {
        SendText_Click();
    }

    public void SendText_Click()
    {
        // An empty field sends nothing, so ending an edit on an empty field is harmless.
        if (Texto.text != "")
        {
            // Only text sent from here is appended to Historial; incoming messages go to avatars,
            // not to this history.
            Historial.text += Texto.text + Environment.NewLine;

            NetMensajeChat Mensaje = new NetMensajeChat(HelperNetWork.IDUsuario, Texto.text);
            Cliente.SendMensaje(Mensaje, CanalEnvio, TipoDatagrama.MandameAcusedeRecibo);
            Texto.text = "";

        }
    }


}
