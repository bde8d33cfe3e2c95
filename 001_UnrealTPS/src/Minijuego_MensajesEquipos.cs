/*
 * Builds and parses a minigame team message. It holds a sub-type the caller chooses, then a team
 * ID byte, a player ID long, a team colour ID int and the team name string. Sending writes these
 * in that order after it creates a MinijuegoCreando header from the local user ID. FromBytes reads
 * them back in the same order into the public fields.
 */
using UnityEngine;
using System.Net.Sockets;
using UnityEngine.Events;

public class Minijuego_MensajesEquipos : MensajeSIXBase
{

    TipoMensajeMinijuego TipoMensajeMinijuego;
    public byte IDEquipo;
    public long IDJugador = -1;

    public int ColorEquipoID ;
    public string NombreEquipo = "";

    public override string TipoSubMensaje
    {
        get
        {
            if (TipoMensajeMinijuego != 0) { return TipoMensajeMinijuego.ToString(); }

            return ((TipoMensajeMinijuego)BytesDatos[0]).ToString();
        }
    }

    

    #region ContructoresYFromBytes

    public Minijuego_MensajesEquipos(TipoMensajeMinijuego TipoMensaje, byte IDEquipo, long  IDJugador, int ColorEquipo,string NombreEquipo)
    {
        CrearCabecera(HelperNetWork.IDUsuario, TipoMensajeSIXBase.MinijuegoCreando);

        TipoMensajeMinijuego = TipoMensaje;

        this.IDEquipo = IDEquipo;
        this.IDJugador = IDJugador;
        this.ColorEquipoID = ColorEquipo;
        


        writer.WriteBytes((byte)TipoMensajeMinijuego);
        writer.WriteBytes(IDEquipo);
        writer.WriteBytes(IDJugador);
        writer.WriteBytes(ColorEquipo);
        // A name longer than 10 characters is cut to its first 10, so "Equipo Azul Claro" is sent
        // as "Equipo Azu". A shorter name is sent unchanged.
        writer.WriteBytes((NombreEquipo.Length>10?NombreEquipo.Substring(0,10):NombreEquipo));
        

        writer.EndWriteAndInsertCabecera(Cabecera);
    }

    public Minijuego_MensajesEquipos(byte[] datos, CabeceraMensaje CabezaMensaje)
    {
        FromBytes(datos, CabezaMensaje);
    }

    public override void FromBytes(byte[] BytesDatos, CabeceraMensaje CabezaMensaje)
    {
        base.FromBytes(BytesDatos, CabezaMensaje);

        reader.Load(BytesDatos);

        TipoMensajeMinijuego = (TipoMensajeMinijuego)reader.Byte_Read();

        IDEquipo = reader.Byte_Read();

        IDJugador = reader.Long_Read();

        ColorEquipoID = reader.Int_Read();

        NombreEquipo = reader.String_Read();

    }

    #endregion

} 
