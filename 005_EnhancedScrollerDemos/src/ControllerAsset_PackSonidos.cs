/*
 * Collects the clip of each child AudioSource when the object wakes, then disables those sources
 * so they stay silent, and registers the pack with the scene's sound bank. DameSonido returns the
 * first clip whose name matches exactly, or logs and returns null.
 */
using System.Collections.Generic;
using UnityEngine;

internal class ControllerAsset_PackSonidos : ControllerAssets
{

    public List<AudioClip> Clips = new List<AudioClip>();

    public override void Awake()
    {
        base.Awake();
        var assetscomponent = GetComponentsInChildren<AudioSource>();
        for (int i = 0; i < assetscomponent.Length; i++)
        {
            Clips.Add(assetscomponent[i].clip);
            assetscomponent[i].enabled = false;
            assetscomponent[i].playOnAwake = false;
        }
        helperPTW.escena.BancodeSonidos.AddPackSonido(this);
    }

    internal AudioClip DameSonido(string nombreSonido)
    {
        for (int i = 0;  i < Clips.Count; i++)
        {
            if (Clips[i].name == nombreSonido)
            {
                return Clips[i];
            }
        }

        Debug.Log("Sonido no encontrado :: " + nombreSonido);
        return null;
    }
}
