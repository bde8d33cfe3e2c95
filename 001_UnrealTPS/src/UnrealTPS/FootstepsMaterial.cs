/*
 * A serializable struct pairing a material name with arrays of footstep and landing AudioClips.
 */
using System;
using UnityEngine;

namespace UnrealTPS
{
    [Serializable]
    public struct FootstepsMaterial
    {
        public string materialName;
        public AudioClip[] footstepsClips;
        public AudioClip[] landingClips;
    }
}
