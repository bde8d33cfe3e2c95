/*
 * Turns primitive values and strings into byte arrays and reads them back from a shared buffer.
 * Writers either return a fresh array or, for uint, float, ulong and long, write into a caller's
 * buffer at an offset. Readers take the buffer and a ref index, decode at that index and move it
 * past the value, so calling them in the writer's order walks a packed message. Multi-byte values
 * are byte-reversed when IsLittleEndian is false. Strings are a 4-byte length from GetBytes(int)
 * followed by UTF-8 bytes.
 */
using System;
using UnityEngine;

public static class BitConverterPTW
{

    /// <summary>
    /// Sizes in bytes of each type; each matches how far the corresponding reader advances
    /// startIndex.
    /// </summary>
    public const int LongL = 8;
    public const int ULongL = 8;
    public const int boolL = 1;
    public const int IntL = 4;
    public const int ShortL = 2;
    public const int CharL = 2;
    public const int SingleL = 4;
    public const int DoubleL = 8;

    /// <summary>
    /// Allow setting / getting of bit values within a byte.
    /// </summary>
    public static int GetBit (byte b, int bitNumber)
    {
        // Shift binds tighter than &, so this is (b >> bitNumber) & 1 with bit 0 as least
        // significant; for b = 6 (110), bit 1 gives 1 and bit 0 gives 0.
        return (b >> bitNumber & 1);
    }

    public static byte[] GetBytes (bool value)
    {
        return BitConverter.GetBytes (value);
    }

    public static byte[] GetBytes (uint value)
    {
        var buffer = new byte[4];
        CopyBytes (value, buffer, 0);
        // CopyBytes writes in native order, so reversing here on a big-endian host yields
        // little-endian bytes, the same layout ToUInt undoes.
        if (!IsLittleEndian) {
            Array.Reverse (buffer);
        }

        return buffer;

    }

    public static unsafe void CopyBytes (uint value, byte[] buffer, int offset)
    {
        // The pointer write below skips array bounds checks, so the four target bytes must be
        // confirmed inside the buffer first.
        if (offset + 4 > buffer.Length) {
            throw new IndexOutOfRangeException ();
        }

        // fixed pins the array so the garbage collector cannot move it during the raw write, which
        // stores native byte order with no reversal.
        fixed (byte* ptr = &buffer [offset]) {
            *((int*)ptr) = (int)value;
        }

    }

    public static byte[] GetBytes (float value)
    {
        var ret = BitConverter.GetBytes (value);
        if (!IsLittleEndian) { Array.Reverse (ret); }
        return ret;
    }

    public static unsafe void CopyBytes (float value, byte[] buffer, int offset)
    {
        if (offset + 4 > buffer.Length) {
            throw new IndexOutOfRangeException ();
        }

        fixed (byte* ptr = &buffer [offset]) {
            *((float*)ptr) = value;
        }

    }

    public static byte[] GetBytes (ulong value)
    {
        var buffer = new byte[8];

        CopyBytes (value, buffer, 0);

        if (!IsLittleEndian) {
            Array.Reverse (buffer);
        }

        return buffer;

    }

    public static unsafe void CopyBytes (ulong value, byte[] buffer, int offset)
    {
        // Same guard as the uint case, widened to the 8 bytes the long pointer writes.
        if (offset + 8 > buffer.Length) {
            throw new IndexOutOfRangeException ();
        }

        fixed (byte* ptr = &buffer [offset]) {
            *((long*)ptr) = (long)value;

        }
    }

    public static byte[] GetBytes (long value)
    {
        var buffer = new byte[8];

        CopyBytes (value, buffer, 0);

        if (!IsLittleEndian) {
            Array.Reverse (buffer);
        }

        return buffer;

    }

