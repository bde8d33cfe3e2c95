// Stand-in for Unity: UnityEngine.Behaviour (enabled flag; OnEnable/OnDisable follow it).
namespace UnityEngine
{
    public partial class Behaviour : Component
    {
        internal bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                EngineRuntime.OnEnabledChanged(this);
            }
        }

        public bool isActiveAndEnabled { get { return m_Enabled && !m_Destroyed && m_GameObject != null && m_GameObject.activeInHierarchy; } }

        internal override bool IsActiveForMessages { get { return isActiveAndEnabled; } }
        internal override bool IsEnabledFlag { get { return m_Enabled; } }
    }
}
