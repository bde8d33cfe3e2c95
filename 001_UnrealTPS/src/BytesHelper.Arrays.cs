using System;

    /// <summary>
    /// The array forms of GetBytes the other piece calls when WithBitConverter is false: one block copy
    /// of the values in the machine's own byte order, 4 bytes a value.
    /// </summary>
    public static partial class BytesHelper
    {
        public static byte[] GetBytes(float[] valores)
        {
            byte[] salida = new byte[valores.Length * Sizefloat];
            Buffer.BlockCopy(valores, 0, salida, 0, salida.Length);
            return salida;
        }
        public static byte[] GetBytes(int[] valores)
        {
            byte[] salida = new byte[valores.Length * SizeInt];
            Buffer.BlockCopy(valores, 0, salida, 0, salida.Length);
            return salida;
        }
    }
