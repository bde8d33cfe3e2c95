// Stand-in for Unity Standard Assets Water: PlanarReflection. Plain. Written from the scripts' calls.
using System;
using System.Collections.Generic;
using UnityEngine;

public class PlanarReflection : MonoBehaviour
{
    public void WaterTileBeingRendered(Transform arg0, Camera arg1) { }
}
