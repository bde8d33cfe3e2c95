/*
 * Copies a MeshRenderer's lighting, shadow, motion-vector and occlusion settings and its shared
 * material array onto another GameObject. It reuses a MeshRenderer already there or adds one, and
 * returns that target.
 */
using UnityEngine;

public static class MeshRendererExtensions
{
    public static MeshRenderer CopyTo(this MeshRenderer me, GameObject GO)
    {
        MeshRenderer smr;

        smr = GO.GetComponent<MeshRenderer>();

        if (smr == null)
        {
            smr = GO.AddComponent<MeshRenderer>();
        }

        smr.lightProbeUsage = me.lightProbeUsage;

        smr.reflectionProbeUsage = me.reflectionProbeUsage;

        smr.probeAnchor = me.probeAnchor;
        smr.shadowCastingMode = me.shadowCastingMode;
        smr.receiveShadows = me.receiveShadows;
        smr.motionVectorGenerationMode = me.motionVectorGenerationMode;
        smr.allowOcclusionWhenDynamic = me.allowOcclusionWhenDynamic;

        // These are shared materials, so the copy uses the same Material assets as the source.
        smr.SetsharedMaterials1(me.sharedMaterials);

        return smr;
    }
}
