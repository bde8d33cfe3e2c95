/*
 * Wraps Unity pointer event data in EventArgs for standard .NET event handlers.
 */
using UnityEngine.EventSystems;
using System;

namespace Battlehub.UIControls
{
    public class PointerEventArgs : EventArgs
    {
        public PointerEventData Data
        {
            get;
            // Assigned only in the constructor.
            private set;
        }

        public PointerEventArgs(PointerEventData data)
        {
            Data = data;
        }
    }
}
