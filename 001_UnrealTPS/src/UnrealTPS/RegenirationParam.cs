/*
 * A serializable struct holding a float interval, an integer value and a float time.
 */
using System;

namespace UnrealTPS
{
    [Serializable]
    public struct RegenirationParam
    {
        public float interval;
        public int value;
        public float time;
    }
}
