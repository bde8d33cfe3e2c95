// The author's own code, missing from the tree, written from its callers: the author's general
// extension methods that the tree lacks and its files call, with or without importing PorralCore
// (the PTW_EnumDescription text of an enum value, coloured log text, bool and
// number parsing, the short size and thousands formats, index wrapping, bits, the share-link
// cipher, e-mail checks, UI sibling order, HDR colour ...). Global, as the author's floatExtensions,
// intExtensions and longExtensions beside it are.
using System;
using System.Globalization;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

public static class ExtensionesPTW
{
	#region Texto
	/// <summary>El valor como texto con la etiqueta de color del log de Unity: &lt;color=#RRGGBB&gt;valor&lt;/color&gt;.</summary>
	public static string TostringWithColor(this object Valor, Color Color)
	{
		Color32 c = Color;
		return "<color=#" + c.r.ToString("X2") + c.g.ToString("X2") + c.b.ToString("X2") + ">" + (Valor != null ? Valor.ToString() : "") + "</color>";
	}

	/// <summary>"1", "-1" y "true" (en cualquier caso) son verdad; lo demás, no.</summary>
	public static bool Tobool(this object Valor)
	{
		if (Valor == null) return false;
		if (Valor is bool b) return b;
		string s = Valor.ToString().Trim();
		return s == "1" || s == "-1" || string.Equals(s, "true", StringComparison.OrdinalIgnoreCase);
	}

	/// <summary>Como helperPTW.buleano: "1", "-1", "True", "true" son verdad; "0" también si TruesiCero.</summary>
	public static bool buleano(this string Valor, bool TruesiCero = false)
	{
		if (TruesiCero && Valor == "0") return true;
		return Valor == "1" || Valor == "-1" || Valor == "True" || Valor == "true";
	}

	/// <summary>El valor como número (texto con punto o coma decimal); 0 si no lo es.</summary>
	public static float ToNumber(this object Valor)
	{
		if (Valor == null) return 0f;
		if (Valor is IConvertible && !(Valor is string))
		{
			try { return Convert.ToSingle(Valor, CultureInfo.InvariantCulture); } catch (Exception) { return 0f; }
		}
		float f;
		if (float.TryParse(Valor.ToString().Trim().Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out f)) return f;
		return 0f;
	}

	/// <summary>
	/// IndexOf que con un inicio negativo busca hacia atrás desde -Inicio (la última aparición antes
	/// del cursor).
	/// </summary>
	public static int IndexOfPTW(this string Cadena, string Valor, int Inicio, StringComparison Comparacion)
	{
		if (Cadena == null || Valor == null) return -1;
		if (Inicio >= 0)
		{
			if (Inicio > Cadena.Length) return -1;
			return Cadena.IndexOf(Valor, Inicio, Comparacion);
		}
		int desde = Math.Min(-Inicio, Cadena.Length);
		if (desde <= 0) return -1;
		return Cadena.LastIndexOf(Valor, desde - 1, desde, Comparacion);
	}

	private static readonly Regex Correo = new Regex(@"^[^@\s]+@[^@\s]+\.[^@\s]+$", RegexOptions.Compiled);

	/// <summary>True si el texto tiene forma de dirección de correo (algo@algo.dominio).</summary>
	public static bool EmailFormatCorrecto(this string Email)
	{
		return !string.IsNullOrEmpty(Email) && Correo.IsMatch(Email.Trim());
	}

	/// <summary>El texto sin los caracteres que servirían para inyectar SQL (comillas, punto y coma, comentarios).</summary>
	public static string QuitarSQLInjection(this string Texto)
	{
		if (Texto == null) return "";
		return Texto.Replace("'", "").Replace("\"", "").Replace(";", "").Replace("--", "").Replace("/*", "").Replace("*/", "").Replace("\\", "");
	}

