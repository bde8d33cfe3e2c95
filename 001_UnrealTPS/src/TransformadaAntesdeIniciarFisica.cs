/*
 * Records a transform's parent and pose before physics starts, optionally moves it under
 * HelperCache.RootObject, and registers itself with HelperCache. ExitPlayMode reattaches the
 * recorded parent, then writes the saved pose back.
 */
using System.ComponentModel.Design;
using UnityEngine;
using UnityEngine.Rendering;
using Vector3 = UnityEngine.Vector3;
using PorralCore;
using Physics = PhysicsPTW;
using RayFire;

public class TransformadaAntesdeIniciarFisica
{
    public Transform Hijo;
    public Transform Padre;
    public TransformPTW Transform;

    public TransformadaAntesdeIniciarFisica( Transform Hijo, bool Desvincular)
    {
        Padre = Hijo.parent;
        this.Hijo = Hijo;
        Transform = new TransformPTW(Hijo);
        if( Desvincular )
        {
            Hijo.SetParent(HelperCache.RootObject);
        }
        HelperCache.TransformadasFisicaActivaAdd(this);
    }

    public void ExitPlayMode()
    {
        Hijo.SetParent(Padre);
        Transform.ToTransform(Hijo);
    }
}
