/*
 * Converts floats, ints, Vector2 and Vector3 values and arrays to and from raw bytes, at 4 bytes
 * per float or int. WithBitConverter picks the route. When true, each value goes through
 * BitConverter. When false, as by default, reads reinterpret the bytes in place through an unsafe
 * pointer and writes delegate to the GetBytes overloads for float and int arrays. Array readers
 * step through the input in fixed-size chunks with ArrayBytesStreamPTW, and MakeRecord prefixes a
 * payload with its length.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

    public static partial class BytesHelper
    {
        /// <summary>
        /// This is static and shared by every caller, so changing it mid-run switches every later
        /// conversion.
        /// </summary>
        public static bool WithBitConverter = false;

        public static int SizeInt = sizeof(int);
        public static int Sizefloat = sizeof(float);
        /// <summary>
        /// In bytes, a Vector2 is 8 and a Vector3 is 12.
        /// </summary>
        public static int SizeVector2 = 2 * sizeof(float);
        public static int SizeVector3 = 3 * sizeof(float);
        #region Convertir de array de bytes a 


    /// <summary>
    /// Decodes buff.Length / 4 floats and ignores leftover bytes; for example, 10 bytes give 2
    /// floats and drop the last 2. An empty buffer gives an empty array.
    /// </summary>
    public static float[] Bytes2Floats(byte[] buff)
        {
            int floatbytes = Sizefloat;
            float[] floats = new float[(buff.Length / floatbytes)];

            ArrayBytesStreamPTW prueba = new ArrayBytesStreamPTW(buff);
            // One 4-byte buffer is reused on each pass, and Bytes2Float decodes it before the next
            // Read overwrites it.
            byte[] buffersdos = new byte[floatbytes];

            for (int i = 0, j = floats.Length; i < j; i++)
            {
                prueba.Read(buffersdos);
                floats[i] = Bytes2Float(buffersdos);
            }
            return floats;
        }
        /// <summary>
        /// Reads the float at offset 0 of buff, so buff needs at least 4 bytes.
        /// </summary>
        public static float Bytes2Float(byte[] buff)
        {
            int floatbytes = Sizefloat;
            if (WithBitConverter)
                return BitConverter.ToSingle(buff, 0);
            else
                return ToSingleSuperFast(buff, 0);
        }
    
       

        /// <summary>
        /// Chunks the input like Bytes2Floats, 4 bytes per int. Ints always decode with
        /// BitConverter.ToInt32, whatever WithBitConverter says.
        /// </summary>
        public static int[] Bytes2Ints(byte[] buff)
        {
            int intbytes = SizeInt;
            int[] ints = new int[(buff.Length / intbytes)];

            ArrayBytesStreamPTW prueba = new ArrayBytesStreamPTW(buff);
            byte[] buffersdos = new byte[intbytes];

            for (int i = 0, j = ints.Length; i < j; i++)
            {
                prueba.Read(buffersdos);
                ints[i] = Bytes2Int(buffersdos);
            }
            return ints;
        }
        public static int Bytes2Int(byte[] buff)
        {
            return BitConverter.ToInt32(buff, 0);
        }

        /// <summary>
        /// Pins data so the garbage collector cannot move it, then reads the 4 bytes at startIndex
        /// as a float in the machine's own byte order. Callers must leave at least 4 bytes from
        /// startIndex.
        /// </summary>
        static unsafe float ToSingleSuperFast(byte[] data, int startIndex)
        {
            fixed (byte* pbyte = &data[startIndex])
            {
                return *((float*)pbyte);
            }
        }

        static float ToSingleFast(byte[] data, int startIndex)
        {
            return (data[startIndex + 1] << 8) | data[startIndex];
        }
        #endregion
        #region Pasar floats a Bytes
        /// <summary>
        /// Returns 4 bytes for one float. When WithBitConverter is false it goes through the
        /// float-array GetBytes; otherwise it copies BitConverter's bytes.
        /// </summary>
        public static byte[] GetBytes(float valor)
        {
            int tama = Sizefloat;
            byte[] salida = new byte[tama];
            // In that case the preallocated salida is replaced by the array the overload returns.
            if (!WithBitConverter)
            {
                salida = GetBytes(new float[] { valor });
                return salida;
            }
            Buffer.BlockCopy(BitConverter.GetBytes(valor), 0, salida, 0, tama);
            return salida;
        }
        /// <summary>
        /// Takes the same steps as GetBytes(float), so both give the same bytes.
        /// </summary>
        public static byte[] toBytes(float valor)
        {
            int tama = Sizefloat;
            byte[] salida = new byte[tama];
            if (!WithBitConverter)
            {
                salida = GetBytes(new float[] { valor });
                return salida;
            }
            Buffer.BlockCopy(BitConverter.GetBytes(valor), 0, salida, 0, tama);
            return salida;
        }
        /// <summary>
        /// Ints always use BitConverter, in the machine's byte order.
        /// </summary>
        public static byte[] toBytes(int Int)
        {
            int tama = SizeInt;
            byte[] salida = new byte[tama];
            Buffer.BlockCopy(BitConverter.GetBytes(Int), 0, salida, 0, tama);
            return salida;
        }
        /// <summary>
        /// Builds a length-prefixed record: a 4-byte int holding the payload length, then the
        /// payload. Example: a 12-byte payload gives 16 bytes, with the first four encoding 12. An
        /// empty payload gives just the 4-byte prefix.
        /// </summary>
        public static byte[] MakeRecord(byte[] BytesArray)
        {
            int length = BytesArray.Length;
            byte[] retorno = new byte[SizeInt + length];
            byte[] Longitud = BytesHelper.toBytes(length);
            int pos = 0;
            System.Buffer.BlockCopy(Longitud, 0, retorno, pos, SizeInt);
            pos += SizeInt;
            System.Buffer.BlockCopy(BytesArray, 0, retorno, pos, length);
            return retorno;
        }
        /// <summary>
        /// The prefix counts bytes, not ints: with WithBitConverter true, 3 ints give 12 bytes and
        /// a prefix of 12.
        /// </summary>
        public static byte[] MakeRecord(int[] ints)
        {
            return MakeRecord(toBytes(ints));
        }
        /// <summary>
        /// With BitConverter, each int is converted alone and the pieces are joined in order;
        /// otherwise the int-array GetBytes overload handles the whole array.
        /// </summary>
        public static byte[] toBytes(int[] ints)
        {
            if (WithBitConverter)
            {
                List<byte> lista = new List<byte>();
                for (int i = 0, j = ints.Length; i < j; i++)
                {
                    byte[] trozo = toBytes(ints[i]);

                    lista.AddRange(trozo);
                }
                return lista.ToArray();
            }
            return GetBytes(ints);
        }
        /// <summary>
        /// Reads the float at byte offset v by the route WithBitConverter chooses, without first
        /// copying to a separate buffer.
        /// </summary>
        internal static float ToSingle(byte[] bytes, int v)
        {
            return WithBitConverter ? BitConverter.ToSingle(bytes, v) : ToSingleSuperFast(bytes, v);
        }
        #endregion
        #region Vectores
        /// <summary>
        /// Decodes buff.Length / 12 vectors and drops a partial vector at the end.
        /// </summary>
        public static Vector3[] Bytes2Vectors3(byte[] buff)
        {
            Vector3[] retorno = new Vector3[(buff.Length / SizeVector3)];

            int sizeNumber = SizeVector3;
            ArrayBytesStreamPTW prueba = new ArrayBytesStreamPTW(buff);
            byte[] buffersdos = new byte[sizeNumber];

            for (int i = 0, j = retorno.Length; i < j; i++)
            {
                prueba.Read(buffersdos);
                retorno[i] = Bytes2Vector3(buffersdos);
            }
            return retorno;
        }
        /// <summary>
        /// Reads x, y and z from offsets 0, 4 and 8, so buff needs at least 12 bytes.
        /// </summary>
        public static Vector3 Bytes2Vector3(byte[] buff)
        {
            int Size = Sizefloat;
            Vector3 retorno = Vector3.zero;
            if (WithBitConverter)
            {
                retorno.x = BitConverter.ToSingle(buff, 0);
                retorno.y = BitConverter.ToSingle(buff, Size);
                retorno.z = BitConverter.ToSingle(buff, 2 * Size);
            }
            else
            {
                retorno.x = ToSingleSuperFast(buff, 0);
                retorno.y = ToSingleSuperFast(buff, Size);
                retorno.z = ToSingleSuperFast(buff, 2 * Size);
            }
            return retorno;
        }
        /// <summary>
        /// Decodes Vector2 values the same way, at 8 bytes per vector.
        /// </summary>
        public static Vector2[] Bytes2Vectors2(byte[] buff)
        {

            int sizeNumber = SizeVector2;
            Vector2[] retorno = new Vector2[(buff.Length / sizeNumber)];

            ArrayBytesStreamPTW prueba = new ArrayBytesStreamPTW(buff);
            byte[] buffersdos = new byte[sizeNumber];

            for (int i = 0, j = retorno.Length; i < j; i++)
            {
                prueba.Read(buffersdos);
                retorno[i] = Bytes2Vector2(buffersdos);
            }
            return retorno;
        }
        /// <summary>
        /// Reads x from offset 0 and y from offset 4.
        /// </summary>
        public static Vector2 Bytes2Vector2(byte[] buff)
        {
            int Size = Sizefloat;
            Vector2 retorno = Vector2.zero;
            if (WithBitConverter)
            {
                retorno.x = BitConverter.ToSingle(buff, 0);
                retorno.y = BitConverter.ToSingle(buff, Size);
            }

            else
            {
                retorno.x = ToSingleSuperFast(buff, 0);
                retorno.y = ToSingleSuperFast(buff, Size);
            }
            return retorno;
        }

        /// <summary>
        /// Writes x then y, 8 bytes in all, matching the layout Bytes2Vector2 reads.
        /// </summary>
        public static byte[] toBytes(Vector2 vect)
        {

            int size = SizeVector2;
            byte[] retorno = new byte[size];
            if (!WithBitConverter)
            {
                retorno = GetBytes(new float[] { vect.x, vect.y });
                return retorno;
            }
            // Each component is copied as one float of Sizefloat bytes at its own offset.
            System.Buffer.BlockCopy(BitConverter.GetBytes(vect.x), 0, retorno, 0, Sizefloat);
            System.Buffer.BlockCopy(BitConverter.GetBytes(vect.y), 0, retorno, Sizefloat, Sizefloat);
            return retorno;
        }
        /// <summary>
        /// Writes x, y and z in order, matching the offsets Bytes2Vector3 reads.
        /// </summary>
        public static byte[] toBytes(Vector3 vect)
        {

            int size = SizeVector3;
            byte[] retorno = new byte[size];
            if (!WithBitConverter)
            {
                retorno = GetBytes(new float[] { vect.x, vect.y, vect.z });
                return retorno;
            }
            // Same pattern with one float per component, giving the same 12-byte layout.
            System.Buffer.BlockCopy(BitConverter.GetBytes(vect.x), 0, retorno, 0, Sizefloat);
            System.Buffer.BlockCopy(BitConverter.GetBytes(vect.y), 0, retorno, Sizefloat, Sizefloat);
            System.Buffer.BlockCopy(BitConverter.GetBytes(vect.z), 0, retorno, 2 * Sizefloat, Sizefloat);
            return retorno;
        }

        /// <summary>
        /// Flattens the vectors into x, y, z, x, y, z and so on; for example, 2 vectors give 6
        /// floats and 24 bytes. With BitConverter, each vector is converted alone and the pieces
        /// are joined in the same order.
        /// </summary>
        public static byte[] toBytes(Vector3[] vectores)
        {

            if (WithBitConverter)
            {
                List<byte> listaBytes = new List<byte>();
                for (int i = 0, j = vectores.Length; i < j; i++)
                {
                    byte[] bytesVector = toBytes(vectores[i]);

                    listaBytes.AddRange(bytesVector);
                }
                return listaBytes.ToArray();
            }
            int Longitud = vectores.Length;
            // Each vector gets three slots, and contador walks them so that vector i fills indices
            // 3i to 3i+2.
            float[] floatsG = new float[Longitud * 3];
            int contador = 0;
            for (int i = 0; i < Longitud; i++)
            {
                floatsG[contador++] = vectores[i].x;
                floatsG[contador++] = vectores[i].y;
                floatsG[contador++] = vectores[i].z;
            }
            return GetBytes(floatsG);
        }

        /// <summary>
        /// Flattens Vector2 values the same way, two floats per vector, so 2 vectors give 4 floats
        /// and 16 bytes.
        /// </summary>
        public static byte[] toBytes(Vector2[] vectores)
        {

            if (WithBitConverter)
            {
                List<byte> listaBytes = new List<byte>();
                for (int i = 0, j = vectores.Length; i < j; i++)
                {
                    byte[] bytesVector = toBytes(vectores[i]);

                    listaBytes.AddRange(bytesVector);
                }
                return listaBytes.ToArray();
            }
            int Longitud = vectores.Length;
            float[] floatsG = new float[Longitud * 2];
            int contador = 0;
            for (int i = 0; i < Longitud; i++)
            {
                floatsG[contador++] = vectores[i].x;
                floatsG[contador++] = vectores[i].y;

            }
            return GetBytes(floatsG);
        }



        /// <summary>
        /// The prefix holds the byte length of the flattened floats, not the vector count.
        /// </summary>
        public static byte[] MakeRecord(Vector3[] vectors)
        {
            return MakeRecord(toBytes(vectors));
        }
        public static byte[] MakeRecord(Vector2[] vectors)
        {
            return MakeRecord(toBytes(vectors));
        }
        #endregion
    }
