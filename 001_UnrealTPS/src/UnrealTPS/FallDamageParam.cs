/*
 * A serializable struct holding a float height range and an integer damage.
 */
using System;

namespace UnrealTPS
{
    [Serializable]
    public struct FallDamageParam
    {
        public float minHeight;
        public float maxHeight;
        public int damage;
    }
}
