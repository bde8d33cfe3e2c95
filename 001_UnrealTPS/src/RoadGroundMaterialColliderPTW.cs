/*
 * Lets listeners adjust the ground material of a road section. The impacted collider's index in
 * Colliders is passed to UpdateMaterialGroud together with the material by reference.
 */
using EVP;
using UnityEngine;
using System.Collections.Generic;

public class RoadGroundMaterialColliderPTW : MonoBehaviour
{
    public delegate void UpdateMaterialConPropiedadesFisicasTramo(int punto, ref GroundMaterial GroundMaterial);
    public event UpdateMaterialConPropiedadesFisicasTramo UpdateMaterialGroud;

    public List<MeshCollider> Colliders = new List<MeshCollider>();
    internal void UpdateFisicaMaterial(Collider Col, ref GroundMaterial m_impactedGroundMaterial)
    {
        // Nothing is raised when the collider is not in the list or when no handler is attached.
        var fi = Colliders.FindIndex(e => e==Col);
        if(fi != -1 && UpdateMaterialGroud != null)
        {
            UpdateMaterialGroud(fi, ref m_impactedGroundMaterial);
        }
    }
}