    /// <summary>
    /// Identical to the ulong overload, which reuses this layout through the long cast, so both
    /// produce the same bytes for the same bit pattern.
    /// </summary>
    public static unsafe void CopyBytes (long value, byte[] buffer, int offset)
    {
        if (offset + 8 > buffer.Length) {
            throw new IndexOutOfRangeException ();
        }

        fixed (byte* ptr = &buffer [offset]) {
            *((long*)ptr) = value;

        }
    }

    public static byte[] GetBytes (int value)
    {
        var ret = BitConverter.GetBytes (value);
        if (!IsLittleEndian) { Array.Reverse (ret); }
        return ret;
    }

    public static byte[] GetBytes (ushort value)
    {
        var ret = BitConverter.GetBytes (value);
        if (!IsLittleEndian) { Array.Reverse (ret); }
        return ret;
    }

    public static byte[] GetBytes (double value)
    {
        var ret = BitConverter.GetBytes (value);
        if (!IsLittleEndian) { Array.Reverse (ret); }
        return ret;
    }

    public static byte[] GetBytes (short value)
    {
        var ret = BitConverter.GetBytes (value);
        if (!IsLittleEndian) { Array.Reverse (ret); }
        return ret;
    }

    public static byte[] GetBytes (char value)
    {
        // Unlike the other multi-byte writers, char is never reversed, and ToChar never reverses
        // either, so both sides stay in native order.
        var ret = BitConverter.GetBytes (value);
        return ret;
    }

    public static byte[] GetBytes (string value)
    {
        // The prefix counts UTF-8 bytes, not characters: "hi" gives {2,0,0,0} then two bytes, six
        // in total on a little-endian host.
        var data = System.Text.Encoding.UTF8.GetBytes (value);
        var len = GetBytes (data.Length);
        var ret = new byte[len.Length + data.Length];
        Buffer.BlockCopy (len, 0, ret, 0, len.Length);
        Buffer.BlockCopy (data, 0, ret, len.Length, data.Length);
        return ret;
    }

    public static bool ToBoolean (byte[] value, ref int startIndex)
    {
        // Readers advance the index first and then decode at startIndex minus the size, leaving
        // the index just past the value for the next call.
        startIndex++;
        return BitConverter.ToBoolean (value, startIndex - 1);
    }

    public static char ToChar (byte[] value, ref int startIndex)
    {
        startIndex += 2;
        return BitConverter.ToChar (value, startIndex - 2);
    }

    public static double ToDouble (byte[] value, ref int startIndex)
    {
        var datasize = 8;
        // The bytes are reversed in a private copy so the caller's buffer is left unchanged.
        if (!IsLittleEndian) {

            byte[] val = new byte[datasize];
            Array.Copy (value, startIndex, val, 0, datasize);
            Array.Reverse (val);
            startIndex += datasize;
            return BitConverter.ToDouble (val, 0);

        } else {
            startIndex += datasize;
            return BitConverter.ToDouble (value, startIndex - datasize);
        }
    }

    public static Int16 ToInt16 (byte[] value, ref int startIndex)
    {
        var datasize = 2;
        if (!IsLittleEndian) {

            byte[] val = new byte[datasize];
            Array.Copy (value, startIndex, val, 0, datasize);
            Array.Reverse (val);
            startIndex += datasize;
            return BitConverter.ToInt16 (val, 0);

        } else {
            startIndex += datasize;
            return BitConverter.ToInt16 (value, startIndex - datasize);
        }

    }

    public static UInt16 ToUshort (byte[] value, ref int startIndex)
    {
        var datasize = 2;
        if (!IsLittleEndian) {

            byte[] val = new byte[datasize];
            Array.Copy (value, startIndex, val, 0, datasize);
            Array.Reverse (val);
            startIndex += datasize;
            return BitConverter.ToUInt16 (val, 0);

        } else {
            startIndex += datasize;
            return BitConverter.ToUInt16 (value, startIndex - datasize);
        }
    }

