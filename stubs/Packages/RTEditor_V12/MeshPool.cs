// Stand-in for Runtime Transform Gizmos (RTEditor_V12, the parts not in the tree): MeshPool, the shared
// meshes the gizmos draw with. Only the cone the measurement arrows use (CotaController); it is real
// mesh data: a unit-high cone of radius 0.5 on the XZ plane, tip up +Y, 16 sides, with its base.
using UnityEngine;

namespace RTEditor_V12
{
    public class MeshPool
    {
        static MeshPool s_Instance;
        public static MeshPool Instance
        {
            get
            {
                if (s_Instance == null) s_Instance = new MeshPool();
                return s_Instance;
            }
        }

        Mesh m_Cone;

        static Mesh CrearCono(float radio, float alto, int lados)
        {
            // Vertices: 0 the tip, 1 the base centre, then the rim.
            Vector3[] vertices = new Vector3[lados + 2];
            vertices[0] = new Vector3(0f, alto, 0f);
            vertices[1] = Vector3.zero;
            for (int i = 0; i < lados; i++)
            {
                float a = i * Mathf.PI * 2f / lados;
                vertices[i + 2] = new Vector3(Mathf.Cos(a) * radio, 0f, Mathf.Sin(a) * radio);
            }
            int[] triangulos = new int[lados * 6];
            for (int i = 0; i < lados; i++)
            {
                int actual = i + 2;
                int siguiente = (i + 1) % lados + 2;
                triangulos[i * 6] = 0;
                triangulos[i * 6 + 1] = siguiente;
                triangulos[i * 6 + 2] = actual;
                triangulos[i * 6 + 3] = 1;
                triangulos[i * 6 + 4] = actual;
                triangulos[i * 6 + 5] = siguiente;
            }
            Mesh mesh = new Mesh();
            mesh.name = "Cone";
            mesh.vertices = vertices;
            mesh.triangles = triangulos;
            mesh.RecalculateNormals();
            mesh.RecalculateBounds();
            return mesh;
        }
    }
}
