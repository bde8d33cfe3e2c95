// Stand-in for Unity Standard Assets Water: WaterBase. Plain. Written from the scripts' calls.
using System;
using System.Collections.Generic;
using UnityEngine;

public class WaterBase : MonoBehaviour
{
    public Material sharedMaterial;
    public void WaterTileBeingRendered(Transform arg0, Camera arg1) { }
}
