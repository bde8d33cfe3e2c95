// Stand-in for Unity: UnityEngine.Object.Instantiate, all overloads. Copies a GameObject hierarchy (or the hierarchy of
// a component's object) with Cloner, places it, then sends Awake/OnEnable to the copy if it is active.
using System;

namespace UnityEngine
{
    public partial class Object
    {
        public static Object Instantiate(Object original) { return InstantiateCore(original, null, false, default(Vector3), default(Quaternion), true); }
        public static Object Instantiate(Object original, Transform parent) { return InstantiateCore(original, parent, false, default(Vector3), default(Quaternion), false); }
        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) { return InstantiateCore(original, parent, false, default(Vector3), default(Quaternion), instantiateInWorldSpace); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return InstantiateCore(original, null, true, position, rotation, true); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) { return InstantiateCore(original, parent, true, position, rotation, true); }

        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent); }
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Instantiate((Object)original, parent, worldPositionStays); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Instantiate((Object)original, position, rotation); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Instantiate((Object)original, position, rotation, parent); }

        static Object InstantiateCore(Object original, Transform parent, bool placed, Vector3 position, Quaternion rotation, bool worldPositionStays)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject;
            if (srcGo == null && original is Component comp) srcGo = comp.m_GameObject;
            if (srcGo == null)
            {
                Object asset = Cloner.CloneAsset(original);
                asset.name = original.name + "(Clone)";
                if (asset is ScriptableObject)
                {
                    Messages.Call(asset, "Awake");
                    Messages.Call(asset, "OnEnable");
                }
                return asset;
            }

            Cloner cloner;
            GameObject copy = Cloner.CloneGameObject(srcGo, out cloner);
            copy.name = srcGo.name + "(Clone)";
            Transform t = copy.m_Transform;
            if (placed)
            {
                if (parent != null) t.SetParentNoMessages(parent, false);
                t.position = position;
                t.rotation = rotation;
            }
            else if (parent != null)
            {
                // worldPositionStays: keep the original's world placement; otherwise its local values under the new parent
                if (worldPositionStays)
                {
                    Transform st = srcGo.m_Transform;
                    Vector3 wp = st.position;
                    Quaternion wr = st.rotation;
                    t.SetParentNoMessages(parent, false);
                    t.position = wp;
                    t.rotation = wr;
                }
                else
                {
                    t.SetParentNoMessages(parent, false);
                }
            }
            else
            {
                Transform st = srcGo.m_Transform;
                if (st.m_Parent != null)
                {
                    t.position = st.position;
                    t.rotation = st.rotation;
                }
            }

            EngineRuntime.OnInstantiated(copy);
            if (original is Component c) return copy.GetComponentMapped(c, cloner);
            return copy;
        }
    }
}
