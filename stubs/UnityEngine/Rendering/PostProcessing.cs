// Stand-in for Unity's post-processing stack v2: UnityEngine.Rendering.PostProcessing (PostProcessVolume,
// PostProcessLayer, PostProcessProfile, the effect settings the scripts touch and their parameters). Written from the
// scripts' calls; plain state holders: no image effect is run.
using System;
using System.Collections.Generic;

namespace UnityEngine.Rendering.PostProcessing
{
    // ---- parameters ----
    public abstract class ParameterOverride
    {
    }

    public class ParameterOverride<T> : ParameterOverride
    {
        /// <summary>
        /// Only the value is kept here; Unity's ParameterOverride&lt;T&gt; also carries an
        /// overrideState flag, which decides whether the value counts when volumes are blended.
        /// </summary>
        public T value;

        public ParameterOverride() { }
        public ParameterOverride(T value) { this.value = value; }
    }

    [Serializable] public sealed class FloatParameter : ParameterOverride<float> { }
    [Serializable] public sealed class IntParameter : ParameterOverride<int> { }
    [Serializable] public sealed class BoolParameter : ParameterOverride<bool> { }
    [Serializable] public sealed class ColorParameter : ParameterOverride<Color> { }
    [Serializable] public sealed class TextureParameter : ParameterOverride<Texture> { }

    // ---- effect settings ----
    public class PostProcessEffectSettings : ScriptableObject
    {
        public bool active = true;
        public BoolParameter enabled = new BoolParameter { value = true };
    }

    public sealed class AmbientOcclusion : PostProcessEffectSettings
    {
        public FloatParameter intensity = new FloatParameter { value = 0f };
        public FloatParameter radius = new FloatParameter { value = 0.25f };
        public ColorParameter color = new ColorParameter { value = Color.black };
    }

    public sealed class AutoExposure : PostProcessEffectSettings
    {
        public FloatParameter keyValue = new FloatParameter { value = 1f };
        public FloatParameter speedUp = new FloatParameter { value = 2f };
        public FloatParameter speedDown = new FloatParameter { value = 1f };
    }

    public sealed class Bloom : PostProcessEffectSettings
    {
        public FloatParameter intensity = new FloatParameter { value = 0f };
        public FloatParameter threshold = new FloatParameter { value = 1f };
        public FloatParameter softKnee = new FloatParameter { value = 0.5f };
        public FloatParameter diffusion = new FloatParameter { value = 7f };
        public FloatParameter anamorphicRatio = new FloatParameter { value = 0f };
        public ColorParameter color = new ColorParameter { value = Color.white };
        public TextureParameter dirtTexture = new TextureParameter();
        public FloatParameter dirtIntensity = new FloatParameter { value = 0f };
    }

    public sealed class ChromaticAberration : PostProcessEffectSettings
    {
        public FloatParameter intensity = new FloatParameter { value = 0f };
    }

    public sealed class ColorGrading : PostProcessEffectSettings
    {
        public FloatParameter temperature = new FloatParameter { value = 0f };
        public FloatParameter tint = new FloatParameter { value = 0f };
        public ColorParameter colorFilter = new ColorParameter { value = Color.white };
        public FloatParameter hueShift = new FloatParameter { value = 0f };
        public FloatParameter saturation = new FloatParameter { value = 0f };
        public FloatParameter brightness = new FloatParameter { value = 0f };
        public FloatParameter contrast = new FloatParameter { value = 0f };
    }

    public sealed class DepthOfField : PostProcessEffectSettings
    {
        public FloatParameter focusDistance = new FloatParameter { value = 10f };
        public FloatParameter aperture = new FloatParameter { value = 5.6f };
        public FloatParameter focalLength = new FloatParameter { value = 50f };
    }

    /// <summary>
    /// Empty in this stub; Unity's Grain has its own parameters, such as intensity and size.
    /// </summary>
    public sealed class Grain : PostProcessEffectSettings
    {
    }

    public sealed class MotionBlur : PostProcessEffectSettings
    {
        public FloatParameter shutterAngle = new FloatParameter { value = 270f };
        public IntParameter sampleCount = new IntParameter { value = 10 };
    }

