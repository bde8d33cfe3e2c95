// Stand-in for the bsdiff.net package as the scripts use it (namespace BsDiff, ParchearBytes): makes
// the patch from one byte array to the next as a routine (run with StartCoroutineAsync) and hands it
// to the done action, or the error text to the error action. Written from the scripts' calls.
using System;
using System.Collections;

namespace BsDiff
{
    public class ParchearBytes
    {
        private readonly Action<byte[]> onDone;
        private readonly Action<string> onError;

        public ParchearBytes(Action<byte[]> onDone, Action<string> onError)
        {
            this.onDone = onDone;
            this.onError = onError;
        }

        /// <summary>Builds the patch that turns oldData into newData.</summary>
        public IEnumerator Create(byte[] oldData, byte[] newData)
        {
            byte[] patch = null;
            string error = null;
            try { patch = DeltaCodec.Create(oldData, newData); }
            catch (Exception e) { error = e.Message; }
            // The actions touch the scene: call them on the main thread.
            yield return CielaSpike.Ninja.JumpToUnity;
            if (error != null) onError?.Invoke(error);
            else onDone?.Invoke(patch);
        }
    }
}
