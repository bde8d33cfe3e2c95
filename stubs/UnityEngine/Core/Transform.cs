// Stand-in for Unity: UnityEngine.Transform (parent, children, local and world position/rotation/scale, hierarchy math).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Transform : Component, IEnumerable
    {
        internal Transform m_Parent;
        // the stand-in's holder of a prefab's root (SceneLoader.Prefab): not a parent in Unity's terms
        internal bool m_PrefabHolder;
        internal readonly List<Transform> m_Children = new List<Transform>();
        internal Vector3 m_LocalPosition = Vector3.zero;
        internal Quaternion m_LocalRotation = Quaternion.identity;
        internal Vector3 m_LocalScale = Vector3.one;
        bool m_HasChanged = true;

        protected internal Transform() { }

        // RectTransform computes the local x/y from its anchors; plain Transform keeps them as set.
        internal virtual Vector3 GetLocalPositionInternal() { return m_LocalPosition; }
        internal virtual void SetLocalPositionInternal(Vector3 v) { m_LocalPosition = v; }

        void Changed()
        {
            m_HasChanged = true;
        }

        public bool hasChanged
        {
            get { return m_HasChanged; }
            set { m_HasChanged = value; }
        }

        // ---- local ----
        public Vector3 localPosition
        {
            get { return GetLocalPositionInternal(); }
            set { SetLocalPositionInternal(value); Changed(); }
        }

        public Quaternion localRotation
        {
            get { return m_LocalRotation; }
            set { m_LocalRotation = Quaternion.Normalize(value); Changed(); }
        }

        public Vector3 localScale
        {
            get { return m_LocalScale; }
            set { m_LocalScale = value; Changed(); }
        }

        public Vector3 localEulerAngles
        {
            get { return m_LocalRotation.eulerAngles; }
            set { localRotation = Quaternion.Euler(value); }
        }

        // ---- world ----
        public Vector3 position
        {
            get { return m_Parent != null ? m_Parent.TransformPoint(localPosition) : localPosition; }
            set { localPosition = m_Parent != null ? m_Parent.InverseTransformPoint(value) : value; }
        }

        public Quaternion rotation
        {
            get { return m_Parent != null ? m_Parent.rotation * m_LocalRotation : m_LocalRotation; }
            set { localRotation = m_Parent != null ? Quaternion.Inverse(m_Parent.rotation) * value : value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 lossyScale
        {
            // Multiplies the scales axis by axis and ignores rotation. Unity derives lossyScale
            // from the world matrix, so the two differ for a rotated child under a non-uniformly
            // scaled parent.
            get { return m_Parent != null ? Vector3.Scale(m_Parent.lossyScale, m_LocalScale) : m_LocalScale; }
        }

        public Vector3 right
        {
            get { return rotation * Vector3.right; }
            set { rotation = Quaternion.FromToRotation(Vector3.right, value); }
        }

        public Vector3 up
        {
            get { return rotation * Vector3.up; }
            set { rotation = Quaternion.FromToRotation(Vector3.up, value); }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
            set { rotation = Quaternion.LookRotation(value); }
        }

        public void SetPositionAndRotation(Vector3 position, Quaternion rotation)
        {
            this.position = position;
            this.rotation = rotation;
        }

        // ---- space conversion ----
        static Vector3 SafeDivide(Vector3 v, Vector3 s)
        {
            return new Vector3(s.x != 0f ? v.x / s.x : 0f, s.y != 0f ? v.y / s.y : 0f, s.z != 0f ? v.z / s.z : 0f);
        }

        public Vector3 TransformPoint(Vector3 position)
        {
            Vector3 p = localPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, position);
            return m_Parent != null ? m_Parent.TransformPoint(p) : p;
        }

        public Vector3 InverseTransformPoint(Vector3 position)
        {
            Vector3 p = m_Parent != null ? m_Parent.InverseTransformPoint(position) : position;
            return SafeDivide(Quaternion.Inverse(m_LocalRotation) * (p - localPosition), m_LocalScale);
        }

        public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }
        public Vector3 InverseTransformDirection(Vector3 direction) { return Quaternion.Inverse(rotation) * direction; }

        public Vector3 TransformVector(Vector3 vector)
        {
            Vector3 v = m_LocalRotation * Vector3.Scale(m_LocalScale, vector);
            return m_Parent != null ? m_Parent.TransformVector(v) : v;
        }

        public Vector3 InverseTransformVector(Vector3 vector)
        {
            Vector3 v = m_Parent != null ? m_Parent.InverseTransformVector(vector) : vector;
            return SafeDivide(Quaternion.Inverse(m_LocalRotation) * v, m_LocalScale);
        }

        public Matrix4x4 localToWorldMatrix
        {
            get
            {
                Matrix4x4 local = Matrix4x4.TRS(localPosition, m_LocalRotation, m_LocalScale);
                return m_Parent != null ? m_Parent.localToWorldMatrix * local : local;
            }
        }

        public Matrix4x4 worldToLocalMatrix { get { return localToWorldMatrix.inverse; } }

        // ---- movement ----
        public void Translate(Vector3 translation) { Translate(translation, Space.Self); }

        public void Translate(Vector3 translation, Space relativeTo)
        {
            if (relativeTo == Space.World) position += translation;
            else position += TransformDirection(translation);
        }

        public void Translate(Vector3 translation, Transform relativeTo)
        {
            if (relativeTo != null) position += relativeTo.TransformDirection(translation);
            else position += translation;
        }

        public void Rotate(Vector3 eulers) { Rotate(eulers, Space.Self); }

        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            Quaternion q = Quaternion.Euler(eulers.x, eulers.y, eulers.z);
            if (relativeTo == Space.Self) localRotation = m_LocalRotation * q;
            else rotation = q * rotation;
        }

        public void Rotate(float xAngle, float yAngle, float zAngle) { Rotate(new Vector3(xAngle, yAngle, zAngle), Space.Self); }
        public void Rotate(Vector3 axis, float angle) { Rotate(axis, angle, Space.Self); }

        public void Rotate(Vector3 axis, float angle, Space relativeTo)
        {
            if (relativeTo == Space.Self) rotation = rotation * Quaternion.AngleAxis(angle, axis);
            else rotation = Quaternion.AngleAxis(angle, axis) * rotation;
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            Vector3 pos = position;
            position = point + q * (pos - point);
            rotation = q * rotation;
        }

        public void LookAt(Transform target) { if (target != null) LookAt(target.position, Vector3.up); }
        public void LookAt(Transform target, Vector3 worldUp) { if (target != null) LookAt(target.position, worldUp); }
        public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }

        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 f = worldPosition - position;
            if (f.sqrMagnitude < 1e-12f) return;
            rotation = Quaternion.LookRotation(f, worldUp);
        }

        // ---- hierarchy ----
        public Transform parent
        {
            // a prefab asset's root has no parent in Unity (Instantiate(item, item.transform.parent) puts a prefab's clone at the
            // scene's root), whatever holds it here
            get { return m_Parent != null && m_Parent.m_PrefabHolder ? null : m_Parent; }
            // Sets the parent silently, even for a RectTransform; Unity warns in that case and
            // points to SetParent instead.
            set { SetParent(value, true); }
        }

        public void SetParent(Transform p) { SetParent(p, true); }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (m_Destroyed) return;
            if (parent != null && parent.m_Destroyed) parent = null;
            if (parent == m_Parent) return;
            for (Transform t = parent; t != null; t = t.m_Parent)
                if (t == this)
                {
                    Debug.LogError("Cannot set the parent of " + name + ": the new parent is one of its children.", this);
                    return;
                }
            Vector3 wp = Vector3.zero, ws = Vector3.one;
            Quaternion wr = Quaternion.identity;
            if (worldPositionStays) { wp = position; wr = rotation; ws = lossyScale; }
            bool wasActive = m_GameObject != null && m_GameObject.activeInHierarchy;
            if (wasActive) SendToSubtree("OnBeforeTransformParentChanged");

            if (m_Parent != null) m_Parent.m_Children.Remove(this);
            m_Parent = parent;
            if (parent != null)
            {
                parent.m_Children.Add(this);
                if (parent.m_GameObject != null && m_GameObject != null && parent.m_GameObject.m_Scene != m_GameObject.m_Scene)
                    EngineRuntime.SetSceneRecursive(this, parent.m_GameObject.m_Scene);
            }
            else
            {
                EngineRuntime.OnBecameRoot(this);
            }

            if (worldPositionStays)
            {
                rotation = wr;
                Vector3 ps = parent != null ? parent.lossyScale : Vector3.one;
                m_LocalScale = SafeDivide(ws, ps);
                position = wp;
            }
            Changed();

            bool nowActive = m_GameObject != null && m_GameObject.activeInHierarchy;
            if (wasActive != nowActive) EngineRuntime.OnHierarchyActiveChanged(m_GameObject, nowActive);
            if (nowActive)
            {
                SendToSubtree("OnTransformParentChanged");
                OnParentChangedInternal();
            }
        }

        internal virtual void OnParentChangedInternal() { }

        // A transform message (OnTransformParentChanged ...) to the awake components of this object and its children.
        internal void SendToSubtree(string message)
        {
            foreach (Transform t in EngineRuntime.Subtree(this))
                SendToObject(t, message);
        }

        internal static void SendToObject(Transform t, string message)
        {
            GameObject g = t.m_GameObject;
            if (g == null || g.m_Destroyed || !g.activeInHierarchy) return;
            foreach (Component c in g.m_Components.ToArray())
                if (c.m_Awoken && !c.m_Destroyed && Messages.Has(c.GetType(), message)) Messages.Call(c, message);
        }

        // Re-parents without activation messages (Instantiate sends them once the copy is placed).
        internal void SetParentNoMessages(Transform parent, bool worldPositionStays)
        {
            bool wasActive = m_GameObject.m_ActiveSelf;
            m_GameObject.m_ActiveSelf = false;
            try { SetParent(parent, worldPositionStays); }
            finally { m_GameObject.m_ActiveSelf = wasActive; }
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t.m_Parent != null) t = t.m_Parent;
                return t;
            }
        }

        public int childCount { get { return m_Children.Count; } }

        public Transform GetChild(int index)
        {
            if (index < 0 || index >= m_Children.Count) throw new UnityException("Transform child out of bounds");
            return m_Children[index];
        }

        public Transform Find(string n)
        {
            if (n == null) return null;
            if (n.Length == 0) return this;
            Transform cur = this;
            if (n.StartsWith("/"))
            {
                // absolute path from a root object
                n = n.Substring(1);
            }
            foreach (string part in n.Split('/'))
            {
                if (part.Length == 0) continue;
                if (part == "..") { cur = cur.m_Parent; if (cur == null) return null; continue; }
                Transform found = null;
                foreach (Transform c in cur.m_Children)
                    if (!c.m_Destroyed && c.name == part) { found = c; break; }
                if (found == null) return null;
                cur = found;
            }
            return cur;
        }

        public bool IsChildOf(Transform parent)
        {
            if (parent == null) return false;
            for (Transform t = this; t != null; t = t.m_Parent)
                if (t == parent) return true;
            return false;
        }

        public int GetSiblingIndex()
        {
            if (m_Parent != null) return m_Parent.m_Children.IndexOf(this);
            return EngineRuntime.RootSiblingIndex(this);
        }

        public void SetSiblingIndex(int index)
        {
            if (m_Parent == null) { EngineRuntime.SetRootSiblingIndex(this, index); return; }
            List<Transform> list = m_Parent.m_Children;
            list.Remove(this);
            if (index < 0) index = 0;
            if (index > list.Count) index = list.Count;
            list.Insert(index, this);
            Changed();
        }

        public void SetAsFirstSibling() { SetSiblingIndex(0); }

        public void SetAsLastSibling()
        {
            if (m_Parent == null) { EngineRuntime.SetRootSiblingIndex(this, int.MaxValue); return; }
            SetSiblingIndex(m_Parent.m_Children.Count);
        }


        // Unity walks the children by index, live: re-parenting inside the loop skips children, as it does there.
        public IEnumerator GetEnumerator() { return new Enumerator(this); }

        sealed class Enumerator : IEnumerator
        {
            readonly Transform outer;
            int currentIndex = -1;
            public Enumerator(Transform outer) { this.outer = outer; }
            public object Current { get { return outer.GetChild(currentIndex); } }
            public bool MoveNext() { return ++currentIndex < outer.childCount; }
            public void Reset() { currentIndex = -1; }
        }
    }
}
