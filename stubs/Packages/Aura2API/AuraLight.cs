// Stand-in for Aura 2 (namespace Aura2API): AuraLight, the volumetric-light component. Plain: holds what the scripts set. Written from the scripts' calls.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Aura2API
{
    public class AuraLight : MonoBehaviour
    {
        public float strength = 1f;
        public float overridingScattering = 0.5f;
        public bool overrideColor;
        public bool overrideScattering;
        public bool useShadow = true;
    }
}
