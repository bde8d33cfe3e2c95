/*
 * Copies the ten UV settings of a pb_UV into a new instance, so the copy's fields can be set later
 * without touching the original's.
 */
using ProBuilder2.Common;
using UnityEngine;
using static helperPTW_SA;

public static class pb_UVExtensions
{
    public static pb_UV Clone(this pb_UV pb_UV)
    {
        return new pb_UV()
        {
            anchor = pb_UV.anchor,
            fill = pb_UV.fill,
            flipU = pb_UV.flipU,
            flipV = pb_UV.flipV,
            localPivot = pb_UV.localPivot,
            offset = pb_UV.offset,
            rotation = pb_UV.rotation,
            scale = pb_UV.scale,
            swapUV = pb_UV.swapUV,
            useWorldSpace = pb_UV.useWorldSpace,
        };
    }
}
