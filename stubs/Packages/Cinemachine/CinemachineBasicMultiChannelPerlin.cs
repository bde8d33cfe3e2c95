// Stand-in for Cinemachine (namespace Cinemachine) with the author's Activo flag:
// CinemachineBasicMultiChannelPerlin (camera shake settings) and NoiseSettings (a noise profile
// asset). Plain: no shake is applied. Written from the scripts' calls.
using UnityEngine;

namespace Cinemachine
{
    public class CinemachineBasicMultiChannelPerlin : MonoBehaviour
    {
        public bool Activo = true;
        public NoiseSettings m_Definition;
        public float m_AmplitudeGain = 1f;
        public float m_FrequencyGain = 1f;
    }

    public class NoiseSettings : ScriptableObject
    {
    }
}
