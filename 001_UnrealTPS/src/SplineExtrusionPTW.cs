/*
 * Sweeps a 2D shape along a path spline into a tube mesh. GetPath samples the SplinePTW once per
 * node except the last, producing OrientedPoints. GenerateMesh places the shape at each sample and
 * stitches consecutive loops into quads. It does this twice, once with the shape in order and once
 * reversed, using one index list, then merges both results into one mesh. The path samples and the
 * spline are returned through out parameters.
 */
using System.Collections.Generic;
using UnityEngine;


public static class SplineExtrusionPTW
{
    static List<OrientedPoint> GetPath(SplinePTW spline, Vector3 OffsetPath)
    {
        List<OrientedPoint> pts = new List<OrientedPoint>();
        // Produces node count minus one samples, at parameters 0 to count−2. Fewer than two nodes
        // gives an empty path.
        for (int i = 0; i < spline.nodes.Count - 1; i++)
        {
            Vector3 pos = spline.GetLocationAlongSpline(i);

            Quaternion rot = (CubicBezierCurvePTW.GetRotationFromTangent(spline.GetTangentAlongSpline(i)));

            pts.Add(new OrientedPoint(pos,OffsetPath, rot));
        }

        return pts;
    }

    public static Mesh GenerateMesh(List<Vector3> PathSplineLocal, BezierCurveController Path2, float TextureScale, List<Vector3> Shape, Vector3 OffsetPath,out List<OrientedPoint> pathOrientado,out SplinePTW  SplinePTW)
    {
        int Ancho = Shape.Count;
        List<Vector3> Shape2 = new List<Vector3>();
        // The same points in reverse order. Because they use the same index list, their triangles
        // wind the other way, so this copy faces opposite the first.
        for (int i = Ancho - 1; i >= 0; i--)
        {
            Shape2.Add(Shape[i]);
        }
        
        OffsetPath = Vector3.zero;

        SplinePTW sp = new SplinePTW(PathSplineLocal, Path2);

        SplinePTW = sp;         

        List<Vertex> points = Shape2ShapeVertex(Shape);
        List<Vertex> points2 = Shape2ShapeVertex(Shape2);

        Mesh mesh1 = new Mesh();
        Mesh mesh2 = new Mesh();

        List<OrientedPoint> path = GetPath(sp,OffsetPath);

        pathOrientado = path;

          int pointsCount = points.Count;
          int pathSteps = path.Count - 1;
          int pathCount = path.Count;

          int edgeLoops = path.Count;
          int vertsInShape = pointsCount;

          List<int> triangleList = new List<int>(pointsCount * 2 * pathSteps * 3);

          Vector3[] verts = new Vector3[edgeLoops * vertsInShape];
          Vector3[] normals = new Vector3[edgeLoops * vertsInShape];
          Vector2[] us = new Vector2[edgeLoops * vertsInShape];
          
          Vector3[] verts2 = new Vector3[edgeLoops * vertsInShape];
          Vector3[] normals2 = new Vector3[edgeLoops * vertsInShape];
          Vector2[] us2 = new Vector2[edgeLoops * vertsInShape];
        
          
        // Filled from the last slot downward, so path sample 0 with shape point 0 ends up at the
        // end of the arrays.
        int vertIndex = verts.Length - 1;

        Ancho = path.Count;
        for (int i = 0; i < Ancho; i++)
        {

            OrientedPoint currentPoint = path[i];
            Vertex currentVertex;

            Vertex currentVertex2;           

            int pointsCount2 = points.Count;
            for (int j = 0; j < pointsCount2; j++)
            {

                currentVertex = points[j];
                verts[vertIndex] = currentPoint.LocalToWorld(currentVertex.point); 
                normals[vertIndex] = currentPoint.LocalToWorldDirection(currentVertex.normal);
                // The v coordinate is the sample index divided by the sample count, times
                // TextureScale. Four samples with scale 2 give 0, 0.5, 1, 1.5.
                us[vertIndex] = new Vector2(currentVertex.uCoord, i / (float)pathCount * TextureScale);

                currentVertex2 = points2[j];
                verts2[vertIndex] = currentPoint.LocalToWorld(currentVertex2.point);
                normals2[vertIndex] = currentPoint.LocalToWorldDirection(currentVertex2.normal);
                us2[vertIndex] = new Vector2(currentVertex2.uCoord, i / (float)pathCount * TextureScale);

                vertIndex--;
            }
        }

        vertIndex = 0;
        int pointsCountInverz = points.Count;
        for (int i = 0; i < pathSteps; i++)
        {
            for (int j = 0; j < pointsCount; j++)
            {
            
                // On the last shape point, the step jumps back to the first point of the same
                // loop, which closes the tube. With 5 points, j 4 gives −4.
                int inverz =  j == pointsCountInverz-1 ? -(pointsCountInverz-1) : 1;
                //0, 0, 1,
                int faceC = vertIndex + vertsInShape;
                int faceA = vertIndex;
                int faceB = vertIndex + inverz;   
            
                //1, 0, 0, 
                int faceD = vertIndex + inverz + vertsInShape;

                triangleList.Add(faceB);
                triangleList.Add(faceA);
                triangleList.Add(faceC);

                triangleList.Add(faceC);
                triangleList.Add(faceD);
                triangleList.Add(faceB);


                vertIndex++;
            }
        }

        mesh2.Clear();
        mesh2.vertices = verts;
        mesh2.normals = normals;
        mesh2.uv = us;
        mesh2.triangles = triangleList.ToArray();
        mesh1.Clear();
        mesh1.vertices = verts2;
        mesh1.normals = normals2;
        mesh1.uv = us2;
        // Both vertex arrays share the same layout, so one index list serves both.
        mesh1.triangles = mesh2.triangles;

        // Apply the settings
        CombineInstance[] combine1 = new CombineInstance[2];
        combine1[0].mesh = mesh1;
        combine1[0].transform = Matrix4x4.identity;
        combine1[0].subMeshIndex = 0;
        combine1[1].mesh = mesh2;
        combine1[1].transform = Matrix4x4.identity;
        combine1[1].subMeshIndex = 0;
        
        Mesh m1 = new Mesh();
        // With default arguments, the two meshes merge into a single submesh.
        m1.CombineMeshes(combine1);
        return m1;
    }

    private static List<Vertex> Shape2ShapeVertex(List<Vector3> shape)
    {
        List<Vertex> Vertices = new List<Vertex>();
        int Ancho = shape.Count;
        for (int i = 0; i < Ancho; i++)
        {
            Vertex v = new Vertex(shape[i], shape[i], (Vector2)shape[i].normalized, i, Quaternion.identity,Vector3.zero,Vector2.zero);

            Vertices.Add(v);
        }

        return Vertices;
    }
}

/// <summary>
/// A path sample. LocalToWorld rotates a shape point by rotation and then adds position.
/// </summary>
public struct OrientedPoint
{
    public Vector3 position;
    public Quaternion rotation;
    public Vector3 OffsetPath;

    public OrientedPoint(Vector3 position,Vector3 OffsetPath, Quaternion rotation)
    {
        this.position = position;
        this.rotation = rotation;
        this.OffsetPath = OffsetPath;
    }

    public Vector3 LocalToWorld(Vector3 point)
    {
        return position + rotation * point;
    }

    public Vector3 LocalToWorldDirection(Vector3 dir)
    {
        return rotation * dir;
    }
}
