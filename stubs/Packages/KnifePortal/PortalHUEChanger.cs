// Stand-in for Knife Portals (namespace Knife.Portal): PortalHUEChanger. Plain. Written from the scripts' calls.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Knife.Portal
{
    public class PortalHUEChanger : MonoBehaviour
    {
        public void Updatevalor(float value) { }
    }
}
