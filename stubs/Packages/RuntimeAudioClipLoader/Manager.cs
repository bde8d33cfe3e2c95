// Stand-in for Runtime AudioClip Loader (namespace RuntimeAudioClipLoader): Manager, loading audio
// files into AudioClips at run time. WAV (PCM 8/16/24/32-bit) is decoded for real; other formats
// give an empty clip (no decoder here). Loading finishes at once. Written from the scripts' calls.
using System;
using System.IO;
using UnityEngine;

namespace RuntimeAudioClipLoader
{
    public enum AudioFormat
    {
        unknown,
        wav,
        mp3,
        ogg,
        aiff,
        FormatNotKnown = unknown,
        WAV = wav,
    }

    public static class Manager
    {
        /// <summary>The format by the file extension.</summary>
        public static AudioFormat GetAudioFormat(string fileName)
        {
            string ext = Path.GetExtension(fileName ?? "").TrimStart('.').ToLowerInvariant();
            int q = ext.IndexOf('?');
            if (q >= 0) ext = ext.Substring(0, q);
            switch (ext)
            {
                case "wav": case "wave": return AudioFormat.wav;
                case "mp3": return AudioFormat.mp3;
                case "ogg": return AudioFormat.ogg;
                case "aif": case "aiff": return AudioFormat.aiff;
                default: return AudioFormat.unknown;
            }
        }

        public static AudioClip Load(string filePath, bool doStream, bool loadInBackground, bool disposeDataStreamIfNotNeeded)
        {
            byte[] data = File.Exists(filePath) ? File.ReadAllBytes(filePath) : new byte[0];
            return Load(new MemoryStream(data), GetAudioFormat(filePath), filePath, doStream, loadInBackground, disposeDataStreamIfNotNeeded);
        }

        /// <summary>
        /// The doStream and loadInBackground arguments are ignored, so the whole stream is decoded
        /// at once into a clip that is not streamed. In the library, doStream gives a streamed clip
        /// and loadInBackground decodes on a worker thread.
        /// </summary>
        public static AudioClip Load(Stream dataStream, AudioFormat format, string name, bool doStream, bool loadInBackground, bool disposeDataStreamIfNotNeeded)
        {
            AudioClip clip = null;
            try
            {
                if (format == AudioFormat.wav) clip = DecodeWav(dataStream, name);
            }
            catch (Exception e)
            {
                Debug.LogWarning("RuntimeAudioClipLoader: " + e.Message);
            }
            if (clip == null) clip = AudioClip.Create(name ?? "", 1, 1, 44100, false);
            if (disposeDataStreamIfNotNeeded) dataStream?.Dispose();
            return clip;
        }

        public static AudioDataLoadState GetAudioClipLoadState(AudioClip clip)
        {
            return clip == null ? AudioDataLoadState.Failed : AudioDataLoadState.Loaded;
        }

        private static AudioClip DecodeWav(Stream s, string name)
        {
            var r = new BinaryReader(s);
            if (new string(r.ReadChars(4)) != "RIFF") return null;
            r.ReadInt32();
            if (new string(r.ReadChars(4)) != "WAVE") return null;
            int channels = 1, rate = 44100, bits = 16;
            short tag = 1;
            while (s.Position + 8 <= s.Length)
            {
                string id = new string(r.ReadChars(4));
                int size = r.ReadInt32();
                if (id == "fmt ")
                {
                    tag = r.ReadInt16(); channels = r.ReadInt16(); rate = r.ReadInt32();
                    r.ReadInt32(); r.ReadInt16(); bits = r.ReadInt16();
                    if (size > 16) r.ReadBytes(size - 16);
                }
                else if (id == "data")
                {
                    byte[] pcm = r.ReadBytes(size);
                    int bytesPer = bits / 8;
                    int count = pcm.Length / bytesPer;
                    var samples = new float[count];
                    for (int i = 0; i < count; i++)
                    {
                        int o = i * bytesPer;
                        switch (bits)
                        {
                            case 8: samples[i] = (pcm[o] - 128) / 128f; break;
                            case 16: samples[i] = BitConverter.ToInt16(pcm, o) / 32768f; break;
                            case 24: samples[i] = ((pcm[o] | pcm[o + 1] << 8 | (sbyte)pcm[o + 2] << 16)) / 8388608f; break;
                            case 32: samples[i] = tag == 3 ? BitConverter.ToSingle(pcm, o) : BitConverter.ToInt32(pcm, o) / 2147483648f; break;
                        }
                    }
                    var clip = AudioClip.Create(name ?? "", Math.Max(1, count / Math.Max(1, channels)), Math.Max(1, channels), rate, false);
                    clip.SetData(samples, 0);
                    return clip;
                }
                else r.ReadBytes(size);
            }
            return null;
        }
    }
}
