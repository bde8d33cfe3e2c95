// Stand-in for LightShaft YouTube Player (namespace LightShaft.Scripts): YoutubeVideoController, the
// on-screen player controls. Plain. Written from the scripts' calls.
using UnityEngine;
using UnityEngine.UI;

namespace LightShaft.Scripts
{
    public class YoutubeVideoController : MonoBehaviour
    {
        public GameObject controllerMainUI;
        public bool showPlayerControl = true;
        public Slider volumeSlider;
    }
}
