// Stand-in for Unity Standard Assets (namespace UnityStandardAssets.ImageEffects): the camera image
// effects the scripts switch off (Tonemapping, ScreenSpaceAmbientOcclusion). Plain.
// Written from the scripts' calls.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class Tonemapping : MonoBehaviour
    {
    }

    public class ScreenSpaceAmbientOcclusion : MonoBehaviour
    {
    }
}
