/*
 * Reads the SIXPP sub-type from a payload's first byte, without parsing the full message.
 */
using UnityEngine;
using System.Net.Sockets;


public static class SIXPPMensajes
{


    public static TipoMensajesSIXPP TipoMensaje(byte[] BytesDatos)
    {

        BytesReaderPTW reader = new BytesReaderPTW(BytesDatos);

        return (TipoMensajesSIXPP)reader.Byte_Read();

    }


}
