// Stand-in for Ready Player Me (namespace ReadyPlayerMe): FailureEventArgs. Written from the scripts' calls.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ReadyPlayerMe
{
    public class FailureEventArgs : System.EventArgs
    {
        public string Message;
    }
}
