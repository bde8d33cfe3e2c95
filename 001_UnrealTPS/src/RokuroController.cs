/*
 * Keeps the lathe mesh in the cached MeshFilter and places two width markers beside the profile.
 * Awake must run before sharedMesh or DestroyMesh, because both read the cached filter. Init
 * parents the given marker here, adds and initialises a CotaRakuro on it, and clones it for the
 * second marker. UpdateLine later moves both lines and labels according to the profile vertices.
 */
using System.Collections.Generic;
using UnityEngine;

public class RokuroController : MonoBehaviour
{
    MeshFilter MeshFilter;
    CotaRakuro CotaAnchoExterior;
    CotaRakuro CotaAnchoInterior;
    internal Spline1 SplineMono;
    internal SplineExtrusion1 SplineExtrusion;
    internal MeshCollider MeshCollider;

    private void Awake()
    {
        MeshFilter = GetComponent< MeshFilter> ();

    }

    public void Init(Material LineRendererMaterial, GameObject CotaRakuro,  float AnchoLinea = .03f)
    {
        CotaRakuro.transform.SetPositionAndRotation(Vector3.zero, Quaternion.identity);
        CotaRakuro.transform.SetParent(this.gameObject.transform);
        CotaAnchoExterior  = CotaRakuro.AddComponent<CotaRakuro>();
        CotaAnchoExterior.Init(LineRendererMaterial);


        // Cloning after AddComponent means the copy already carries a CotaRakuro, and it is placed
        // under the same parent, this object.
        CotaAnchoInterior = Instantiate(CotaRakuro,CotaRakuro.transform.parent).GetComponent<CotaRakuro>();
    }

    public void UpdateLine(List<Vertex> Vertices, Vector3 offset)
    {
        //Mayor x despues de la última y aplicar la cota   

        Vertex.MasAltoBajoDerechaIzquierda(Vertices, out Vector3 MasArribaIzquierda, out Vector3 MasArribaDerecha, out Vector3 MasDerechaArriba, out Vector3 MasIzquierdaArriba);

        // Of the two candidate points, the one with the larger x gives the outer width here, and
        // the smaller one gives the inner width below. Each line runs from offset.x, the
        // revolution axis, to that point at the point's height. With offset.x 2 and point x 3.5,
        // the label reads "1.50".
        Vector3 MaxBottom = MasIzquierdaArriba.x > MasDerechaArriba.x ? MasIzquierdaArriba : MasDerechaArriba;
        Vector3 P1 = new Vector3(offset.x, MaxBottom.y, offset.z);
        Vector3 P2 = new Vector3(MaxBottom.x, MaxBottom.y, offset.z);
        var middleRuler = (P1 + P2) * 0.5f;


        CotaAnchoExterior.LabelCota.transform.position = middleRuler;

        CotaAnchoExterior.lineRenderer.SetPosition(0, P1);
        CotaAnchoExterior.lineRenderer.SetPosition(1, P2);

        CotaAnchoExterior.LabelCota.text = (MaxBottom.x - offset.x).ToString("0.00");

        Vector3 MaxRight = MasIzquierdaArriba.x < MasDerechaArriba.x ? MasIzquierdaArriba : MasDerechaArriba;
        P1 = new Vector3(offset.x, MaxRight.y, offset.z);
        P2 = new Vector3(MaxRight.x, MaxRight.y, offset.z);

        middleRuler = (P1 + P2) * 0.5f;

        CotaAnchoInterior.LabelCota.transform.position = middleRuler;
        CotaAnchoInterior.lineRenderer.SetPosition(0, P1);
        CotaAnchoInterior.lineRenderer.SetPosition(1, P2);
        CotaAnchoInterior.LabelCota.text = (MaxRight.x - offset.x).ToString("0.00");

    }

    public Mesh sharedMesh { get => MeshFilter.sharedMesh; set => MeshFilter.sharedMesh = value;}
   

    internal void DestroyMesh()
    {
        DestroyImmediate(this.MeshFilter.sharedMesh);

    }
}
