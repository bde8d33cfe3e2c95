/*
 * Holds one named variable of integer, decimal or text type, with each kind in its own serialized
 * field. Valor reads and writes the field that matches Tipo, IgualA compares values as lowercase
 * text, and ToXML/FromXML carry the name, type number and value through PTW_XML.
 */
using System.Text;
using UnityEngine;

[System.Serializable]
public class VariablePTW
{
    public string nombre;
    [SerializeField]
    private int Valor_Entero;
    [SerializeField]
    private float Valor_Decimal;
    [SerializeField]
    private string Valor_Texto = "";

    public TipodeVariablePTW Tipo = TipodeVariablePTW.Texto;

    /// <summary>
    /// Changing Tipo converts nothing: the other fields keep their old values, and Valor simply
    /// reads a different one.
    /// </summary>
    public object Valor {
        get
        {
            switch(Tipo)
            {
                case TipodeVariablePTW.Entero:
                    return Valor_Entero;
                case TipodeVariablePTW.Decimal:
                    return Valor_Decimal;
                case TipodeVariablePTW.Texto:
                    return Valor_Texto;
                default:
                    return Valor_Texto;
            }
        }
        // The casts unbox, so the boxed type must match Tipo exactly; setting a boxed int while
        // Tipo is Decimal throws InvalidCastException.
        set
        {
            switch (Tipo)
            {
                case TipodeVariablePTW.Entero:
                    Valor_Entero = (int)value;
                    break;
                case TipodeVariablePTW.Decimal:
                    Valor_Decimal = (float)value;
                    break;
                case TipodeVariablePTW.Texto:
                    Valor_Texto = (string)value;
                    break;
            }
        }
    }
    
    public bool IgualA(int Valor)
    {
        return IgualA(Valor.ToString());
    }
    
    public bool IgualA(float Valor)
    {
        return IgualA(Valor.ToString());
    }

    public bool IgualA(string valor)
    {
       
        // Both sides are compared as lowercase text, so an Entero holding 5 equals "5", and "Hola"
        // equals "hola".
        return valor.ToLower() == System.Convert.ToString(Valor).ToLower();
       
    }

    public StringBuilder ToXML()
    {
        PTW_XML xml = new PTW_XML();
        xml.CrearNodo("n--T", nombre);
        xml.CrearNodo("T", ((int)Tipo).ToString());
        xml.CrearNodo("V--T", Valor.ToString());
        return xml.CrearNodoFinal("VariablePTW");
    }

    public void FromXML(StringBuilder XML1)
    {
        PTW_XML xml = new PTW_XML(XML1);
        nombre = xml.Nodo("n--T");
        // Tipo is read first because the Valor setter picks its field from Tipo; a missing type
        // node falls back to "0".
        Tipo = (TipodeVariablePTW)helperPTW.ToINT(xml.Nodo("T","","0"));
        switch (Tipo)
        {
            case TipodeVariablePTW.Entero:
                Valor = helperPTW.ToINT(xml.Nodo("V--T"));
                break;
            case TipodeVariablePTW.Decimal:
                Valor = helperPTW.ToFloat(xml.Nodo("V--T"));
                break;
            case TipodeVariablePTW.Texto:
                Valor = xml.Nodo("V--T");
                break;
        }
    }
}
