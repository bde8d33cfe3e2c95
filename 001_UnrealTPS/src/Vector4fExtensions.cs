/*
 * Helpers for the SIMD Vector4f type: dropping W to make a Vector3 or a Vector3 array, scaling
 * every component, and adding a scalar to each component.
 */
using Mono.Simd;
using UnityEngine;

public static class Vector4fExtensions
{
    public static Vector3 ToVector3(this Vector4f v)
    {
        return new Vector3(v.X, v.Y, v.Z);
    }

    /// <summary>
    /// The receiver array is not read; only its element type is fixed by the call, and the result
    /// has the length of vector4f.
    /// </summary>
    public  static Vector3[] ToVector3Array<T>(this T[] vector, Vector4f[] vector4f) where T : struct
    {
        int longitud = vector4f.Length;
        Vector3[] vectoresResposnse = new Vector3[longitud];

        for (int i = 0; i < longitud; i++)
        {
            vectoresResposnse[i].Set(vector4f[i].X, vector4f[i].Y, vector4f[i].Z);
        }

        return vectoresResposnse;
    }

    public static Vector4f one = new Vector4f(1, 1, 1, 1);

    /// <summary>
    /// multiplica cada propiedad del vector4f por un numero
    /// </summary>
    public static Vector4f dotNumber(this Vector4f vector, float b) 
    {
        return new Vector4f(vector.X * b, vector.Y * b, vector.Z * b, vector.W * b);
    }

    public static Vector4f AddNumber(this Vector4f vector, float b)
    {
        // Vector4f(b) fills all four components, so W grows too; for example, (1,2,3,0) plus 1
        // gives (2,3,4,1).
        return vector + new Vector4f(b);
    }
}
