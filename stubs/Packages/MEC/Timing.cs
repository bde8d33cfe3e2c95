// Stand-in for the MEC package (More Effective Coroutines, namespace MovementEffects): Timing runs
// IEnumerator<float> routines over the engine stand-in's frames. A routine yields the time at which
// it wants to go on (Timing.WaitForSeconds), WaitForOneFrame, or WaitUntilDone(...) to wait for
// another routine or an AsyncOperation. Written from the scripts' calls.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MovementEffects
{
    /// <summary>Where a routine is stepped: each Update (default) or each FixedUpdate.</summary>
    public enum Segment
    {
        Update,
        FixedUpdate,
    }

    /// <summary>Names one running routine; default names none.</summary>
    public struct CoroutineHandle : IEquatable<CoroutineHandle>
    {
        internal readonly int id;

        internal CoroutineHandle(int id) { this.id = id; }

        public bool Equals(CoroutineHandle other) { return id == other.id; }
        public override bool Equals(object obj) { return obj is CoroutineHandle h && h.id == id; }
        public override int GetHashCode() { return id; }
        public static bool operator ==(CoroutineHandle a, CoroutineHandle b) { return a.id == b.id; }
        public static bool operator !=(CoroutineHandle a, CoroutineHandle b) { return a.id != b.id; }
    }

    public class Timing : MonoBehaviour
    {
        /// <summary>Yield this to go on in the next frame.</summary>
        public const float WaitForOneFrame = float.NegativeInfinity;

        private sealed class Routine
        {
            public int id;
            public IEnumerator<float> body;
            public Segment segment;
            public float resumeAt = float.NegativeInfinity;
            public Func<bool> waitUntil;
            public bool done;
        }

        private static Timing instance;
        private static int nextId;
        private static readonly List<Routine> routines = new List<Routine>();
        private static readonly Dictionary<int, Routine> byId = new Dictionary<int, Routine>();
        private static Func<bool> pendingWait;
        private static float updateTime;
        private static float fixedTime;

        /// <summary>Starts the routine in the Update segment; its first step runs at once.</summary>
        public static CoroutineHandle RunCoroutine(IEnumerator<float> coroutine)
        {
            return RunCoroutine(coroutine, Segment.Update);
        }

        /// <summary>Starts the routine in the given segment; its first step runs at once.</summary>
        public static CoroutineHandle RunCoroutine(IEnumerator<float> coroutine, Segment segment)
        {
            if (coroutine == null) return default;
            EnsureDriver();
            var r = new Routine { id = ++nextId, body = coroutine, segment = segment };
            routines.Add(r);
            byId[r.id] = r;
            Step(r, TimeOf(segment));
            return new CoroutineHandle(r.id);
        }

        /// <summary>Stops the routine; returns 1 if it was running, else 0.</summary>
        public static int KillCoroutines(CoroutineHandle handle)
        {
            if (byId.TryGetValue(handle.id, out var r) && !r.done)
            {
                Finish(r);
                return 1;
            }
            return 0;
        }

        /// <summary>Yield this to go on after the given seconds.</summary>
        public static float WaitForSeconds(float waitTime)
        {
            if (float.IsNaN(waitTime)) waitTime = 0f;
            return TimeOf(CurrentSegment) + waitTime;
        }

        /// <summary>Yield this to go on once the other routine has ended.</summary>
        public static float WaitUntilDone(CoroutineHandle otherCoroutine)
        {
            if (!byId.TryGetValue(otherCoroutine.id, out var other) || other.done)
                return WaitForOneFrame;
            pendingWait = () => other.done;
            return float.NaN;
        }

        /// <summary>Yield this to go on once the operation is done.</summary>
        public static float WaitUntilDone(AsyncOperation operation)
        {
            if (operation == null || operation.isDone) return WaitForOneFrame;
            pendingWait = () => operation.isDone;
            return float.NaN;
        }

        private static Segment CurrentSegment = Segment.Update;

        private static float TimeOf(Segment segment)
        {
            return segment == Segment.FixedUpdate ? fixedTime : updateTime;
        }

        private static void EnsureDriver()
        {
            if (instance != null) return;
            var go = new GameObject("MEC Timing");
            go.hideFlags = HideFlags.HideAndDontSave;
            DontDestroyOnLoad(go);
            instance = go.AddComponent<Timing>();
        }

        private static void Finish(Routine r)
        {
            r.done = true;
            byId.Remove(r.id);
            routines.Remove(r);
        }

        /// <summary>Runs one step of the routine and reads what it waits for.</summary>
        private static void Step(Routine r, float now)
        {
            var previous = CurrentSegment;
            CurrentSegment = r.segment;
            pendingWait = null;
            bool more;
            try
            {
                more = r.body.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            finally
            {
                CurrentSegment = previous;
            }
            if (!more)
            {
                pendingWait = null;
                Finish(r);
                return;
            }
            float value = r.body.Current;
            if (float.IsNaN(value))
            {
                r.waitUntil = pendingWait;
                r.resumeAt = float.NegativeInfinity;
            }
            else
            {
                r.waitUntil = null;
                r.resumeAt = value;
            }
            pendingWait = null;
        }

        private static void RunSegment(Segment segment, float now)
        {
            // Routines started during this pass had their first step already.
            var snapshot = routines.ToArray();
            foreach (var r in snapshot)
            {
                if (r.done || r.segment != segment) continue;
                if (r.waitUntil != null)
                {
                    bool ready;
                    try { ready = r.waitUntil(); }
                    catch (Exception e) { Debug.LogException(e); ready = true; }
                    if (!ready) continue;
                    r.waitUntil = null;
                }
                else if (r.resumeAt > now)
                {
                    continue;
                }
                Step(r, now);
            }
        }

        private void Update()
        {
            if (instance != this) return;
            updateTime += Time.deltaTime;
            RunSegment(Segment.Update, updateTime);
        }

        private void FixedUpdate()
        {
            if (instance != this) return;
            fixedTime += Time.fixedDeltaTime;
            RunSegment(Segment.FixedUpdate, fixedTime);
        }

        private void OnDestroy()
        {
            if (instance == this)
            {
                instance = null;
                // The engine was reset: routines belong to the old world.
                foreach (var r in routines) { r.done = true; }
                routines.Clear();
                byId.Clear();
            }
        }
    }
}
