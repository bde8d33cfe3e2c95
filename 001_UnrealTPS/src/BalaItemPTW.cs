/*
 * Serializable settings for one projectile: optional hit and expiry effects, physics or raycast
 * mode, visibility after finishing, and launch velocity, with each effect keeping a prefab and its
 * lifetime.
 */
using System;
using UnityEngine;
[Serializable]
public class BalaItemPTW
{

    public ExplosionBalaPTW Explosion;
    public ExplosionBalaPTW Muerte;

    public bool Fisica;
    public bool VisibleAlFinalizar=true;

    public Vector3 Velocidad=Vector3.forward;
}

[Serializable]
public class ExplosionBalaPTW
{
    public GameObject Explosion;
    [NonSerialized]
   internal Transform Padre;

    /// <summary>
    /// Puts the effect object back under Padre at the parent's origin.
    /// </summary>
    internal void RestaurarPadre()
    {
        Explosion.transform.parent = Padre;
        Explosion.transform.localPosition = Vector3.zero;
    }

    public float TiempoVida = 0.5f;
}
