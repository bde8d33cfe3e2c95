/*
 * Keeps a two-point LineRenderer joining the world positions of p0 and p1, refreshed every frame
 * so the line follows moving endpoints. layerOrder is applied as the sorting layer ID.
 */
using UnityEngine;

[RequireComponent(typeof(LineRenderer))]
public class Line : MonoBehaviour
{
    public bool Mirror=true;
    public LineRenderer lr;
    public Transform p0;
    public Transform p1;
    Vector3 p0_0 = Vector3.zero;
    Vector3 p1_0 = Vector3.zero;
    public int layerOrder = 1;
      void Start()
    {
        lr.SetVertexCount(2);
        lr.sortingLayerID = layerOrder;

    }
      void Update()
    {
        lr.SetPosition(0, p0.position);
        lr.SetPosition(1, p1.position);
    }

}
