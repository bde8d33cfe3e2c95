/*
 * Extension methods that save a terrain block type's height, specular, glossiness and color as a
 * "BT" XML element through PTW_XML, and read them back. ToXML also writes the caller's array
 * index; the reader uses it to choose the target, and FromXML itself ignores it. Any missing value
 * falls back to "0".
 */
using System.Text;
using UnityEngine;
using Voxeland5;

public static class BlockTypeExtensions
{
    /// <summary>
    /// index is the block type's position in Voxeland.landTypes.array; PropiedadesTerrain_FromXML
    /// reads it to choose which entry to restore.
    /// </summary>
    public static StringBuilder ToXML(this BlockType blockType, int index)
    {
        PTW_XML PTW_XML = new PTW_XML();
        PTW_XML.CrearNodo("index", index, true);
        PTW_XML.CrearNodo("height", blockType.height, true);
        PTW_XML.CrearNodo("specularV", blockType.specularV, true);
        PTW_XML.CrearNodo("specularM", blockType.specularM, true);
        PTW_XML.CrearNodo("glossinessV", blockType.glossinessV, true);
        PTW_XML.CrearNodo("glossinessM", blockType.glossinessM, true);

        PTW_XML.CrearNodo("color", blockType.color, true);

        return PTW_XML.CrearNodoFinal("BT", PTW_XML.XML); ;
    }

    public static void FromXML(this BlockType blockType, PTW_XML XML)
    {
        // Each field is overwritten. A node absent from older files becomes 0, not the current
        // value.
        blockType.height = XML.Nodo("height", "", "0").ToFloat();
        blockType.specularV = XML.Nodo("specularV", "", "0").ToFloat();
        blockType.specularM = XML.Nodo("specularM", "", "0").ToFloat();
        blockType.glossinessV = XML.Nodo("glossinessV", "", "0").ToFloat();
        blockType.glossinessM = XML.Nodo("glossinessM", "", "0").ToFloat();
       blockType.color =XML.Nodo("color","","0").toColor();
    }
}
