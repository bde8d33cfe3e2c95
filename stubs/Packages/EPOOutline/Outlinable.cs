// Stand-in for Easy Performant Outline (namespace EPOOutline): Outlinable. Plain. Written from the scripts' calls.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace EPOOutline
{
    public class Outlinable : MonoBehaviour {}
}
