using UnityEngine;


/// <summary>
/// The cross-sections come from the collider's paths, one submesh or merged part per path.
/// </summary>
[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(PolygonCollider2D))]
public class Rokuro : MonoBehaviour {

	// The number of verts for the cylinder
	// Curves that have a small radius will look better with a low resolution
	// Where as curves that have a large radius will require a higher resolution
	public int horizontalResolution = 16;
	
	// Enable submesh generation
	public bool enableSubmesh = true;
	
	// Texture offset
	public Vector2 uvOffset = Vector2.zero;

    public bool flatSection, flatRotation, reverse;
    
    //Para editor funcionalidad separada de update mesh
    public void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.white;

        Gizmos.DrawLine(transform.position - Vector3.up*5, transform.position + Vector3.up * 5);
    }

    [ContextMenu("Build")]
    public void Build()
    {
        PolygonCollider2D polygonCollider2D = GetComponent<PolygonCollider2D>();

        // With no paths nothing is built and the current mesh is left as it is.
        if (polygonCollider2D.pathCount > 0)
        {
            Mesh mesh = GetComponent<MeshFilter>().sharedMesh;
            // The previous mesh is destroyed before being replaced, since a mesh made with new
            // Mesh() is not freed when the filter drops it.
            if(!mesh.IsNull())
                DestroyImmediate(mesh);

            mesh = new Mesh();

            // Create submeshes
            CombineInstance[] combine = new CombineInstance[polygonCollider2D.pathCount];

            // Generate the mesh
            for (int i = 0; i < polygonCollider2D.pathCount; i++)
            {
                Vector2[] points = polygonCollider2D.GetPath(i);

                // Add the collider offset
                for (int j = 0; j < points.Length; j++)
                    points[j] += polygonCollider2D.offset;

                // Reverse the array if need be
                if (reverse)
                {
                    // Reversing the point order flips the side the normals and triangles face.
                    Vector2[] temp = new Vector2[points.Length];

                    for (int j = 0; j < points.Length; j++)
                        temp[j] = points[points.Length - j - 1];

                    points = temp;
                }

                // Create the mesh
                Mesh m = CreateRevolutionMesh(points, flatSection, flatRotation, horizontalResolution, uvOffset);

                // Apply the settings
                combine[i].mesh = m;
                // Identity transform keeps each path's mesh where it was generated.
                combine[i].transform = Matrix4x4.identity;
                combine[i].subMeshIndex = 0;
            }
            mesh.subMeshCount = polygonCollider2D.pathCount;
            // mergeSubMeshes is the inverse of enableSubmesh, so with enableSubmesh each path
            // becomes its own submesh.
            mesh.CombineMeshes(combine, !enableSubmesh);

            GetComponent<MeshFilter>().sharedMesh = mesh;
        }
    }

    // Creates a revolution mesh with a custom cross section
    static Mesh CreateRevolutionMesh(Vector2[] points, bool bFlatSection, bool bFlatRotation, 
                                        int horizontalResolution, Vector2 uvOffset)
    {        
        Mesh mesh = new Mesh();
        int pointTotal = points.Length;

        // Generate a cross-section from the control points
        Vector2[] vertexList = points;
        Vector2[] normalList = new Vector2[pointTotal];
        // One extra entry closes the loop: the last distance runs from the last point back to
        // point 0. A unit square of 4 points gives 0,1,2,3,4, normalized to 0,.25,.5,.75,1.
        float[] vCoordList = new float[pointTotal + 1];

        // v coordinates for the cross-section
        vCoordList[0] = 0;

        for (int i = 1; i < pointTotal + 1; i++)
            vCoordList[i] = vCoordList[i - 1] + (vertexList[i % pointTotal] - vertexList[i - 1]).magnitude;

        // Needs at least two distinct points; a zero total length turns every v coordinate into
        // NaN.
        float length = vCoordList[pointTotal];

        for (int i = 0; i < pointTotal + 1; i++)
            vCoordList[i] /= length;
        
        // Determine if the section is reversed
        bool reverseNormals = false;
        float sum = 0;

        for (int i = 0; i < points.Length; i++)
            sum += points[i].x;

        // The sign of the summed x decides whether normals are flipped, so a profile drawn on the
        // negative x side still gets outward normals.
        reverseNormals = sum < 0;

        // Determine the cross-sectional normals
        for (int i = 0; i < pointTotal; i++)
        {
            // Indices wrap, treating the section as closed: point 0's left neighbour is the last
            // point.
            int r = (i + 1) % pointTotal;
            int l = (i - 1 + pointTotal) % pointTotal;

            // Flat sections take the normal of the segment to the next point (hard edges); smooth
            // ones use the chord between both neighbours.
            if (bFlatSection)
            {
                Vector2 segmentDirection = (points[r] - points[ i ]);
                // (-y, x) is the direction turned 90 degrees counter-clockwise.
                normalList [i] = new Vector2 (-segmentDirection.y, segmentDirection.x).normalized;
            }
            else
            {                
                Vector2 segmentDirection = (points[r] - points[l]);
                normalList[i] = new Vector2(-segmentDirection.y, segmentDirection.x).normalized;
            }

            if (reverseNormals)
                normalList[i] = -normalList[i];
        }

        // Flat sections hold two vertices per segment so each segment has its own normal; smooth
        // ones add one seam vertex repeating point 0 with v = 1. 4 points give 8 or 5.
        int total_c = bFlatSection ? pointTotal * 2 : pointTotal + 1;
        // Same scheme around the circle: flat rotation doubles each ring, smooth adds a seam ring
        // at angle 0 with u = 1.
        int total_v = bFlatRotation ? horizontalResolution * 2 : horizontalResolution + 1;
        int total = total_c * total_v;
        
        Vector3[] vertices = new Vector3[total];
        Vector3[] normals = new Vector3[total];
        Vector2[] uvs = new Vector2[total];
        Color[] colors = new Color[total];
        
        // Generate the mesh by rotating the cross-section along a circle around the z-axis
        for (int cross = 0; cross < total_v; cross++)
        {
            // With resolution 4 (total_v 8), h1 runs 0,1,1,2,2,3,3,0 and h2 runs 0,0,1,1,2,2,3,3:
            // each ring pair spans one facet and shares that facet's normal angle.
            int h1 = bFlatRotation ? (cross + 1) % total_v / 2 : cross % horizontalResolution;
            int h2 = bFlatRotation ? cross / 2 : cross % horizontalResolution;

            // The angle of the cutting arc
            float angle = h1 * Mathf.PI * 2 / horizontalResolution;
            float normalAngle = bFlatRotation ? h2 * Mathf.PI * 2 / horizontalResolution : angle;

            // u coordinate for the texture
            float uCoord = (float)(bFlatRotation ? (cross + 1) / 2 : cross % total_v) / horizontalResolution;
            uCoord += uvOffset.x;

            // Generate a loop of vertices to form a circle
            for (int m = 0; m < total_c; m++)
            {
                int id = cross * total_c + m;
                
                // With 3 points (total_c 6), id_c1 runs 0,1,1,2,2,0 and id_c2 runs 0,0,1,1,2,2, so
                // each vertex pair spans one segment with one normal.
                int id_c1 = bFlatSection ? (m + 1) % total_c / 2 : (m % pointTotal);
                int id_c2 = bFlatSection ? m / 2 : (m % pointTotal);

                // v coordinate for the texture
                float vCoord = vCoordList[bFlatSection ? (m + 1) / 2 : m];
                vCoord += uvOffset.y;

                float x_point = vertexList[id_c1].x;
                float y_point = vertexList[id_c1].y;

                // x is the radius and y stays as height, so the section is swept about the y axis.
                vertices[id] = new Vector3(x_point * Mathf.Cos(angle), y_point, x_point * Mathf.Sin(angle));

                float x_normal = normalList[id_c2].x;
                float y_normal = normalList[id_c2].y;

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
                // Rings are total_c apart (2*total_c under flat rotation, skipping the duplicate
                // ring); within a ring, segments are 1 or 2 apart. k1 is the matching vertex on
                // the next ring.
                int j = (bFlatRotation ? 2 : 1) * total_c * h + (bFlatSection ? 2 : 1) * crossList;
                int k1 = j + total_c;

                // The j, k1, j+1 order sets which side is the front face.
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
