/// <summary>
/// Enum para gestionar los distintos tipos de ordenación de los videos.
/// </summary>
public enum TipoOrdenBusquedaSix
{
    /// <summary>
    /// Fecha is 0, so it is the default sort order.
    /// </summary>
    Fecha,
    Visualizaciones,
    Likes,
    Dislikes
}
