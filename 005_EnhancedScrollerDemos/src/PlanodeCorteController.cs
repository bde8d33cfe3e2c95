/*
 * Turns a ProBuilder mesh into a cutting plane. On first wake it tints the mesh, adds a large
 * trigger BoxCollider, registers with the mesh editor, and adds a child that draws the same mesh
 * scaled up as a faint extended plane. Each query rebuilds a Plane from the first three vertices
 * of face cara, so it follows mesh edits. Colisioinado tests a point against its projection on the
 * plane, and Mismacara tests whether two points lie on the same side. OnDestroy unregisters the
 * plane.
 */
using UnityEngine;
using ProBuilder2.Common;

public class PlanodeCorteController : MonoBehaviour {
    /// <summary>
    /// Index of the face whose first three vertices define the plane.
    /// </summary>
    public int cara = 5;
    public Vector3 PlanoExtendidoSize= new Vector3(100, 0.1f, 100);
    public Vector3 Proyeccionenelplano;
    Vector3[] Vertices;
    pb_Object m_Mesh;
    public Plane Plano;
    int frameRefresh0;
    GameObject GameObject;
    BoxCollider Collider;
    public GameObject PlanoExtendidoGO;

    private void Awake()
    {
        AwakeInt();
    }

    /// <summary>
    /// Each part is built only when missing, so Awake and init can both call this without adding
    /// components twice.
    /// </summary>
    private void AwakeInt()
    {
        if (m_Mesh == null)
        {
            m_Mesh = GetComponent<pb_Object>();
            m_Mesh.GetComponent<MeshRenderer>().material = helperPTW.CintaMain_MeshEditor.MaterialesyShaders.DameMaterial("Transparent Material");
            m_Mesh.GetComponent<MeshRenderer>().material.color = new Color(1, 0, 0, 0.25f);
        }
        GameObject = this.gameObject;
        if (Collider == null)
        {
            Collider = GameObject.AddComponent<BoxCollider>();
            Collider.size = PlanoExtendidoSize;
            Collider.isTrigger = true;
            Collider.enabled = true;
            helperPTW.CintaMain_MeshEditor.AddPlanodeCorte(this);

        }
        if (PlanoExtendidoGO == null)
        {
            PlanoExtendidoGO = new GameObject();
            PlanoExtendidoGO.transform.SetParent(GameObject.transform);
            PlanoExtendidoGO.transform.localPosition = Vector3.zero;
            PlanoExtendidoGO.transform.localRotation = Quaternion.identity;
            PlanoExtendidoGO.transform.localScale = PlanoExtendidoSize;
            // The child shares the mesh, so edits show on both, and its local scale stretches it,
            // to 100 by 0.1 by 100 by default.
            PlanoExtendidoGO.AddComponent<MeshFilter>().sharedMesh = m_Mesh.msh;
            PlanoExtendidoGO.AddComponent<MeshRenderer>();
            PlanoExtendidoGO.GetComponent<MeshRenderer>().material = helperPTW.CintaMain_MeshEditor.MaterialesyShaders.DameMaterial("Transparent Material");
            PlanoExtendidoGO.GetComponent<MeshRenderer>().material.color = new Color(1, 0, 0, 0.05f);
        }
    }

    private void OnDestroy()
    {
        helperPTW.CintaMain_MeshEditor.DelPlanodeCorte(this);
    }

    /// <summary>
    /// An inactive plane reports no hit and a nulo projection; otherwise the projection is also
    /// stored in the public field.
    /// </summary>
    internal bool Colisioinado(Vector3 Position, float DistanciaColision, out Vector3 Proyeccionenelplano)
    {
        if (!GameObject.activeInHierarchy)
        {
            Proyeccionenelplano = Vector3Extensions.nulo;
            return false;
        }
        Collider.enabled = true;
        Vertices = m_Mesh.VerticesCara(cara);
        // The three vertices must not lie on one line for the plane to have a defined normal.
        Plano = new Plane(Vertices[0], Vertices[1], Vertices[2]);
        Proyeccionenelplano = Plano.ClosestPointOnPlane(Position);
        this.Proyeccionenelplano = Proyeccionenelplano;

        return Proyeccionenelplano.DistanceCloseFast(Position, DistanciaColision);
    }
    private void OnRenderObject()
    {
    }

    internal void init()
    {
        AwakeInt();
    }

    /// <summary>
    /// Recomputes the plane from face cara before comparing sides, as Colisioinado does.
    /// </summary>
    internal bool Mismacara(Vector3 Position1, Vector3 Posicion2)
    {
        Vertices = m_Mesh.VerticesCara(cara);
        Plano = new Plane(Vertices[0], Vertices[1], Vertices[2]);
        return Plano.SameSide(Position1, Posicion2);
    }
}
