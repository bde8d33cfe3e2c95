/*
 * Turns a RakuroObject's profile into a lathe mesh written into the caller's Mesh. Build shifts
 * the spline vertices so the spline's world position becomes the revolution axis and optionally
 * reverses them. It then sets the shared RevolutionPI. CreateRevolutionMesh sweeps the profile
 * around the vertical axis in horizontalResolution steps and shifts the result back by Offset.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public static class RokuroPTW
{
    /// <summary>
    /// Twice the fraction of a full turn. Build sets it and CreateRevolutionMesh multiplies it by
    /// PI, so it must be set before each sweep.
    /// </summary>
    static float RevolutionPI = 2f;
    public static Mesh Build(RakuroObject RakuroObject, Mesh mesh, Vector2 uvOffset, bool flatSection = false, bool flatRotation = false, int horizontalResolution = 16
        , bool reverse = false, bool enableSubmesh = true,float RevolutionAngle =360)
    {
        // Clearing first lets the reused mesh take a vertex array of a new size without its old
        // triangles indexing past the end.
        mesh.Clear();
        // With RevolutionAngle 90 this is 0.5, so each of 16 steps turns PI*0.5/16 and the last
        // ring lands at a quarter turn.
        RevolutionPI = 2f * (RevolutionAngle / 360f);


        //Offset para partir del centro de la curva y no del vector 0(local)
        RakuroObject.Offset = RakuroObject.Spline.transform.position;

        //Points
        Vertex[] points = RakuroObject.Spline.Vertices.ToArray();

        //Offset
        for (int i = 0; i < points.Length; i++)
        {
            points[i].point -= RakuroObject.Offset;
        }

        // Reverse the array if need be
        if (reverse)
        {
            Vertex[] temp = new Vertex[points.Length];

            for (int j = 0; j < points.Length; j++)
                temp[j] = points[points.Length - j - 1];

            points = temp;
        }

        return CreateRevolutionMesh(points, flatSection, flatRotation, horizontalResolution, uvOffset, RakuroObject.Offset, mesh);
    }

    static Mesh CreateRevolutionMesh(Vertex[] points, bool bFlatSection, bool bFlatRotation,
                                     int horizontalResolution, Vector2 uvOffset, Vector3 Offset, Mesh mesh)
    {        
        int pointTotal = points.Length;

        // Generate a cross-section from the control points
        Vertex[] vertexList = points;
        Vertex[] normalList = new Vertex[pointTotal];
        float[] vCoordList = new float[pointTotal + 1];

        // v coordinates for the cross-section
        vCoordList[0] = 0;

        // Running edge length around the closed profile, with the last term closing back to point
        // 0, then divided by the total. A unit square gives 0, 0.25, 0.5, 0.75, 1.
        for (int i = 1; i < pointTotal + 1; i++)
            vCoordList[i] = vCoordList[i - 1] + (vertexList[i % pointTotal].point - vertexList[i - 1].point).magnitude;

        float length = vCoordList[pointTotal];

        for (int i = 0; i < pointTotal + 1; i++)
            vCoordList[i] /= length;
        
        // Determine if the section is reversed
        bool reverseNormals = false;
        float sum = 0;

        for (int i = 0; i < points.Length; i++)
            sum += points[i].point.x;

        // A profile whose x values sum below zero would get inward-facing normals after revolving,
        // so they are flipped.
        reverseNormals = sum < 0;

        // Determine the cross-sectional normals
        for (int i = 0; i < pointTotal; i++)
        {
            int r = (i + 1) % pointTotal;
            int l = (i - 1 + pointTotal) % pointTotal;

            // A flat section takes each normal from its own outgoing edge. A smooth section takes
            // it from the chord between both neighbours, which is perpendicular to their average
            // direction.
            if (bFlatSection)
            {
                Vector2 segmentDirection = (Vector2)(points[r].point - points[ i ].point);
                normalList [i].point= new Vector2 (-segmentDirection.y, segmentDirection.x).normalized;
            }
            else
            {
                Vector2 segmentDirection = (Vector2)(points[r].point - points[l].point);
                normalList[i].point= new Vector2(-segmentDirection.y, segmentDirection.x).normalized;
            }

            if (reverseNormals)
                normalList[i].point= -normalList[i].point;
        }

        // Flat modes double each vertex so that neighbouring faces keep separate normals. Smooth
        // modes add one closing column or ring whose uv reaches 1. With 4 points and 16 smooth
        // steps, this gives 5 × 17 = 85 vertices.
        int total_c = bFlatSection ? pointTotal * 2 : pointTotal + 1;
        int total_v = bFlatRotation ? horizontalResolution * 2 : horizontalResolution + 1;
        int total = total_c * total_v;
        
        Vector3[] vertices = new Vector3[total];
        Vector3[] normals = new Vector3[total];
        Vector2[] uvs = new Vector2[total];
        Color[] colors = new Color[total];
        
        // Generate the mesh by rotating the cross-section along a circle around the z-axis
        for (int cross = 0; cross < total_v; cross++)
        {
            // In flat rotation, rings come in pairs at the same angle. Cross 1 and cross 2 both
            // sit at step 1, while their normals use steps 0 and 1, which gives each face a single
            // normal.
            int h1 = bFlatRotation ? (cross + 1) / 2 : cross;
            int h2 = bFlatRotation ? cross / 2 : cross % horizontalResolution;

            // The angle of the cutting arc
            float angle = h1 * Mathf.PI * RevolutionPI / horizontalResolution;
            float normalAngle = bFlatRotation ? h2 * Mathf.PI * RevolutionPI / horizontalResolution : angle;

            // u coordinate for the texture
            float uCoord = (float)(bFlatRotation ? (cross + 1) / 2 : cross % total_v) / horizontalResolution;
            uCoord += uvOffset.x;

            // Generate a loop of vertices to form a circle
            for (int m = 0; m < total_c; m++)
            {
                int id = cross * total_c + m;
                
                int id_c1 = bFlatSection ? (m + 1) % total_c / 2 : (m % pointTotal);
                int id_c2 = bFlatSection ? m / 2 : (m % pointTotal);

                // v coordinate for the texture
                float vCoord = vCoordList[bFlatSection ? (m + 1) / 2 : m];
                vCoord += uvOffset.y;

                float x_point = vertexList[id_c1].point.x;
                float y_point = vertexList[id_c1].point.y;
                
                // Swings the profile's x into the x–z plane and keeps y, so the profile turns
                // around the vertical axis through Offset.
                vertices[id] = new Vector3(x_point * Mathf.Cos(angle), y_point, x_point * Mathf.Sin(angle)) + Offset;

                float x_normal = normalList[id_c2].point.x;
                float y_normal = normalList[id_c2].point.y;

                normals[id] = new Vector3(x_normal * Mathf.Cos(normalAngle), y_normal, x_normal * Mathf.Sin(normalAngle)).normalized;
                uvs[id] = new Vector2(uCoord, vCoord);
                colors[id] = Color.white;
            }
        }

        // triangles
        int[] triangles = new int[horizontalResolution * pointTotal * 6];
        
        // Generate the indices
        // Connect the vertices by looping around the circle and connecting the cross-sections
        for (int h = 0; h < horizontalResolution; h++)
        {
            for (int crossList = 0; crossList < pointTotal; crossList++)
            {
                int ti = (h * pointTotal + crossList) * 6;
                // First corner of this quad; k1 is the same corner on the next ring. In smooth
                // mode with 5 columns, h 2 and crossList 3 give j 13 and k1 18.
                int j = (bFlatRotation ? 2 : 1) * total_c * h + (bFlatSection ? 2 : 1) * crossList;
                int k1 = j + total_c;

                triangles[ti] = j;
                triangles[ti + 2] = j + 1;
                triangles[ti + 1] = k1;

                triangles[ti + 3] = k1 + 1;
                triangles[ti + 5] = k1;
                triangles[ti + 4] = j + 1;
            }
        }

        mesh.vertices = vertices;
        mesh.normals = normals;
        mesh.uv = uvs;
        mesh.colors = colors;

        mesh.SetTriangles(triangles, 0);
        
        return mesh;
    }

    
    
    
   
}
