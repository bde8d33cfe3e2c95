/*
 * Forwards log messages to the server queue through MensajesMSQM, but only while Server is true;
 * any error raised while sending is swallowed.
 */
using PorralCore;
using Unity.Collections;
using Unity.Networking.Transport;
using UnityEngine;
public static class LogtoServer
{
    public static void Send(string Mensaje, TipoMensajeColaLOG TipoMensaje)
    {
        // Uses InstanciaIndex as the slot, and it stays -1 until something sets it.
        Send(Mensaje, InstanciaIndex, TipoMensaje);
    }


    public static int InstanciaIndex = -1;
    public static void Send(string Mensaje,int SlotIndex,  TipoMensajeColaLOG TipoMensaje)
    {
        try
        {            
            if(Server)
            MensajesMSQM.SendMensajeServidor(new MensajeCola_Log(Mensaje, TipoMensaje, SlotIndex, TipoMensajesCola.Log), SlotIndex);
        }
        catch
        {
        }
    }

    public static bool Server;
}
