// Stand-in engine internals: Unity's serialization rules (which fields a scene, Instantiate and JsonUtility see)
// and the copy Instantiate makes of a hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class SerializationRules
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<Type, FieldInfo[]> s_Serialized = new Dictionary<Type, FieldInfo[]>();
        static readonly Dictionary<Type, FieldInfo[]> s_AllFields = new Dictionary<Type, FieldInfo[]>();
        static readonly Assembly s_EngineAssembly = typeof(Object).Assembly;

        internal static bool IsEngineType(Type t) { return t.Assembly == s_EngineAssembly; }

        // public or [SerializeField], not static/const/readonly, not [NonSerialized]; declared in the type and its
        // bases, stopping at the engine's own classes (MonoBehaviour, ScriptableObject ...).
        internal static FieldInfo[] SerializedFields(Type type, bool stopAtEngine)
        {
            lock (s_Serialized)
            {
                if (s_Serialized.TryGetValue(type, out FieldInfo[] r)) return r;
                List<FieldInfo> list = new List<FieldInfo>();
                List<Type> chain = new List<Type>();
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                {
                    if (stopAtEngine && IsEngineType(t) && t != type) break;
                    chain.Insert(0, t);
                }
                foreach (Type t in chain)
                    foreach (FieldInfo f in t.GetFields(Flags))
                        if (IsSerialized(f)) list.Add(f);
                r = list.ToArray();
                s_Serialized[type] = r;
                return r;
            }
        }

#pragma warning disable SYSLIB0050
        internal static bool IsNonSerialized(FieldInfo f) { return f.IsNotSerialized; }
