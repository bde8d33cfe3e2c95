using HurricaneVR.Framework.ControllerInput;
using HurricaneVR.Framework.Core.Grabbers;
using HurricaneVR.Framework.Core.Player;
using HurricaneVR.Framework.Shared;
using System.ComponentModel.Design;
using UnityEngine;
using UnityEngine.Rendering;
using Vector3 = UnityEngine.Vector3;
using KriptoFX.WaterEffects;
using MinijuegosPTW;
using PorralCore;
using VIDE_Data;
using PorralClipeo;
using Physics = PhysicsPTW;
using DrariTix;
using HurricaneVR.Framework.ControllerInput.Trackers;
using RayFire;

/// <summary>
/// Wraps a RayfireRigid. Construction records its parent and transform and moves it under
/// HelperCache.RootObject.
/// </summary>
public class RayFireRigidActivado
{
    public RayFire.RayfireRigid RayFire;
    public RayFireRigidActivado(RayfireRigid rayFire)
    {
        RayFire = rayFire;
        new TransformadaAntesdeIniciarFisica(RayFire.transform, true);
    }

    /// <summary>
    /// Resets the rigid, stops its coroutines, and marks it uninitialized and excluded from
    /// physics.
    /// </summary>
    internal void ExitPlayMode()
    {
        RayFire.ResetRigid();
        RayFire.StopAllCoroutines();
        RayFire.initialized = false;
        RayFire.physics.exclude = true;
        RayFire.activation.Reset();
    }
}
