// Stand-in for Plawius SSR (namespace Plawius): SSREffect, the screen-space reflection component, and
// its settings. Plain: nothing is rendered. Written from the scripts' calls.
using System;
using UnityEngine;

namespace Plawius
{
    public class SSREffect : MonoBehaviour
    {
        [Serializable]
        public class Settings
        {
            public float linearCoefficient = 1f;
            public int maxRaymarchIterations = 64;
            public float zBias;
        }

        public Settings settings = new Settings();
    }
}
