// Stand-in for Lux Water (namespace LuxWater): LuxWater_ProjectorRenderer. Plain. Written from the scripts' calls.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace LuxWater
{
    public class LuxWater_ProjectorRenderer : MonoBehaviour {}
}
