/*
 * Reads the minigame sub-type from the first byte of a payload without building a full message
 * object.
 */
using UnityEngine;
using System.Net.Sockets;


public static  class MinijuegosMensajes
 {


   public static TipoMensajeMinijuego TipoMensaje(byte[] BytesDatos)
   {

        BytesReaderPTW reader = new BytesReaderPTW(BytesDatos);

        return (TipoMensajeMinijuego)reader.Byte_Read();

   }


}
