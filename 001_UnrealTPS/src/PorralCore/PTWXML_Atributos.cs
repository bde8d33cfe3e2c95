// The author's own code, missing from the tree, written from its callers: the attributes that steer
// PorralCore.objectExtensions (the reflective XML serializer and CopyTo), the IPTW_XML hooks it calls,
// and PTW_EnumDescription, the display text of an enum member (read by DameDescripcion).
using System;

namespace PorralCore
{
	/// <summary>El campo o propiedad no se escribe ni se lee en el XML.</summary>
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, Inherited = true)]
	public class PTWXML_HideFieldAttribute : Attribute
	{
	}

	/// <summary>objectExtensions.CopyTo no copia este campo o propiedad.</summary>
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, Inherited = true)]
	public class PTWXML_NoCopyAttribute : Attribute
	{
	}

	/// <summary>El nombre del nodo en el XML, en vez del nombre del campo (para XML cortos).</summary>
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, Inherited = true)]
	public class PTWXML_NameFieldInXMLAttribute : Attribute
	{
		public string Name;

		public PTWXML_NameFieldInXMLAttribute(string Name)
		{
			this.Name = Name;
		}
	}

	/// <summary>Se escribe en el XML aunque no sea público.</summary>
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, Inherited = true)]
	public class PTWXML_SerializeInXMLAttribute : Attribute
	{
	}

	/// <summary>El texto se guarda codificado en Base64, para que sobreviva cualquier carácter.</summary>
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, Inherited = true)]
	public class PTWXML_StringBase64Attribute : Attribute
	{
	}

	/// <summary>El texto que se enseña de un valor de un enum.</summary>
	[AttributeUsage(AttributeTargets.Field, Inherited = true)]
	public class PTW_EnumDescriptionAttribute : Attribute
	{
		public string Description;

		public PTW_EnumDescriptionAttribute(string Description)
		{
			this.Description = Description;
		}
	}

	/// <summary>
	/// Avisos del serializador: antes y después de escribir (ToXML) y de leer (FromXML) el objeto.
	/// </summary>
	public interface IPTW_XML
	{
		void BeforeToXML();
		void AfterToXML();
		void BeforeFromXML();
		void AfterFromXML();
	}
}
