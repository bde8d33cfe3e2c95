// Stand-in for Unity Standard Assets (namespace UnityStandardAssets.ImageEffects): SunShafts. Plain. Written from the scripts' calls.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class SunShafts : MonoBehaviour {}
}
