/*
 * Holds a serializable copy of a transform's local position, Euler rotation and scale, filled from
 * a Transform, explicit vectors or XML, and written back to a Transform or GameObject or out as
 * XML. The XML form is a transform node holding P, R and S child nodes, each three comma-separated
 * numbers; PTW_XML does the node building and parsing.
 */
using UnityEngine;
using System;
using System.Text;


[System.Serializable]
public class Transformada
{
    public Vector3 localPosition;
    public Vector3 localEulerAngles;
    public Vector3 localScale;

    public Transformada(Transform T1)
    {
        TransformToTransformada(T1);
    }
    public Transformada(string XML1)
    {
        StringBuilder SB1 = new StringBuilder(XML1);
        TransformadaCargar(SB1);
    }
    public Transformada(StringBuilder XML1)
    {
        TransformadaCargar(XML1);
    }
    public Transformada(Vector3 LocalPosition, Vector3 LocalEulerAngles, Vector3 LocalScale)
    {
        localPosition = LocalPosition;
        localEulerAngles = LocalEulerAngles;
        localScale = LocalScale;
    }
    public Transformada()
    {

    }
    /// <summary>
    /// Copies this instance's values into the argument, overwriting Copia; this object is left
    /// unchanged.
    /// </summary>
    public void ToTransform(Transformada Copia)
    {
        Copia.localPosition = localPosition;
        Copia.localEulerAngles = localEulerAngles;
        Copia.localScale = localScale;
    }
    /// <summary>
    /// Reads the P, R and S nodes through PTW_XML.Nodo with identical fixed arguments and converts
    /// each with XMLtoVector.
    /// </summary>
    private void TransformadaCargar(System.Text.StringBuilder XML1)
    {
        PTW_XML _P = new PTW_XML();
        _P.XML = XML1;
        this.localPosition = _P.XMLtoVector(_P.Nodo("P", "", "0", true, false, false));
        this.localEulerAngles = _P.XMLtoVector(_P.Nodo("R", "", "0", true, false, false));
        this.localScale = _P.XMLtoVector(_P.Nodo("S", "", "0", true, false, false));
    }
    public Transformada Clone()
    {
        Transformada t = new Transformada();
        t.localEulerAngles = localEulerAngles;
        t.localPosition = localPosition;
        t.localScale = localScale;
        return t;
    }
    /// <summary>
    /// Each component goes through ToString with commas replaced by dots, so a culture using
    /// decimal commas writes 1,5 as 1.5; the three values are then joined by commas, e.g. position
    /// (1.5, 0, -2) becomes 1.5,0,-2. CrearNodo_sinGuardar wraps the three nodes in a transform
    /// node.
    /// </summary>
    public StringBuilder ToXML()
    {
        PTW_XML _P = new PTW_XML();
        System.Text.StringBuilder SB = new StringBuilder("");
        SB.Append(_P.CrearNodo("P", localPosition.x.ToString().Replace(",", ".") + "," + localPosition.y.ToString().Replace(",", ".") + "," + localPosition.z.ToString().Replace(",", "."), false));
        SB.Append(_P.CrearNodo("R", localEulerAngles.x.ToString().Replace(",", ".") + "," + localEulerAngles.y.ToString().Replace(",", ".") + "," + localEulerAngles.z.ToString().Replace(",", "."), false));
        SB.Append(_P.CrearNodo("S", localScale.x.ToString().Replace(",", ".") + "," + localScale.y.ToString().Replace(",", ".") + "," + localScale.z.ToString().Replace(",", "."), false));
        return _P.CrearNodo_sinGuardar("transform", SB);
    }


    public void TransformToTransformada(Transform T1)
    {
        this.localPosition = T1.localPosition;
        this.localEulerAngles = T1.localEulerAngles;
        this.localScale = T1.localScale;
    }
    public void TrasnformadaToTransform(ref Transform T1)
    {
        T1.localPosition = localPosition;
        T1.localEulerAngles = localEulerAngles;
        T1.localScale = localScale;
    }
    public void TrasnformadaToTransform(ref GameObject T1)
    {
        T1.transform.localPosition = localPosition;
        T1.transform.localEulerAngles = localEulerAngles;
        T1.transform.localScale = localScale;
    }
}
