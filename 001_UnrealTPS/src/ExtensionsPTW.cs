using System;
using UnityEngine;
using UnityEngine.UI;

public static class boolExtensions
{
    /// <summary>
    /// Convierte el valor true o false en caracteres ASI: "1" o "0"
    /// </summary>
    public static string ToStringPTW(this bool Valor, string valortrue = "1")
    {
        // False always gives "0", whatever valortrue is; true gives valortrue, which defaults to
        // "1".
        if (Valor == false)
            return "0";

        return valortrue;
    }

    public static TogglePTWValor TogglePTW(this bool Valor)
    {
        if (Valor == false)
            return TogglePTWValor.Off;
        else
            return TogglePTWValor.On;
    }

    public static bool Lerp(this bool bol, bool Destino, float Porcenaje)
    {
        // Written as a negated comparison so that values of 0.99 or more, and also NaN, return
        // Destino. For example 0.98 keeps bol and 0.99 switches.
        if (!(Porcenaje < 0.99f))
        {
            return Destino;
        }
        else
            return bol;
    }
}

public static class ToggleExtensions
{
    public static void SetAsMultiValue(this Toggle toggle, bool valor, Color normalcolor, Color ColorAsMultivalor)
    {
        if (valor == true)
        {
            // The "M" tag is what IsMultivalue reads back. Unity throws when a tag is not defined
            // in the project, so "M" must exist there.
            toggle.tag = ("M");
            // colors is a struct copy, so the change only takes effect once it is assigned back.
            var normalColor = toggle.colors;
            normalColor.normalColor = ColorAsMultivalor;
            toggle.colors = normalColor;

            // The mixed state always shows as unchecked. Clearing it later does not restore isOn.
            toggle.isOn = false;
        }
        else
        {
            toggle.tag = ("Untagged");
            var normalColor = toggle.colors;
            normalColor.normalColor = normalcolor;
            toggle.colors = normalColor;
        }
    }

    public static bool IsMultivalue(this Toggle toggle)
    {
        if (toggle.tag == "M")
        {
            return true;
        }

        return false;
    }
}

public static class DropdownExtensions
{
    public static void SetAsMultiValue(this Dropdown item, bool value)
    {
        if (value == true)
        {
            item.tag = ("M");
            // The caption is not restored when the mixed state is cleared.
            item.captionText.text = ("---");
        }
        else
        {
            item.tag = ("Untagged");
        }
    }

    public static bool IsMultivalue(this Dropdown item)
    {
        if (item.tag == "M")
        {
            return true;
        }

        return false;
    }
}

public static class Vector3Extensions
{
    /// <summary>
    /// Each component made positive.
    /// </summary>
    public static Vector3 ABS(this Vector3 V)
    {
        return new Vector3(Mathf.Abs(V.x), Mathf.Abs(V.y), Mathf.Abs(V.z));
    }
    /// <summary>
    /// The point on the way from Punto towards Desde at which the whole of bounds is in view: twice
    /// the bounds' half-diagonal away from Punto (straight back along -z when Desde is Punto).
    /// </summary>
    public static Vector3 PuntoMasCercano(this Vector3 Punto, Vector3 Desde, Bounds bounds)
    {
        Vector3 direccion = Desde - Punto;
        if (direccion.sqrMagnitude < 1e-8f) direccion = Vector3.back;
        return Punto + direccion.normalized * bounds.extents.magnitude * 2f;
    }
    /// <summary>
    /// Convierte pixeles de pantalla a porcentaje (0,1) si es objeto 2D.
    /// </summary>
    public static Vector3 ScreenToPercentaje(this Vector3 Pixeles, bool EsObjeto2D)
    {
        // Only x and y are scaled; z passes through. With a 1920x1080 screen, (960, 540, 5)
        // becomes (0.5, 0.5, 5).
        if (EsObjeto2D == true)
            return new Vector3(Pixeles.x / Screen.width, Pixeles.y / Screen.height, Pixeles.z);
        else
            return new Vector3(Pixeles.x, Pixeles.y, Pixeles.z);
    }

    public static Vector3 Lerp(this Vector3 num, Vector3 Destino, float Porcenaje, EaseType ease)
    {
        return new Vector3(FloatPTW.Lerp(num.x, Destino.x, Porcenaje, ease), FloatPTW.Lerp(num.y, Destino.y, Porcenaje, ease), FloatPTW.Lerp(num.z, Destino.z, Porcenaje, ease));
    }

