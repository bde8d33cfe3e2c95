// Stand-in for the bsdiff.net package (namespace BsDiff): the binary diff itself. A patch says how to
// build the new bytes from the old ones as copies of old ranges and literal runs, found by matching
// 16-byte blocks with a rolling hash; the op list is Deflate-compressed. Any correct format does:
// only this stand-in reads what it writes. Not the maker's bsdiff format.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace BsDiff
{
    internal static class DeltaCodec
    {
        private const int Block = 16;
        private const uint Magic = 0x44575450; // "PTWD"
        private const byte OpLiteral = 0;
        private const byte OpCopy = 1;

        public static byte[] Create(byte[] oldData, byte[] newData)
        {
            oldData = oldData ?? new byte[0];
            newData = newData ?? new byte[0];
            var index = new Dictionary<uint, List<int>>();
            // Only old offsets that are multiples of 16 are indexed, with at most 8 kept per hash,
            // whereas bsdiff suffix-sorts the old data so that a match can start at any offset.
            for (int i = 0; i + Block <= oldData.Length; i += Block)
            {
                uint h = Hash(oldData, i);
                if (!index.TryGetValue(h, out var list)) index[h] = list = new List<int>(1);
                if (list.Count < 8) list.Add(i);
            }

            var ops = new MemoryStream();
            int literalStart = 0;
            int pos = 0;
            uint a = 0, b = 0;
            bool rolling = false;
            while (pos + Block <= newData.Length)
            {
                if (!rolling) { Seed(newData, pos, out a, out b); rolling = true; }
                uint h = (b << 16) | (a & 0xffff);
                int bestOff = -1, bestLen = 0, bestBack = 0;
                if (index.TryGetValue(h, out var candidates))
                {
                    foreach (int off in candidates)
                    {
                        int len = 0;
                        while (pos + len < newData.Length && off + len < oldData.Length && newData[pos + len] == oldData[off + len]) len++;
                        if (len < Block) continue;
                        int back = 0;
                        while (back < pos - literalStart && back < off && newData[pos - back - 1] == oldData[off - back - 1]) back++;
                        if (len + back > bestLen + bestBack) { bestOff = off; bestLen = len; bestBack = back; }
                    }
                }
                if (bestOff >= 0)
                {
                    int start = pos - bestBack;
                    WriteLiteral(ops, newData, literalStart, start - literalStart);
                    // Copies here are exact byte runs, whereas bsdiff stores a bytewise difference
                    // against the old range, so in bsdiff near matches with a few changed bytes
                    // also shrink.
                    WriteCopy(ops, bestOff - bestBack, bestLen + bestBack);
                    pos += bestLen;
                    literalStart = pos;
                    rolling = false;
                    continue;
                }
                // Roll the hash one byte on.
                if (pos + Block < newData.Length)
                {
                    byte outB = newData[pos], inB = newData[pos + Block];
                    a = a - outB + inB;
                    b = b - (uint)Block * outB + a;
                }
                pos++;
            }
            WriteLiteral(ops, newData, literalStart, newData.Length - literalStart);

            using (var result = new MemoryStream())
            {
                var header = new BinaryWriter(result);
                header.Write(Magic);
                header.Write(newData.Length);
                header.Flush();
                using (var deflate = new DeflateStream(result, CompressionLevel.Fastest, true))
                {
                    ops.Position = 0;
                    ops.CopyTo(deflate);
                }
                return result.ToArray();
            }
        }

        public static byte[] Apply(byte[] oldData, byte[] patch)
        {
            oldData = oldData ?? new byte[0];
            using (var input = new MemoryStream(patch ?? new byte[0]))
            {
                var reader = new BinaryReader(input);
                if (input.Length < 8 || reader.ReadUInt32() != Magic) throw new InvalidDataException("Corrupt patch.");
                int newLength = reader.ReadInt32();
                if (newLength < 0) throw new InvalidDataException("Corrupt patch.");
                var result = new byte[newLength];
                int written = 0;
                using (var deflate = new DeflateStream(input, CompressionMode.Decompress))
                using (var ops = new MemoryStream())
                {
                    deflate.CopyTo(ops);
                    ops.Position = 0;
                    int op;
                    while ((op = ops.ReadByte()) >= 0)
                    {
                        if (op == OpLiteral)
                        {
                            int len = ReadVarInt(ops);
                            if (len < 0 || written + len > newLength || ops.Read(result, written, len) != len) throw new InvalidDataException("Corrupt patch.");
                            written += len;
                        }
                        else if (op == OpCopy)
                        {
                            int off = ReadVarInt(ops);
                            int len = ReadVarInt(ops);
                            if (off < 0 || len < 0 || off + len > oldData.Length || written + len > newLength) throw new InvalidDataException("Patch does not fit the old data.");
                            Buffer.BlockCopy(oldData, off, result, written, len);
                            written += len;
                        }
                        else throw new InvalidDataException("Corrupt patch.");
                    }
                }
                if (written != newLength) throw new InvalidDataException("Corrupt patch.");
                return result;
            }
        }

        private static void Seed(byte[] data, int pos, out uint a, out uint b)
        {
            a = 0; b = 0;
            for (int i = 0; i < Block; i++) { a += data[pos + i]; b += (uint)(Block - i) * data[pos + i]; }
        }

        private static uint Hash(byte[] data, int pos)
        {
            Seed(data, pos, out uint a, out uint b);
            return (b << 16) | (a & 0xffff);
        }

        private static void WriteLiteral(Stream ops, byte[] data, int start, int len)
        {
            if (len <= 0) return;
            ops.WriteByte(OpLiteral);
            WriteVarInt(ops, len);
            ops.Write(data, start, len);
        }

        private static void WriteCopy(Stream ops, int off, int len)
        {
            ops.WriteByte(OpCopy);
            WriteVarInt(ops, off);
            WriteVarInt(ops, len);
        }

        private static void WriteVarInt(Stream s, int value)
        {
            uint v = (uint)value;
            while (v >= 0x80) { s.WriteByte((byte)(v | 0x80)); v >>= 7; }
            s.WriteByte((byte)v);
        }

        private static int ReadVarInt(Stream s)
        {
            int shift = 0; uint v = 0;
            while (true)
            {
                int c = s.ReadByte();
                if (c < 0 || shift > 28) throw new InvalidDataException("Corrupt patch.");
                v |= (uint)(c & 0x7f) << shift;
                if ((c & 0x80) == 0) return (int)v;
                shift += 7;
            }
        }
    }
}
