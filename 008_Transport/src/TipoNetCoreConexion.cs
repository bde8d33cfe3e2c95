/*
 * Enumerates the network connection roles a process can take.
 */
using System.IO.Compression;
using System.Threading.Channels;
using TMPro;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using System.Messaging;

public enum TipoNetCoreConexion
{
    /// <summary>
    /// At -1, so Cliente starts at 0.
    /// </summary>
    Nodefinido = -1,
    Cliente,
    Servidor,
    Host,
    ClienteHost,
    ServidorAlone,
    ClienteTcp,
}