	/// <summary>
	/// Cifra el texto con AES (clave de Bits bits sacada de Clave con SHA-256) y lo da en Base64 apto
	/// para una URL (- y _ en vez de + y /, sin =). Decrypt lo deshace.
	/// </summary>
	public static string Encrypt(this string Texto, string Clave, int Bits)
	{
		using (Aes aes = CrearAes(Clave, Bits))
		using (ICryptoTransform cifrador = aes.CreateEncryptor())
		{
			byte[] datos = Encoding.UTF8.GetBytes(Texto ?? "");
			byte[] cifrado = cifrador.TransformFinalBlock(datos, 0, datos.Length);
			return Convert.ToBase64String(cifrado).TrimEnd('=').Replace('+', '-').Replace('/', '_');
		}
	}

	/// <summary>Descifra lo que dio Encrypt con la misma clave; "" si no se puede.</summary>
	public static string Decrypt(this string Texto, string Clave, int Bits)
	{
		try
		{
			string b64 = (Texto ?? "").Replace('-', '+').Replace('_', '/');
			while (b64.Length % 4 != 0) b64 += "=";
			byte[] cifrado = Convert.FromBase64String(b64);
			using (Aes aes = CrearAes(Clave, Bits))
			using (ICryptoTransform descifrador = aes.CreateDecryptor())
			{
				return Encoding.UTF8.GetString(descifrador.TransformFinalBlock(cifrado, 0, cifrado.Length));
			}
		}
		catch (Exception)
		{
			return "";
		}
	}

	private static Aes CrearAes(string Clave, int Bits)
	{
		Aes aes = Aes.Create();
		int bytes = Bits == 128 || Bits == 192 ? Bits / 8 : 32;
		byte[] hash;
		using (SHA256 sha = SHA256.Create()) hash = sha.ComputeHash(Encoding.UTF8.GetBytes(Clave ?? ""));
		byte[] clave = new byte[bytes];
		Array.Copy(hash, clave, bytes);
		aes.Key = clave;
		using (MD5 md5 = MD5.Create()) aes.IV = md5.ComputeHash(Encoding.UTF8.GetBytes(Clave ?? ""));
		aes.Mode = CipherMode.CBC;
		aes.Padding = PaddingMode.PKCS7;
		return aes;
	}

	/// <summary>La fecha como la escribe PTW_XML: "2021/3/5" (SoloFecha) o "2021/3/5 07:04:09".</summary>
	public static string ToStringPTW(this DateTime Fecha, bool SoloFecha)
	{
		string f = Fecha.Year + "/" + Fecha.Month + "/" + Fecha.Day;
		if (SoloFecha) return f;
		return f + " " + Fecha.Hour.ToString("00") + ":" + Fecha.Minute.ToString("00") + ":" + Fecha.Second.ToString("00");
	}
	#endregion

	#region Numeros
	/// <summary>El número con separador de miles y como mucho Decimales decimales.</summary>
	public static string ToStringSeparacion(this float Valor, int Decimales = 2)
	{
		return Valor.ToString("#,0." + new string('#', Math.Max(0, Math.Min(Decimales, 7))), CultureInfo.InvariantCulture).TrimEnd('.');
	}

	public static string ToStringSeparacion(this int Valor, int Decimales = 0)
	{
		return Valor.ToString("#,0", CultureInfo.InvariantCulture);
	}

	/// <summary>Un tamaño en bytes como texto corto (B, KB, MB, GB), con Separador entre número y unidad.</summary>
	public static string ToStringSizeMemory(this int Bytes, string Separador = " ")
	{
		return ((float)Bytes).ToStringSizeMemory(Separador);
	}

	public static string ToStringSizeMemory(this long Bytes, string Separador = " ")
	{
		return ((float)Bytes).ToStringSizeMemory(Separador);
	}

	public static string ToStringSizeMemory(this float Bytes, string Separador = " ")
	{
		string[] unidades = { "B", "KB", "MB", "GB", "TB" };
		double v = Bytes;
		int u = 0;
		while (Math.Abs(v) >= 1024 && u < unidades.Length - 1)
		{
			v /= 1024;
			u++;
		}
		return v.ToString(u == 0 ? "0" : "0.##", CultureInfo.InvariantCulture) + Separador + unidades[u];
	}

	/// <summary>El valor dividido por el máximo (0 si el máximo es 0).</summary>
	public static float Normalize(this float Valor, float Maximo)
	{
		return Maximo == 0f ? 0f : Valor / Maximo;
	}

