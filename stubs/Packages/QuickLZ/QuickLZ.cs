// Stand-in for the QuickLZ port (global class QuickLZ, with the author's string helpers): compress and
// decompress round-trip for real. The compressed format is this program's own business, so the
// work is handed on to System.IO.Compression (Deflate); the string forms are Base64 of those bytes,
// which are safe inside the author's XML-like text. Written from the scripts' calls.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

public static class QuickLZ
{
    /// <summary>Compresses bytes; level 1 is fastest, higher levels compress harder.</summary>
    public static byte[] compress(byte[] source, int level)
    {
        if (source == null) source = new byte[0];
        var mode = level <= 1 ? CompressionLevel.Fastest : CompressionLevel.Optimal;
        using (var output = new MemoryStream())
        {
            using (var deflate = new DeflateStream(output, mode, true))
                deflate.Write(source, 0, source.Length);
            return output.ToArray();
        }
    }

    /// <summary>Compresses the UTF-8 bytes of the text.</summary>
    public static byte[] compress(string source, int level)
    {
        return compress(Encoding.UTF8.GetBytes(source ?? ""), level);
    }

    /// <summary>Compresses the text into a Base64 string.</summary>
    public static string compress(string source)
    {
        return Convert.ToBase64String(compress(source, 1));
    }

    /// <summary>Gives back the bytes that compress(bytes, level) took.</summary>
    public static byte[] decompress(byte[] source)
    {
        if (source == null || source.Length == 0) return new byte[0];
        using (var input = new MemoryStream(source))
        using (var deflate = new DeflateStream(input, CompressionMode.Decompress))
        using (var output = new MemoryStream())
        {
            deflate.CopyTo(output);
            return output.ToArray();
        }
    }

    /// <summary>Decompresses a Base64 string made by compress(string) into bytes.</summary>
    public static byte[] decompress(string source)
    {
        return decompress(Convert.FromBase64String(source ?? ""));
    }

    /// <summary>Decompresses a Base64 string made by compress(string); asString gives back the text.</summary>
    public static string decompress(string source, bool asString)
    {
        return Encoding.UTF8.GetString(decompress(source));
    }

    /// <summary>Decompresses bytes made by compress(string, level) back into the text.</summary>
    public static string descompressToString(byte[] source)
    {
        return Encoding.UTF8.GetString(decompress(source));
    }

    /// <summary>Base64 of the UTF-8 text (no compression).</summary>
    public static string Encode64(string text)
    {
        return Convert.ToBase64String(Encoding.UTF8.GetBytes(text ?? ""));
    }

    /// <summary>The text that Encode64 encoded.</summary>
    public static string Decode64toString(string encoded)
    {
        return Encoding.UTF8.GetString(Convert.FromBase64String(encoded ?? ""));
    }
}
