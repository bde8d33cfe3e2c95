// Stand-in for NatureManufacture: NM_Wind, the wind settings component. Plain. Written from the scripts' calls.
using System;
using System.Collections.Generic;
using UnityEngine;

public class NM_Wind : MonoBehaviour
{
    public float WindSpeed;
    public float Turbulence;
}