	/// <summary>El índice dentro de 0..Count-1 (0 si no hay elementos).</summary>
	public static int IndexClamp(this int Index, int Count)
	{
		if (Count <= 0) return 0;
		return Index < 0 ? 0 : (Index >= Count ? Count - 1 : Index);
	}

	/// <summary>El índice siguiente, volviendo a 0 después del último.</summary>
	public static int IndexClampNext(this int Index, int Count)
	{
		if (Count <= 0) return 0;
		int siguiente = Index + 1;
		return siguiente >= Count || siguiente < 0 ? 0 : siguiente;
	}

	/// <summary>El bit Indice (0 = el de menos peso).</summary>
	public static bool GetBit(this byte Valor, int Indice)
	{
		return (Valor & (1 << Indice)) != 0;
	}

	/// <summary>El byte con el bit Indice puesto a Bit.</summary>
	public static byte SetBit(this byte Valor, int Indice, bool Bit)
	{
		return Bit ? (byte)(Valor | (1 << Indice)) : (byte)(Valor & ~(1 << Indice));
	}

	/// <summary>Los bytes leídos de cuatro en cuatro como enteros.</summary>
	public static int[] Bytes2Ints(this byte[] Bytes)
	{
		if (Bytes == null) return new int[0];
		int[] salida = new int[Bytes.Length / 4];
		Buffer.BlockCopy(Bytes, 0, salida, 0, salida.Length * 4);
		return salida;
	}
	#endregion

	#region Unity
	/// <summary>Pone el objeto en ese lugar entre sus hermanos (el orden de dibujo de la UI).</summary>
	public static void ZOrder(this GameObject Objeto, int Index)
	{
		if (Objeto == null) return;
		Objeto.transform.SetSiblingIndex(Index);
	}

	public static Quaternion mul(this Quaternion a, Quaternion b)
	{
		return a * b;
	}

	/// <summary>El color con la intensidad HDR (en pasos de exposición: por 2^Intensidad); MantenerAlfa deja su alfa.</summary>
	public static Color HDRIntensidad(this Color Color, float Intensidad, bool MantenerAlfa)
	{
		float factor = Mathf.Pow(2f, Intensidad);
		return new Color(Color.r * factor, Color.g * factor, Color.b * factor, MantenerAlfa ? Color.a : Color.a * factor);
	}

	/// <summary>El valor (OptionDataPTW.value) de la opción elegida; el índice si la opción no es una OptionDataPTW.</summary>
	public static int DameIDSeleccionado(this Dropdown Desplegable)
	{
		if (Desplegable == null || Desplegable.options == null || Desplegable.value < 0 || Desplegable.value >= Desplegable.options.Count) return -1;
		return (int)Desplegable.options[Desplegable.value].DameID(Desplegable.value);
	}

	/// <summary>El valor de la opción (OptionDataPTW.value); Defecto si no es una OptionDataPTW.</summary>
	public static long DameID(this Dropdown.OptionData Opcion, long Defecto = -1)
	{
		OptionDataPTW o = Opcion as OptionDataPTW;
		return o != null ? o.value : Defecto;
	}

	/// <summary>El nombre del material sin el " (Instance)" que Unity le añade a las copias.</summary>
	public static string nameOriginal(this Material Material)
	{
		if (Material == null) return "";
		string n = Material.name ?? "";
		while (n.EndsWith(" (Instance)")) n = n.Substring(0, n.Length - " (Instance)".Length);
		return n;
	}
	#endregion

	/// <summary>El texto de [PTW_EnumDescription] del valor, o su nombre si no lo tiene.</summary>
	public static string DameDescripcion(this Enum Valor)
	{
		if (Valor == null) return "";
		string nombre = Valor.ToString();
		FieldInfo campo = Valor.GetType().GetField(nombre, BindingFlags.Public | BindingFlags.Static);
		if (campo != null)
		{
			PorralCore.PTW_EnumDescriptionAttribute d = (PorralCore.PTW_EnumDescriptionAttribute)Attribute.GetCustomAttribute(campo, typeof(PorralCore.PTW_EnumDescriptionAttribute));
			if (d != null) return d.Description;
		}
		return nombre;
	}
}
