// Stand-in for Lux Water (namespace LuxWater): LuxWater_UnderWaterBlur. Plain. Written from the scripts' calls.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace LuxWater
{
    public class LuxWater_UnderWaterBlur : MonoBehaviour
    {
        public int blurIterations;
    }
}
