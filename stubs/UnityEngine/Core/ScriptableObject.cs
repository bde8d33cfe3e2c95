// Stand-in for Unity: UnityEngine.ScriptableObject (CreateInstance; Awake/OnEnable on creation).
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        /// <summary>
        /// Unlike Unity, new here gives no warning to use CreateInstance.
        /// </summary>
        public ScriptableObject() { }

        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject so = (ScriptableObject)EngineRuntime.CreateInstanceRaw(type);
            so.name = string.Empty;
            Messages.Call(so, "Awake");
            Messages.Call(so, "OnEnable");
            return so;
        }

        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
    }
}
