using System.Text;
using UnityEngine;

/// <summary>
/// Estructura que contiene la propiedad de un propiedad de un objeto de una secuencia o powerpoint
/// Entre los propiedades tenemos pos, rot, escala, alineado...
/// Cada propiedad tiene un tiempo de inicio y duración
/// </summary>
public class AlineadoAPTW
{
    public bool Alineado=false;
    public TipoAineadoAPTW TipoAlineacion = TipoAineadoAPTW.SinAlinear;

    /// <summary>
    /// Wraps both fields in an "Alineacion" node without storing it in this builder, so the caller
    /// decides where the block goes.
    /// </summary>
    public StringBuilder ToXML()
    {
        PTW_XML XMLReturn = new PTW_XML();
        XMLReturn.CrearNodo("Alineado"
                , Alineado
                , true);
        XMLReturn.CrearNodo("TipoAlineacion"
                , TipoAlineacion.ToString()
                , true);

        return XMLReturn.CrearNodo_sinGuardar("Alineacion", XMLReturn.XML);
    }

    public void FromXML(StringBuilder Nodo)
    {
        PTW_XML XMLfrom = new PTW_XML();
        XMLfrom.XML  = Nodo;
        Alineado = (helperPTW.buleano(
            XMLfrom.Nodo("Alineado",
            "0",
            "0",
            true, false)));

        // The enum is read back from the name that ToXML writes, or from its integer value;
        // otherwise the integer conversion decides the value.
        string valorTipo = XMLfrom.Nodo("TipoAlineacion"
            , "8"
            , "0"
            , true
            , false).ToString();
        TipoAineadoAPTW tipoLeido;
        if (System.Enum.TryParse(valorTipo, out tipoLeido))
            TipoAlineacion = tipoLeido;
        else
            TipoAlineacion = (TipoAineadoAPTW)(helperPTW
                .ToINT(valorTipo));
    
    }
}
