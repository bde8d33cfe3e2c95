/*
 * Stores one camera filter entry (type, blend, easing) and round-trips it through PTW_XML as a
 * Filtro node whose values are read back with a default of "0".
 */
using System;
using System.Text;
using UnityEngine;

[Serializable]
public class FiltroCamaraPTW
{
    public FiltrosCameraHelperPTW.FiltrosCamaraPTW_Type Tipo;
    public float Blend;
    public EaseType EaseType;

    public void FromXML(StringBuilder XML1)
    {
        PTW_XML XML = new PTW_XML();
        XML.XML = XML1;

        // Enums are stored as their integer values and cast back when read.
        Tipo = (FiltrosCameraHelperPTW.FiltrosCamaraPTW_Type)XML.Nodo("Tipo", "", "0", true, false).ToINT();
        Blend = XML.Nodo("Blend", "", "0", true, false).ToFloat();
        EaseType = (EaseType)XML.Nodo("EaseType", "", "0", true, false).ToINT();
    }

    public StringBuilder ToXML()
    {
        PTW_XML XML = new PTW_XML();

        XML.CrearNodo("Tipo", ((Int32)Tipo).ToString(), true);
        XML.CrearNodo("Blend", Blend, true);
        XML.CrearNodo("EaseType", ((Int32)EaseType).ToString(), true);

        return XML.CrearNodoFinal("Filtro", XML.XML);
    }
}
