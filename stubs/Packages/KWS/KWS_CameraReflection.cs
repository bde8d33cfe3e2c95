// Stand-in for KWS Water System (namespace KWS): KWS_CameraReflection. Plain. Written from the scripts' calls.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace KWS
{
    public class KWS_CameraReflection : MonoBehaviour
    {
        public bool Lejos;
    }
}