    public static UInt32 ToUInt (byte[] value, ref int startIndex)
    {
        var datasize = 4;
        if (!IsLittleEndian) {
            byte[] val = new byte[datasize];
            Array.Copy (value, startIndex, val, 0, datasize);
            Array.Reverse (val);
            startIndex += datasize;
            return BitConverter.ToUInt32 (val, 0);

        } else {
            startIndex += datasize;
            return BitConverter.ToUInt32 (value, startIndex - datasize);
        }
    }

    public static Int32 ToInt (byte[] value, ref int startIndex)
    {
        var datasize = 4;
        if (!IsLittleEndian) {
            byte[] val = new byte[datasize];
            Array.Copy (value, startIndex, val, 0, datasize);
            Array.Reverse (val);
            startIndex += datasize;
            return BitConverter.ToInt32 (val, 0);

        } else {
            startIndex += datasize;
            return BitConverter.ToInt32 (value, startIndex - datasize);
        }
    }

    public static Int64 ToLong (byte[] value, ref int startIndex)
    {
        var datasize = 8;
        if (!IsLittleEndian) {

            byte[] val = new byte[datasize];
            Array.Copy (value, startIndex, val, 0, datasize);
            Array.Reverse (val);
            startIndex += datasize;
            return BitConverter.ToInt64 (val, 0);

        } else {
            startIndex += datasize;
            return BitConverter.ToInt64 (value, startIndex - datasize);
        }
    }

    public static UInt64 ToULong (byte[] value, ref int startIndex)
    {
        var datasize = 8;
        if (!IsLittleEndian) {

            byte[] val = new byte[datasize];
            Array.Copy (value, startIndex, val, 0, datasize);
            Array.Reverse (val);
            startIndex += datasize;
            return BitConverter.ToUInt64 (val, 0);

        } else {
            startIndex += datasize;
            return BitConverter.ToUInt64 (value, startIndex - datasize);
        }
    }

    public static byte ToByte (byte[] value, ref int startIndex)
    {
        // The index is incremented before the array access, so an out-of-range read throws with
        // startIndex already moved by one.
        try {
            var datasize = 1;
            startIndex += datasize;
            return (value [startIndex - datasize]);
        } catch (Exception ex) {
            throw ex;
        }
    }

    public static float ToFloat (byte[] value, ref int startIndex)
    {
        try {
            var datasize = 4;
            // Any exception is logged and 0 is returned, so callers cannot tell a stored 0 from a
            // failed read. In the little-endian branch the index has already moved by 4 when
            // BitConverter throws.
            if (!IsLittleEndian) {

                byte[] val = new byte[datasize];
                Array.Copy (value, startIndex, val, 0, datasize);
                Array.Reverse (val);
                startIndex += datasize;
                return (float)BitConverter.ToSingle (val, 0);

            } else {
                startIndex += datasize;
                return (float)BitConverter.ToSingle (value, startIndex - datasize);
            }
        } catch (Exception ex) {
            UnityEngine.Debug.LogError ("error!!");
        }
        return 0;
    }

    public static string ToString (byte[] value, ref int startIndex)
    {
        // Consumes the 4-byte prefix, so the check below compares the length with the bytes
        // remaining after it.
        var len = ToInt (value, ref startIndex);
        // Example: a 10-byte buffer at index 0 with prefix 6 leaves index 4 and 6 bytes remaining,
        // so all 6 are read and the index ends at 10.
        if (len <= value.Length - startIndex) {
            var data = new byte[len];
            System.Buffer.BlockCopy (value, startIndex, data, 0, len);
            startIndex += len;
            return System.Text.Encoding.UTF8.GetString (data);
        }
        // On a prefix that overruns the buffer, the index is left just past the prefix and an
        // empty string is returned.
        UnityEngine.Debug.LogError ("Error Leyendo string from Bytes!!!");
        return "";
    }

    /// <summary>
    /// A mutable static field, initialized from the runtime's endianness. Every reversal branch in
    /// both writers and readers consults it, so assigning it changes the byte order for all
    /// conversions in the process.
    /// </summary>
    public static bool IsLittleEndian = BitConverter.IsLittleEndian;
}
