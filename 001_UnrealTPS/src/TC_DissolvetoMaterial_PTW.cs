/*
 * Holds two helpers, one for fractured objects and one for dissolve materials.
 * FragmentoDeshabilitado takes the rigidbody, collider and renderer from a RayfireRigid, destroys
 * that component, and then switches the fragment's physics on or off. Its Update counts a lifetime
 * down and switches the physics off once it drops below zero. Material2Disolve pairs an original
 * material with a dissolve version, matches by shader name, and copies the render queue across.
 */
using UnityEngine;

public class FragmentoDeshabilitado
{
    public Rigidbody RB;
    public Collider MC;
    public MeshRenderer MR;
    public bool Enabled;
    public float TiempoVida = 10f;

    public FragmentoDeshabilitado(RayFire.RayfireRigid RF)
    {
        RB = RF.physics.rigidBody;
        MC = RF.physics.meshCollider;
        MR = RF.meshRenderer;
        GameObject.Destroy(RF);
    }

    public void Update()
    {
        TiempoVida -= Time.deltaTime;
        if (TiempoVida < 0)
            Deshabilitar();
    }

    internal void Habilitar()
    {
        MC.enabled = true;
        RB.isKinematic = false;
        Enabled = true;
        TiempoVida = 5f;
    }

    internal void Deshabilitar()
    {
        MC.enabled = false;
        RB.isKinematic = true;
        Enabled = false;
        TiempoVida = 5f;
    }
}

[System.Serializable]
public class Material2Disolve
{
    public Material MatOriginal;
    public Material MaterialDisolve;

    public bool EsEste(Material materialOriginal)
    {
        if (MatOriginal.shader.name == materialOriginal.shader.name)
        {
            return true;
        }
        return false;
    }

    public string[] Keywords = new string[0];

    /// <summary>
    /// Añadimos el queue del material original. 
    /// </summary>
    /// <param name="matdestino"> Es el material que modificamos</param>
    public void ComprobarKeyWordsActivas(Material MaterialSource, ref Material matdestino)
    {
        matdestino.renderQueue = MaterialSource.renderQueue;
    }
}
