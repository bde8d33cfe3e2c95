/*
 * Camera image effect. With a nonzero amount it sets _Amount on the shader material from CC_Base
 * and blits through it; at zero it copies the frame unchanged.
 */
using System;
using UnityEngine;

[AddComponentMenu("Colorful/Bleach Bypass")]
public class CC_BleachBypass : CC_Base
{
    [Range(0.0f, 1.0f)]
    public float amount = 1f;

    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        if (amount == 0f)
        {
            Graphics.Blit(source, destination);
        }
        else
        {
            material.SetFloat("_Amount", amount);
            Graphics.Blit(source, destination, material);
        }
    }
}
