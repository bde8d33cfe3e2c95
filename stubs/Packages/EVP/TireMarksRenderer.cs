// Stand-in for Edy's Vehicle Physics (namespace EVP): TireMarksRenderer. Plain. Written from the scripts' calls.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace EVP
{
    public class TireMarksRenderer : MonoBehaviour {}
}
