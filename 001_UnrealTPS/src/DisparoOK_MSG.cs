/*
 * Builds and parses the DisparoOK message, which reports a shot. It carries a weapon ID, the
 * shooter and victim user IDs, the shot colour, the hit position and UV, a target canvas ID, an
 * erase flag and a points total. The sending constructor fills the fields and writes them in a
 * fixed order before the header is inserted, and FromBytes reads them back in that same order.
 * There is no sub-type byte, because the message kind is passed straight to the header.
 */
using UnityEngine;
using System.Net.Sockets;

public class DisparoOK_MSG : MensajeSIXBase
{

    public byte armaID;
    public long IDusuarioEjecutor;
    public long IDUsuarioVictima;
    public Color ColorDisparo;

    public Vector3 HitInfoPosition;
    public Vector2 HitInfoUV;

    public long IdInkCanvas;

    public bool Erase;

    public int PuntosTotales;
    public DisparoOK_MSG(byte armaID, long IDUsuarioVictima, Color ColorDisparo, Vector3 HitInfoPosition, Vector2 HitInfoUV, long IdINKCanvas, bool Erase, int Puntostotales)
    {
        CrearCabecera(HelperNetWork.IDUsuario, TipoMensajeSIXBase.DisparoOK);

        this.armaID = armaID;
        this.IDUsuarioVictima = IDUsuarioVictima;
        this.ColorDisparo = ColorDisparo;
        this.HitInfoPosition = HitInfoPosition;
        // The shooter is not a parameter. It is always the local user ID, the same value used to
        // build the header.
        IDusuarioEjecutor = HelperNetWork.IDUsuario;
        this.HitInfoUV = HitInfoUV;
        this.IdInkCanvas = IdINKCanvas;
        this.Erase = Erase;
        PuntosTotales = Puntostotales;

        writer.WriteBytes(this.armaID);
        writer.WriteBytes(IDusuarioEjecutor);
        writer.WriteBytes(this.IDUsuarioVictima);
        writer.WriteBytes(this.ColorDisparo);
        writer.WriteBytes(this.HitInfoPosition);
        writer.WriteBytes(this.HitInfoUV);
        writer.WriteBytes(IdInkCanvas);
        writer.WriteBytes(this.Erase);
        writer.WriteBytes(PuntosTotales);

        writer.EndWriteAndInsertCabecera(Cabecera);
    }

    public DisparoOK_MSG(byte[] datos, CabeceraMensaje CabezaMensaje)
    {
        FromBytes(datos, CabezaMensaje);
    }

    public override void FromBytes(byte[] BytesDatos, CabeceraMensaje CabezaMensaje)
    {
        base.FromBytes(BytesDatos, CabezaMensaje);

        reader.Load(BytesDatos);

        this.armaID = reader.Byte_Read();
        this.IDusuarioEjecutor = reader.Long_Read();
        this.IDUsuarioVictima = reader.Long_Read();
        this.ColorDisparo = reader.Color_Read();
        this.HitInfoPosition = reader.Vector3_Read();
        this.HitInfoUV = reader.Vector2_Read();
        this.IdInkCanvas = reader.Long_Read();

        Erase = reader.Boolean_Read();

        PuntosTotales = reader.Int_Read();

    }





}
