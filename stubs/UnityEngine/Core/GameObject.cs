// Stand-in for Unity: UnityEngine.GameObject (components, activation, tag/layer, find, messages, primitives).
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed partial class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true;
        internal SceneData m_Scene;
        internal bool m_Registered;
        string m_Tag = "Untagged";
        int m_Layer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, true) { }

        public GameObject(string name, params Type[] components) : this(name, true)
        {
            if (components != null)
                foreach (Type t in components) AddComponent(t);
        }

        internal GameObject(string name, bool register)
        {
            this.name = name;
            m_Transform = new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            EngineRuntime.RegisterGameObject(this);
        }

        public GameObject gameObject { get { return this; } }

        public Transform transform { get { return m_Transform; } }

        /// <summary>
        /// Any int is stored here; Unity accepts only layers 0 to 31 and logs an error for any
        /// other value.
        /// </summary>
        public int layer
        {
            get { return m_Layer; }
            set { m_Layer = value; }
        }

        /// <summary>
        /// Any string is stored here, and null or empty becomes "Untagged"; Unity throws a
        /// UnityException when the tag is not defined in the project's tag list.
        /// </summary>
        public string tag
        {
            get { return m_Tag; }
            set { m_Tag = string.IsNullOrEmpty(value) ? "Untagged" : value; }
        }

        public bool CompareTag(string tag) { return m_Tag == tag; }

        public bool isStatic { get; set; }


        // ---- activation ----
        public bool activeSelf { get { return m_ActiveSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                // A destroyed object reads as inactive here, and SetActive silently does nothing
                // on it; Unity throws a MissingReferenceException when a destroyed GameObject is
                // used.
                if (m_Destroyed) return false;
                Transform t = m_Transform;
                while (t != null)
                {
                    GameObject g = t.m_GameObject;
                    if (g == null || !g.m_ActiveSelf) return false;
                    t = t.m_Parent;
                }
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (m_Destroyed) return;
            if (m_ActiveSelf == value) return;
            bool was = activeInHierarchy;
            m_ActiveSelf = value;
            bool now = activeInHierarchy;
            if (was != now) EngineRuntime.OnHierarchyActiveChanged(this, now);
        }

        // ---- components ----
        public Component AddComponent(Type componentType) { return EngineRuntime.AddComponent(this, componentType, true); }
        public T AddComponent<T>() where T : Component { return (T)EngineRuntime.AddComponent(this, typeof(T), true); }

        public Component GetComponent(Type type)
        {
            Component c = FindOwn(type);
            // Unity returns null here when the object has only a plain Transform; this stub swaps
            // in a RectTransform instead.
            if (c == null && type == typeof(RectTransform)) return UpgradeToRect();
            return c;
        }

        public T GetComponent<T>()
        {
            T c = FindOwn<T>();
            if (c == null && typeof(T) == typeof(RectTransform) && UpgradeToRect() is T rt) return rt;
            return c;
        }

        Component FindOwn(Type type)
        {
            if (type == null) return null;
            for (int i = 0; i < m_Components.Count; i++)
            {
                Component c = m_Components[i];
                if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
            }
            return null;
        }

        T FindOwn<T>()
        {
            for (int i = 0; i < m_Components.Count; i++)
            {
                Component c = m_Components[i];
                if (!c.m_Destroyed && c is T t) return t;
            }
            return default(T);
        }

        // A script asking an object for its RectTransform sits on a UI object in Unity: the plain Transform becomes one.
        RectTransform UpgradeToRect()
        {
            if (m_Destroyed || m_Transform is RectTransform) return m_Transform as RectTransform;
            return EngineRuntime.ReplaceWithRectTransform(this);
        }

        public Component GetComponent(string type)
        {
            for (int i = 0; i < m_Components.Count; i++)
            {
                Component c = m_Components[i];
                if (c.m_Destroyed) continue;
                for (Type t = c.GetType(); t != null; t = t.BaseType)
                    if (t.Name == type || t.FullName == type) return c;
            }
            return null;
        }

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }

        public bool TryGetComponent(Type type, out Component component)
        {
            component = GetComponent(type);
            return component != null;
        }

        public Component[] GetComponents(Type type)
        {
            List<Component> r = new List<Component>();
            GetComponents(type, r);
            return r.ToArray();
        }

        public void GetComponents(Type type, List<Component> results)
        {
            results.Clear();
            for (int i = 0; i < m_Components.Count; i++)
            {
                Component c = m_Components[i];
                if (!c.m_Destroyed && type.IsInstanceOfType(c)) results.Add(c);
            }
        }

        public T[] GetComponents<T>()
        {
            List<T> r = new List<T>();
            GetComponents(r);
            return r.ToArray();
        }

        public void GetComponents<T>(List<T> results)
        {
            results.Clear();
            CollectOwn(results);
        }

        void CollectOwn<T>(List<T> results)
        {
            for (int i = 0; i < m_Components.Count; i++)
            {
                Component c = m_Components[i];
                if (!c.m_Destroyed && c is T t) results.Add(t);
            }
        }

        void CollectOwn(Type type, List<Component> results)
        {
            for (int i = 0; i < m_Components.Count; i++)
            {
                Component c = m_Components[i];
                if (!c.m_Destroyed && type.IsInstanceOfType(c)) results.Add(c);
            }
        }

        // children: this object first, then its children depth-first
        IEnumerable<GameObject> Descendants(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            Stack<Transform> stack = new Stack<Transform>();
            stack.Push(m_Transform);
            while (stack.Count > 0)
            {
                Transform t = stack.Pop();
                GameObject g = t.m_GameObject;
                if (g == null || g.m_Destroyed) continue;
                if (!includeInactive && !g.m_ActiveSelf) continue;
                yield return g;
                for (int i = t.m_Children.Count - 1; i >= 0; i--) stack.Push(t.m_Children[i]);
            }
        }

        IEnumerable<GameObject> Ancestors(bool includeInactive)
        {
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
            {
                GameObject g = t.m_GameObject;
                if (g == null || g.m_Destroyed) continue;
                if (!includeInactive && !g.activeInHierarchy) continue;
                yield return g;
            }
        }

        public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }

        // Unity's documented rule (GameObject.GetComponentInChildren): the object it is called on is always searched,
        // whatever includeInactive says; its children only when active (or includeInactive).
        IEnumerable<GameObject> SelfThenDescendants(bool includeInactive)
        {
            if (includeInactive || activeInHierarchy) return Descendants(includeInactive);
            return new[] { this };
        }

        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            foreach (GameObject g in SelfThenDescendants(includeInactive))
            {
                Component c = g.FindOwn(type);
                if (c != null) return c;
            }
            return null;
        }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            foreach (GameObject g in SelfThenDescendants(includeInactive))
            {
                T c = g.FindOwn<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            List<Component> r = new List<Component>();
            foreach (GameObject g in Descendants(includeInactive)) g.CollectOwn(type, r);
            return r.ToArray();
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> r = new List<T>();
            GetComponentsInChildren(includeInactive, r);
            return r.ToArray();
        }

        public void GetComponentsInChildren<T>(List<T> results) { GetComponentsInChildren(false, results); }

        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
        {
            results.Clear();
            foreach (GameObject g in Descendants(includeInactive)) g.CollectOwn(results);
        }

        public Component GetComponentInParent(Type type) { return GetComponentInParent(type, false); }

        public Component GetComponentInParent(Type type, bool includeInactive)
        {
            foreach (GameObject g in Ancestors(includeInactive))
            {
                Component c = g.FindOwn(type);
                if (c != null) return c;
            }
            return null;
        }

        public T GetComponentInParent<T>() { return GetComponentInParent<T>(false); }

        public T GetComponentInParent<T>(bool includeInactive)
        {
            foreach (GameObject g in Ancestors(includeInactive))
            {
                T c = g.FindOwn<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        public Component[] GetComponentsInParent(Type type) { return GetComponentsInParent(type, false); }

        public Component[] GetComponentsInParent(Type type, bool includeInactive)
        {
            List<Component> r = new List<Component>();
            foreach (GameObject g in Ancestors(includeInactive)) g.CollectOwn(type, r);
            return r.ToArray();
        }

        public T[] GetComponentsInParent<T>() { return GetComponentsInParent<T>(false); }

        public T[] GetComponentsInParent<T>(bool includeInactive)
        {
            List<T> r = new List<T>();
            GetComponentsInParent(includeInactive, r);
            return r.ToArray();
        }

        public void GetComponentsInParent<T>(bool includeInactive, List<T> results)
        {
            results.Clear();
            foreach (GameObject g in Ancestors(includeInactive)) g.CollectOwn(results);
        }

        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }

        /// <summary>
        /// Tags are compared as plain strings, so a tag that is not defined gives null here, or an
        /// empty array from FindGameObjectsWithTag; Unity throws a UnityException for a tag that is
        /// not defined.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject g in EngineRuntime.LiveGameObjects())
                if (g.m_Tag == tag && g.activeInHierarchy) return g;
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> r = new List<GameObject>();
            foreach (GameObject g in EngineRuntime.LiveGameObjects())
                if (g.m_Tag == tag && g.activeInHierarchy) r.Add(g);
            return r.ToArray();
        }

        // ---- messages ----
        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool got = EngineRuntime.SendMessageTo(this, methodName, value);
            if (!got && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!", this);
        }

        public void SendMessageUpwards(string methodName) { SendMessageUpwards(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessageUpwards(string methodName, object value) { SendMessageUpwards(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessageUpwards(string methodName, SendMessageOptions options) { SendMessageUpwards(methodName, null, options); }

        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
        {
            bool got = false;
            List<GameObject> list = new List<GameObject>(Ancestors(false));
            foreach (GameObject g in list) got |= EngineRuntime.SendMessageTo(g, methodName, value);
            if (!got && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!", this);
        }

        public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }

        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            bool got = false;
            List<GameObject> list = new List<GameObject>(Descendants(false));
            foreach (GameObject g in list) got |= EngineRuntime.SendMessageTo(g, methodName, parameter);
            if (!got && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("BroadcastMessage " + methodName + " has no receiver!", this);
        }

        internal Component GetComponentMapped(Component original, Cloner cloner) { return cloner.Mapped(original) as Component; }

        // ---- primitives ----
        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            GameObject go = new GameObject(type.ToString());
            EngineRuntime.AddComponentByName(go, "UnityEngine.MeshFilter");
            EngineRuntime.AddComponentByName(go, "UnityEngine.MeshRenderer");
            switch (type)
            {
                case PrimitiveType.Sphere: EngineRuntime.AddComponentByName(go, "UnityEngine.SphereCollider"); break;
                case PrimitiveType.Capsule: EngineRuntime.AddComponentByName(go, "UnityEngine.CapsuleCollider"); break;
                case PrimitiveType.Cylinder: EngineRuntime.AddComponentByName(go, "UnityEngine.CapsuleCollider"); break;
                case PrimitiveType.Cube: EngineRuntime.AddComponentByName(go, "UnityEngine.BoxCollider"); break;
                default: EngineRuntime.AddComponentByName(go, "UnityEngine.MeshCollider"); break;
            }
            EngineRuntime.OnPrimitiveCreated(go, type);
            return go;
        }
    }
}
