// The author's own code, missing from the tree, written from its callers: the author's general
// extension methods that the tree lacks and its files call, with or without importing PorralCore
// (the PTW_EnumDescription text of an enum value, coloured log text, bool and
// number parsing, the short size and thousands formats, index wrapping, bits, the share-link
// cipher, e-mail checks, UI sibling order, HDR colour ...). Global, as the author's floatExtensions,
// intExtensions and longExtensions beside it are.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Globalization;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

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

	/// <summary>El índice de la opción cuyo valor (DameID) es ID; -1 si ninguna lo tiene (AnimacionesPTW).</summary>
	public static int DameIndex(this Dropdown Desplegable, long ID)
	{
		if (Desplegable == null || Desplegable.options == null) return -1;
		for (int i = 0; i < Desplegable.options.Count; i++)
		{
			if (Desplegable.options[i].DameID(i) == ID) return i;
		}
		return -1;
	}

	/// <summary>Elige la opción cuyo valor (DameID) es ID; si ninguna lo tiene, la elección no cambia.</summary>
	public static void ValuebyID(this Dropdown Desplegable, long ID)
	{
		int index = Desplegable.DameIndex(ID);
		if (index >= 0) Desplegable.value = index;
	}

	/// <summary>Todos los valores del enum T, en su orden numérico (la lista dada solo dice el tipo).</summary>
	public static List<T> GetEnumList<T>(this List<T> Lista) where T : Enum
	{
		return new List<T>((T[])Enum.GetValues(typeof(T)));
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

	#region Añadidos del editor (005)
	/// <summary>1 si es true, 0 si es false (como se guardan los bool en el XML).</summary>
	public static int Bool2Int(this bool Valor)
	{
		return Valor ? 1 : 0;
	}

	/// <summary>El texto traducido al idioma del usuario (helperPTW.Traducir).</summary>
	public static string Traducir(this string Texto)
	{
		return helperPTW.Traducir(Texto);
	}

	/// <summary>Las dos listas tienen los mismos bytes en el mismo orden.</summary>
	public static bool EsIgual(this List<byte> Lista, List<byte> Otra)
	{
		if (ReferenceEquals(Lista, Otra)) return true;
		if (Lista == null || Otra == null || Lista.Count != Otra.Count) return false;
		for (int i = 0; i < Lista.Count; i++)
		{
			if (Lista[i] != Otra[i]) return false;
		}
		return true;
	}

	/// <summary>Los enteros en bytes (4 cada uno, como los lee Bytes2Ints).</summary>
	public static byte[] toBytes(this int[] Valores)
	{
		if (Valores == null) return new byte[0];
		byte[] salida = new byte[Valores.Length * 4];
		Buffer.BlockCopy(Valores, 0, salida, 0, salida.Length);
		return salida;
	}

	/// <summary>Los vectores en bytes (x, y: 4 bytes cada float).</summary>
	public static byte[] toBytes(this Vector2[] Valores)
	{
		if (Valores == null) return new byte[0];
		float[] f = new float[Valores.Length * 2];
		for (int i = 0; i < Valores.Length; i++) { f[i * 2] = Valores[i].x; f[i * 2 + 1] = Valores[i].y; }
		byte[] salida = new byte[f.Length * 4];
		Buffer.BlockCopy(f, 0, salida, 0, salida.Length);
		return salida;
	}

	/// <summary>Los vectores en bytes (x, y, z: 4 bytes cada float).</summary>
	public static byte[] toBytes(this Vector3[] Valores)
	{
		if (Valores == null) return new byte[0];
		float[] f = new float[Valores.Length * 3];
		for (int i = 0; i < Valores.Length; i++) { f[i * 3] = Valores[i].x; f[i * 3 + 1] = Valores[i].y; f[i * 3 + 2] = Valores[i].z; }
		byte[] salida = new byte[f.Length * 4];
		Buffer.BlockCopy(f, 0, salida, 0, salida.Length);
		return salida;
	}

	/// <summary>Lo contrario de toBytes(Vector2[]).</summary>
	public static Vector2[] Bytes2Vectors2(this byte[] Bytes)
	{
		if (Bytes == null) return new Vector2[0];
		float[] f = new float[Bytes.Length / 4];
		Buffer.BlockCopy(Bytes, 0, f, 0, f.Length * 4);
		Vector2[] salida = new Vector2[f.Length / 2];
		for (int i = 0; i < salida.Length; i++) salida[i] = new Vector2(f[i * 2], f[i * 2 + 1]);
		return salida;
	}

	/// <summary>Lo contrario de toBytes(Vector3[]).</summary>
	public static Vector3[] Bytes2Vectors3(this byte[] Bytes)
	{
		if (Bytes == null) return new Vector3[0];
		float[] f = new float[Bytes.Length / 4];
		Buffer.BlockCopy(Bytes, 0, f, 0, f.Length * 4);
		Vector3[] salida = new Vector3[f.Length / 3];
		for (int i = 0; i < salida.Length; i++) salida[i] = new Vector3(f[i * 3], f[i * 3 + 1], f[i * 3 + 2]);
		return salida;
	}

	/// <summary>Desplegables en estado "nulo" (varios objetos con valores distintos: no se muestra ninguno).</summary>
	private static readonly ConditionalWeakTable<TMP_Dropdown, object> DropdownsNulos = new ConditionalWeakTable<TMP_Dropdown, object>();
	private static readonly ConditionalWeakTable<TMP_Dropdown, object> DropdownsEscuchados = new ConditionalWeakTable<TMP_Dropdown, object>();

	/// <summary>
	/// Deja el desplegable sin valor (los objetos seleccionados tienen valores distintos): no muestra
	/// texto, y DameValor devuelve el valor de cada objeto hasta que el usuario elija uno.
	/// </summary>
	public static void SetNull(this TMP_Dropdown Dropdown)
	{
		if (Dropdown == null) return;
		DropdownsNulos.Remove(Dropdown);
		DropdownsNulos.Add(Dropdown, null);
		if (Dropdown.captionText != null) Dropdown.captionText.text = "";
		object nada;
		if (!DropdownsEscuchados.TryGetValue(Dropdown, out nada))
		{
			DropdownsEscuchados.Add(Dropdown, null);
			Dropdown.onValueChanged.AddListener(v => DropdownsNulos.Remove(Dropdown));
		}
	}

	/// <summary>El valor elegido, o ValorActual si el desplegable está en estado nulo.</summary>
	public static int DameValor(this TMP_Dropdown Dropdown, int ValorActual)
	{
		if (Dropdown == null) return ValorActual;
		object nada;
		if (DropdownsNulos.TryGetValue(Dropdown, out nada)) return ValorActual;
		return Dropdown.value;
	}

	/// <summary>
	/// El modo de render del material según sus ajustes de mezcla (_Mode del shader estándar; si no
	/// lo tiene, por la cola de render y las palabras clave).
	/// </summary>
	public static ModoRenderizadoMaterial RenderMode(this Material Material)
	{
		if (Material == null) return ModoRenderizadoMaterial.Opaque;
		if (Material.HasProperty("_Mode")) return (ModoRenderizadoMaterial)(int)Material.GetFloat("_Mode");
		if (Material.IsKeywordEnabled("_ALPHAPREMULTIPLY_ON")) return ModoRenderizadoMaterial.Transparent;
		if (Material.IsKeywordEnabled("_ALPHABLEND_ON")) return ModoRenderizadoMaterial.Fade;
		if (Material.IsKeywordEnabled("_ALPHATEST_ON")) return ModoRenderizadoMaterial.Cutout;
		return ModoRenderizadoMaterial.Opaque;
	}
	#endregion
}
