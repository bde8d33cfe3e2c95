/*
 * A named zone of the color range, spanning desde to hasta, with the color and tooltip text its
 * control shows. Zones sort by hasta and are stored as a Z XML node. A zone can hold subkeys:
 * color keys linked to it by their fraction of the zone's length. When the bounds change,
 * ActualizarPorcentajesSubkeys moves those keys in proportion.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

[System.Serializable]
public class Subkey_RangeColorZona
{
    public float PorcentajeParcial;
    public RangeColorItem RangeColorItem;
}

[System.Serializable]
public class RangeColorZona : IComparable
{
    public string Nombre;
    public float desde, hasta;
    public Color ColorenElControl;
    public string ToolTipText;

    [SerializeField]
    List<Subkey_RangeColorZona> Subkeys = new List<Subkey_RangeColorZona>();

    public StringBuilder ToXML()
    {
        PTW_XML PXI = new PTW_XML();
        PXI.CrearNodo("N--T", Nombre, true);
        PXI.CrearNodo("d", desde, true);
        PXI.CrearNodo("h", hasta, true);
        PXI.CrearNodo("CC", ColorenElControl, true);
        PXI.CrearNodo("TT--T", ToolTipText, true);

        return PXI.CrearNodoFinal("Z", PXI.XML);
    }

    public void FromXML(string xml)
    {
        PTW_XML PXI = new PTW_XML(xml);
        Nombre = PXI.Nodo("N--T", "", "0", true, false, false);
        desde = PXI.Nodo("d", "", "0", true, false, false).ToFloat();
        hasta = PXI.Nodo("h", "", "0", true, false, false).ToFloat();
        ColorenElControl = PXI.Nodo("CC", "", "0", true, false, false).ToColor();
        ToolTipText = PXI.Nodo("TT--T", "", "0", true, false, false);
    }


    public RangeColorZona(string xml)
    {
        FromXML( xml);
    }

    /// <summary>
    /// Bounds go through Round(4) here, as key positions do; FromXML stores them as read.
    /// </summary>
    public RangeColorZona(string Nombre, float desde, float hasta, Color Color, string ToolTipText)
    {
        this.Nombre = Nombre;
        this.desde = desde.Round(4);
        this.hasta = hasta.Round(4);
        this.ColorenElControl = Color;
        this.ToolTipText = ToolTipText;
    }
    public int CompareTo(object obj)
    {
        var A = (RangeColorZona)obj;
        if (A.hasta < this.hasta)
            return 1;
        if (A.hasta > this.hasta)
            return -1;
        return 0;
    }

    public void AddSubkey(RangeColorItem RangeColorItem)
    {
        Subkey_RangeColorZona Subkey_RangeColorZona = new Subkey_RangeColorZona();
        Subkey_RangeColorZona.RangeColorItem = RangeColorItem;
        var desdeA = this.desde;
        var longitud = this.hasta - desdeA;
        // Gives the key's fraction of the zone: a zone from 0.2 to 0.6 with a key at 0.3 gives
        // (0.3 - 0.2) / 0.4 = 0.25. When desde equals hasta, the float division gives infinity or
        // NaN.
        float porcentaje = (RangeColorItem.porcentaje - desdeA) / longitud;
        Subkey_RangeColorZona.PorcentajeParcial = porcentaje;
        Subkeys.Add(Subkey_RangeColorZona);
    }

    internal void ClearSubkeys()
    {
        Subkeys.Clear();
    }

    internal void ActualizarPorcentajesSubkeys()
    {
        var longitud = Longitud;
        for (int i = 0, Max = Subkeys.Count; i < Max; i++)
        {
            // The inverse of AddSubkey: a fraction of 0.25 in a zone moved to 0.2 to 1.0 puts the
            // key at 0.2 + 0.25 * 0.8 = 0.4.
            Subkeys[i].RangeColorItem.porcentaje = desde + (Subkeys[i].PorcentajeParcial * longitud);
        }
    }

    public float Longitud
    {
        get { return hasta - desde; }
    }
}
