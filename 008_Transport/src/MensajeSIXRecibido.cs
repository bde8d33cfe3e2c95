using UnityEngine;

/// <summary>
/// Pairs a received message with the id of whoever sent it first.
/// </summary>
public struct MensajeSIXRecibido
{
    /// <summary>
    /// Datagrama usado para comunicarse
    /// </summary>
    public NetMensajeBase NetMensajeBase;

    /// <summary>
    /// Id del emisor original del mensaje
    /// </summary>
    public long IDSenderOriginal;

    public MensajeSIXRecibido(NetMensajeBase Mensaje, long IDSenderOriginal)
    {
        NetMensajeBase = Mensaje;
        this.IDSenderOriginal = IDSenderOriginal;
    }
}
