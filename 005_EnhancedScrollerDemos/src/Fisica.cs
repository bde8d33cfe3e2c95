/*
 * Holds an object's physics settings (enable flag, mass, linear and angular drag, gravity and
 * per-axis freeze vectors) and converts them to and from text through PTW_XML. ToXML writes each
 * field as its own node and wraps them all in a single Fisica node. FromXLM reads the same node
 * names back one at a time.
 */
using System;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

/// <summary>
/// Propiedad Secundarias del objeto
/// <para>Lleva al XML toda serie de propiedaddes secundarias realacionadas con el objeto</para>
/// </summary>
public class Fisica
{
    public bool Enabled=false;
    public float Mass=1;
    public float Drag=0;
    public float AngularDrag = 0;
    public Vector3 FreezePosition = Vector3.zero;
    public Vector3 FreezeRotation = Vector3.zero;
    public bool Gravity = false;
   
    /// <summary>
    /// From XML
    /// </summary>
    public void FromXLM(StringBuilder XML1)
    {
        // Any exception while reading is swallowed. Fields read before the failure keep their new
        // values, and the rest keep whatever they held before the call.
        try
        {
            PTW_XML XML = new PTW_XML();
            XML.XML = XML1;
            // Enabled
            Enabled = (helperPTW.buleano(
                XML.Nodo("Enabled",
                "",
                "0",
                true, false)));

            // Mass
            Mass = (helperPTW.ToFloat(
                 XML.Nodo("Mass",
                 "",
                 "0",
                 true, false)));
            // A mass of 0, whether stored or produced by the conversion, becomes 1, so a zero mass
            // is never kept after loading.
            if (Mass == 0) Mass = 1;

            // Drag
            Drag = (helperPTW.ToFloat(
                 XML.Nodo("Drag",
                 "",
                 "0",
                 true, false)));

            // AngularDrag
            AngularDrag =
                (helperPTW.ToFloat(
                XML.Nodo("AngularDrag",
                "",
                "0",
                true, false)));
            // Gravity
            Gravity = (helperPTW.buleano(
               XML.Nodo("Gravity",
              "",
              "0",
              true, false)));
            // FreezePosition
            FreezePosition = XML.XMLtoVector(
               XML.Nodo("FreezePosition",
              "",
              "0",
              true, false), new Vector3(0, 0, 1));

            // FreezeRotation
            FreezeRotation = XML.XMLtoVector(
              XML.Nodo("FreezeRotation",
             "",
             "0",
             true, false), new Vector3(0, 0, 1));
        }
        catch (Exception ) { }
    }
    
    public StringBuilder ToXML()
    {
        PTW_XML XMLReturn = new PTW_XML();
        XMLReturn.CrearNodo("Enabled"
                , Enabled
                , true);

        // The same rule applies on writing, and it changes the field itself: calling ToXML on an
        // object with zero mass leaves Mass at 1 afterwards.
        if (Mass == 0) Mass = 1;
        XMLReturn.CrearNodo("Mass"
                , Mass
                , true);
        XMLReturn.CrearNodo("Drag"
                , Drag
                , true);
        XMLReturn.CrearNodo("AngularDrag"
               , AngularDrag
               , true);
        
        XMLReturn.CrearNodo("Gravity"
                , Gravity
                , true);
        XMLReturn.CrearNodo("FreezePosition"
                , FreezePosition
                , true);
        XMLReturn.CrearNodo("FreezeRotation"
                , FreezeRotation
                , true);
            // The fields are wrapped in a "Fisica" node built in a separate builder, so the
            // returned text holds only the wrapped fields.
            PTW_XML XMLFisica = new PTW_XML();
            XMLFisica.CrearNodo("Fisica"
        , XMLReturn.XML
        , true);

        return XMLFisica.XML;
    }

    /// <summary>
    /// Equality falls through to object.Equals, which compares references. Two Fisica objects with
    /// identical settings are therefore unequal unless they are the same instance.
    /// </summary>
    public override bool Equals(object obj)
    {
        if (obj == null)
            return false;
        Fisica p = obj as Fisica;
        if ((System.Object)p == null)
            return false;
        return base.Equals(p);
    }

    public override int GetHashCode()
    {
        return base.GetHashCode();
    }

    #region OrderBy
    /// <summary>
    /// string.CompareTo uses a culture-sensitive comparison. name1 must not be null, while a null
    /// name2 sorts before any string.
    /// </summary>
    public int SortByNameAscending(string name1, string name2)
    {
        return name1.CompareTo(name2);
    }
    #endregion
}
