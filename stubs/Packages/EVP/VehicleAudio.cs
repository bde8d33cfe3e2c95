// Stand-in for Edy's Vehicle Physics (namespace EVP): VehicleAudio. Plain. Written from the scripts' calls.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace EVP
{
    public class VehicleAudio : MonoBehaviour
    {
        public int simulatedEngineRpm;
        public int simulatedGear;
    }
}
