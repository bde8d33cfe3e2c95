/*
 * Converts between bits, "0"/"1" text, bytes and 32-bit floats, and offers two sequential bit
 * streams over them. BitArrayWritePTW keeps a BitArray and BitArrayReadPTW keeps the text form.
 * Both use one cursor for writing and reading, decode through BitArrayExtensions and turn floats
 * into bytes through BytesHelper. Writes append at the end and advance the cursor, so ResetCursor
 * must come before reading back what was written. A read at or past the end sets EOF and returns
 * the caller's default.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;

public static class BitArrayExtensions
{
    /// <summary>
    /// Index 0 comes first in the text, so a BitArray built from byte 5 gives "10100000", least
    /// significant bit first.
    /// </summary>
    public static string ToStringZeroOne(this BitArray BitArray)
    {
        StringBuilder sb = new StringBuilder();

        for (int i = 0, j = BitArray.Count; i < j; i++)
        {
            sb.Append(BitArray.Get(i) ? "1" : "0");
        }

        return sb.ToString();
    }

    public static BitArray FromStringZeroOne(string StringZeroOne)
    {
        BitArray bitArray = new BitArray(StringZeroOne.Length);
        for (int i = 0, j = StringZeroOne.Length; i < j; i++)
        {
            // Only the character '1' counts as set; any other character, a space included, gives a
            // false bit.
            bitArray.Set(i, StringZeroOne.Substring(i, 1) == "1" ? true : false);
        }
        return bitArray;
    }
    /// <summary>
    /// Gathers the 32 bits starting at frombit and hands them to BytesHelper.Bytes2Float as four
    /// bytes. If fewer than 32 bits remain, the indexer throws and the catch returns 0 instead.
    /// </summary>
    public static float Return32bitFloatNumber(this BitArray bitarray, int frombit)
    {
        try
        {
            byte[] returnNumber = new byte[4];
            BitArray result = new BitArray(32, false);
            for (int i = 0; i < 32; i++)
                result[i] = bitarray[frombit + i];
            // CopyTo packs bit 8k+n into bit n of byte k, the inverse of the BitArray(byte[])
            // constructor the writers use, so a float written by WriteFloat_32 decodes back to the
            // same bytes.
            result.CopyTo(returnNumber, 0);
            return BytesHelper.Bytes2Float(returnNumber);

        }
        catch (Exception ERR)
        {
            return 0;
        }
    }

    /// <summary>
    /// Sums the bits from frombit as powers of two, least significant first, completing one byte
    /// per eight bits, and returns only the first byte. Example: bits 1,0,1,0,0,0,0,0 give 1 + 4 =
    /// 5. An out-of-range read is caught and gives 0.
    /// </summary>
    public static byte ReturnByteNumber(this BitArray bitarray, int frombit, int length)
    {
        try
        {
            // The array holds length / 8 bytes, so length 8 gives one byte. With length under 8 it
            // is empty, returnNumber[0] throws and the catch returns 0.
            byte[] returnNumber = new byte[(int)(length * 0.125f)];
            byte representa = 0;
            byte representa0 = 0;
            int to = frombit + length;
            int NumBitInByte = 0;    //indici del byte que se esta trabajandoç
            int NumByteCount = 0;
            for (int i = frombit; i < to; i++)
            {
                // representa0 stays 0, so a clear bit adds nothing.
                representa += bitarray[i] ? BitinByteValue(NumBitInByte) : representa0;
                NumBitInByte++;
                if (NumBitInByte > 7)
                {
                    NumBitInByte = 0;
                    returnNumber[NumByteCount] = representa;
                    representa = 0;
                    NumByteCount++;
                }
            }
            return returnNumber[0];

        }
        catch (Exception e)
        {
            return 0;
        }
    }

    /// <summary>
    /// Maps a bit index from 0 to 7 to its weight 2^index; for example, index 5 gives 32.
    /// </summary>
    public static byte BitinByteValue(int BitIndex)
    {
        byte retorno = 2;
        switch (BitIndex)
        {
            case 0:
                retorno = 1;
                break;
            case 1:
                retorno = 2;
                break;
            case 2:
                retorno = 4;
                break;
            case 3:
                retorno = 8;
                break;
            case 4:
                retorno = 16;
                break;
            case 5:
                retorno = 32;
                break;
            case 6:
                retorno = 64;
                break;
            case 7:
                retorno = 128;
                break;
        }
        return retorno;
    }



    /// <summary>
    /// Weights the span from its last bit down: the bit at to-1 counts 2^31, the one before it
    /// 2^30, and so on. For length 32 this reads the span as an unsigned integer with frombit as
    /// the lowest bit, so only frombit set gives 1.
    /// </summary>
    public static float ReturnNumber1(this BitArray bitarray, int frombit, int length)
    {
        try
        {
            bool[] returnNumber = new bool[length];
            double representa = 0;
            int to = frombit + length;
            int inicio = 31;
            for (int i = to - 1; i >= frombit; i--)
            {
                representa += bitarray[i] ? Math.Pow(2, inicio) : 0;
                returnNumber[i - frombit] = bitarray[i];
                inicio -= 1;
            }
            string prueba = new BitArray(returnNumber).ToStringZeroOne();
            return (float)representa;

        }
        catch (Exception e)
        {
            return 0;
        }
    }
    /// <summary>
    /// Builds a new BitArray holding current's bits followed by after's. Neither input changes, so
    /// callers must keep the returned array.
    /// </summary>
    public static BitArray Append(this BitArray current, BitArray after)
    {
        var bools = new bool[current.Count + after.Count];
        current.CopyTo(bools, 0);
        after.CopyTo(bools, current.Count);
        return new BitArray(bools);
    }
    /// <summary>
    /// Does the same for a single bit, copying all existing bits, so each one-bit append costs time
    /// proportional to the current length.
    /// </summary>
    public static BitArray Append(this BitArray current, bool bit)
    {
        var bools = new bool[current.Count + 1];
        int last = current.Count;
        current.CopyTo(bools, 0);
        bools[last] = bit;
        return new BitArray(bools);
    }
}
/// <summary>
/// This bit stream is backed by a BitArray. BAs keeps the text passed to the constructor and is not
/// updated by writes; ToString rebuilds the text from BA.
/// </summary>
public class BitArrayWritePTW
{
    System.Collections.BitArray BA;
    string BAs;
    public bool EOF = false;
    /// <summary>
    /// Cursor is the next bit to read. Writes also advance it, so after writing it sits at the end.
    /// </summary>
    int Cursor = 0;
    public BitArrayWritePTW(string StringZeroOne)
    {
        BA = BitArrayExtensions.FromStringZeroOne(StringZeroOne);
        BAs = StringZeroOne;
        EOF = false;
    }
    public void ResetCursor()
    {
        Cursor = 0;
        EOF = false;
    }
    public BitArrayWritePTW()
    {
        Cursor = 0;
        BA = new BitArray(0);
        BAs = "";
        EOF = false;
    }

    /// <summary>
    /// Returns the bit at the cursor and moves on by one. At the end it sets EOF and returns
    /// defecto without moving.
    /// </summary>
    public bool Read(bool defecto = false)
    {

        if (Cursor >= BA.Count)
        {
            EOF = true;
            return defecto;
        }

        bool retorno = BA[Cursor];
        Cursor++;
        return retorno;
    }
    public void Write(bool bit)
    {
        BA = BA.Append(bit);
        Cursor++;
    }
    /// <summary>
    /// Parses the text with StringExtensions.ToFloat and writes the result as 32 bits.
    /// </summary>
    public void WriteNumberFromString(string Number)
    {
        float tmp = StringExtensions.ToFloat(Number);
        WriteFloat_32(tmp);
    }


    /// <summary>
    /// EOF is checked only against the cursor, and then 8 bits are read. If fewer than 8 remain,
    /// ReturnByteNumber catches the failure and returns 0, and the cursor still moves on by 8.
    /// </summary>
    public byte ReadByteNumber(byte defecto = 0)
    {
        if (Cursor >= BA.Count)
        {
            EOF = true;
            return defecto;
        }
        int BitLenght = 8;
        byte representa = BitArrayExtensions.ReturnByteNumber(BA, Cursor, BitLenght);
        Cursor += BitLenght;
        return representa;
    }
    public void WriteByte(byte valor)
    {
        // One byte becomes 8 bits, least significant first.
        BitArray tmp = new BitArray(new byte[] { valor });
        Cursor += tmp.Count;
        BA = BA.Append(tmp);
    }
    public void WriteFloat_32(float valor)
    {

        byte[] z = BytesHelper.GetBytes(valor);
        BitArray tmp = new BitArray(z);
        Cursor += tmp.Length;
        BA = BA.Append(new BitArray(z));
    }
    /// <summary>
    /// Uses the same end rule as ReadByteNumber with 32 bits: a short tail yields 0 from
    /// Return32bitFloatNumber, and the cursor still advances by 32.
    /// </summary>
    public float ReadFloatNumber_32(float defecto = 0)
    {
        if (Cursor >= BA.Count)
        {
            EOF = true;
            return defecto;
        }

        int BitLength = 32;
        float representa = (float)BitArrayExtensions.Return32bitFloatNumber(BA, Cursor);
        Cursor += BitLength;
        return representa;
    }
    /// <summary>
    /// This is declared without override, so it runs only through a BitArrayWritePTW reference;
    /// through object, the default ToString is used.
    /// </summary>
    public string ToString()
    {
        StringBuilder sb = new StringBuilder();
        for (int i = 0, j = BA.Count; i < j; i++)
        {
            sb.Append(BA[i] ? "1" : "0");
        }

        return sb.ToString();
    }

}
/// <summary>
/// The same stream kept as a string of '0'/'1' characters. Writes concatenate text and reads turn
/// characters back into bits with ToBool, so both classes produce the same bit text for the same
/// writes.
/// </summary>
public class BitArrayReadPTW
{
    string BA;
    public bool EOF = false;
    int Cursor = 0;
    public char Uno;
    public BitArrayReadPTW(string StringZeroOne)
    {
        Uno = "1".ToCharArray()[0];
        BA = StringZeroOne;
        EOF = false;
    }
    public void ResetCursor()
    {
        Cursor = 0;
        EOF = false;
    }
    public BitArrayReadPTW()
    {
        Uno = "1".ToCharArray()[0];
        Cursor = 0;
        BA = "";
        EOF = false;
    }

    public bool Read(bool defecto = false)
    {
        if (Cursor >= BA.Length)
        {
            EOF = true;
            return defecto;
        }
        bool retorno = BA[Cursor].ToBool();
        Cursor++;
        return retorno;
    }
    public void Write(bool bit)
    {
        BA = BA + (bit ? "1" : "0");
        Cursor++;
    }

    public void WriteNumberFromString(string Number)
    {
        float tmp = StringExtensions.ToFloat(Number);
        WriteFloat_32(tmp);
    }

    public byte ReadByteNumber(byte defecto = 0)
    {
        if (Cursor >= BA.Length)
        {
            EOF = true;
            return defecto;
        }
        int BitLenght = 8;
        int to = Cursor + BitLenght;
        // Copies the 8 characters into bools so that the shared BitArray decoder gives the same
        // byte as the BitArray-backed stream.
        bool[] returnNumber = new bool[BitLenght];
        int igual = 0;
        for (int i = Cursor; i < to; i++)
        {
            returnNumber[igual] = BA[i].ToBool();
            igual++;
        }
        byte representa = BitArrayExtensions.ReturnByteNumber(new BitArray(returnNumber), 0, BitLenght);
        Cursor += BitLenght;
        return representa;
    }
    public void WriteByte(byte valor)
    {
        BitArray tmp = new BitArray(new byte[] { valor });
        Cursor += tmp.Count;
        // ToStringZeroOne on the one-byte BitArray puts the least significant bit first.
        BA = BA + tmp.ToStringZeroOne();
    }
    public void WriteFloat_32(float valor)
    {

        byte[] z = BytesHelper.GetBytes(valor);
        BitArray tmp = new BitArray(z);
        Cursor += tmp.Length;
        BA = BA + tmp.ToStringZeroOne();
    }
    public float ReadFloatNumber_32(float defecto = 0)
    {
        if (Cursor >= BA.Length)
        {
            EOF = true;
            return defecto;
        }
        int BitLength = 32;
        int to = Cursor + BitLength;
        bool[] returnNumber = new bool[BitLength];
        int igual = 0;
        for (int i = Cursor; i < to; i++)
        {
            returnNumber[igual] = BA[i].ToBool();
            igual++;
        }
        float representa = (float)BitArrayExtensions.Return32bitFloatNumber(new BitArray(returnNumber), 0);
        Cursor += BitLength;
        return representa;
    }
    public string ToString()
    {
        return BA;
    }
}
public static class CharExtensions
{
    /// <summary>
    /// Compared against '1' only; every other character maps to false.
    /// </summary>
    public static char Uno = "1".ToCharArray()[0];
    public static bool ToBool(this char tmp)
    {
        return tmp == Uno ? true : false;
    }
}
