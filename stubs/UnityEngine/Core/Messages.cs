// Stand-in engine internals: finds and calls Unity messages (Awake, Start, Update, SendMessage targets ...) by method name,
// any access modifier, searched up the class hierarchy, cached per type. An exception inside one is logged, not thrown.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<(Type, string), MethodInfo> s_ZeroArg = new Dictionary<(Type, string), MethodInfo>();
        static readonly Dictionary<(Type, string), MethodInfo[]> s_ByName = new Dictionary<(Type, string), MethodInfo[]>();
        static readonly object s_Lock = new object();

        // All instance methods with this name, most derived class first.
        internal static MethodInfo[] FindAll(Type type, string name)
        {
            lock (s_Lock)
            {
                if (s_ByName.TryGetValue((type, name), out MethodInfo[] r)) return r;
                List<MethodInfo> list = new List<MethodInfo>();
                for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                    foreach (MethodInfo m in t.GetMethods(Flags))
                        if (m.Name == name && !m.IsGenericMethodDefinition && !m.IsAbstract) list.Add(m);
                r = list.ToArray();
                s_ByName[(type, name)] = r;
                return r;
            }
        }

        internal static MethodInfo Find(Type type, string name)
        {
            lock (s_Lock)
            {
                if (s_ZeroArg.TryGetValue((type, name), out MethodInfo r)) return r;
            }
            MethodInfo found = null;
            foreach (MethodInfo m in FindAll(type, name))
                if (m.GetParameters().Length == 0) { found = m; break; }
            lock (s_Lock) s_ZeroArg[(type, name)] = found;
            return found;
        }

        internal static bool Has(Type type, string name) { return Find(type, name) != null; }

        // Calls a parameterless message; returns what it returned (a Start coroutine), null on exception.
        internal static object Call(Object target, string name)
        {
            MethodInfo m = Find(target.GetType(), name);
            if (m == null) return null;
            return Invoke(m, target, null);
        }

        internal static object Invoke(MethodInfo m, Object target, object[] args)
        {
            try
            {
                return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e)
            {
                Debug.LogException(e, target);
                return null;
            }
        }

        // SendMessage: a method with no parameter, or one parameter the value fits.
        internal static bool Send(Component target, string name, object value)
        {
            MethodInfo[] all = FindAll(target.GetType(), name);
            foreach (MethodInfo m in all)
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 1 && Fits(ps[0].ParameterType, value))
                {
                    Invoke(m, target, new object[] { value });
                    return true;
                }
            }
            foreach (MethodInfo m in all)
            {
                if (m.GetParameters().Length == 0)
                {
                    Invoke(m, target, null);
                    return true;
                }
            }
            return false;
        }

        static bool Fits(Type pt, object value)
        {
            if (value == null) return !pt.IsValueType || Nullable.GetUnderlyingType(pt) != null;
            return pt.IsInstanceOfType(value);
        }

        internal static IEnumerator InvokeForEnumerator(MonoBehaviour target, string name, object value)
        {
            foreach (MethodInfo m in FindAll(target.GetType(), name))
            {
                if (!typeof(IEnumerator).IsAssignableFrom(m.ReturnType)) continue;
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 0)
                    return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null) as IEnumerator;
                if (ps.Length == 1 && Fits(ps[0].ParameterType, value))
                    return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, new object[] { value }, null) as IEnumerator;
            }
            return null;
        }
    }
}
