/*
 * Creates a BezierPath on Awake and draws every path entry's curve on each render pass as short
 * red line segments. Holding Left Alt while clicking clones the SplinePointITEM template under its
 * parent.
 */
using System.Collections.Generic;
using UnityEngine;

public class SplineEditor2DController : MonoBehaviour
{
    public SplinePointPTWController SplinePointITEM;
    public List<SplinePointPTWController> PathPoints = new List<SplinePointPTWController>();
    public BezierPath Path;
    public PTWGizmos PTWGizmos = new PTWGizmos(); 



    private void Awake()
    {
        Init();
    }
    public void Init()
    {
        Path = new BezierPath();
    }

    void Update()
    {
        if (Input.GetKey(KeyCode.LeftAlt))
        {
            if (Input.GetMouseButtonDown(0))
            {
                GameObject PathPoint = Instantiate(SplinePointITEM, SplinePointITEM.transform.parent).gameObject;
                PathPoint.GetComponentInChildren<SplinePointPTWController>(true);
            }
        }
    }

    void OnRenderObject()
    {
        int contador = Path.points.Count;

        for (int i = 0; i < contador; i++)
        {
            // j takes 0, 0.1 and so on up to 0.9, and each step draws to j + 0.1, so ten segments
            // span each curve from 0 to 1.
            for (float j = 0; j < 0.95f; j += 0.1f)
            {
                Vector3 p0 = Path.points[i].bezier.GetPointAtTime(j);
                Vector3 p1 = Path.points[i].bezier.GetPointAtTime(j + 0.1f);
                PTWGizmos.DrawLine(p0, p1, Color.red, 1);
            }
        }



    }
}
