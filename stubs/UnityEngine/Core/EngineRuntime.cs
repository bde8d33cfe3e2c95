// Stand-in engine internals: the registry of live objects and the lifecycle Unity runs for them
// (Awake/OnEnable when added or activated, Start before the first Update, OnDisable/OnDestroy, deferred Destroy).
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal static class EngineRuntime
    {
        internal static readonly List<GameObject> s_GameObjects = new List<GameObject>();
        internal static readonly List<Component> s_Components = new List<Component>();
        internal static readonly List<Object> s_Assets = new List<Object>();
        internal static readonly List<Component> s_PendingStart = new List<Component>();
        static readonly List<KeyValuePair<Object, double>> s_DestroyQueue = new List<KeyValuePair<Object, double>>();
        static int s_DeadGameObjects, s_DeadComponents;

        // Raised once a frame on the engine's thread, just before Update (for engine-side stand-ins).
        internal static event Action FrameTick;

        internal static void RaiseFrameTick()
        {
            Action a = FrameTick;
            if (a == null) return;
            foreach (Action d in a.GetInvocationList())
            {
                try { d(); } catch (Exception e) { Debug.LogException(e); }
            }
        }

        // ---- registry ----
        internal static void RegisterGameObject(GameObject go)
        {
            go.m_Registered = true;
            go.m_Scene = SceneData.ActiveForNewObjects;
            s_GameObjects.Add(go);
        }

        internal static void RegisterAsset(Object o)
        {
            lock (s_Assets) s_Assets.Add(o);
        }

        internal static IEnumerable<GameObject> LiveGameObjects()
        {
            GameObject[] snap = s_GameObjects.ToArray();
            foreach (GameObject g in snap)
                if (!g.m_Destroyed) yield return g;
        }

        internal static IEnumerable<Transform> Subtree(Transform root)
        {
            if (root == null) yield break;
            Stack<Transform> stack = new Stack<Transform>();
            stack.Push(root);
            while (stack.Count > 0)
            {
                Transform t = stack.Pop();
                yield return t;
                for (int i = t.m_Children.Count - 1; i >= 0; i--) stack.Push(t.m_Children[i]);
            }
        }

        internal static List<GameObject> SubtreeObjects(GameObject go)
        {
            List<GameObject> r = new List<GameObject>();
            foreach (Transform t in Subtree(go.m_Transform))
                if (t.m_GameObject != null) r.Add(t.m_GameObject);
            return r;
        }

        // ---- types ----
        static readonly Dictionary<string, Type> s_TypeCache = new Dictionary<string, Type>();
        static bool s_LoadedAppAssemblies;

        internal static Type FindType(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            lock (s_TypeCache)
            {
                if (s_TypeCache.TryGetValue(name, out Type cached)) return cached;
                Type t = SearchLoaded(name);
                if (t == null && !s_LoadedAppAssemblies)
                {
                    s_LoadedAppAssemblies = true;
                    LoadAppAssemblies();
                    t = SearchLoaded(name);
                }
                if (t != null) s_TypeCache[name] = t;
                return t;
            }
        }

        static Type SearchLoaded(string name)
        {
            Assembly[] asms = AppDomain.CurrentDomain.GetAssemblies();
            foreach (Assembly a in asms)
            {
                Type t = a.GetType(name, false);
                if (t != null) return t;
            }
            Type byShort = null;
            foreach (Assembly a in asms)
            {
                if (a.IsDynamic) continue;
                string an = a.GetName().Name;
                if (an.StartsWith("System") || an.StartsWith("Microsoft") || an == "mscorlib" || an == "netstandard") continue;
                Type[] types;
                try { types = a.GetTypes(); }
                catch (ReflectionTypeLoadException e) { types = e.Types; }
                foreach (Type t in types)
                {
                    if (t == null || t.Name != name) continue;
                    if (an == "Assembly-CSharp") return t;
                    // a scene names scripts and components: an engine/package object type before a same-named other type
                    // (under the test host, Mono.Cecil.PE.Image is loaded before UnityEngine.UI.Image)
                    if (byShort == null || !typeof(UnityEngine.Object).IsAssignableFrom(byShort) && typeof(UnityEngine.Object).IsAssignableFrom(t)) byShort = t;
                }
            }
            return byShort;
        }

        // The scripts' assembly is loaded lazily by the runtime; the scene list names its types by string.
        static void LoadAppAssemblies()
        {
            TryLoad("Assembly-CSharp");
            try
            {
                foreach (string f in Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
                {
                    string n = Path.GetFileNameWithoutExtension(f);
                    if (n.StartsWith("System") || n.StartsWith("Microsoft") || n.StartsWith("xunit") || n.StartsWith("testhost")) continue;
                    TryLoad(n);
                }
            }
            catch (Exception) { }
        }

        static void TryLoad(string name)
        {
            try
            {
                foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                    if (a.GetName().Name == name) return;
                Assembly.Load(new AssemblyName(name));
            }
            catch (Exception) { }
        }

        internal static object CreateInstanceRaw(Type type)
        {
            try
            {
                return Activator.CreateInstance(type, true);
            }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                Debug.LogException(e.InnerException);
                return System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
            }
            catch (MissingMethodException)
            {
                return System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
            }
        }

        // ---- components ----
        internal static Component AddComponentByName(GameObject go, string typeName)
        {
            Type t = typeof(Object).Assembly.GetType(typeName, false);
            if (t == null || t.IsAbstract || !typeof(Component).IsAssignableFrom(t)) return null;
            return AddComponent(go, t, true);
        }

        internal static Component AddComponent(GameObject go, Type type, bool sendMessages)
        {
            if (go == null || go.m_Destroyed) throw new MissingReferenceException("The object of type 'GameObject' has been destroyed but you are still trying to access it.");
            if (type == null || !typeof(Component).IsAssignableFrom(type))
            {
                Debug.LogError("AddComponent asking for invalid type " + (type == null ? "null" : type.FullName), go);
                return null;
            }
            if (type.IsAbstract || type.IsInterface || type.ContainsGenericParameters)
            {
                Debug.LogError("Cannot add component of type '" + type.Name + "': it is abstract.", go);
                return null;
            }
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type.IsInstanceOfType(go.m_Transform)) return go.m_Transform;
                if (typeof(RectTransform).IsAssignableFrom(type)) return ReplaceWithRectTransform(go);
                return go.m_Transform;
            }
            if (type.IsDefined(typeof(DisallowMultipleComponent), true))
            {
                Component existing = go.GetComponent(type);
                if (existing != null && existing.GetType() == type)
                {
                    Debug.LogWarning("The component " + type.Name + " can't be added because " + go.name + " already contains the same component.", go);
                    return null;
                }
            }
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                AddRequired(go, rc.m_Type0, sendMessages);
                AddRequired(go, rc.m_Type1, sendMessages);
                AddRequired(go, rc.m_Type2, sendMessages);
            }
            ExecutionOrder(type);
            Component c = (Component)CreateInstanceRaw(type);
            c.m_GameObject = go;
            go.m_Components.Add(c);
            s_Components.Add(c);
            if (sendMessages && go.activeInHierarchy) ActivateComponent(c);
            return c;
        }

        static void AddRequired(GameObject go, Type t, bool sendMessages)
        {
            if (t == null || t.IsAbstract || t.IsInterface) return;
            if (go.GetComponent(t) != null) return;
            AddComponent(go, t, sendMessages);
        }

        internal static RectTransform ReplaceWithRectTransform(GameObject go)
        {
            Transform old = go.m_Transform;
            RectTransform rt = new RectTransform();
            rt.m_GameObject = go;
            rt.m_LocalPosition = old.m_LocalPosition;
            rt.m_LocalRotation = old.m_LocalRotation;
            rt.m_LocalScale = old.m_LocalScale;
            rt.m_Parent = old.m_Parent;
            if (old.m_Parent != null)
            {
                int i = old.m_Parent.m_Children.IndexOf(old);
                if (i >= 0) old.m_Parent.m_Children[i] = rt;
            }
            foreach (Transform c in old.m_Children)
            {
                c.m_Parent = rt;
                rt.m_Children.Add(c);
            }
            old.m_Children.Clear();
            old.m_Parent = null;
            int idx = go.m_Components.IndexOf(old);
            if (idx >= 0) go.m_Components[idx] = rt;
            else go.m_Components.Insert(0, rt);
            go.m_Transform = rt;
            old.m_Destroyed = true;
            old.m_GameObject = null;
            rt.SetLocalPositionInternal(rt.m_LocalPosition);
            return rt;
        }

        // ---- lifecycle ----
        internal static void ActivateComponent(Component c)
        {
            if (c.m_Destroyed) return;
            GameObject go = c.m_GameObject;
            if (go == null || !go.activeInHierarchy) return;
            if (!c.m_Awoken)
            {
                c.m_Awoken = true;
                Messages.Call(c, "Awake");
                if (c.m_Destroyed || !go.activeInHierarchy) return;
            }
            if (c.IsEnabledFlag && !c.m_OnEnableCalled)
            {
                c.m_OnEnableCalled = true;
                Messages.Call(c, "OnEnable");
                if (c.m_Destroyed) return;
            }
            QueueStart(c);
        }

        internal static void QueueStart(Component c)
        {
            if (!c.m_Started && !c.m_StartQueued && c.IsEnabledFlag)
            {
                c.m_StartQueued = true;
                s_PendingStart.Add(c);
            }
        }

        internal static void DeactivateComponent(Component c)
        {
            if (c.m_OnEnableCalled)
            {
                c.m_OnEnableCalled = false;
                Messages.Call(c, "OnDisable");
            }
        }

        internal static void OnHierarchyActiveChanged(GameObject root, bool nowActive)
        {
            if (root == null) return;
            // objects under an inactive child keep their state
            List<GameObject> affected = new List<GameObject>();
            Stack<Transform> stack = new Stack<Transform>();
            stack.Push(root.m_Transform);
            while (stack.Count > 0)
            {
                Transform t = stack.Pop();
                GameObject g = t.m_GameObject;
                if (g == null || g.m_Destroyed) continue;
                if (g != root && !g.m_ActiveSelf) continue;
                affected.Add(g);
                for (int i = t.m_Children.Count - 1; i >= 0; i--) stack.Push(t.m_Children[i]);
            }
            if (nowActive)
            {
                foreach (GameObject g in affected)
                {
                    if (!g.activeInHierarchy) continue;
                    foreach (Component c in g.m_Components.ToArray())
                    {
                        if (!g.activeInHierarchy) break;
                        ActivateComponent(c);
                    }
                }
            }
            else
            {
                foreach (GameObject g in affected)
                {
                    foreach (Component c in g.m_Components.ToArray())
                    {
                        DeactivateComponent(c);
                        if (c is MonoBehaviour mb) Coroutines.StopAll(mb);
                    }
                }
            }
        }

        internal static void OnEnabledChanged(Behaviour b)
        {
            if (b.m_Destroyed) return;
            GameObject go = b.m_GameObject;
            if (go == null || !go.activeInHierarchy) return;
            if (b.m_Enabled)
            {
                if (!b.m_Awoken) { ActivateComponent(b); return; }
                if (!b.m_OnEnableCalled)
                {
                    b.m_OnEnableCalled = true;
                    Messages.Call(b, "OnEnable");
                }
                QueueStart(b);
            }
            else
            {
                DeactivateComponent(b);
            }
        }

        internal static void RunPendingStarts()
        {
            while (s_PendingStart.Count > 0)
            {
                Component[] list = Ordered(s_PendingStart);
                s_PendingStart.Clear();
                foreach (Component c in list)
                {
                    c.m_StartQueued = false;
                    if (c.m_Destroyed || c.m_Started) continue;
                    if (!c.IsActiveForMessages) continue;
                    c.m_Started = true;
                    object r = Messages.Call(c, "Start");
                    if (r is System.Collections.IEnumerator e && c is MonoBehaviour mb && !mb.m_Destroyed)
                        Coroutines.Start(mb, e, "Start");
                }
            }
        }

        // [DefaultExecutionOrder]: lower runs first; equal orders keep creation order.
        static readonly Dictionary<Type, int> s_Order = new Dictionary<Type, int>();
        static bool s_AnyOrdered;

        internal static int ExecutionOrder(Type t)
        {
            lock (s_Order)
            {
                if (s_Order.TryGetValue(t, out int o)) return o;
                // Only the DefaultExecutionOrder attribute sets a script's order in this stub,
                // unlike Unity, where the project's Script Execution Order settings can also set
                // it.
                DefaultExecutionOrder a = (DefaultExecutionOrder)Attribute.GetCustomAttribute(t, typeof(DefaultExecutionOrder), true);
                o = a != null ? a.order : 0;
                if (o != 0) s_AnyOrdered = true;
                s_Order[t] = o;
                return o;
            }
        }

        internal static Component[] Ordered(List<Component> list)
        {
            Component[] snap = list.ToArray();
            if (!s_AnyOrdered) return snap;
            int[] keys = new int[snap.Length];
            int[] idx = new int[snap.Length];
            for (int i = 0; i < snap.Length; i++) { keys[i] = ExecutionOrder(snap[i].GetType()); idx[i] = i; }
            Array.Sort(idx, (a, b) => keys[a] != keys[b] ? keys[a].CompareTo(keys[b]) : a.CompareTo(b));
            Component[] r = new Component[snap.Length];
            for (int i = 0; i < r.Length; i++) r[i] = snap[idx[i]];
            return r;
        }

        internal static void RunMessage(string name)
        {
            Component[] snap = Ordered(s_Components);
            foreach (Component c in snap)
            {
                if (c.m_Destroyed || !c.m_Started) continue;
                if (!Messages.Has(c.GetType(), name)) continue;
                if (!c.IsActiveForMessages) continue;
                Messages.Call(c, name);
            }
        }

        // The live components, in message order, whose script has the message (Camera.SendFrameMessages' OnRenderObject).
        internal static List<Component> Receivers(string name)
        {
            var r = new List<Component>();
            foreach (Component c in Ordered(s_Components))
                if (!c.m_Destroyed && Messages.Has(c.GetType(), name)) r.Add(c);
            return r;
        }

        internal static void BroadcastAll(string name)
        {
            Component[] snap = s_Components.ToArray();
            foreach (Component c in snap)
            {
                if (c.m_Destroyed || !c.m_Awoken) continue;
                if (!Messages.Has(c.GetType(), name)) continue;
                Messages.Call(c, name);
            }
        }

        internal static bool SendMessageTo(GameObject go, string methodName, object value)
        {
            if (go == null || go.m_Destroyed || !go.activeInHierarchy) return false;
            bool got = false;
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c.m_Destroyed) continue;
                if (Messages.Send(c, methodName, value)) got = true;
            }
            return got;
        }

        // ---- destroy ----
        internal static void QueueDestroy(Object obj, float t)
        {
            if (obj == null) return;
            if (obj is Transform tr && tr.m_GameObject != null && !tr.m_GameObject.m_Destroyed)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.", obj);
                return;
            }
            s_DestroyQueue.Add(new KeyValuePair<Object, double>(obj, Time.s_Time + Math.Max(0f, t)));
        }

        internal static void ProcessDestroyQueue(bool all)
        {
            if (s_DestroyQueue.Count == 0) return;
            double now = Time.s_Time + 1e-6;
            List<Object> due = new List<Object>();
            for (int i = 0; i < s_DestroyQueue.Count; i++)
            {
                if (all || s_DestroyQueue[i].Value <= now)
                {
                    due.Add(s_DestroyQueue[i].Key);
                    s_DestroyQueue.RemoveAt(i);
                    i--;
                }
            }
            foreach (Object o in due) DestroyNow(o);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go) { DestroyGameObject(go); return; }
            if (obj is Transform tr)
            {
                if (tr.m_GameObject != null && !tr.m_GameObject.m_Destroyed)
                {
                    Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.", obj);
                    return;
                }
                tr.m_Destroyed = true;
                return;
            }
            if (obj is Component c) { DestroyComponent(c); return; }
            if (obj is ScriptableObject)
            {
                Messages.Call(obj, "OnDisable");
                Messages.Call(obj, "OnDestroy");
            }
            obj.m_Destroyed = true;
            lock (s_Assets) s_Assets.Remove(obj);
        }

        static void DestroyGameObject(GameObject go)
        {
            List<GameObject> all = SubtreeObjects(go);
            foreach (GameObject g in all)
                foreach (Component c in g.m_Components.ToArray())
                {
                    DeactivateComponent(c);
                    if (c is MonoBehaviour mb) { Coroutines.StopAll(mb); }
                }
            foreach (GameObject g in all)
                foreach (Component c in g.m_Components.ToArray())
                {
                    if (c.m_Awoken && !c.m_Destroyed)
                    {
                        c.m_Awoken = false;
                        Messages.Call(c, "OnDestroy");
                    }
                }
            if (go.m_Destroyed) return;
            Transform t = go.m_Transform;
            if (t.m_Parent != null) t.m_Parent.m_Children.Remove(t);
            foreach (GameObject g in all)
            {
                foreach (Component c in g.m_Components)
                {
                    if (c.m_Destroyed) continue;
                    c.m_Destroyed = true;
                    s_DeadComponents++;
                    if (c is MonoBehaviour mb) { Coroutines.StopAll(mb); Invokes.Cancel(mb, null); }
                }
                if (!g.m_Destroyed) { g.m_Destroyed = true; s_DeadGameObjects++; }
            }
        }

        static void DestroyComponent(Component c)
        {
            if (c.m_Destroyed) return;
            DeactivateComponent(c);
            if (c is MonoBehaviour mb) Coroutines.StopAll(mb);
            if (c.m_Awoken)
            {
                c.m_Awoken = false;
                Messages.Call(c, "OnDestroy");
            }
            if (c.m_Destroyed) return;
            c.m_Destroyed = true;
            s_DeadComponents++;
            if (c.m_GameObject != null) c.m_GameObject.m_Components.Remove(c);
            if (c is MonoBehaviour mb2) { Coroutines.StopAll(mb2); Invokes.Cancel(mb2, null); }
        }

        // drops destroyed entries from the registries now and then
        internal static void Compact()
        {
            if (s_DeadGameObjects > 256 || s_DeadGameObjects > s_GameObjects.Count / 2)
            {
                s_GameObjects.RemoveAll(g => g.m_Destroyed);
                s_DeadGameObjects = 0;
            }
            if (s_DeadComponents > 256 || s_DeadComponents > s_Components.Count / 2)
            {
                s_Components.RemoveAll(c => c.m_Destroyed);
                s_DeadComponents = 0;
            }
        }

        internal static void DestroyAllImmediate(Func<GameObject, bool> which)
        {
            foreach (GameObject g in s_GameObjects.ToArray())
            {
                if (g.m_Destroyed) continue;
                if (g.m_Transform.m_Parent != null) continue;
                if (which != null && !which(g)) continue;
                DestroyGameObject(g);
            }
            Compact();
        }

        internal static void ResetAll()
        {
            foreach (GameObject g in s_GameObjects.ToArray())
            {
                if (g.m_Destroyed || g.m_Transform.m_Parent != null) continue;
                try { DestroyGameObject(g); } catch (Exception) { }
            }
            foreach (GameObject g in s_GameObjects) g.m_Destroyed = true;
            foreach (Component c in s_Components) c.m_Destroyed = true;
            s_GameObjects.Clear();
            s_Components.Clear();
            lock (s_Assets) s_Assets.Clear();
            s_PendingStart.Clear();
            s_DestroyQueue.Clear();
            s_DeadComponents = s_DeadGameObjects = 0;
        }

        // ---- scenes / roots ----
        internal static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (go == null && target is Component c) go = c.m_GameObject;
            if (go == null || go.m_Destroyed) return;
            Transform root = go.m_Transform.root;
            SetSceneRecursive(root, SceneData.DontDestroy);
        }

        internal static void SetSceneRecursive(Transform t, SceneData scene)
        {
            foreach (Transform x in Subtree(t))
                if (x.m_GameObject != null) x.m_GameObject.m_Scene = scene;
        }

        internal static void OnBecameRoot(Transform t)
        {
            GameObject go = t.m_GameObject;
            if (go == null) return;
            int i = s_GameObjects.IndexOf(go);
            if (i >= 0) { s_GameObjects.RemoveAt(i); s_GameObjects.Add(go); }
        }

        internal static List<GameObject> Roots(SceneData scene)
        {
            List<GameObject> r = new List<GameObject>();
            foreach (GameObject g in s_GameObjects)
                if (!g.m_Destroyed && g.m_Transform.m_Parent == null && g.m_Scene == scene) r.Add(g);
            return r;
        }

        internal static int RootSiblingIndex(Transform t)
        {
            GameObject go = t.m_GameObject;
            if (go == null) return 0;
            List<GameObject> roots = Roots(go.m_Scene);
            int i = roots.IndexOf(go);
            return i < 0 ? 0 : i;
        }

        internal static void SetRootSiblingIndex(Transform t, int index)
        {
            GameObject go = t.m_GameObject;
            if (go == null) return;
            List<GameObject> roots = Roots(go.m_Scene);
            roots.Remove(go);
            s_GameObjects.Remove(go);
            if (index < 0) index = 0;
            if (index >= roots.Count) { s_GameObjects.Add(go); return; }
            int at = s_GameObjects.IndexOf(roots[index]);
            s_GameObjects.Insert(at < 0 ? s_GameObjects.Count : at, go);
        }

        // ---- find ----
        // Prefab assets (EngineHost.AddPrefab) are not scene objects: FindObjectOfType(s) skips them, as Unity does.
        internal static bool IsPrefabAsset(GameObject g)
        {
            return g.m_Scene != null && g.m_Scene.isPrefabAssets;
        }

        internal static Object FindObjectOfType(Type type, bool includeInactive)
        {
            if (type == null) return null;
            if (typeof(GameObject).IsAssignableFrom(type))
            {
                foreach (GameObject g in s_GameObjects)
                    if (!g.m_Destroyed && (includeInactive || g.activeInHierarchy) && !IsPrefabAsset(g)) return g;
                return null;
            }
            if (typeof(Component).IsAssignableFrom(type) || type.IsInterface)
            {
                foreach (Component c in s_Components)
                    if (!c.m_Destroyed && type.IsInstanceOfType(c) && c.m_GameObject != null && (includeInactive || c.m_GameObject.activeInHierarchy) && !IsPrefabAsset(c.m_GameObject)) return c;
                if (!type.IsInterface) return null;
            }
            lock (s_Assets)
                foreach (Object o in s_Assets)
                    if (!o.m_Destroyed && type.IsInstanceOfType(o)) return o;
            return null;
        }

        internal static List<Object> FindObjectsOfType(Type type, bool includeInactive)
        {
            List<Object> r = new List<Object>();
            if (type == null) return r;
            if (typeof(GameObject).IsAssignableFrom(type))
            {
                foreach (GameObject g in s_GameObjects)
                    if (!g.m_Destroyed && (includeInactive || g.activeInHierarchy) && !IsPrefabAsset(g)) r.Add(g);
                return r;
            }
            if (typeof(Component).IsAssignableFrom(type) || type.IsInterface || type == typeof(Object))
            {
                foreach (Component c in s_Components)
                    if (!c.m_Destroyed && type.IsInstanceOfType(c) && c.m_GameObject != null && (includeInactive || c.m_GameObject.activeInHierarchy) && !IsPrefabAsset(c.m_GameObject)) r.Add(c);
                if (typeof(Component).IsAssignableFrom(type)) return r;
            }
            lock (s_Assets)
                foreach (Object o in s_Assets)
                    if (!o.m_Destroyed && type.IsInstanceOfType(o)) r.Add(o);
            return r;
        }

        internal static GameObject FindGameObject(string name)
        {
            if (name == null) return null;
            if (name.IndexOf('/') < 0)
            {
                foreach (GameObject g in s_GameObjects)
                    if (!g.m_Destroyed && g.name == name && g.activeInHierarchy) return g;
                return null;
            }
            bool rooted = name.StartsWith("/");
            string path = rooted ? name.Substring(1) : name;
            int slash = path.IndexOf('/');
            string first = slash < 0 ? path : path.Substring(0, slash);
            string rest = slash < 0 ? "" : path.Substring(slash + 1);
            foreach (GameObject g in s_GameObjects)
            {
                if (g.m_Destroyed || g.name != first) continue;
                if (rooted && g.m_Transform.m_Parent != null) continue;
                Transform t = g.m_Transform.Find(rest);
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }

        // Awake/OnEnable for a fresh copy, object by object, if it is active.
        internal static void OnInstantiated(GameObject copy)
        {
            if (!copy.activeInHierarchy) return;
            OnHierarchyActiveChanged(copy, true);
        }

        // ---- primitives ----
        internal static void OnPrimitiveCreated(GameObject go, PrimitiveType type)
        {
            // If the rendering stand-in offers "internal static Mesh CreatePrimitiveMesh(PrimitiveType)" on Mesh, use it.
            try
            {
                Type meshType = typeof(Object).Assembly.GetType("UnityEngine.Mesh", false);
                MethodInfo make = meshType?.GetMethod("CreatePrimitiveMesh", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof(PrimitiveType) }, null);
                // When Mesh offers no CreatePrimitiveMesh method, this stub returns here and
                // leaves the MeshFilter without a mesh, unlike Unity, where CreatePrimitive always
                // gives the primitive its built-in mesh.
                if (make == null) return;
                object mesh = make.Invoke(null, new object[] { type });
                Component mf = go.GetComponent("MeshFilter");
                PropertyInfo p = mf?.GetType().GetProperty("sharedMesh");
                if (p != null && p.CanWrite) p.SetValue(mf, mesh);
            }
            catch (Exception e) { Debug.LogException(e); }
        }
    }
}
