/*
 * Camera image effect that passes texture as _OverlayTex and amount as _Amount to the CC_Base
 * material. With no texture or a zero amount, the frame is copied unchanged.
 */
using System;
using UnityEngine;

[AddComponentMenu("Colorful/Blend")]
public class CC_Blend : CC_Base
{
    [Range(0.0f, 1.0f)]
    public float amount = 1f;

    public Texture texture;

    public int mode = 0;

    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        if (texture == null || amount == 0f)
        {
            Graphics.Blit(source, destination);
        }
        else
        {
            material.SetTexture("_OverlayTex", texture);
            material.SetFloat("_Amount", amount);

            // mode picks which shader pass of the material is used.
            Graphics.Blit(source, destination, material, mode);
        }
    }
}
