// Stand-in for ProBuilder 2: internal helper of this stand-in (not a ProBuilder type): the planar UV
// projection of one face. The face is projected on the axis plane nearest its normal, then its
// pb_UV settings apply: rotation (degrees, about the UV bounds' centre), fill (Fit/Stretch into
// 0..1), scale (the texture's size in units: UVs are divided by it), flips, swap, offset.
using UnityEngine;

namespace ProBuilder2.Common
{
    internal static class pb_UVProjection
    {
        internal static void Project(pb_Object pb, pb_Face face, Vector2[] uvs)
        {
            int[] idx = face.distinctIndices;
            if (idx.Length == 0) return;
            Vector3[] v = pb.vertices;
            Vector3 n = pb_Math.Normal(pb, face);
            var settings = face.uv ?? new pb_UV();
            var p = new Vector2[idx.Length];
            for (int k = 0; k < idx.Length; k++)
            {
                Vector3 pos = v[idx[k]];
                if (settings.useWorldSpace) pos = pb.transform.TransformPoint(pos);
                p[k] = Planar(pos, n);
            }

            Vector2 min = p[0], max = p[0];
            foreach (var q in p) { min = Vector2.Min(min, q); max = Vector2.Max(max, q); }
            Vector2 center = (min + max) * 0.5f;
            if (settings.rotation != 0f)
            {
                float r = settings.rotation * Mathf.Deg2Rad, c = Mathf.Cos(r), s = Mathf.Sin(r);
                for (int k = 0; k < p.Length; k++)
                {
                    Vector2 d = p[k] - center;
                    p[k] = center + new Vector2(d.x * c - d.y * s, d.x * s + d.y * c);
                }
                min = p[0]; max = p[0];
                foreach (var q in p) { min = Vector2.Min(min, q); max = Vector2.Max(max, q); }
            }
            if (settings.fill != pb_UV.Fill.Tile)
            {
                Vector2 size = max - min;
                float sx = size.x > 1e-6f ? size.x : 1f, sy = size.y > 1e-6f ? size.y : 1f;
                if (settings.fill == pb_UV.Fill.Fit) { float m = Mathf.Max(sx, sy); sx = m; sy = m; }
                for (int k = 0; k < p.Length; k++) p[k] = new Vector2((p[k].x - min.x) / sx, (p[k].y - min.y) / sy);
            }
            for (int k = 0; k < p.Length; k++)
            {
                Vector2 q = p[k];
                if (Mathf.Abs(settings.scale.x) > 1e-6f) q.x /= settings.scale.x;
                if (Mathf.Abs(settings.scale.y) > 1e-6f) q.y /= settings.scale.y;
                if (settings.flipU) q.x = -q.x;
                if (settings.flipV) q.y = -q.y;
                if (settings.swapUV) q = new Vector2(q.y, q.x);
                q += settings.offset;
                uvs[idx[k]] = q;
            }
        }

        private static Vector2 Planar(Vector3 p, Vector3 n)
        {
            float ax = Mathf.Abs(n.x), ay = Mathf.Abs(n.y), az = Mathf.Abs(n.z);
            if (ax >= ay && ax >= az) return new Vector2(n.x > 0 ? p.z : -p.z, p.y);
            if (ay >= az) return new Vector2(n.y > 0 ? -p.x : p.x, p.z);
            return new Vector2(n.z > 0 ? -p.x : p.x, p.y);
        }
    }
}
