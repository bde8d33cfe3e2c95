using System;

[Serializable]
/// <summary>
/// Clase para ver que versión de parche está publicada, si es que se ha publicado.
/// </summary>
public enum TipoPublicacionParche
{
    /// <summary>
    /// NoPublicada is 0 and the default; later stages have larger values.
    /// </summary>
    NoPublicada,
    Alpha,
    Beta,
    Release
}
