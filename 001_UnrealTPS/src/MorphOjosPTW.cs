/*
 * Holds left and right eye vectors with an easing type and writes them as an "MO" XML node with
 * TT, OI and OD children.
 */
using System.Text;
using UnityEngine;

[System.Serializable]
public class MorphOjosPTW {
    public EaseType TweenType = (EaseType.Linear);
    public Vector3 OjoIzquierdo = Vector3.zero;
    public Vector3 OjoDerecho = Vector3.zero;

    public StringBuilder ToXML()
    {
        var PTW = new PTW_XML();
  
        PTW.CrearNodo("TT", TweenType);
        PTW.CrearNodo("OI", OjoIzquierdo);
        PTW.CrearNodo("OD", OjoDerecho);

        return PTW.CrearNodoFinal("MO",PTW.XML);
    }

    public void FromXML(StringBuilder xml)
    {
        var PTW = new PTW_XML(xml);
        
        TweenType = PTW.ToEaseType(PTW.Nodo("TT"));
        OjoIzquierdo = PTW.Nodo("OI").XMLtoVector();
        OjoDerecho = PTW.Nodo("OD").XMLtoVector();
    }

    /// <summary>
    /// Eyes count as active when either vector differs from zero.
    /// </summary>
    public bool Activos { get => OjoDerecho != Vector3.zero || OjoIzquierdo != Vector3.zero; }
}
