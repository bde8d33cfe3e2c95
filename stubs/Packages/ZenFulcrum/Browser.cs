// Stand-in for ZenFulcrum Embedded Browser (namespace ZenFulcrum.EmbeddedBrowser): Browser. Plain: holds the URL; draws nothing. Written from the scripts' calls.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ZenFulcrum.EmbeddedBrowser
{
    public class Browser : MonoBehaviour
    {
        // the page's address, as the last LoadURL gave it
        public string Url { get; private set; }

        public void LoadURL(string arg0, bool arg1) { Url = arg0; }
    }
}
