// Stand-in for Aura 2 (namespace Aura2API): AuraCamera (the volumetric camera component) and the
// settings objects the scripts edit through it (frustumSettings.baseSettings / qualitySettings).
// Plain: nothing is rendered. Written from the scripts' calls.
using UnityEngine;

namespace Aura2API
{
    public class AuraCamera : MonoBehaviour
    {
        public FrustumSettings frustumSettings = new FrustumSettings();
    }

    public class FrustumSettings
    {
        public AuraBaseSettings baseSettings = ScriptableObject.CreateInstance<AuraBaseSettings>();
        public AuraQualitySettings qualitySettings = new AuraQualitySettings();
    }

    public class AuraBaseSettings : ScriptableObject
    {
        public bool useDensity;
        public float density;
        public bool useScattering;
        public float scattering;
        public bool useAmbientLighting;
        public float ambientLightingStrength;
        public bool useExtinction;
        public float extinction;
        public bool useColor;
        public Color color = Color.white;
        public float colorStrength = 1f;
    }

    public class AuraQualitySettings
    {
        public float temporalReprojectionFactor;
        public bool EXPERIMENTAL_enableBlurFilter;
        public BlurFilterRange EXPERIMENTAL_blurFilterRange;
        public bool EXPERIMENTAL_enableDenoisingFilter;
        public DenoisingFilterRange EXPERIMENTAL_denoisingFilterRange;
    }

    public enum BlurFilterRange
    {
        Low,
        Medium,
        High,
    }

    public enum DenoisingFilterRange
    {
        Low,
        Medium,
        High,
    }
}
