// Stand-in for Lux Water (namespace LuxWater): LuxWater_WaterVolumeTrigger. Plain. Written from the scripts' calls.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace LuxWater
{
    public class LuxWater_WaterVolumeTrigger : MonoBehaviour
    {
        public bool active;
    }
}
