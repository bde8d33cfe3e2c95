// Stand-in for Unity: UnityEngine.SceneManagement.Scene (a handle: name, buildIndex, isLoaded, root objects).
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        readonly int m_Handle;

        internal Scene(int handle) { m_Handle = handle; }

        internal SceneData Data { get { return SceneData.ByHandle(m_Handle); } }

        public int handle { get { return m_Handle; } }

        public string name
        {
            get { SceneData d = Data; return d != null ? d.name : null; }
            set { SceneData d = Data; if (d != null) d.name = value; }
        }

        public string path { get { SceneData d = Data; return d != null ? d.path : null; } }
        public int buildIndex { get { SceneData d = Data; return d != null ? d.buildIndex : -1; } }

        public static bool operator ==(Scene lhs, Scene rhs) { return lhs.m_Handle == rhs.m_Handle; }
        public static bool operator !=(Scene lhs, Scene rhs) { return lhs.m_Handle != rhs.m_Handle; }
        public override bool Equals(object other) { return other is Scene s && s.m_Handle == m_Handle; }
        public override int GetHashCode() { return m_Handle; }
        public override string ToString() { return name; }
    }
}
