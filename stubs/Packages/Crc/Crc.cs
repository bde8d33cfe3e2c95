// Stand-in for the parametrised CRC library the scripts use (global Crc and CrcParameters): a CRC of any
// width up to 64 bits (polynomial, initial value, final xor, input/output reflection), computed for real
// bit by bit. Written from the scripts' calls.
public class CrcParameters
{
    public int HashSize { get; }
    public ulong Poly { get; }
    public ulong Init { get; }
    public ulong XorOut { get; }
    public bool RefIn { get; }
    public bool RefOut { get; }

    public CrcParameters(int hashSize, ulong poly, ulong init, ulong xorOut, bool refIn, bool refOut)
    {
        HashSize = hashSize;
        Poly = poly;
        Init = init;
        XorOut = xorOut;
        RefIn = refIn;
        RefOut = refOut;
    }
}

public class Crc
{
    private readonly CrcParameters p;
    private readonly ulong mask;

    public Crc(CrcParameters parameters)
    {
        p = parameters;
        mask = p.HashSize >= 64 ? ulong.MaxValue : (1UL << p.HashSize) - 1;
    }

    /// <summary>The CRC of the bytes.</summary>
    public ulong CalculateAsNumeric(byte[] data)
    {
        ulong crc = p.Init & mask;
        ulong top = 1UL << (p.HashSize - 1);
        if (data != null)
        {
            foreach (byte b0 in data)
            {
                ulong b = p.RefIn ? Reflect(b0, 8) : b0;
                crc ^= b << (p.HashSize - 8);
                for (int i = 0; i < 8; i++)
                    crc = (crc & top) != 0 ? ((crc << 1) ^ p.Poly) & mask : (crc << 1) & mask;
            }
        }
        if (p.RefOut) crc = Reflect(crc, p.HashSize);
        return (crc ^ p.XorOut) & mask;
    }

    private static ulong Reflect(ulong value, int bits)
    {
        ulong r = 0;
        for (int i = 0; i < bits; i++) if ((value & (1UL << i)) != 0) r |= 1UL << (bits - 1 - i);
        return r;
    }
}
