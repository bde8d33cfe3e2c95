/*
 * A serializable struct holding a volume together with a minimum and maximum speed.
 */
using System;

namespace UnrealTPS
{
    [Serializable]
    public struct FootstepsVolume
    {
        public float volume;
        public float minSpeed;
        public float maxSpeed;
    }
}
