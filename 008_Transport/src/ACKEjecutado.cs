/*
 * Holds one executed acknowledgement: datagram number, frame number, original sender ID and
 * channel.
 */
using PorralCore;
using System;


using UnityEngine;

using UnityEngine.Events;

[Serializable]
public struct ACKEjecutado
{
    public UInt32 NumeroDatagrana;
    public long numeroFotograma;
    public long IDUsuairoSenderOriginal;
    public CanalComunicacion Canal;

}
