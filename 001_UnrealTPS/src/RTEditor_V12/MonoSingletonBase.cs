// Stand-in for Runtime Transform Gizmos (RTEditor_V12) (author-modified fork; not in the tree): MonoSingletonBase<T>, the one scene
// instance of an editor component (found in the scene on first use).
using UnityEngine;

namespace RTEditor_V12
{
    public class MonoSingletonBase<T> : MonoBehaviour where T : MonoBehaviour
    {
        static T s_Instance;

        public static T Instance
        {
            get
            {
                if (s_Instance == null) s_Instance = FindObjectOfType<T>();
                return s_Instance;
            }
        }

        protected virtual void Awake()
        {
            if (s_Instance == null) s_Instance = this as T;
        }
    }
}
