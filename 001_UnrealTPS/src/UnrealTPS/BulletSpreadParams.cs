/*
 * A serializable struct pairs a CharacterState list with minimum and maximum X and Y floats, and a
 * two-value BulletType enum sits beside it.
 */
using System.Collections.Generic;
using System;

namespace UnrealTPS
{
    [Serializable]
    public struct BulletSpreadParam
    {
        public List<CharacterState> characterStates;
        public float maxX;
        public float minX;
        public float maxY;
        public float minY;    
    }

    public enum BulletType
    {
        Default,
        Fractional
    }
}
