// Stand-in for Massive Clouds (namespace Mewlist.MassiveClouds): MassiveCloudsPhysicsCloud, the cloud
// renderer settings (physics/layered cloud passes, atmosphere, moon) the sky panel edits. Plain:
// nothing is rendered. Written from the scripts' calls.
using System;
using UnityEngine;

namespace Mewlist.MassiveClouds
{
    public class MassiveCloudsPhysicsCloud : ScriptableObject
    {
        [Serializable]
        public class CloudAnimation
        {
            public float Phase;
            public Vector3 ScrollVelocity;
        }

        [Serializable]
        public class HorizontalShape
        {
            public float FromHeight = 1500f;
            public float ToHeight = 4000f;
        }

        [Serializable]
        public class Lighting
        {
            public float Transparency;
        }

        [Serializable]
        public class CloudProfile
        {
            public HorizontalShape HorizontalShape = new HorizontalShape();
            public Lighting Lighting = new Lighting();
        }

        [Serializable]
        public class CloudParameter
        {
            public float Transparency;
        }

        [Serializable]
        public class CloudPass
        {
            public CloudAnimation Animation = new CloudAnimation();
            public float DensityAdjustment = 1f;
            public CloudProfile Profile = new CloudProfile();
            public CloudParameter parameter = new CloudParameter();
        }

        [Serializable]
        public class Atmosphere
        {
            public float atmosphere;
            public float shadow;
            public float sunShaft = 0.5f;
            public float godRay = 1f;
        }

        [Serializable]
        public class AtmospherePass
        {
            public Atmosphere atmosphere = new Atmosphere();
        }

        [Serializable]
        public class MoonSettings
        {
            public Color Color = Color.white;
            public float Intensity = 1f;
        }

        public CloudPass physicsCloudPass = new CloudPass();
        public CloudPass layeredCloudPass = new CloudPass();
        public AtmospherePass atmospherePass = new AtmospherePass();
        public MoonSettings Moon = new MoonSettings();
        public float cloudIntensityAdjustment = 1f;
    }
}