    /// <summary>
    /// Empty in this stub; Unity's ScreenSpaceReflections has its own parameters, such as its
    /// preset and thickness.
    /// </summary>
    public sealed class ScreenSpaceReflections : PostProcessEffectSettings
    {
    }

    public sealed class Vignette : PostProcessEffectSettings
    {
        public ColorParameter color = new ColorParameter { value = Color.black };
        public FloatParameter intensity = new FloatParameter { value = 0f };
        public FloatParameter smoothness = new FloatParameter { value = 0.2f };
        public FloatParameter roundness = new FloatParameter { value = 1f };
    }

    // ---- profile, volume, layer ----
    public sealed class PostProcessProfile : ScriptableObject
    {
        public List<PostProcessEffectSettings> settings = new List<PostProcessEffectSettings>();
        public bool isDirty = true;

        /// <summary>The settings of type T this profile holds, or null.</summary>
        public T GetSetting<T>() where T : PostProcessEffectSettings
        {
            foreach (PostProcessEffectSettings s in settings)
                if (s is T t) return t;
            return null;
        }

        internal T AddSettings<T>() where T : PostProcessEffectSettings
        {
            // Nothing stops a second effect of the same type from being added, unlike Unity's
            // AddSettings, which throws when that effect is already in the profile.
            T s = CreateInstance<T>();
            settings.Add(s);
            isDirty = true;
            return s;
        }

        /// <summary>The profile a volume of the scene starts with: one of each effect the scripts read.</summary>
        internal static PostProcessProfile MakeSceneDefault()
        {
            var p = CreateInstance<PostProcessProfile>();
            p.name = "PostProcessProfile";
            p.AddSettings<AmbientOcclusion>();
            p.AddSettings<AutoExposure>();
            p.AddSettings<Bloom>();
            p.AddSettings<ChromaticAberration>();
            p.AddSettings<ColorGrading>();
            p.AddSettings<DepthOfField>();
            p.AddSettings<Grain>();
            p.AddSettings<MotionBlur>();
            p.AddSettings<ScreenSpaceReflections>();
            p.AddSettings<Vignette>();
            return p;
        }
    }

    public sealed class PostProcessVolume : MonoBehaviour
    {
        PostProcessProfile m_Shared;
        PostProcessProfile m_Instance;

        public float weight = 1f;

        /// <summary>The profile asset (a scene volume starts with one holding every effect).</summary>
        public PostProcessProfile sharedProfile
        {
            // When no profile has been set, this stub builds one holding every effect, unlike
            // Unity, where a new volume's sharedProfile is null. Reading profile first therefore
            // copies that full default rather than giving an empty profile.
            get { return m_Shared ??= PostProcessProfile.MakeSceneDefault(); }
            set { m_Shared = value; }
        }

        /// <summary>This volume's own copy of the profile, made the first time it is read (as Unity does).</summary>
        public PostProcessProfile profile
        {
            get
            {
                if (m_Instance == null)
                {
                    PostProcessProfile src = sharedProfile;
                    m_Instance = CopyOf(src);
                }
                return m_Instance;
            }
            set { m_Instance = value; }
        }

        static PostProcessProfile CopyOf(PostProcessProfile src)
        {
            var p = ScriptableObject.CreateInstance<PostProcessProfile>();
            p.name = src.name + " (Instance)";
            foreach (PostProcessEffectSettings s in src.settings)
                if (s != null) p.settings.Add(Object.Instantiate(s));
            return p;
        }
    }

    [Serializable]
    public sealed class TemporalAntialiasing
    {
        public float stationaryBlending = 0.95f;
        public float motionBlending = 0.85f;
    }

    public sealed class PostProcessLayer : MonoBehaviour
    {
        public enum Antialiasing
        {
            None,
            FastApproximateAntialiasing,
            SubpixelMorphologicalAntialiasing,
            TemporalAntialiasing,
        }

        public Antialiasing antialiasingMode = Antialiasing.None;
        public TemporalAntialiasing temporalAntialiasing = new TemporalAntialiasing();
    }
}
