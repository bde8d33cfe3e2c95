/*
 * Wraps a RayfireRigid: construction records its transform and moves it under
 * HelperCache.RootObject, and ExitPlayMode resets the rigid, stops its coroutines and marks it
 * uninitialised and excluded from physics.
 */
using System.ComponentModel.Design;
using UnityEngine;
using UnityEngine.Rendering;
using Vector3 = UnityEngine.Vector3;
using PorralCore;
using Physics = PhysicsPTW;
using RayFire;

public class RayFireRigidActivado
{
    public RayFire.RayfireRigid RayFire;
    public RayFireRigidActivado(RayfireRigid rayFire)
    {
        RayFire = rayFire;
        // Not stored here; its constructor registers it with HelperCache.
        new TransformadaAntesdeIniciarFisica(RayFire.transform, true);
    }

    internal void ExitPlayMode()
    {
        RayFire.ResetRigid();
        RayFire.StopAllCoroutines();
        RayFire.initialized = false;
        RayFire.physics.exclude = true;
        RayFire.activation.Reset();
    }
}
