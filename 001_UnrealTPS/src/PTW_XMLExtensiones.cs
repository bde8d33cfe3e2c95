// The author's own code, missing from the tree, written from its callers: the PTW_XML members that
// other versions of the callers use and the class here lacks, as extension methods (so PTW_XML.cs is
// not touched): AppendXML (adds ready-made XML, e.g. a base class's ToXML, to the XML being built),
// CrearNodo with only the content (a nameless node: the content appended as it is) and CrearNodo with
// a fourth flag (the callers always pass false; it is accepted and ignored).
using System.Text;
using UnityEngine;

public static class PTW_XMLExtensiones
{
	/// <summary>Añade ese XML tal cual al XML que se está haciendo.</summary>
	public static StringBuilder AppendXML(this PTW_XML PTW_XML, StringBuilder XML)
	{
		return PTW_XML.CrearNodo(XML ?? new StringBuilder(), true);
	}

	public static StringBuilder AppendXML(this PTW_XML PTW_XML, string XML)
	{
		return PTW_XML.CrearNodo(new StringBuilder(XML ?? ""), true);
	}

	/// <summary>Un nodo sin nombre: el contenido se añade tal cual.</summary>
	public static StringBuilder CrearNodo(this PTW_XML PTW_XML, StringBuilder ContenidoNodo)
	{
		return PTW_XML.CrearNodo(ContenidoNodo ?? new StringBuilder(), true);
	}

	public static StringBuilder CrearNodo(this PTW_XML PTW_XML, string NombreNodo, int ContenidoNodo, bool AutoGuardar, bool Opcion)
	{
		return PTW_XML.CrearNodo(NombreNodo, ContenidoNodo, AutoGuardar);
	}

	public static StringBuilder CrearNodo(this PTW_XML PTW_XML, string NombreNodo, float ContenidoNodo, bool AutoGuardar, bool Opcion)
	{
		return PTW_XML.CrearNodo(NombreNodo, ContenidoNodo, AutoGuardar);
	}

	public static StringBuilder CrearNodo(this PTW_XML PTW_XML, string NombreNodo, Color ContenidoNodo, bool AutoGuardar, bool Opcion)
	{
		return PTW_XML.CrearNodo(NombreNodo, ContenidoNodo, AutoGuardar);
	}
}
