// Stand-in for ProFlares: ProFlare, a lens-flare component. Plain. Written from the scripts' calls.
using System;
using System.Collections.Generic;
using UnityEngine;

public class ProFlare : MonoBehaviour
{
    public int Tipo;
    public bool Occluded;
    public bool RaycastPhysics;
    public LayerMask mask;
    public float MultiplicadorScale;
    public float GlobalScale;
    public Color GlobalTintColor;
    public bool useMaxDistance;
}
