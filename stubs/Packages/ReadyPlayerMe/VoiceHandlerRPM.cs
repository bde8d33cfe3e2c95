// Stand-in for Ready Player Me (namespace ReadyPlayerMe): VoiceHandlerRPM (mouth movement from an
// audio source) and EyeAnimationHandlerRPM (blinking). Plain: no blend shapes are driven.
// Written from the scripts' calls.
using UnityEngine;

namespace ReadyPlayerMe
{
    public enum AudioProviderType
    {
        Microphone,
        AudioClip,
    }

    public class VoiceHandlerRPM : MonoBehaviour
    {
        public AudioSource AudioSource;
        public AudioClip AudioClip;
        public AudioProviderType AudioProvider;
    }

    public class EyeAnimationHandlerRPM : MonoBehaviour
    {
    }
}
