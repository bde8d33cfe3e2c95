// Stand-in for Knife Portals (namespace Knife.Portal): PortalOptimization. Plain. Written from the scripts' calls.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Knife.Portal
{
    public class PortalOptimization : MonoBehaviour
    {
        public Camera cullCamera;
    }
}
