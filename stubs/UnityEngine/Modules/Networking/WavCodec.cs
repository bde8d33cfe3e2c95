// Stand-in for Unity (internal): turns downloaded WAV bytes (PCM 8/16/24/32-bit, float 32) into an
// AudioClip with its samples, for WWW.GetAudioClip and DownloadHandlerAudioClip.
using System;
using System.IO;

namespace UnityEngine.Networking
{
    internal static class WavCodec
    {
        internal static string NameFromUrl(string url)
        {
            if (string.IsNullOrEmpty(url)) return "";
            string u = url;
            int q = u.IndexOfAny(new[] { '?', '#' });
            if (q >= 0) u = u.Substring(0, q);
            u = u.Replace('\\', '/');
            int s = u.LastIndexOf('/');
            string file = s >= 0 ? u.Substring(s + 1) : u;
            try { file = Uri.UnescapeDataString(file); } catch { }
            return Path.GetFileNameWithoutExtension(file);
        }

        /// <summary>An AudioClip from WAV bytes; other or broken data give an empty one-sample clip.</summary>
        internal static AudioClip ToClip(byte[] data, string name)
        {
            // Only RIFF WAVE bytes decode in this stub, and anything else becomes a silent
            // one-sample clip at 44100 Hz. Unity also decodes other audio types, such as Ogg
            // Vorbis.
            if (TryDecode(data, out float[] samples, out int channels, out int frequency))
            {
                int frames = Math.Max(1, samples.Length / channels);
                var clip = AudioClip.Create(name ?? "", frames, channels, frequency, false);
                clip.SetData(samples, 0);
                return clip;
            }
            return AudioClip.Create(name ?? "", 1, 1, 44100, false);
        }

        internal static bool TryDecode(byte[] d, out float[] samples, out int channels, out int frequency)
        {
            samples = null; channels = 1; frequency = 44100;
            if (d == null || d.Length < 44) return false;
            if (d[0] != 'R' || d[1] != 'I' || d[2] != 'F' || d[3] != 'F' || d[8] != 'W' || d[9] != 'A' || d[10] != 'V' || d[11] != 'E') return false;
            int pos = 12;
            int format = 1, bits = 16;
            bool haveFmt = false;
            while (pos + 8 <= d.Length)
            {
                string id = System.Text.Encoding.ASCII.GetString(d, pos, 4);
                int size = BitConverter.ToInt32(d, pos + 4);
                int body = pos + 8;
                if (size < 0 || body + size > d.Length) size = d.Length - body;
                if (id == "fmt ")
                {
                    format = BitConverter.ToUInt16(d, body);
                    channels = Math.Max(1, (int)BitConverter.ToUInt16(d, body + 2));
                    frequency = BitConverter.ToInt32(d, body + 4);
                    bits = BitConverter.ToUInt16(d, body + 14);
                    if (format == 0xFFFE && size >= 26) format = BitConverter.ToUInt16(d, body + 24);
                    haveFmt = true;
                }
                else if (id == "data" && haveFmt)
                {
                    int bytesPer = bits / 8;
                    if (bytesPer <= 0) return false;
                    int n = size / bytesPer;
                    samples = new float[n];
                    for (int i = 0; i < n; i++)
                    {
                        int o = body + i * bytesPer;
                        float v;
                        if (format == 3 && bits == 32) v = BitConverter.ToSingle(d, o);
                        else if (bits == 8) v = (d[o] - 128) / 128f;
                        else if (bits == 16) v = BitConverter.ToInt16(d, o) / 32768f;
                        else if (bits == 24) v = ((d[o] << 8 | d[o + 1] << 16 | d[o + 2] << 24) >> 8) / 8388608f;
                        else if (bits == 32) v = BitConverter.ToInt32(d, o) / 2147483648f;
                        else return false;
                        samples[i] = v;
                    }
                    return true;
                }
                pos = body + size + (size & 1);
            }
            return false;
        }
    }
}
