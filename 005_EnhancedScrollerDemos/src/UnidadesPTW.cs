/*
 * Scales a size by a factor tied to its unit, where Metro is 1, Milimetro is 0.001 and Kilometro
 * is 1000, so a value given in the chosen unit comes out in metre terms. One shared static unit
 * setting drives both the one-argument overload and the UnidadBase property, so changing it
 * affects every caller at once.
 */
using UnityEngine;
using static helperPTW_SA;

//Position de unity en metros por defecto
public static class UnidadesPTW
{
    /// <summary>
    /// Global unit read by the one-argument overload and by UnidadBase; it starts as Metro, which
    /// leaves values unchanged.
    /// </summary>
    public static TipoUnidadBase TipoUnidadBase = TipoUnidadBase.Metro;

    public static float SizeRatioFromUnidadBase(float SizeDeseada)
    {
        return SizeRatioFromUnidadBase(SizeDeseada, TipoUnidadBase);
    }

    /// <summary>
    /// Multiplies the size by the unit's factor: 250 with Centimetro gives 2.5, and an unlisted
    /// unit falls to the default factor of 1. The compound assignment only changes the local copy
    /// of the argument.
    /// </summary>
    public static float SizeRatioFromUnidadBase(float SizeDeseada, TipoUnidadBase unidadBase)
    {
        switch (unidadBase)
        {
            case TipoUnidadBase.Milimetro:
                return SizeDeseada *= 0.001f;
            case TipoUnidadBase.Centimetro:
                return SizeDeseada *= 0.01f;
            case TipoUnidadBase.Decimetro:
                return SizeDeseada *= 0.1f;
            case TipoUnidadBase.Metro:
                return SizeDeseada *= 1f;
            case TipoUnidadBase.Decametro:
                return SizeDeseada *= 10f;
            case TipoUnidadBase.Hectometro:
                return SizeDeseada *= 100f;
            case TipoUnidadBase.Kilometro:
                return SizeDeseada *= 1000f;
            default:
                return SizeDeseada *= 1f;
        }
    }

    public static float UnidadBase
    {
        get
        {
            switch (TipoUnidadBase)
            {
                case TipoUnidadBase.Milimetro:
                    return 0.001f;
                case TipoUnidadBase.Centimetro:
                    return 0.01f;
                case TipoUnidadBase.Decimetro:
                    return 0.1f;
                case TipoUnidadBase.Metro:
                    return 1f;
                case TipoUnidadBase.Decametro:
                    return 10f;
                case TipoUnidadBase.Hectometro:
                    return 100f;
                case TipoUnidadBase.Kilometro:
                    return 1000f;
                default:
                    return 1f;
            }
        }
    }
}
