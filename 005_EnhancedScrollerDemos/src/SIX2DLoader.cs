using static SIX2D;
using System;
using System.Collections.Generic;

/// <summary>
/// Loads through the static Canvas2DSIX path, so no canvas instance is needed.
/// </summary>
public static class SIX2DLoader
{
    /// <summary>
    /// Devuelve una lista de Asset2D extraedos del XML (los hijos y sus hijos...)
    /// </summary>
    public static List<Asset2D> Asset2dFromXML(String xml)
    {
        var Canvas2D = new PTW_XML(xml);

        // Only the first "Canvas2D" node is read.
        Canvas2DSIX.FromXMLStatic(Canvas2D.Nodo("Canvas2D", "", "0"));

        // Returns the shared static list filled by FromXMLStatic; a later load changes what this
        // reference holds.
        return Canvas2DSIX.Assets2DRecienCargado;
    }
}
