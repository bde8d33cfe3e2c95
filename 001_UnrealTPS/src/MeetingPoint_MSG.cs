/*
 * Builds and parses a SIXPP message that carries a meeting point as a position and a rotation.
 * Sending writes the MeetingPoint sub-type byte, then the Vector3 and the Quaternion, and inserts
 * a header made from the local user ID. FromBytes reads the byte, the vector and the quaternion in
 * that order.
 */
using UnityEngine;
using System.Net.Sockets;
using UnityEngine.Events;



public class MeetingPoint_MSG : MensajeSIXBase
{

    TipoMensajesSIXPP TipoMensajesSIXPP = TipoMensajesSIXPP.MeetingPoint;


    public override string TipoSubMensaje
    {
        get
        {
            if (TipoMensajesSIXPP != TipoMensajesSIXPP.NoDefinido) { return TipoMensajesSIXPP.ToString(); }

            return ((TipoMensajeMinijuego)BytesDatos[0]).ToString();
        }
    }


    public Vector3 Posicion;
    public Quaternion Rotacion;

    #region ContructoresYFromBytes

    public MeetingPoint_MSG(Vector3 PosicionEncuentro, Quaternion Rotacion)
    {
        CrearCabecera(HelperNetWork.IDUsuario, TipoMensajeSIXBase.MensajeSIXPP);


        this.Posicion = PosicionEncuentro;
        this.Rotacion = Rotacion;

        // Unlike the other SIXPP constructors, this one does not reassign the sub-type, so the
        // field initializer supplies MeetingPoint.
        writer.WriteBytes((byte)TipoMensajesSIXPP);
        writer.WriteBytes(Posicion);
        writer.WriteBytes(this.Rotacion);

        writer.EndWriteAndInsertCabecera(Cabecera);
    }

    public MeetingPoint_MSG(byte[] datos, CabeceraMensaje CabezaMensaje)
    {
        FromBytes(datos, CabezaMensaje);
    }

    public override void FromBytes(byte[] BytesDatos, CabeceraMensaje CabezaMensaje)
    {
        base.FromBytes(BytesDatos, CabezaMensaje);

        reader.Load(BytesDatos);

        TipoMensajesSIXPP = (TipoMensajesSIXPP)reader.Byte_Read();
        Posicion = reader.Vector3_Read();
        Rotacion = reader.Quaternion_Read();
    }

    #endregion

}
