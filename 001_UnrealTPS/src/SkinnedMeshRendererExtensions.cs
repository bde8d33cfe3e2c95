/*
 * Copies a SkinnedMeshRenderer's lighting, shadow and occlusion settings, shared materials and
 * bone bindings onto another GameObject. It adds a SkinnedMeshRenderer there if none exists, and
 * returns it.
 */
using UnityEngine;

public static class SkinnedMeshRendererExtensions
{
    public static SkinnedMeshRenderer CopyTo(this SkinnedMeshRenderer me, GameObject GO)
    {
        SkinnedMeshRenderer smr;

        smr = GO.GetComponent<SkinnedMeshRenderer>();

        if (smr == null)
        {
            smr = GO.AddComponent<SkinnedMeshRenderer>();
        }

        smr.lightProbeUsage = me.lightProbeUsage;
        smr.reflectionProbeUsage = me.reflectionProbeUsage;
        smr.probeAnchor = me.probeAnchor;
        smr.shadowCastingMode = me.shadowCastingMode;
        smr.receiveShadows = me.receiveShadows;
        smr.motionVectorGenerationMode = me.motionVectorGenerationMode;
        smr.allowOcclusionWhenDynamic = me.allowOcclusionWhenDynamic;
        smr.SetsharedMaterials1(me.sharedMaterials);
        // The bones and root bone reference the source's Transforms, so the copy deforms with the
        // source skeleton.
        smr.rootBone = me.rootBone;
        smr.bones = me.bones;
        return smr;
    }
}
