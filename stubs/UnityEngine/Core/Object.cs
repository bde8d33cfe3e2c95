// Stand-in for Unity: UnityEngine.Object (name, instance id, "== null" after Destroy, Destroy, Instantiate, FindObjectOfType).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Object
    {
        static int s_NextInstanceID;

        readonly int m_InstanceID;
        string m_Name;
        internal bool m_Destroyed;

        public Object()
        {
            m_InstanceID = System.Threading.Interlocked.Increment(ref s_NextInstanceID);
            if (this is ScriptableObject) EngineRuntime.RegisterAsset(this);
        }

        public string name
        {
            get { return GetNameInternal(); }
            set { SetNameInternal(value); }
        }

        internal virtual string GetNameInternal() { return m_Name ?? string.Empty; }
        internal virtual void SetNameInternal(string value) { m_Name = value; }

        public HideFlags hideFlags { get; set; }

        public int GetInstanceID() { return m_InstanceID; }

        public override int GetHashCode() { return m_InstanceID; }

        public override bool Equals(object other)
        {
            Object o = other as Object;
            if (o == null && other != null && !(other is Object)) return false;
            return CompareBaseObjects(this, o);
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        static bool IsNativeNull(Object o) { return (object)o == null || o.m_Destroyed; }

        static bool CompareBaseObjects(Object lhs, Object rhs)
        {
            bool lnull = IsNativeNull(lhs);
            bool rnull = IsNativeNull(rhs);
            if (lnull && rnull) return true;
            if (lnull || rnull) return false;
            return ReferenceEquals(lhs, rhs);
        }

        public static implicit operator bool(Object exists) { return !IsNativeNull(exists); }
        public static bool operator ==(Object x, Object y) { return CompareBaseObjects(x, y); }
        public static bool operator !=(Object x, Object y) { return !CompareBaseObjects(x, y); }

        // ---- Destroy ----
        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { EngineRuntime.QueueDestroy(obj, t); }
        /// <summary>Unity's old name for Destroy.</summary>
        public static void DestroyObject(Object obj, float t = 0f) { Destroy(obj, t); }
        public static void DestroyImmediate(Object obj) { EngineRuntime.DestroyNow(obj); }
        /// <summary>
        /// allowDestroyingAssets is ignored, and both overloads make the same call. Unity refuses
        /// to destroy an asset unless this flag is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { EngineRuntime.DestroyNow(obj); }

        public static void DontDestroyOnLoad(Object target) { EngineRuntime.DontDestroyOnLoad(target); }
        public static T FindObjectOfType<T>() where T : Object { return (T)EngineRuntime.FindObjectOfType(typeof(T), false); }
        public static T FindObjectOfType<T>(bool includeInactive) where T : Object { return (T)EngineRuntime.FindObjectOfType(typeof(T), includeInactive); }
        public static T[] FindObjectsOfType<T>() where T : Object { return Cast<T>(EngineRuntime.FindObjectsOfType(typeof(T), false)); }
        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object { return Cast<T>(EngineRuntime.FindObjectsOfType(typeof(T), includeInactive)); }

        internal static T[] Cast<T>(List<Object> list) where T : Object
        {
            T[] r = new T[list.Count];
            for (int i = 0; i < r.Length; i++) r[i] = (T)list[i];
            return r;
        }
    }
}
