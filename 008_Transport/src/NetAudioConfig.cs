/*
 * Message carrying audio settings: a flag for rendering spheres plus a minimum and maximum
 * distance. The constructor writes these three values after a header for the given user, and
 * FromBytes reads them back in the same order. The 1 and 3 defaults hold only until a constructor
 * or FromBytes overwrites them.
 */
using UnityEngine;

public class NetAudioConfig : NetMensajeBase
{
    public bool RenderSpheres;
    public float MinDistance = 1;
    public float MaxDistance = 3;
    public NetAudioConfig(long IDusuario, bool RenderSpheres, float min , float max)
    {
        int Maximo = HelperNetWork.ConexionesConfig.LongitudDatosMaximosPorCanal(CanalComunicacion.Canal200);
        Cabecera = new CabeceraMensaje(TipoMensajeNetworkPTW.AudioConfig, IDusuario);
        this.RenderSpheres = RenderSpheres;
        MinDistance = min;
        MaxDistance = max;
        writer = new BytesWriterPTW();
        writer.WriteBytes(RenderSpheres);
        writer.WriteBytes(MinDistance);
        writer.WriteBytes(MaxDistance);
        writer.EndWriteAndInsertCabecera(Cabecera);
    }

    public NetAudioConfig(byte[] bytes, CabeceraMensaje Cabecera)
    {
        this.Cabecera = Cabecera;
        FromBytes(bytes, Cabecera);
    }

    public override void FromBytes(byte[] BytesDatos, CabeceraMensaje CabezaMensaje)
    {
        Cabecera = CabezaMensaje;
        reader.Load(BytesDatos);
        RenderSpheres = reader.Boolean_Read();
        MinDistance = reader.Float_Read();
        MaxDistance = reader.Float_Read();
    }
}
