/*
 * Float helpers for a sentinel null value, range and near-equality tests, byte-size and time text,
 * ratio rescaling, screen aspect conversion and clamped stepping. Time text comes two ways:
 * ToTimeString splits a duration into hours, minutes, seconds and milliseconds for a chosen
 * layout, while Segundos2Tiempo builds minutes:seconds:hundredths through ParteDecimal_Entera and
 * Round and reports the sign through a flag. The frame-time steps go through AddDelta and
 * RestarDelta.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

public static class floatExtensions
{
    /// <summary>
    /// Sentinel meaning "no value". Isnull and SiesNull compare against it exactly, and the field
    /// is public and writable, so changing it changes what both treat as null.
    /// </summary>
    public static float nullvalue = float.MinValue;

    public static float SiesNull(this float num, float valorsinulo)
    {
        return num.Isnull() ? valorsinulo : num;
    }
    /// <summary>
    /// True when num lies between desde and hasta; each bound counts when its flag is set.
    /// </summary>
    public static bool Between(this float num, float desde, float hasta, bool IncluirDesde, bool IncluirHasta)
    {
        return (IncluirDesde ? num >= desde : num > desde) && (IncluirHasta ? num <= hasta : num < hasta);
    }
    public static bool Isnull(this float num)
    {
        if (num == nullvalue)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Negative inputs become their negative reciprocal, so -4 gives 0.25 and -0.5 gives 2. Zero
    /// and positive values pass through.
    /// </summary>
    public static float NagativosAQuebrados(this float X)
    {
        if (X < 0.0f)
        {
            return -1.0f / X;
        }
        return X;
    }
    /// <summary>
    /// Steps by powers of 1024, so 1536 gives 1.50Kb in the invariant culture. Values below 1024,
    /// negatives included, use the plain N format with a b suffix. Values of 1024⁴ and above, and
    /// NaN, fail every test and return ---.
    /// </summary>
    public static string ToStringSizeMemory(this float num, CultureInfo cultureInfo)
    {
        if (num < 1024f)
        {
            return num.ToString("N", cultureInfo) + "b";
        }
        else if (num >= 1024f && num < 1048576f)
        {
            return (num / 1024f).ToString("N2", cultureInfo) + "Kb";
        }
        else if (num >= 1048576f && num < 1073741824f)
        {
            return (num / 1048576f).ToString("N2", cultureInfo) + "Mb";
        }
        else if (num >= 1073741824f && num < 1099511627776f)
        {
            return (num / 1073741824f).ToString("N2", cultureInfo) + "Gb";
        }
        return "---";
    }
    public static string ToTimeString(this float duracion, TipoTimeToString Tipo = TipoTimeToString.HorasMinutosSegundosyMilisegundos)
    {
        // Truncates to whole milliseconds. Hours, minutes and seconds stay fractional here and are
        // cut to ints only when formatted. For 3725.5 s: ms is 3725500, hours 1.03, minutes
        // 125500/60000 = 2.09, seconds 5500/1000 = 5.5, which gives 01:02:05.500.
        float ms = (int)(duracion * 1000f);
        float hours = ms / 3600000f;
        float minutes = (ms % 3600000f) / 60000f;
        float seconds = (ms % 60000f) / 1000f;
        bool negativo = false;
        // A negative duration makes every part negative, so all parts are flipped to positive and
        // a minus sign is put in front at the end. For example, -1.5 gives -00:00:01.500.
        if (hours < 0.0f || minutes < 0.0f || seconds < 0.0f || ms < 0.0f)
        {
            hours *= (-1);
            minutes *= (-1);
            seconds *= (-1);
            ms *= (-1);
            negativo = true;
        }
        string Total = "";
        // Minutes are always taken modulo an hour, so Minutos_Segundos drops whole hours, and
        // 3725.5 s prints 02:05.
        switch (Tipo)
        {
            case TipoTimeToString.HorasMinutosSegundosyMilisegundos:
                Total = string.Format("{0:D2}:{1:D2}:{2:D2}.{3:D3}", (int)hours, (int)minutes, (int)seconds, (int)(ms % 1000));
                break;
            case TipoTimeToString.Horas_Minutos_Segundos:
                Total = string.Format("{0:D2}:{1:D2}:{2:D2}", (int)hours, (int)minutes, (int)seconds);
                break;
            case TipoTimeToString.Minutos_Segundos:
                Total = string.Format("{0:D2}:{1:D2}", (int)minutes, (int)seconds);
                break;
            case TipoTimeToString.Minutos_Segundos_Milisegundos:
                Total = string.Format("{0:D2}:{1:D2}.{2:D3}", (int)minutes, (int)seconds, (int)(ms % 1000));
                break;
            case TipoTimeToString.Segundos_Milisegundos:
                Total = string.Format("{0:D2}.{1:D3}", (int)seconds, (int)(ms % 1000));
                break;
        }
        Total = negativo ? "-" + Total : Total;
        return Total;
    }














    public enum TipoTimeToString { HorasMinutosSegundosyMilisegundos, Horas_Minutos_Segundos, Minutos_Segundos, Minutos_Segundos_Milisegundos, Segundos_Milisegundos, MinutosSegundosDecimas, Milisegundos, ShortNumbers }

    /// <summary>
    /// Rescales a fraction of an old total to a new total: 0.5 of 10 over a total of 20 gives 0.25.
    /// A new total of zero yields infinity or NaN, not an exception.
    /// </summary>
    public static float CambiarBasePorcentual(this float num, float TiempoTotalAnterior, float TiempoTotalnuevo)
    {
        return (TiempoTotalAnterior * num / TiempoTotalnuevo);
    }

    public static float CabiarBase_ObtenerPorcentajeSobrenuevaDuracion(this float duracion, float nuevaduracion)
    {
        return (float)(duracion / nuevaduracion);

    }
    public static float CambiarBasePorcentual_ObtenerPorcentaje(this float num, float TiempoTotal, float TiempoDesado)
    {
        return TiempoTotal / TiempoDesado;
    }


    public static bool IsZero(this float num)
    {
        return InClosedRange(num, -1e-5f, 1e-5f);
    }

    public static bool InClosedRange(this float num, float desde, float hasta)
    {
        return num >= desde && num <= hasta;
    }

    public static string ToStringPTW(this float num, string format)
    {
        return num.ToString(format, CultureInfo.InvariantCulture);
    }

    public static string ToStringPTW(this float num)
    {
        return num.ToString(CultureInfo.InvariantCulture);
    }
    public static float Negativo(this float num)
    {
        return Mathf.Abs(num) * -1;
    }
    public static float Lerp(this float num, float Destino, float Porcenaje, EaseType ease)
    {
        return FloatPTW.Lerp(num, Destino, Porcenaje, ease);
    }
    public static string ToStringSeparacion(this float num, CultureInfo cultureInfo)
    {
        return num.ToString("N2", cultureInfo);
    }
    public static string Segundos2Tiempo(this float segundos)
    {
        bool ban = false;
        return segundos.Segundos2Tiempo(ref ban);
    }
    public static string Segundos2Tiempo(this float segundos, ref bool negativo)
    {


        negativo = false;

        // The hundredths are taken first and carry the sign of the input, then the seconds are
        // truncated toward zero. For 90.25: hundredths are 25, s is 90, minutes are 1, and seconds
        // are trunc(1.5 × 60) − 60 = 30, which gives 01:30:25.
        int centesimas = segundos.ParteDecimal_Entera(2);
        // For -90.25 every part comes out negative, so the flag is set, while the text still reads
        // 01:30:25 because each part is printed as an absolute value.
        if (centesimas < 0)
        {
            negativo = true;
        }
        segundos = (float)Math.Truncate(segundos);
        StringBuilder Sb_Centesimas = new StringBuilder(Math.Abs(centesimas).ToString("00"));
        int s = (int)Math.Round(segundos, 0);
        int Minutos = (int)Math.Truncate(s / 60f);
        if (Minutos < 0)
        {
            negativo = true;
        }
        StringBuilder sb_Min = new StringBuilder(Math.Abs(Minutos).ToString("00"));
        int Segundos = (int)Math.Truncate((s / 60f) * 60f) - (60 * Minutos);
        if (Segundos < 0)
        {
            negativo = true;
        }
        StringBuilder Sb_Segundos = new StringBuilder(Math.Abs(Segundos).ToString("00"));
        StringBuilder doblepunto = new StringBuilder(":");
        return sb_Min.Append(doblepunto).Append(Sb_Segundos).Append(doblepunto).Append(Sb_Centesimas).ToString();
    }
    /// <summary>
    /// Returns the fractional part scaled to an int. With 2 decimals, C is 100 and 3.75 gives 75.
    /// The value is rounded to that many decimals first, negative inputs give negative results, and
    /// 0 decimals always gives 0.
    /// </summary>
    public static int ParteDecimal_Entera(this float Numero, int Decimales = 2)
    {
        int C = 1;
        for (int i = 0; i < Decimales; i++)
        {
            C *= 10;
        }
        Numero = Numero.Round(Decimales);
        double truncated = Math.Truncate(Numero);
        return (int)((Numero - (float)truncated) * C);
    }
    public static Vector2 ToVector2(this float num, bool EslaX)
    {
        if (EslaX)
        {
            return new Vector2(num, 0);
        }
        else
        {
            return new Vector2(0, num);
        }
    }
    public static int ToInt(this float num)
    {
        // Convert.ToInt32 rounds half to even, so 2.5 gives 2 and 3.5 gives 4. It throws
        // OverflowException outside the int range.
        return System.Convert.ToInt32(num);
    }

    public static float Positivo(this float num)
    {
        return Mathf.Abs(num);
    }
    public static string ToString(this float num, int decimales)
    {
        // Values strictly between -1 and 1 that ask for at most 2 decimals get 4 more, so 0.123456
        // with 2 keeps 6 places instead of becoming 0.12.
        if (num > -1 && num < 1 && decimales <= 2)
        {
            decimales += 4;
        }
        num = num.TruncateEx(decimales);
        if (num > 0f && num < 0.00001f)
        {
            num = 0f;
        }
        if (num < 0f && num > -0.00001f)
        {
            num = 0f;
        }

        // Formats with the current culture's default, then turns a comma decimal separator into a
        // dot.
        return num.ToString().Replace(",", ".");
    }
    /// <summary>
    /// Rounds instead of truncating, using Math.Round's default half-to-even rule, so 1.25 to 1
    /// place gives 1.2.
    /// </summary>
    public static float TruncateEx(this float value, int decimalPlaces)
    {
        return (float)Math.Round(value, decimalPlaces);
    }

    public static float ScreenToPercentaje(this float Pixeles)
    {
        // Divides by the width-to-height ratio. On 1920×1080 the ratio is about 1.78, so 100
        // becomes about 56.25. PercentajeToScreen multiplies by the same ratio and undoes this.
        float ScreenAspecRation = (float)Screen.width / (float)Screen.height;
        return Pixeles / ScreenAspecRation;
    }
    public static float PercentajeToScreen(this float Porcentaje)
    {
        return Porcentaje * ((float)Screen.width / (float)Screen.height);
    }
    public static bool PracticamenteIgual(this float a, float b, float distanciamaxima = 0.0001f)
    {
        if ((a >= (b - distanciamaxima)) && (a <= (b + distanciamaxima)))
        {
            return true;
        }
        return false;

    }
    public static float Round(this float num, int decimales)
    {
        return (float)Math.Round(num, decimales);
    }

    public static float ZeroSiMenorQueZero(this float num)
    {
        num = num < 0 ? 0 : num;
        return num;
    }
    public static float ZeroSiMayorQueZero(this float num)
    {
        num = num > 0 ? 0 : num;
        return num;
    }
    /// <summary>
    /// Steps by the last frame's Time.deltaTime, so one call per frame adds one unit per second
    /// until maxvalue.
    /// </summary>
    public static float AddDeltaTime(this float num, float maxvalue)
    {
        return num.AddDelta(maxvalue, Time.deltaTime);
    }
    public static float RestarDeltaTime(this float num, float minvalue)
    {
        return num.RestarDelta(minvalue, Time.deltaTime);
    }
    /// <summary>
    /// Clamps only the upper side, so a value already above maxvalue is pulled down to it even when
    /// delta is negative. RestarDelta mirrors this with a lower bound.
    /// </summary>
    public static float AddDelta(this float num, float maxvalue, float delta)
    {
        num += delta;
        num = num > maxvalue ? maxvalue : num;
        return num;
    }
    public static float RestarDelta(this float num, float minvalue, float delta)
    {
        num -= delta;
        num = num < minvalue ? minvalue : num;
        return num;
    }

}
