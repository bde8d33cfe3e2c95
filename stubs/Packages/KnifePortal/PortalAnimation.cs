// Stand-in for Knife Portals (namespace Knife.Portal): PortalAnimation. Plain. Written from the scripts' calls.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Knife.Portal
{
    public class PortalAnimation : MonoBehaviour
    {
        public void OnPortalOpen() { }
        public void OnPortalClose() { }
    }
}
