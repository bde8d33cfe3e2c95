using UnityEngine;
using Debug = UnityEngine.Debug;

/// <summary>
/// enum que indica la dirección de la sincronización
/// </summary>
public enum TipoNetSyncBase
{
    /// <summary>
    /// ServidorToClientes is 0 and so is the default.
    /// </summary>
    ServidorToClientes,
    ClienteToServidor,        
    Actualizable,
}
