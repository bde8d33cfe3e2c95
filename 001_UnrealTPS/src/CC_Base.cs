using UnityEngine;

[RequireComponent(typeof(Camera))]
[AddComponentMenu("")] // hide it from the "Add component" so users only see the "colorful" effects
public class CC_Base : MonoBehaviour
{
    public Shader shader;

    protected Material _material;

    /// <summary>
    /// Created on first use from shader and flagged HideAndDontSave, so it is neither shown in the
    /// hierarchy nor saved with the scene.
    /// </summary>
    protected Material material
    {
        get
        {
            if (_material == null)
            {
                _material = new Material(shader);
                _material.hideFlags = HideFlags.HideAndDontSave;
            }
            return _material;
        }
    }

    public static bool IsLinear()
    {
        return QualitySettings.activeColorSpace == ColorSpace.Linear;
    }

    protected virtual void Start()
    {
        // Disable the image effect if the shader can't run on the users graphics card
        if (!SystemInfo.supportsImageEffects)
        {
            enabled = false;
            return;
        }

        // A missing or unsupported shader disables the effect before any material is built from
        // it.
        if (!shader || !shader.isSupported)
        {
            enabled = false;
        }
    }

    /// <summary>
    /// The material is destroyed here and rebuilt by the getter if the effect is enabled again.
    /// </summary>
    protected virtual void OnDisable()
    {
        if (_material)
        {
            DestroyImmediate(_material);
        }
    }
}