    /// <summary>
    /// Direccion a partir de los datos originales.
    /// </summary>
    public static Vector3 Direction(Vector3 from, Vector3 to)
    {
        return (to - from).normalized;
    }

    /// <summary>
    /// Convierte vector a color. Alpha es un valor de transparencia de 0 a 1.
    /// </summary>
    public static Color ToColor(this Vector3 este, float alpha)
    {
        return new Color(este.x, este.y, este.z, alpha);
    }

    /// <summary>
    /// True si la distancia entre ambas posiciones es menor que la pasada como parametro.
    /// </summary>
    public static bool Closets(Vector3 Posicion1, Vector3 Posicion2, float distancia)
    {
        // Squared lengths avoid a square root. The test is strictly less than, so with distancia 2
        // a squared gap of exactly 4 is false.
        return (Posicion1 - Posicion2).sqrMagnitude < (distancia * distancia);
    }

    /// <summary>
    /// Reemplaza valores del vector que no sean null. Es de utilidad cuando quieres solo reemplazar el eje x en la posición de un objeto, pero no los 3 ejes.
    /// </summary>
    public static Vector3 RemplazarValoresNoNulos(this Vector3 v, Vector3 NuevosValores)
    {
        v.x = NuevosValores.x.SiesNull(v.x);
        v.y = NuevosValores.y.SiesNull(v.y);
        v.z = NuevosValores.z.SiesNull(v.z);

        return v;
    }

    /// <summary>
    /// Vector de tamaño (0,1)
    /// </summary>
    public static Vector3 PercentajeToScreen(this Vector3 Porcentaje, bool EsObjeto2D)
    {
        // In 2D, z is set to 0, so a round trip through ScreenToPercentaje does not keep z.
        if (EsObjeto2D == true)
            return new Vector3(Porcentaje.x * Screen.width, Porcentaje.y * Screen.height, 0);
        else
            return new Vector3(Porcentaje.x, Porcentaje.y, Porcentaje.z);
    }

    /// <summary>
    /// Suma el mismo valor a cada componente del vector.
    /// </summary>
    public static void Sumar(this ref Vector3 este, float valor)
    {
        este.x += valor;
        este.y += valor;
        este.z += valor;
    }

    /// <summary>
    /// Devuelve la dirección normalizada entre dos vectores.
    /// </summary>
    public static Vector3 Direccion(this Vector3 Desde, Vector3 Hasta)
    {
        // Desde minus Hasta points from Hasta toward Desde, the opposite of Direction(from, to).
        Vector3 rel = Desde - Hasta;
        float f = rel.magnitude;
        Vector3 dir = rel / f;
        return dir;
    }


    /// <summary>
    /// Suma los componentes de un vector a otro.
    /// </summary>
    public static void Sumar(this ref Vector3 este, Vector3 valor)
    {
        este.x += valor.x;
        este.y += valor.y;
        este.z += valor.z;
    }

    /// <summary>
    /// Resta el mismo valor a cada componente del vector.
    /// </summary>
    public static void Restar(ref Vector3 Original, float Restando)
    {
        Original.x -= Restando;
        Original.y -= Restando;
        Original.z -= Restando;
    }

    /// <summary>
    /// Resta los componentes de un vector a otro.
    /// </summary>
    public static void Restar(ref Vector3 Original, Vector3 Restando)
    {
        // The subtraction runs in double and is cast back to float only once per axis.
        double x = Original.x;
        double y = Original.y;
        double z = Original.z;

        x -= Restando.x;
        y -= Restando.y;
        z -= Restando.z;

        Original.x = (float)x;
        Original.y = (float)y;
        Original.z = (float)z;
    }

    public static Vector3 Restar(this Vector3 A, Vector3 B)
    {
        return new Vector3(A.x - B.x, A.y - B.y, A.z - B.z);
    }

    public static bool EsExatamenteIgual(this Vector3 Valor, Vector3 comparar, bool rangoError = true, float rango = 0.001f)
    {
        if (rangoError == false)//es matemáticamente exacto.
        {
            // Exact float comparison: a vector that only approximately matches returns false.
            if (Valor.x == comparar.x && Valor.y == comparar.y && Valor.z == comparar.z)
            {
                return true;
            }
            return false;
        }
        else
        {
            // Exact matches return early, before the per-axis tolerance check with rango.
            if (Valor.x == comparar.x && Valor.y == comparar.y && Valor.z == comparar.z)
            {
                return true;
            }
            return (Valor.x.PracticamenteIgual(comparar.x, rango) && Valor.y.PracticamenteIgual(comparar.y, rango) && Valor.z.PracticamenteIgual(comparar.z, rango));
        }
    }

