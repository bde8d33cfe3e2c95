// The author's own code, missing from the tree, written from its callers (RoadSplinePTW,
// PathObjectController): ControlPoint, one control point of a SplineStudio road: its local
// position and the thickness of the earth under the stretch that starts at it. Saved as a "point"
// node (p: position, T: thickness: the node names of the road curve's point, SplinePointPTWController.ToXML/FromXML,
// which reads this XML in Road_Edit and writes the XML RoadSplinePTW.FromXML reads back).
using System;
using System.Text;
using UnityEngine;

[Serializable]
public class ControlPoint
{
	public Vector3 Position;
	/// <summary>El grueso de la tierra bajo el tramo que empieza aquí (0: sin tierra).</summary>
	public float Thickness;

	public StringBuilder ToXML()
	{
		PTW_XML XML = new PTW_XML();
		XML.CrearNodo("p", Position, true);
		XML.CrearNodo("T", Thickness, true);
		return XML.CrearNodoFinal("point", XML.XML);
	}

	public void FromXML(StringBuilder xml)
	{
		PTW_XML XML = new PTW_XML(xml);
		Position = XML.XMLtoVector(XML.Nodo("p", "", "0,0,0", true, false, false), Vector3.zero);
		XML.InitReadPosition();
		Thickness = PTW_XML.ToFloat(XML.Nodo("T", "", "0", true, false, false));
	}
}
