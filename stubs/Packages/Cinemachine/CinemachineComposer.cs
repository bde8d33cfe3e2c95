// Stand-in for Cinemachine (namespace Cinemachine) with the author's Activo flag: CinemachineComposer,
// the look-at framing settings; the guide rects are computed from the screen position and zone sizes.
// Plain: the camera is not aimed. Written from the scripts' calls.
using UnityEngine;

namespace Cinemachine
{
    public class CinemachineComposer : MonoBehaviour
    {
        public bool Activo = true;
        public Vector3 m_TrackedObjectOffset;
        public float m_HorizontalDamping = 0.5f;
        public float m_VerticalDamping = 0.5f;
        public float m_ScreenX = 0.5f;
        public float m_ScreenY = 0.5f;
        public float m_DeadZoneWidth;
        public float m_DeadZoneHeight;
        public float m_SoftZoneWidth = 0.8f;
        public float m_SoftZoneHeight = 0.8f;
        public float m_BiasX;
        public float m_BiasY;
        public bool m_ShowGuides;

        public CinemachineVirtualCamera VirtualCamera { get { return GetComponentInParent<CinemachineVirtualCamera>(); } }

        /// <summary>The dead zone, in screen fractions (0..1), around the screen position.</summary>
        public Rect HardGuideRect
        {
            get { return new Rect(m_ScreenX - m_DeadZoneWidth / 2f, m_ScreenY - m_DeadZoneHeight / 2f, m_DeadZoneWidth, m_DeadZoneHeight); }
            set
            {
                m_DeadZoneWidth = Mathf.Clamp01(value.width);
                m_DeadZoneHeight = Mathf.Clamp01(value.height);
                m_ScreenX = value.x + value.width / 2f;
                m_ScreenY = value.y + value.height / 2f;
            }
        }

        /// <summary>The soft zone, in screen fractions (0..1), around the screen position.</summary>
        public Rect SoftGuideRect
        {
            get { return new Rect(m_ScreenX - m_SoftZoneWidth / 2f, m_ScreenY - m_SoftZoneHeight / 2f, m_SoftZoneWidth, m_SoftZoneHeight); }
            set
            {
                m_SoftZoneWidth = Mathf.Clamp(value.width, 0f, 2f);
                m_SoftZoneHeight = Mathf.Clamp(value.height, 0f, 2f);
            }
        }
    }
}
