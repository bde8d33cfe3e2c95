/*
 * Carries four server-chosen float timing settings from the server to clients as one message. The
 * sending constructor writes the floats after a header stamped with the server's user ID, and the
 * byte constructor goes through FromBytes, which reads them back in the same order. The two sides
 * must therefore change together.
 */
using PorralCore;
using Unity.Collections;
using UnityEngine;

public class MensajeDatosSincronizacionServer : NetMensajeBase
{
   
    public float updateSeconds0, ciclosPorSegundo, tiempoSincronizacionAvatares, segundosMandarTransformadaEntera;
   
    public MensajeDatosSincronizacionServer(float updateSeconds0, float ciclosPorSegundo, float tiempoSincronizacionAvatares, float segundosMandarTransformadaEntera)
    {
        // The header's user ID is the server's own ID, not a value passed in by the caller.
        Cabecera = new CabeceraMensaje(TipoMensajeNetworkPTW.MensajeDatosSincronizacionServer, HelperNetWork.IDUsuarioServidor);
        this.updateSeconds0 = updateSeconds0;
        this.ciclosPorSegundo = ciclosPorSegundo;
        this.tiempoSincronizacionAvatares = tiempoSincronizacionAvatares;
        this.segundosMandarTransformadaEntera = segundosMandarTransformadaEntera;
        // The write order here (update seconds, cycles per second, avatar sync time,
        // full-transform interval) is the order FromBytes expects.
        writer.WriteBytes(updateSeconds0);
        writer.WriteBytes(ciclosPorSegundo);
        writer.WriteBytes(tiempoSincronizacionAvatares);
        writer.WriteBytes(segundosMandarTransformadaEntera);
        writer.EndWriteAndInsertCabecera(Cabecera);
    }

    public MensajeDatosSincronizacionServer(byte[] bytesDatos, CabeceraMensaje CabezaMensaje)
    {
        FromBytes(bytesDatos, CabezaMensaje);
    }

    public override void FromBytes(byte[] BytesDatos, CabeceraMensaje CabezaMensaje)
    {
        base.FromBytes(BytesDatos, CabezaMensaje);
        Cabecera = CabezaMensaje;
        reader.Load(BytesDatos);
        // Each Float_Read consumes the next float, so adding or reordering a field means editing
        // both the writes above and these reads.
        updateSeconds0 = reader.Float_Read();
        ciclosPorSegundo = reader.Float_Read();
        tiempoSincronizacionAvatares = reader.Float_Read();
        segundosMandarTransformadaEntera = reader.Float_Read();
    }
}
