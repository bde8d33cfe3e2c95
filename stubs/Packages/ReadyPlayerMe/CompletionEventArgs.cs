// Stand-in for Ready Player Me (namespace ReadyPlayerMe): CompletionEventArgs. Written from the scripts' calls.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ReadyPlayerMe
{
    public class CompletionEventArgs : System.EventArgs
    {
        public GameObject Avatar;
    }
}
