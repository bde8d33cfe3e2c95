// Stand-in engine internals: the coroutine scheduler. A coroutine runs to its first yield when started; then it
// resumes after Update (yield null, WaitForSeconds, AsyncOperation), after FixedUpdate (WaitForFixedUpdate) or at the
// end of the frame (WaitForEndOfFrame). A nested IEnumerator or CustomYieldInstruction runs inside it; a yielded
// Coroutine is waited for. Coroutines stop when their object is deactivated or destroyed.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class Coroutines
    {
        internal enum WaitKind { None, NextFrame, Seconds, EndOfFrame, FixedUpdate, Coroutine, AsyncOperation }

        static readonly List<Coroutine> s_All = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (owner == null) return null;
            if (owner.m_GameObject == null || !owner.m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!", owner);
                return null;
            }
            Coroutine c = new Coroutine();
            c.m_Owner = owner;
            c.m_Routine = routine;
            c.m_MethodName = methodName;
            c.m_Stack.Add(routine);
            s_All.Add(c);
            Resume(c);
            return c;
        }

        static void Resume(Coroutine c)
        {
            if (c.m_Running || c.m_Done) return;
            c.m_Running = true;
            c.m_Wait = WaitKind.None;
            c.m_WaitObject = null;
            // Unity puts no cap on this. A coroutine there that never yields a real wait freezes
            // the game. Here, after 100000 MoveNext calls in one resume, the step ends and the
            // rest runs next frame as if it had yielded null.
            int steps = 0;
            try
            {
                while (true)
                {
                    if (c.m_Done) return;
                    // a loop that never yields a real wait would hang the frame: let it go on next frame
                    if (++steps > 100000) { c.m_Wait = WaitKind.NextFrame; c.m_WaitFrame = Time.s_FrameCount; return; }
                    if (c.m_Stack.Count == 0) { Finish(c); return; }
                    IEnumerator top = c.m_Stack[c.m_Stack.Count - 1];
                    bool moved;
                    try { moved = top.MoveNext(); }
                    catch (Exception e)
                    {
                        Debug.LogException(e, c.m_Owner);
                        Finish(c);
                        return;
                    }
                    if (c.m_Done) return;
                    if (!moved) { c.m_Stack.RemoveAt(c.m_Stack.Count - 1); continue; }
                    object y = top.Current;
                    c.m_WaitFrame = Time.s_FrameCount;
                    if (y == null) { c.m_Wait = WaitKind.NextFrame; return; }
                    if (y is WaitForSeconds ws)
                    {
                        c.m_Wait = WaitKind.Seconds;
                        c.m_WaitUntil = Time.s_Time + ws.m_Seconds;
                        return;
                    }
                    if (y is WaitForEndOfFrame) { c.m_Wait = WaitKind.EndOfFrame; return; }
                    if (y is WaitForFixedUpdate) { c.m_Wait = WaitKind.FixedUpdate; return; }
                    if (y is Coroutine co)
                    {
                        if (co.m_Done || co == c) continue;
                        if (co.m_Waiters == null) co.m_Waiters = new List<Coroutine>();
                        co.m_Waiters.Add(c);
                        c.m_Wait = WaitKind.Coroutine;
                        c.m_WaitObject = co;
                        return;
                    }
                    if (y is AsyncOperation ao)
                    {
                        c.m_Wait = WaitKind.AsyncOperation;
                        c.m_WaitObject = ao;
                        return;
                    }
                    if (y is IEnumerator nested) { c.m_Stack.Add(nested); continue; }
                    c.m_Wait = WaitKind.NextFrame;
                    return;
                }
            }
            finally
            {
                c.m_Running = false;
            }
        }

        static void Finish(Coroutine c)
        {
            if (c.m_Done) return;
            c.m_Done = true;
            c.m_Stack.Clear();
            List<Coroutine> waiters = c.m_Waiters;
            c.m_Waiters = null;
            if (waiters == null) return;
            foreach (Coroutine w in waiters)
                if (!w.m_Done && w.m_Wait == WaitKind.Coroutine && w.m_WaitObject == c)
                    Resume(w);
        }

        static void Kill(Coroutine c)
        {
            // a coroutine waiting on a stopped one goes on, as if it had finished
            Finish(c);
        }

        // Resumes the coroutines whose wait ends in this phase.
        internal static void RunPhase(WaitKind phase)
        {
            if (s_All.Count == 0) return;
            Coroutine[] snap = s_All.ToArray();
            int frame = Time.s_FrameCount;
            foreach (Coroutine c in snap)
            {
                if (c.m_Done || c.m_Running) continue;
                if (c.m_Owner == null) { Finish(c); continue; }
                bool ready = false;
                switch (c.m_Wait)
                {
                    case WaitKind.NextFrame:
                        ready = phase == WaitKind.NextFrame && frame > c.m_WaitFrame;
                        break;
                    case WaitKind.Seconds:
                        ready = phase == WaitKind.NextFrame && frame > c.m_WaitFrame && Time.s_Time + 1e-6 >= c.m_WaitUntil;
                        break;
                    case WaitKind.AsyncOperation:
                        ready = phase == WaitKind.NextFrame && frame > c.m_WaitFrame && ((AsyncOperation)c.m_WaitObject).isDone;
                        break;
                    case WaitKind.EndOfFrame:
                        ready = phase == WaitKind.EndOfFrame;
                        break;
                    case WaitKind.FixedUpdate:
                        ready = phase == WaitKind.FixedUpdate;
                        break;
                    case WaitKind.Coroutine:
                        ready = ((Coroutine)c.m_WaitObject).m_Done;
                        break;
                }
                if (ready) Resume(c);
            }
            s_All.RemoveAll(x => x.m_Done);
        }

        internal static void Stop(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return;
            foreach (Coroutine c in s_All.ToArray())
                if (c.m_Owner == owner && !c.m_Done && (c.m_Routine == routine || (c.m_Stack.Count > 0 && c.m_Stack[0] == routine))) Kill(c);
        }

        internal static void Stop(MonoBehaviour owner, Coroutine co)
        {
            if (co == null || co.m_Owner != owner) return;
            Kill(co);
        }

        internal static void Stop(MonoBehaviour owner, string methodName)
        {
            foreach (Coroutine c in s_All.ToArray())
                if (c.m_Owner == owner && !c.m_Done && c.m_MethodName == methodName) Kill(c);
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            if (s_All.Count == 0) return;
            foreach (Coroutine c in s_All.ToArray())
                if (c.m_Owner == owner && !c.m_Done) Kill(c);
        }

        internal static void Clear()
        {
            foreach (Coroutine c in s_All) c.m_Done = true;
            s_All.Clear();
        }
    }

    internal static class Invokes
    {
        sealed class Entry
        {
            public MonoBehaviour owner;
            public string name;
            public double time;
            public float repeat;
            public bool dead;
        }

        static readonly List<Entry> s_Entries = new List<Entry>();

        internal static void Add(MonoBehaviour owner, string name, float delay, float repeat)
        {
            s_Entries.Add(new Entry { owner = owner, name = name, time = Time.s_Time + Math.Max(0f, delay), repeat = repeat });
        }

        internal static void Cancel(MonoBehaviour owner, string name)
        {
            foreach (Entry e in s_Entries)
                if (e.owner == (object)owner && (name == null || e.name == name)) e.dead = true;
            s_Entries.RemoveAll(e => e.dead);
        }

        internal static bool IsInvoking(MonoBehaviour owner, string name)
        {
            foreach (Entry e in s_Entries)
                if (!e.dead && e.owner == (object)owner && (name == null || e.name == name)) return true;
            return false;
        }

        internal static void Run()
        {
            if (s_Entries.Count == 0) return;
            double now = Time.s_Time + 1e-6;
            foreach (Entry e in s_Entries.ToArray())
            {
                if (e.dead) continue;
                if (e.owner == null) { e.dead = true; continue; }
                if (e.time > now) continue;
                if (e.repeat > 0f) e.time += e.repeat;
                else e.dead = true;
                if (Messages.Find(e.owner.GetType(), e.name) == null)
                {
                    Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.name + " couldn't be called.", e.owner);
                    e.dead = true;
                    continue;
                }
                Messages.Call(e.owner, e.name);
            }
            s_Entries.RemoveAll(x => x.dead);
        }

        internal static void Clear() { s_Entries.Clear(); }
    }
}
