/*
 * Builds a subdivided ProBuilder plane in Start, then each frame moves this object along a
 * Perlin-noise path above it and paints the plane face whose center is closest. The face painted
 * last frame is reset to white before the search, so only one face is blue at a time.
 */
using UnityEngine;
using ProBuilder2.Common;

public class HighlightNearestFace : MonoBehaviour
{

    public float travel = 50f;
    public float speed = .2f;

    private pb_Object target;
    pb_Face nearest = null;

    void Start()
    {
        target = pb_ShapeGenerator.PlaneGenerator(travel, travel, 25, 25, Axis.Up, false);
        target.SetFaceMaterial(target.faces, pb_Constant.DefaultMaterial);
        // Update keeps X and Z between about 0 and travel, since PerlinNoise returns roughly 0 to
        // 1; this offset of travel/2 (25 by default) moves the plane into that region.
        target.transform.position = new Vector3(travel * .5f, 0f, travel * .5f);
        target.ToMesh();
        target.Refresh();

        Transform t = Camera.main.transform;
        t.position = new Vector3(25f, 40f, 0f);
        t.localRotation = Quaternion.Euler(new Vector3(65f, 0f, 0f));
    }

    void Update()
    {
        float time = Time.time * speed;
        // Sampling Z one unit further along the noise keeps it from copying X, and Y stays 2 units
        // above the plane.
        Vector3 p = new Vector3(Mathf.PerlinNoise(time, time) * travel, 2f, Mathf.PerlinNoise(time + 1f, time + 1f) * travel);

        transform.position = p;

        if (target == null)
        {
            DebugPTW.LogWarning("Missing the ProBuilder Mesh target!");

            return;
        }

        Vector3 pos = target.transform.InverseTransformPoint(transform.position); // translate to local space in relation to the target

        // nearest is null only on the first frame, before any face has been painted.
        if (nearest != null)
            target.SetFaceColor(nearest, Color.white);

        int num_faces = target.faces.Length;
        float dist = Mathf.Infinity;

        // Face 0 is the starting guess, so nearest is still set when no distance beats Infinity.
        nearest = target.faces[0];

        for (int i = 0; i < num_faces; i++)
        {
            float d = Vector3.Distance(pos, FaceCenter(target, target.faces[i]));

            if (d < dist)
            {
                dist = d;
                nearest = target.faces[i];
            }
        }

        target.SetFaceColor(nearest, Color.blue);

        target.RefreshColors();
    }

    /**
     *	Get the unique face center in local space.
     */
    Vector3 FaceCenter(pb_Object pb, pb_Face face)
    {
        Vector3[] vertices = pb.vertices;
        Vector3 c = Vector3.zero;

        // Each distinct vertex counts once, so corners shared by two triangles don't pull the
        // center; a quad with corner x values 0, 0, 1, 1 gives x = 0.5.
        foreach (int i in face.distinctIndices)
        {
            c.x += vertices[i].x;
            c.y += vertices[i].y;
            c.z += vertices[i].z;
        }

        float len = face.distinctIndices.Length;

        c.x /= len;
        c.y /= len;
        c.z /= len;

        return c;
    }
}
