/*
 * Serializable enum of four publication states with fixed integer values.
 */
using System;

[Serializable]
public enum TipoPublicacion : int
{
    /// <summary>
    /// Zero is the default for uninitialized fields of this type.
    /// </summary>
    NoPublicada = 0,
    Alpha = 1,
    Beta = 2,
    Release = 3,
}
