// Stand-in for the bsdiff.net package (namespace BsDiff, BinaryPatchUtility): applies a patch made by
// ParchearBytes.Create to the old bytes and writes the new bytes, as a routine (run with
// StartCoroutineAsync); then calls the done action, or the error action with the message.
// Written from the scripts' calls.
using System;
using System.Collections;
using System.IO;

namespace BsDiff
{
    public class BinaryPatchUtility
    {
        private readonly Action onDone;
        private readonly Action<string> onError;

        public BinaryPatchUtility(Action onDone, Action<string> onError)
        {
            this.onDone = onDone;
            this.onError = onError;
        }

        /// <summary>Reads the old bytes from input and the patch from openPatchStream; writes the new bytes to output.</summary>
        public IEnumerator Apply(Stream input, Func<Stream> openPatchStream, Stream output)
        {
            string error = null;
            try
            {
                byte[] oldData = ReadAll(input);
                byte[] patch;
                using (var patchStream = openPatchStream())
                    patch = ReadAll(patchStream);
                byte[] result = DeltaCodec.Apply(oldData, patch);
                output.Write(result, 0, result.Length);
            }
            catch (Exception e) { error = e.Message; }
            yield return CielaSpike.Ninja.JumpToUnity;
            if (error != null) onError?.Invoke(error);
            else onDone?.Invoke();
        }

        private static byte[] ReadAll(Stream s)
        {
            if (s is MemoryStream ms && s.CanSeek && s.Position == 0) return ms.ToArray();
            using (var copy = new MemoryStream())
            {
                s.CopyTo(copy);
                return copy.ToArray();
            }
        }
    }
}