    public static Vector3 TruncarVector(this Vector3 Valor, int decimales)
    {
        // Math.Round rounds to the nearest value and does not cut digits; midpoints go to the even
        // digit. decimales must be 0 to 15, or .NET throws. For example, 1.23456 with 2 gives
        // 1.23.
        return new Vector3((float)System.Math.Round(Valor.x, decimales), (float)System.Math.Round(Valor.y, decimales), (float)System.Math.Round(Valor.z, decimales));
    }


    /// <summary>
    /// This is the sentinel that Esnulo tests for. Esnulo compares exactly, so any drift from these
    /// values no longer counts as nulo.
    /// </summary>
    public static Vector3 nulo = new Vector3(22, 9, 1974);

    public static bool Esnulo(this Vector3 Valor)
    {
        return Vector3Extensions.EsExatamenteIgual(Valor, Vector3Extensions.nulo, false);
    }

    public static bool EsnuloFloatAlgunComponente(this Vector3 Valor)
    {
        // One matching component is enough for this to return true.
        return Valor.x == floatExtensions.nullvalue || Valor.y == floatExtensions.nullvalue || Valor.z == floatExtensions.nullvalue;
    }
}

public static class Vector2Extensions
{
    public static Vector2 Set_ScreenToPercentaje(this Vector2 Valor)
    {
        return new Vector2(Valor.x / Screen.width, Valor.y / Screen.height);
    }

    public static Vector2 Get_PercentajeToScreen(this Vector2 Valor)
    {
        return new Vector2(Valor.x * Screen.width, Valor.y * Screen.height);
    }
    /// <summary>
    /// Interpola numero actual a destino con el porcentaje pasado como numero del (0 al 1).
    /// </summary>
    public static Vector2 Lerp(this Vector2 num, Vector2 Destino, float Porcenaje, EaseType ease)
    {
        return new Vector2(FloatPTW.Lerp(num.x, Destino.x, Porcenaje, ease), FloatPTW.Lerp(num.y, Destino.y, Porcenaje, ease));
    }
}
public struct Vector3DD : IEquatable<Vector3DD>
{
    public double x;
    public double y;
    public double z;

    public Vector3DD(double x, double y, double z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    public Vector3DD(Vector3 VectorOrigen)
    {
        x = VectorOrigen.x;
        y = VectorOrigen.y;
        z = VectorOrigen.z;
    }
    public Vector3DD(Vector3 VectorOrigen, double v)
    {
        // The scaling runs in double. For example, (1, 2, 3) with v = 0.5 gives (0.5, 1, 1.5).
        x = VectorOrigen.x * v;
        y = VectorOrigen.y * v;
        z = VectorOrigen.z * v;
    }
    public bool Equals(Vector3DD other)
    {
        return x == other.x && y == other.y && this.z == other.z;
    }

    public void FromVector3(Vector3 VectorOrigen)
    {
        x = VectorOrigen.x;
        y = VectorOrigen.y;
        z = VectorOrigen.z;
    }

    public Vector3 Vector3
    {
        get
        {
            // Converting to float drops the extra double precision.
            return new Vector3((float)x, (float)y, (float)z);
        }
    }

    public static Vector3DD operator +(Vector3DD b, Vector3DD c)
    {
        return new Vector3DD(b.x + c.x, b.y + c.y, b.z + c.z);
    }

    public static Vector3DD operator -(Vector3DD b, Vector3DD c)
    {
        return new Vector3DD(b.x - c.x, b.y - c.y, b.z - c.z);
    }

    /// <summary>
    /// Exact double comparison with no tolerance, consistent with Equals.
    /// </summary>
    public static bool operator ==(Vector3DD b, Vector3DD c)
    {
        return b.x == c.x && b.y == c.y && b.z == c.z;
    }

    public static bool operator !=(Vector3DD b, Vector3DD c)
    {
        return !(b.x == c.x && b.y == c.y && b.z == c.z);
    }

    public static double Distance(Vector3DD desde, Vector3DD hasta)
    {

        return System.Math.Sqrt(((hasta.x - desde.x) * (hasta.x - desde.x)) + ((hasta.y - desde.y) * (hasta.y - desde.y)) + ((hasta.z - desde.z) * (hasta.z - desde.z)));
    }

    public bool isInfinity()
    {

        // NaN components do not count as infinity here.
        return double.IsInfinity(x) || double.IsInfinity(y) || double.IsInfinity(z);
    }
}
