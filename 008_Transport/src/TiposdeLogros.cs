using UnityEngine;
/// <summary>
/// Lista de los diferentes tipos de logros a gestionar.
/// </summary>
public enum TiposdeLogros
{
    /// <summary>
    /// Numbering starts at 1, so a default value of 0 matches no named kind.
    /// </summary>
    Victoria = 1,
    TiempoJugado = 2,
    PartidasJugadas = 3,
}
