// The author's own code, missing from the tree, written from its callers: the members of the author's
// StringExtensions (PorralCore.StringExtensions in the callers) that the copy in StringExtensions.cs
// lacks.
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public static partial class StringExtensions
{
	/// <summary>El texto en Base64 de su UTF-8 (la cadena vacía se queda vacía, como helperPTW.Encode64).</summary>
	public static string Encode64(this string cadena)
	{
		if (string.IsNullOrEmpty(cadena)) return "";
		return Convert.ToBase64String(Encoding.UTF8.GetBytes(cadena));
	}

	/// <summary>
	/// Un número de 64 bits que identifica el texto: los 8 primeros bytes de su SHA-256. El mismo
	/// texto da siempre el mismo número, en cualquier máquina (sirve de ID de red).
	/// </summary>
	public static long DameHash64(this string cadena)
	{
		using (SHA256 sha = SHA256.Create())
		{
			byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(cadena ?? ""));
			return BitConverter.ToInt64(hash, 0);
		}
	}

	/// <summary>Pone el texto en el portapapeles del sistema.</summary>
	public static void CopyToClipboard(this string cadena)
	{
		GUIUtility.systemCopyBuffer = cadena ?? "";
	}

	/// <summary>La ruta con sus separadores (\ o /) cambiados por Separador (CintaMain_MeshEditor.HerramientasYActualizaciones: install.xml).</summary>
	public static string FormatoPath(this string path, string Separador)
	{
		if (path == null) return null;
		return path.Replace("\\", Separador).Replace("/", Separador);
	}

	/// <summary>El número del texto (coma o punto decimal); Defecto si no es un número.</summary>
	public static float ToFloat(this string p, float Defecto)
	{
		try
		{
			return Convert.ToSingle(p.Replace(",", "."), System.Globalization.CultureInfo.InvariantCulture);
		}
		catch (Exception)
		{
			return Defecto;
		}
	}
}
