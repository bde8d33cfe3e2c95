// Stand-in for Ultimate Water System as the author modified it: WaterDropsIME, the water-drops camera
// effect with the author's Entrar/Salir events. Plain: shows nothing, keeps its state and raises the
// events. Written from the scripts' calls.
using System;
using UnityEngine;

public class WaterDropsIME : MonoBehaviour
{
    public event Action Entrar;
    public event Action Salir;
    public Texture2D NormalMap;
    private bool shown;
    private float intensity;

    /// <summary>Shows the drops for the water the camera entered (an AguaMeshCollider of the scene).</summary>
    public void Show(MonoBehaviour water)
    {
        if (!shown) { shown = true; Entrar?.Invoke(); }
    }

    public void Hide()
    {
        if (shown) { shown = false; Salir?.Invoke(); }
    }

    public void SetEffectsIntensity(float value)
    {
        intensity = value;
    }
}
