using System;
using System.Text;
using UnityEngine;

[System.Serializable]
public class RangeColorItem : IComparable
{
    public float _porcentaje;
    /// <summary>
    /// Every assignment, including those from the constructors and FromXML, passes through Round(4)
    /// before it is stored.
    /// </summary>
    public float porcentaje
    {
        get { return _porcentaje; }
        set
        {
            _porcentaje = value.Round(4);
        }
    }
    public Color Color;

    public StringBuilder ToXML()
    {
        PTW_XML PXI = new PTW_XML();
        PXI.CrearNodo("P", porcentaje, true);
        PXI.CrearNodo("C", Color, true);


        return PXI.CrearNodoFinal("I", PXI.XML);
    }

    public void FromXML(string xml)
    {
        PTW_XML PXI = new PTW_XML(xml);
        porcentaje = PXI.Nodo("P", "", "0", true, false, false).ToFloat();
        Color = PXI.Nodo("C", "", "0", true, false, false).ToColor();
    }

    public RangeColorItem()
    {
        porcentaje = -1;
        Color = Color.black;
    }

    public RangeColorItem(float porcentaje, UnityEngine.Color color)
    {
        this.porcentaje = porcentaje;
        Color = color;
    }

    public RangeColorItem(string nodo)
    {
        FromXML(nodo);
    }

    public bool InicialFinal
    {
        get
        {
            // The exact comparison marks only keys sitting at the range's two ends.
            return porcentaje == 0 || porcentaje == 1;
        }
    }

    public int CompareTo(object obj)
    {
        var A = (RangeColorItem)obj;
        if (A.porcentaje < porcentaje)
            return 1;
        if (A.porcentaje > porcentaje)
            return -1;
        return 0;
    }
}
