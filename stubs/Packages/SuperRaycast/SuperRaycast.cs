// Stand-in for SuperRaycast: rays against renderers' meshes (no colliders needed), computed for real:
// every triangle of the mesh in world space (both sides), nearest hit first. The bump/height-map
// options are kept but do not change the result. Written from the scripts' calls.
using UnityEngine;

public static class SuperRaycast
{
    public enum DataToReturn
    {
        ClosestPointOnRay,
        UV,
    }

    public static bool USE_BUMPMAP;
    public static bool USE_HEIGHTMAP;
    public static float HEIGHTMAP_SCALE = 1f;

    /// <summary>The ray against one renderer.</summary>
    public static bool Raycast(Ray ray, Renderer renderer, out RaycastHitRenderer hit)
    {
        hit = default;
        return Cast(ray, renderer, float.PositiveInfinity, ref hit);
    }

    /// <summary>The ray against one renderer; what is returned does not change the hit point here.</summary>
    public static bool Raycast(Ray ray, Renderer renderer, ref RaycastHitRenderer hit, DataToReturn data, object extra)
    {
        hit = default;
        return Cast(ray, renderer, float.PositiveInfinity, ref hit);
    }

    /// <summary>The ray against every active renderer.</summary>
    public static bool Raycast(Ray ray, ref RaycastHitRenderer hit)
    {
        return Raycast(ray, ref hit, float.PositiveInfinity, ~0);
    }

    public static bool Raycast(Ray ray, ref RaycastHitRenderer hit, float maxDistance)
    {
        return Raycast(ray, ref hit, maxDistance, ~0);
    }

    /// <summary>The ray against every active renderer on the layers of layerMask, within maxDistance.</summary>
    public static bool Raycast(Ray ray, ref RaycastHitRenderer hit, float maxDistance, int layerMask)
    {
        hit = default;
        bool any = false;
        foreach (var r in Object.FindObjectsOfType<Renderer>())
        {
            if (r == null || !r.enabled || !r.gameObject.activeInHierarchy) continue;
            if ((layerMask & (1 << r.gameObject.layer)) == 0) continue;
            var candidate = default(RaycastHitRenderer);
            if (Cast(ray, r, maxDistance, ref candidate) && (!any || candidate.distance < hit.distance))
            {
                hit = candidate;
                any = true;
            }
        }
        return any;
    }

    private static bool Cast(Ray ray, Renderer renderer, float maxDistance, ref RaycastHitRenderer hit)
    {
        if (renderer == null) return false;
        Mesh mesh = null;
        if (renderer is SkinnedMeshRenderer skinned) mesh = skinned.sharedMesh;
        else
        {
            var filter = renderer.GetComponent<MeshFilter>();
            if (filter != null) mesh = filter.sharedMesh;
        }
        if (mesh == null) return false;
        Vector3[] v = mesh.vertices;
        int[] t = mesh.triangles;
        Matrix4x4 m = renderer.transform.localToWorldMatrix;
        var w = new Vector3[v.Length];
        for (int i = 0; i < v.Length; i++) w[i] = m.MultiplyPoint3x4(v[i]);
        Vector3 o = ray.origin, d = ray.direction;
        float best = maxDistance;
        bool found = false;
        for (int i = 0; i + 2 < t.Length; i += 3)
        {
            // Möller–Trumbore, both sides.
            Vector3 a = w[t[i]], e1 = w[t[i + 1]] - a, e2 = w[t[i + 2]] - a;
            Vector3 p = Vector3.Cross(d, e2);
            float det = Vector3.Dot(e1, p);
            if (Mathf.Abs(det) < 1e-9f) continue;
            float inv = 1f / det;
            Vector3 s = o - a;
            float u = Vector3.Dot(s, p) * inv;
            if (u < 0f || u > 1f) continue;
            Vector3 q = Vector3.Cross(s, e1);
            float vv = Vector3.Dot(d, q) * inv;
            if (vv < 0f || u + vv > 1f) continue;
            float dist = Vector3.Dot(e2, q) * inv;
            if (dist < 0f || dist > best) continue;
            best = dist;
            found = true;
        }
        if (!found) return false;
        hit.hit = true;
        hit.distance = best;
        hit.point = o + d * best;
        hit.gameObject = renderer.gameObject;
        return true;
    }
}
