// Stand-in for IMDraw (immediate-mode debug drawing): IMDraw, the shapes the scripts draw each frame.
// Plain: nothing is drawn; the spheres asked for in the latest frame that drew any are kept (Spheres), as a user would see
// them. Written from the scripts' calls.
using System.Collections.Generic;
using UnityEngine;

public static class IMDraw
{
    public static void Line3D(Vector3 from, Vector3 to, Color color, float duration = 0f) { }
    public static void Ray3D(Ray ray, float length, Color color, float duration = 0f) { }
    public static void Box3D(Vector3 center, Vector3 size, Color color, float duration = 0f, Material material = null) { }
    public static void Box3D(Vector3 center, Quaternion rotation, Vector3 size, Color color) { }
    public static void Sphere3D(Vector3 center, float radius, Color color, float duration = 0f) { Sphere(center, radius, color); }
    public static void WireSphere3D(Vector3 center, float radius, Color color, float duration = 0f) { Sphere(center, radius, color); }
    public static void Quad3D(Vector3 center, Quaternion rotation, float width, float height, IMDrawAxis axis, Color color) { }
    public static void Grid3D(Vector3 center, Quaternion rotation, float width, float height, int cellsX, int cellsY, Color color) { }
    public static void Capsule3D(Vector3 center, Quaternion rotation, float height, float radius, IMDrawAxis axis, Color color) { }
    public static void WireCapsule3D(Vector3 center, Quaternion rotation, float height, float radius, IMDrawAxis axis, Color color) { }
    public static void Cone3D(Vector3 origin, Quaternion rotation, float length, float angle, IMDrawAxis axis, Color color) { }
    public static void WireCone3D(Vector3 origin, Quaternion rotation, float length, float angle, IMDrawAxis axis, Color color) { }
    public static void WireDisc3D(Vector3 center, Quaternion rotation, float radius, IMDrawAxis axis, Color color, float duration = 0f) { }
    public static void TextMesh(Vector3 position, Quaternion rotation, float size, Color color, string text) { }
    public static void Bounds(Bounds bounds, Color color) { }
    public static void Collider(Collider collider, Color color) { }

    // Stand-in only: the spheres (solid and wire) of the latest frame that drew any: centre, radius, colour.
    public static readonly List<(Vector3 center, float radius, Color color)> Spheres = new List<(Vector3 center, float radius, Color color)>();
    static int s_Frame = -1;

    static void Sphere(Vector3 center, float radius, Color color)
    {
        if (Time.frameCount != s_Frame) { s_Frame = Time.frameCount; Spheres.Clear(); }
        Spheres.Add((center, radius, color));
    }
}
