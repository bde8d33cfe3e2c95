// Stand-in for Volumetric Fog & Mist (namespace VolumetricFogAndMist): VolumetricFog. Plain: holds what the scripts set. Written from the scripts' calls.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace VolumetricFogAndMist
{
    public class VolumetricFog : MonoBehaviour
    {
        public float density;
        public float distance;
        public float height;
        public float baselineHeight;
        public Color lightColor;
        public float lightIntensity;
        public float noiseScale;
        public float noiseStrength;
        public float speed;
        public Vector3 windDirection;
        public float turbulenceStrength;
        public LIGHTING_MODEL lightingModel;
        public bool renderBeforeTransparent;
        public TRANSPARENT_MODE transparencyBlendMode;
    }

    public enum LIGHTING_MODEL
    {
        Classic,
        Natural,
        SingleLight,
    }

    public enum TRANSPARENT_MODE
    {
        None,
        Blend,
    }
}
