/*
 * Wraps one lathe object by pairing a profile curve (Spline) or an extrusion path (PathToExtrude)
 * with a generated GameObject whose MeshFilter, MeshRenderer and RokuroController hold the built
 * mesh. RokuroPTW.Build writes Offset from the spline's position. UpdateCotaAncho and
 * SplinetoVector reuse that Offset, so the dimension lines and vertex lists line up with the
 * revolved mesh.
 */
using System.Collections.Generic;
using UnityEngine;
using Serializable = System.SerializableAttribute;

[Serializable]
public class RakuroObject 
{
    public BezierCurveController Spline;
    public BezierCurveController PathToExtrude;
    public TipoRakuro _TipoRakuro;
    public RokuroController ObjetoRakuro;
    internal RakuroObject RakuroPadre;
    public Vector3 Offset = Vector3.zero;
    public Vector3 OffsetPathOriantation;
    public MeshRenderer MeshRenderer;
    public TipoRakuro TipoRakuro { get => _TipoRakuro; set => _TipoRakuro = value; }
    /// <summary>
    /// Needs ObjetoRakuro, which only the four-argument constructor sets.
    /// </summary>
    public Mesh sharedMesh { get => ObjetoRakuro.sharedMesh; set => ObjetoRakuro.sharedMesh = value; }
    public int vertexCount { get => ObjetoRakuro.sharedMesh.vertexCount; }        

    public int HorizontalResolution = 16;
    public float RevolutionAngle = 360;
    
    public RakuroObject(BezierCurveController Curva)
    {
        this.Spline = Curva;

    }
    /// <summary>
    /// A curve whose TipoSpline is Spline becomes the profile, and any other curve becomes the
    /// path, which leaves the other field null. The new GameObject gets its own copy of
    /// DefaultMaterial, and CotaRakuro is handed to the controller for its dimension markers.
    /// </summary>
    public RakuroObject(BezierCurveController Curva,Material DefaultMaterial,Material LineRendererMaterial, GameObject CotaRakuro)
    {
        if (Curva.TipoSpline == TipoSpline.Spline)
           this.Spline = Curva;
        else
           this.PathToExtrude = Curva;

        GameObject go = new GameObject();
        go.AddComponent<MeshFilter>();
        this.MeshRenderer = go.AddComponent<MeshRenderer>();
        MeshRenderer.sharedMaterial = new Material(DefaultMaterial);
        ObjetoRakuro = go.AddComponent<RokuroController>();

        ObjetoRakuro.Init(LineRendererMaterial, CotaRakuro);
    }

   

    

    public void DestroyMesh()
    {
        ObjetoRakuro.DestroyMesh();
    }

    internal void UpdateCotaAncho()
    {
        this.ObjetoRakuro.UpdateLine(Spline.Vertices, Offset);
    }

    internal List<Vector3> PathtoVector(bool local)
    {
        // When a profile exists, the path is shifted by minus the profile's position, so both
        // curves share the profile's origin.
        if(Spline!=null)OffsetPathOriantation = -this.Spline.transform.position;
        return  PathToExtrude.toVector(OffsetPathOriantation, local);
    }

    internal List<Vector3> SplinetoVector(bool local)
    {
        Vector3 offset = Vector3.zero;
        return Spline.toVector(Offset,local);
    }

    internal void AplicarTexturaSecundaria(Texture2D texture2D)
    {
        this.MeshRenderer.material.SetTexture("_DetailAlbedoMap",texture2D);
    }
}
