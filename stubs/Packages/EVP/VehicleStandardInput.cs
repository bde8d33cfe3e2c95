// Stand-in for Edy's Vehicle Physics (namespace EVP): VehicleStandardInput. Plain. Written from the scripts' calls.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace EVP
{
    public class VehicleStandardInput : MonoBehaviour
    {
        public VehicleController target;
        public void FixedUpdate_PTW() { }
        public void Update_PTW() { }
    }
}
