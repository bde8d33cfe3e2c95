/*
 * Exposes a byte array as a Stream and decodes it in sequence. ReadInt and ReadFloat take
 * fixed-size values at Position. The ReadRecordArray methods and ReadInts first read an int length
 * prefix, then that many bytes, and hand them to BytesHelper for conversion. Every typed read goes
 * through the private Read(buffer, count), which copies from Position and advances it, so fields
 * must be read in exactly the order they were written. Writes never grow the array; only SetLength
 * replaces it.
 */
using UnityEngine;
using System;
using System.IO;

public class ArrayBytesStreamPTW : Stream
{
    public byte[] Datos = null;
    /// <summary>
    /// Set only by ReadRawRecord, once a record ends at or past the end of Datos; plain value reads
    /// never set it.
    /// </summary>
    public bool EOF;
    long _position = 0;
    public ArrayBytesStreamPTW(byte[] Datos)
    {
        this.Datos = Datos;
        this._position = 0;
        this.EOF = false;
    }

    public override bool CanRead { get { return true; } }
    public override bool CanSeek { get { return true; } }
    public override bool CanWrite { get { return true; } }
    public override long Length { get { return Datos.Length; } }
    public override long Position
    {
        get
        {
            return _position;
        }
        // The setter stores any value unclamped; Seek is the call that clamps to Length.
        set
        {
            _position = value;
        }
    }

    public override void Flush()
    {
    }

    public long Read(byte[] buffer)
    {
        return Read(buffer, buffer.Length);
    }

    public byte[] ReadRawRecord()
    {
        var tamaño = ReadInt();
        // The size prefix is checked against the bytes left after it, so a negative or oversized
        // length throws instead of allocating. Example: on a 20-byte array with Position 4 after
        // the prefix, 16 bytes remain, so size 16 passes and size 17 throws.
        long restantes = Math.Max(0L, Datos.Length - _position);
        if (tamaño < 0 || tamaño > restantes)
        {
            throw new InvalidDataException("Record size out of range: " + tamaño);
        }
        byte[] buffer = new byte[tamaño];
        Read(buffer);
        if (this._position >= Datos.Length)
        {
            this.EOF = true;
        }
        return buffer;
    }

    public int[] ReadRecordArray_Int()
    {
        int[] ints = BytesHelper.Bytes2Ints(ReadRawRecord());
        return ints;
    }

    public Vector3[] ReadRecordArray_Vector3()
    {
        Vector3[] vectors = BytesHelper.Bytes2Vectors3(ReadRawRecord());
        return vectors;
    }

    public Vector2[] ReadRecordArray_Vector2()
    {
        Vector2[] vectors = BytesHelper.Bytes2Vectors2(ReadRawRecord());
        return vectors;
    }

    public Vector2 ReadVector2()
    {
        byte[] buffer = new byte[BytesHelper.SizeVector2];
        this.Read(buffer);
        var vector = BytesHelper.Bytes2Vector2(buffer);
        return vector;
    }

    public Vector2 ReadVector3()
    {
        byte[] buffer = new byte[BytesHelper.SizeVector3];
        this.Read(buffer);
        var vector = BytesHelper.Bytes2Vector3(buffer);
        return vector;
    }

    public float[] ReadRecordArray_Floats()
    {
        float[] floats = BytesHelper.Bytes2Floats(ReadRawRecord());
        return floats;
    }

    public int ReadInt()
    {
        byte[] buffer = new byte[BytesHelper.SizeInt];
        // If fewer than SizeInt bytes remain, the missing tail stays zero because a new buffer
        // starts zeroed.
        this.Read(buffer);
        int i = BytesHelper.Bytes2Int(buffer);
        return i;
    }

    public int[] ReadInts()
    {
        // Decodes the same way as ReadRecordArray_Int: a length-prefixed record of ints.
        int[] ints = BytesHelper.Bytes2Ints(ReadRawRecord());
        return ints;
    }

    public float ReadFloat()
    {
        byte[] buffer = new byte[BytesHelper.Sizefloat];
        this.Read(buffer);
        float f = BytesHelper.Bytes2Float(buffer);
        return f;
    }

    long Read(byte[] buffer, int count)
    {
        // Clamps the copy to the end of Datos and returns how many bytes were copied. Example:
        // with a 10-byte array, Position 8 and count 4, maxIndex is 10 and minIndex 8, so 2 bytes
        // are copied and Position becomes 10; at the end it copies 0.
        int index = (int)_position;
        int readCount = 0;
        int maxIndex = ((index + count) < Datos.Length) ? (index + count) : Datos.Length;
        int minIndex = (index < Datos.Length) ? index : Datos.Length;
        readCount = maxIndex - minIndex;
        Buffer.BlockCopy(Datos, minIndex, buffer, 0, readCount);
        index += readCount;
        _position = index;
        return readCount;
    }

    public override int Read(byte[] buffer, int offset, int count)
    {
        // Uses offset as the start index in Datos, clamped to its end like the private overload.
        // It copies into buffer from index 0 and adds the copied count to Position.
        int countRead = 0;
        int maxIndex = ((offset + count) < Datos.Length) ? (offset + count) : Datos.Length;
        int minIndex = (offset < Datos.Length) ? offset : Datos.Length;
        countRead = maxIndex - minIndex;
        Buffer.BlockCopy(Datos, minIndex, buffer, 0, countRead);
        _position += countRead;
        return countRead;
    }

    public override long Seek(long offset, SeekOrigin origin)
    {
        // Each case caps the result at Length. Example with Length 10: Begin 12 gives 10, Current
        // +3 from 8 gives 10, and End -4 gives 6.
        switch(origin)
        {
            case SeekOrigin.Begin:
                return _position = ((offset < Datos.Length) ? offset : Datos.Length);
            case SeekOrigin.Current:
                return _position = ((_position + offset) < Datos.Length) ? _position + offset : Datos.Length;
            case SeekOrigin.End:
                return _position = ((Datos.Length + offset) < Datos.Length) ? Datos.Length + offset : Datos.Length;
        }
        // Any other origin behaves like SeekOrigin.Begin.
        return _position = ((offset < Datos.Length) ? offset : Datos.Length);
    }

    public override void SetLength(long value)
    {
        // Array.Resize copies into a new array, truncating or zero-padding to the new size.
        System.Array.Resize(ref Datos, (int)value);
    }

    public override void Write(byte[] buffer, int offset, int count)
    {
        // Copies buffer from index 0 into Datos starting at offset and stops at the end of Datos
        // without growing it. Position advances by the bytes actually written.
        int index = 0;
        int maxBytesEscritos = ((offset + count) < Datos.Length) ? (offset + count) : Datos.Length;
        int minBytesEscritos = (offset < Datos.Length) ? offset : Datos.Length;
        for (int i = minBytesEscritos; i < maxBytesEscritos; i++)
        {
            Datos[i] = buffer[index];
            index++;
        }
        _position += index;
    }
}
