// Stand-in for Knife Portals (namespace Knife.Portal): PortalView. Plain. Written from the scripts' calls.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Knife.Portal
{
    public class PortalView : MonoBehaviour
    {
        public Camera playerCamera;
        public void StopRendering() { }
        public void CreateRT() { }
    }
}
