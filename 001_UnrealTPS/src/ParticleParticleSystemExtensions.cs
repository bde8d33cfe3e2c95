/*
 * Writes newsize.x and newsize.y into the start-size curve's constant minimum and maximum. The
 * curve is a struct copy, so it is assigned back to startSize.
 */
using UnityEngine;

public static class ParticleParticleSystemExtensions
{
    public static void SizePTW(this ParticleSystem obj, Vector2 newsize)
    {
        ParticleSystem.MainModule PSmain = obj.main;
        ParticleSystem.MinMaxCurve PSmmc = PSmain.startSize;
        PSmmc.constantMin = newsize.x;
        PSmmc.constantMax = newsize.y;

        PSmain.startSize = PSmmc;
    }
}
