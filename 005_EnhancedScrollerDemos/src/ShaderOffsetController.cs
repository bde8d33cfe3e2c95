/*
 * Scrolls a material's main texture offset by OffsetAdd per second, taking the MeshRenderer's
 * shared material when none is set, so every renderer sharing that material scrolls too.
 */
using UnityEngine;

public class ShaderOffsetController : MonoBehaviour
{
    public Material Material;
    public Vector2 OffsetAdd;
    public MeshRenderer MR;
    void Update()
    {
        Init();
        if (Material != null)
        {
            Material.mainTextureOffset += OffsetAdd * Time.deltaTime;
        }
    }

    public void Init()
    {
        if (MR == null || Material == null)
        {
            MR = GetComponent<MeshRenderer>();
            if (MR != null)
            {
                Material = MR.sharedMaterial;
            }
        }
    }

    internal void SincronizarCon(ShaderOffsetController sOCRoadDirection)
    {
        Init();
        sOCRoadDirection.Init();
        // Both controllers need a material; copying the offset and the speed keeps them scrolling
        // in step.
        Material.mainTextureOffset= sOCRoadDirection.Material.mainTextureOffset;
        OffsetAdd = sOCRoadDirection.OffsetAdd;
    }
}
