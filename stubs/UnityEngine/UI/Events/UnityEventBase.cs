// Stand-in for Unity: UnityEngine.Events.UnityEventBase (runtime listeners for real; persistent listeners, the calls the
// inspector wires, as the Player's scene description gives them: EngineHost.Listener; called before the runtime ones).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    [Serializable]
    public abstract class UnityEventBase
    {
        // Runtime listeners are not serialized by Unity, so a copied (instantiated) event starts without them.
        [NonSerialized] private List<Delegate> m_Calls;

        private List<Delegate> Calls => m_Calls ??= new List<Delegate>();

        // An inspector call: a method of an object, by name (copied with the event, its target remapped as Instantiate does).
        [Serializable]
        class PersistentCall
        {
            public Object m_Target;
            public string m_MethodName;
        }

        [SerializeField] private List<PersistentCall> m_PersistentCalls;

        internal void AddPersistentCall(Object target, string methodName)
        {
            (m_PersistentCalls ??= new List<PersistentCall>()).Add(new PersistentCall { m_Target = target, m_MethodName = methodName });
        }

        protected bool HasPersistentCalls => m_PersistentCalls != null && m_PersistentCalls.Count > 0;

        // Each inspector call on a live target: its method taking the event's arguments, else one taking none.
        protected void InvokePersistent(Type[] types, params object[] args)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            foreach (PersistentCall c in m_PersistentCalls.ToArray())
            {
                if (c.m_Target == null) continue;
                MethodInfo m = c.m_Target.GetType().GetMethod(c.m_MethodName, flags, null, types, null);
                try
                {
                    if (m != null) m.Invoke(c.m_Target, args);
                    else c.m_Target.GetType().GetMethod(c.m_MethodName, flags, null, Type.EmptyTypes, null)?.Invoke(c.m_Target, null);
                }
                catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
            }
        }

        protected void AddCall(Delegate call)
        {
            if (call != null) Calls.Add(call);
        }

        protected void RemoveCall(Delegate call)
        {
            if (call == null || m_Calls == null) return;
            // Unity removes every call with the same target and method.
            m_Calls.RemoveAll(d => d.Equals(call));
        }

        /// <summary>Snapshot of the current listeners, so listeners added or removed while invoking take effect next time.</summary>
        protected Delegate[] PrepareInvoke() => m_Calls == null || m_Calls.Count == 0 ? Array.Empty<Delegate>() : m_Calls.ToArray();

        public void RemoveAllListeners() => m_Calls?.Clear();

        public override string ToString() => base.ToString() + " " + GetType().FullName;
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public UnityEvent() { }
        public void AddListener(UnityAction call) => AddCall(call);
        public void RemoveListener(UnityAction call) => RemoveCall(call);
        public void Invoke()
        {
            if (HasPersistentCalls) InvokePersistent(Type.EmptyTypes);
            foreach (var d in PrepareInvoke()) ((UnityAction)d)();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public UnityEvent() { }
        public void AddListener(UnityAction<T0> call) => AddCall(call);
        public void RemoveListener(UnityAction<T0> call) => RemoveCall(call);
        public void Invoke(T0 arg0)
        {
            if (HasPersistentCalls) InvokePersistent(new[] { typeof(T0) }, arg0);
            foreach (var d in PrepareInvoke()) ((UnityAction<T0>)d)(arg0);
        }
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public UnityEvent() { }
        public void AddListener(UnityAction<T0, T1> call) => AddCall(call);
        public void RemoveListener(UnityAction<T0, T1> call) => RemoveCall(call);
        public void Invoke(T0 arg0, T1 arg1)
        {
            if (HasPersistentCalls) InvokePersistent(new[] { typeof(T0), typeof(T1) }, arg0, arg1);
            foreach (var d in PrepareInvoke()) ((UnityAction<T0, T1>)d)(arg0, arg1);
        }
    }

    [Serializable]
    public class UnityEvent<T0, T1, T2> : UnityEventBase
    {
        public UnityEvent() { }
        public void AddListener(UnityAction<T0, T1, T2> call) => AddCall(call);
        public void RemoveListener(UnityAction<T0, T1, T2> call) => RemoveCall(call);
        public void Invoke(T0 arg0, T1 arg1, T2 arg2)
        {
            if (HasPersistentCalls) InvokePersistent(new[] { typeof(T0), typeof(T1), typeof(T2) }, arg0, arg1, arg2);
            foreach (var d in PrepareInvoke()) ((UnityAction<T0, T1, T2>)d)(arg0, arg1, arg2);
        }
    }

    [Serializable]
    public class UnityEvent<T0, T1, T2, T3> : UnityEventBase
    {
        public UnityEvent() { }
    }
}
