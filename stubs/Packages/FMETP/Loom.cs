// Stand-in for FMETP STREAM (namespace FMETP): Loom, runs work on pool threads, counting how many run.
// Written from the scripts' calls.
using System;
using System.Threading;
using UnityEngine;

namespace FMETP
{
    public static class Loom
    {
        public static int maxThreads = 8;
        private static int running;

        public static int numThreads { get { return Volatile.Read(ref running); } }

        public static void RunAsync(Action work)
        {
            Interlocked.Increment(ref running);
            ThreadPool.QueueUserWorkItem(_ =>
            {
                try { work(); }
                catch (Exception e) { Debug.LogException(e); }
                finally { Interlocked.Decrement(ref running); }
            });
        }
    }
}
