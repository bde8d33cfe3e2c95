// Stand-in for Forge3D Forcefield (namespace Forge3D): Forcefield, the shield effect component. Plain. Written from the scripts' calls.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Forge3D
{
    public class Forcefield : MonoBehaviour
    {
        public bool CollisionEnter;
        public bool CollisionStay;
        public void Init(MeshFilter arg0, Material arg1) { }
    }
}
