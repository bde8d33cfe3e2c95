// Stand-in for Edy's Vehicle Physics (namespace EVP): TireParticleEmitter. Plain. Written from the scripts' calls.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace EVP
{
    public class TireParticleEmitter : MonoBehaviour {}
}
