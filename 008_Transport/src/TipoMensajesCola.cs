using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Enumerado con los tipos de mensajes a transmitir en la cola de mensajes.
/// </summary>
public enum TipoMensajesCola
{
    /// <summary>
    /// Values are implicit and numbered from 0 in order, so a new kind must go at the end or the
    /// numbers of existing kinds shift for both peers.
    /// </summary>
    DatosInstancia_To_Server,
    PararLobby,
    ModificarDatosInstancia,
    Log,
    HelloServer, //Nos pregunta si el server está operativo.
    GoogBayServer, //Confirmación de que el server está online.
    DameInstanciaMetaverso,//El server nos dice en qué instancia estamos.
    TomaInstanciaMetaverso,//Datos de la instancia metaverso en la que estamos.
    Six3dServerInformacion, //Datos que envía el programa Server-Programador.
}
