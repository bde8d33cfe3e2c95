// Stand-in for the Thread Ninja package (namespace CielaSpike): Task runs an IEnumerator that starts
// on a worker thread; Ninja.JumpToUnity moves it onto the engine's frames (its other yields are then
// handed to the engine's coroutine), Ninja.JumpBack moves it back to a worker thread.
// Written from the scripts' calls.
using System;
using System.Collections;
using System.Threading;
using UnityEngine;

namespace CielaSpike
{
    public class Task : IEnumerator
    {
        private readonly IEnumerator routine;
        private readonly object gate = new object();
        private bool onWorker = true;
        private bool workerRunning;
        private bool finished;
        private object current;

        internal Task(IEnumerator routine)
        {
            this.routine = routine;
        }

        /// <summary>A coroutine that ends when the task has ended.</summary>
        public IEnumerator Wait()
        {
            while (!IsDone) yield return null;
        }

        private bool IsDone { get { lock (gate) return finished; } }

        object IEnumerator.Current { get { return current; } }

        void IEnumerator.Reset() { throw new NotSupportedException(); }

        /// <summary>Called by the engine's coroutine each frame.</summary>
        bool IEnumerator.MoveNext()
        {
            lock (gate)
            {
                if (finished) return false;
                if (workerRunning) { current = null; return true; }
            }
            if (onWorker)
            {
                StartWorker();
                current = null;
                return true;
            }
            // On the main thread: step the routine until it yields something for the engine.
            while (true)
            {
                bool more;
                try { more = routine.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); more = false; }
                if (!more) { lock (gate) finished = true; current = null; return false; }
                object y = routine.Current;
                if (ReferenceEquals(y, Ninja.JumpToUnity)) continue;
                if (ReferenceEquals(y, Ninja.JumpBack))
                {
                    onWorker = true;
                    StartWorker();
                    current = null;
                    return true;
                }
                current = y;
                return true;
            }
        }

        private void StartWorker()
        {
            lock (gate) workerRunning = true;
            var thread = new Thread(RunOnWorker) { IsBackground = true, Name = "Thread Ninja" };
            thread.Start();
        }

        private void RunOnWorker()
        {
            bool ended = false;
            try
            {
                while (true)
                {
                    if (!routine.MoveNext()) { ended = true; break; }
                    object y = routine.Current;
                    if (ReferenceEquals(y, Ninja.JumpToUnity)) { onWorker = false; break; }
                    // Other yields on the worker (JumpBack, null, waits) go on at once, with a
                    // short pause for waits so a polling loop does not spin.
                    if (y != null && !ReferenceEquals(y, Ninja.JumpBack)) Thread.Sleep(1);
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                ended = true;
            }
            lock (gate)
            {
                workerRunning = false;
                if (ended) finished = true;
            }
        }
    }
}