#pragma warning restore SYSLIB0050

        internal static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsLiteral || f.IsInitOnly) return false;
            if (IsNonSerialized(f)) return false;
            if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) return false;
            Type ft = f.FieldType;
            if (typeof(Delegate).IsAssignableFrom(ft)) return false;
            if (ft.IsPointer) return false;
            return true;
        }

        // every instance field of the type and its bases below Component/Object (used for the engine's own classes)
        internal static FieldInfo[] AllFields(Type type)
        {
            lock (s_AllFields)
            {
                if (s_AllFields.TryGetValue(type, out FieldInfo[] r)) return r;
                List<FieldInfo> list = new List<FieldInfo>();
                for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component) && t != typeof(Transform); t = t.BaseType)
                {
                    if (t == typeof(Behaviour)) continue;
                    if (t == typeof(MonoBehaviour)) continue;
                    foreach (FieldInfo f in t.GetFields(Flags))
                        if (!f.IsStatic && !f.IsLiteral && !IsNonSerialized(f)) list.Add(f);
                }
                r = list.ToArray();
                s_AllFields[type] = r;
                return r;
            }
        }

        // A type Unity's serializer writes as a field: primitives, enums, strings, Object references, the engine's value
        // types, [Serializable] classes/structs, and (not nested) one-dimensional arrays / List<T> of those.
        internal static bool IsUnitySerializable(Type t, bool collectionAllowed)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsPointer) return false;
            if (t.IsArray) return collectionAllowed && t.GetArrayRank() == 1 && IsUnitySerializable(t.GetElementType(), false);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                return collectionAllowed && IsUnitySerializable(t.GetGenericArguments()[0], false);
            if (t.IsAbstract || t.IsInterface || t.ContainsGenericParameters) return false;
            if (IsEngineType(t) && t.IsValueType) return true;
            return t.IsDefined(typeof(SerializableAttribute), false);
        }

    }

    // The copy Object.Instantiate makes: new GameObjects, one new instance of each component, fields copied with
    // Unity's rules (references into the copied hierarchy point at the copies; other Objects are kept; lists, arrays and
    // [Serializable] plain classes are deep-copied). The engine's own component classes are copied field by field.
    internal sealed class Cloner
    {
        readonly Dictionary<object, object> m_Map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
        readonly List<KeyValuePair<Component, Component>> m_Components = new List<KeyValuePair<Component, Component>>();
        int m_Depth;
        static readonly object Skip = new object();

        internal static GameObject CloneGameObject(GameObject original, out Cloner cloner)
        {
            cloner = new Cloner();
            GameObject copy = cloner.CopyTree(original, null);
            cloner.CopyAllFields();
            return copy;
        }

        GameObject CopyTree(GameObject src, Transform parent)
        {
            GameObject dst = new GameObject(src.name, true);
            dst.m_ActiveSelf = src.m_ActiveSelf;
            dst.tag = src.tag;
            dst.layer = src.layer;
            dst.hideFlags = src.hideFlags;
            dst.isStatic = src.isStatic;
            m_Map[src] = dst;

            Transform st = src.m_Transform;
            Transform dt = dst.m_Transform;
            if (st is RectTransform srt)
            {
                RectTransform drt = EngineRuntime.ReplaceWithRectTransform(dst);
                drt.CopyRectFrom(srt);
                dt = drt;
            }
            dt.m_LocalPosition = st.m_LocalPosition;
            dt.m_LocalRotation = st.m_LocalRotation;
            dt.m_LocalScale = st.m_LocalScale;
            m_Map[st] = dt;
            if (parent != null)
            {
                dt.m_Parent = parent;
                parent.m_Children.Add(dt);
            }

            foreach (Component sc in src.m_Components)
            {
                if (sc is Transform || sc.m_Destroyed) continue;
                Component dc = (Component)EngineRuntime.CreateInstanceRaw(sc.GetType());
                dc.m_GameObject = dst;
                dst.m_Components.Add(dc);
                EngineRuntime.s_Components.Add(dc);
                if (sc is Behaviour sb) ((Behaviour)dc).m_Enabled = sb.m_Enabled;
                dc.hideFlags = sc.hideFlags;
                m_Map[sc] = dc;
                m_Components.Add(new KeyValuePair<Component, Component>(sc, dc));
            }

            foreach (Transform child in st.m_Children.ToArray())
                if (child.m_GameObject != null && !child.m_GameObject.m_Destroyed) CopyTree(child.m_GameObject, dt);
            return dst;
        }

        void CopyAllFields()
        {
            foreach (KeyValuePair<Component, Component> kv in m_Components)
                CopyObjectFields(kv.Key, kv.Value);
        }

        internal object Mapped(object src)
        {
            return m_Map.TryGetValue(src, out object r) ? r : null;
        }

        internal void CopyObjectFields(object src, object dst)
        {
            Type t = src.GetType();
            bool engine = SerializationRules.IsEngineType(t);
            FieldInfo[] fields = engine ? SerializationRules.AllFields(t) : SerializationRules.SerializedFields(t, true);
            foreach (FieldInfo f in fields)
            {
                object v = f.GetValue(src);
                if (engine && typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                object c = CopyValue(v, engine);
                if (c == Skip) continue;
                try { f.SetValue(dst, c); }
                catch (ArgumentException) { }
            }
            // a script derived from an engine component (a Slider subclass ...): the engine part is copied too, as Unity
            // serializes it (the slider's handle, fill, range and value)
            Type b = engine ? null : EngineBase(t);
            if (b != null) CopyObjectFieldsOf(src, dst, b);
        }

        // the first engine class a script derives from, other than MonoBehaviour/Behaviour/Component/Object; or null
        static Type EngineBase(Type t)
        {
            for (Type x = t.BaseType; x != null; x = x.BaseType)
                if (SerializationRules.IsEngineType(x))
                    return x == typeof(MonoBehaviour) || x == typeof(Behaviour) || x == typeof(Component) || x == typeof(Object)
                        || x == typeof(ScriptableObject) ? null : x;
            return null;
        }

        void CopyObjectFieldsOf(object src, object dst, Type engineType)
        {
            foreach (FieldInfo f in SerializationRules.AllFields(engineType))
            {
                if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                object c = CopyValue(f.GetValue(src), true);
                if (c == Skip) continue;
                try { f.SetValue(dst, c); }
                catch (ArgumentException) { }
            }
        }

        // Copies a (non-component) asset: Instantiate(material), Instantiate(scriptableObject) ...
        internal static Object CloneAsset(Object original)
        {
            Cloner cl = new Cloner();
            Object copy = (Object)EngineRuntime.CreateInstanceRaw(original.GetType());
            cl.m_Map[original] = copy;
            Type t = original.GetType();
            bool engine = SerializationRules.IsEngineType(t);
            FieldInfo[] fields = engine ? SerializationRules.AllFields(t) : SerializationRules.SerializedFields(t, true);
            foreach (FieldInfo f in fields)
            {
                if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                object c = cl.CopyValue(f.GetValue(original), engine);
                if (c == Skip) continue;
                try { f.SetValue(copy, c); } catch (ArgumentException) { }
            }
            return copy;
        }

        object CopyValue(object v, bool engine)
        {
            // A null stays null here. Unity's serializer has no null for a script's [Serializable]
            // class, array or List field, so Unity's clone holds a new instance or an empty
            // collection instead.
            if (v == null) return null;
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || v is decimal) return v;
            if (v is Object o)
            {
                if (m_Map.TryGetValue(o, out object mapped)) return mapped;
                return o;
            }
            if (v is Delegate) return Skip;
            if (t.IsValueType)
            {
                // structs: copy as they are, remapping Object references they hold
                if (!engine && !SerializationRules.IsEngineType(t) && !t.IsDefined(typeof(SerializableAttribute), false)) return Skip;
                if (!HasReferenceFields(t)) return v;
                object boxed = RuntimeHelpers.GetUninitializedObject(t);
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    object fv = CopyValue(f.GetValue(v), engine);
                    f.SetValue(boxed, fv == Skip ? f.GetValue(v) : fv);
                }
                return boxed;
            }
            if (m_Map.TryGetValue(v, out object done)) return done;
            if (m_Depth > 10) return engine ? v : Skip;
            m_Depth++;
            try
            {
                if (v is Array arr)
                {
                    Array na = Array.CreateInstance(t.GetElementType(), arr.Length);
                    m_Map[v] = na;
                    if (arr.Rank == 1)
                        for (int i = 0; i < arr.Length; i++)
                        {
                            object e = CopyValue(arr.GetValue(i), engine);
                            na.SetValue(e == Skip ? null : e, i);
                        }
                    else
                        Array.Copy(arr, na, arr.Length);
                    return na;
                }
                // Lists and arrays nested in one another are copied here as well. Unity's
                // serializer skips such fields and leaves the clone's initial value.
                if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                {
                    IList src = (IList)v;
                    IList dst = (IList)Activator.CreateInstance(t, src.Count);
                    m_Map[v] = dst;
                    foreach (object e in src)
                    {
                        if (e is Delegate) continue;
                        object ce = CopyValue(e, engine);
                        dst.Add(ce == Skip ? null : ce);
                    }
                    return dst;
                }
                if (engine)
                {
                    if (v is IDictionary dict && t.GetConstructor(Type.EmptyTypes) != null)
                    {
                        IDictionary nd = (IDictionary)Activator.CreateInstance(t);
                        m_Map[v] = nd;
                        foreach (DictionaryEntry e in dict)
                        {
                            object k = CopyValue(e.Key, engine), ev = CopyValue(e.Value, engine);
                            nd[k == Skip ? e.Key : k] = ev == Skip ? e.Value : ev;
                        }
                        return nd;
                    }
                    if (v is IEnumerable || t.Namespace != null && t.Namespace.StartsWith("System")) return v;
                }
                if (t.IsDefined(typeof(SerializableAttribute), false) || (engine && SerializationRules.IsEngineType(t)))
                {
                    // The copy takes the value's runtime type. Unity, without
                    // [SerializeReference], writes a plain class as the field's declared type, so
                    // a derived instance comes back there as its base class.
                    object n = RuntimeHelpers.GetUninitializedObject(t);
                    ConstructorInfo ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                    if (ctor != null)
                    {
                        try { n = ctor.Invoke(null); } catch (Exception) { }
                    }
                    // The map keeps shared and cyclic references shared in the copy. Unity writes
                    // a script's plain classes by value, so two fields that held one instance get
                    // two separate instances in Unity's clone.
                    m_Map[v] = n;
                    bool eng = SerializationRules.IsEngineType(t);
                    FieldInfo[] fields = eng ? SerializationRules.AllFields(t) : SerializationRules.SerializedFields(t, false);
                    foreach (FieldInfo f in fields)
                    {
                        if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                        object fv = CopyValue(f.GetValue(v), eng);
                        if (fv == Skip) continue;
                        try { f.SetValue(n, fv); } catch (ArgumentException) { }
                    }
                    return n;
                }
                // not serialized by Unity: the copy keeps the reference for engine classes, loses it for scripts
                return engine ? v : Skip;
            }
            finally { m_Depth--; }
        }

        static readonly Dictionary<Type, bool> s_HasRefs = new Dictionary<Type, bool>();

        static bool HasReferenceFields(Type t)
        {
            lock (s_HasRefs)
            {
                if (s_HasRefs.TryGetValue(t, out bool r)) return r;
                r = false;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    Type ft = f.FieldType;
                    if (!ft.IsValueType || (ft != t && !ft.IsPrimitive && !ft.IsEnum && HasReferenceFields(ft))) { r = true; break; }
                }
                s_HasRefs[t] = r;
                return r;
            }
        }
    }
}
