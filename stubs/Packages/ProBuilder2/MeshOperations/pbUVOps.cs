// Stand-in for ProBuilder 2 (namespace ProBuilder2.MeshOperations): pbUVOps.FitUVs, moving a set of
// UVs into the unit square (lower-left at 0,0) and scaling them to fit it, keeping their aspect.
// Written from the callers.
using UnityEngine;

namespace ProBuilder2.MeshOperations
{
    public static class pbUVOps
    {
        public static Vector2[] FitUVs(Vector2[] uvs)
        {
            if (uvs == null || uvs.Length == 0) return uvs == null ? new Vector2[0] : uvs;
            Vector2 min = uvs[0], max = uvs[0];
            foreach (var p in uvs)
            {
                min = new Vector2(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y));
                max = new Vector2(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y));
            }
            float size = Mathf.Max(max.x - min.x, max.y - min.y);
            if (size < 1e-9f) size = 1f;
            var result = new Vector2[uvs.Length];
            for (int i = 0; i < uvs.Length; i++) result[i] = new Vector2((uvs[i].x - min.x) / size, (uvs[i].y - min.y) / size);
            return result;
        }
    }
}
