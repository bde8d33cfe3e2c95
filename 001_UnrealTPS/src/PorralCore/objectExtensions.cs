// The author's own code, missing from the tree, written from its callers: PorralCore.objectExtensions,
// the reflective XML of any object (ToXML / FromXML, in the author's node format "<Nombre>valor</Nombre>"
// that PTW_XML reads and writes), CopyTo (same-named members from one object to another) and ToInt of
// any value; ToXML, FromXML and CopyTo honour the PTWXML attributes and the IPTW_XML hooks.
//
// What is written: the public instance fields, the non-public ones marked [PTWXML_SerializeInXML], and
// the public read/write properties of simple type; never [PTWXML_HideField] members, static, const or
// readonly fields, delegates, nor Unity objects (GameObject, Material ...). Values:
//   string        as is ([PTWXML_StringBase64]: Base64 of its UTF-8)
//   bool          1 / 0
//   numbers       invariant culture ("1.5")
//   enum          its number
//   DateTime      PTW_XML.Fecha2String ("2021/3/5 07:04:09")
//   Vector2/3/4, Quaternion, Color, Color32, Rect   components separated by commas
//   lists, arrays one <Item> node an element
//   other objects their own fields, nested; when an element's class is not the declared one, its
//                 first node is <TipoPTW>class name</TipoPTW>
// A null reference writes no node; on reading, a missing node leaves the member as it was.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;

namespace PorralCore
{
	/// <summary>
	/// Member lists are built by reflection once per type and cached; ToXML and FromXML walk nested
	/// objects recursively, passing a depth that stops at 32.
	/// </summary>
	public static class objectExtensions
	{
		private const string NodoTipo = "TipoPTW";
		private const string NodoItem = "Item";
		/// <summary>
		/// Public and non-public instance members are both fetched; the filtering happens in
		/// DameMiembros.
		/// </summary>
		private const BindingFlags Instancia = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		#region ToInt
		/// <summary>
		/// El valor como entero: un enum su número, un número redondeado hacia abajo, un texto leído
		/// como número; lo que no se pueda leer da ValorSiNulo.
		/// </summary>
		public static int ToInt(this object Valor, int ValorSiNulo = 0)
		{
			if (Valor == null) return ValorSiNulo;
			try
			{
				// Enums convert to their number.
				if (Valor is Enum) return Convert.ToInt32(Valor, CultureInfo.InvariantCulture);
				if (Valor is string s)
				{
					s = s.Trim();
					int n;
					if (int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out n)) return n;
					double d;
					// Integer parsing is tried first, then decimal text with a comma turned into a
					// point: "3.7" gives 3 and "-2,5" gives -3, since Floor rounds down.
					if (double.TryParse(s.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out d)) return (int)Math.Floor(d);
					return ValorSiNulo;
				}
				if (Valor is float f) return (int)Math.Floor(f);
				if (Valor is double db) return (int)Math.Floor(db);
				// Any other type goes through Convert.ToInt32; a value that overflows or cannot
				// convert throws and gives ValorSiNulo.
				return Convert.ToInt32(Valor, CultureInfo.InvariantCulture);
			}
			catch (Exception)
			{
				return ValorSiNulo;
			}
		}
		#endregion

		#region ToXML
		/// <summary>El XML de los campos del objeto (sin nodo que lo envuelva).</summary>
		public static string ToXML(this object Objeto)
		{
			if (Objeto == null) return "";
			StringBuilder XML = new StringBuilder();
			EscribirObjeto(XML, Objeto, 0);
			return XML.ToString();
		}

		private static void EscribirObjeto(StringBuilder XML, object Objeto, int Profundidad)
		{
			IPTW_XML avisos = Objeto as IPTW_XML;
			// The hooks run even when the depth limit leaves the object without nodes.
			if (avisos != null) avisos.BeforeToXML();
			if (Profundidad < 32)
			{
				List<Miembro> miembros = DameMiembros(Objeto.GetType(), false);
				for (int i = 0; i < miembros.Count; i++)
				{
					Miembro m = miembros[i];
					object valor;
					try
					{
						valor = m.GetValue(Objeto);
					}
					catch (Exception)
					{
						// A member whose getter throws is left out of the XML.
						continue;
					}
					EscribirNodo(XML, m.NombreXML, m.Tipo, valor, m.Base64, Profundidad);
				}
			}
			if (avisos != null) avisos.AfterToXML();
		}

		private static void EscribirNodo(StringBuilder XML, string Nombre, Type TipoDeclarado, object Valor, bool Base64, int Profundidad)
		{
			// A null value writes no node, so reading the XML leaves that member untouched.
			if (Valor == null) return;
			XML.Append('<').Append(Nombre).Append('>');
			EscribirValor(XML, TipoDeclarado, Valor, Base64, Profundidad);
			XML.Append("</").Append(Nombre).Append('>');
		}

		private static void EscribirValor(StringBuilder XML, Type TipoDeclarado, object Valor, bool Base64, int Profundidad)
		{
			string simple;
			// Simple values are tried first, then lists, then nested objects.
			if (ValorSimpleToString(Valor, Base64, out simple))
			{
				XML.Append(simple);
				return;
			}
			Type tipo = Valor.GetType();
			Type elemento = TipoElemento(tipo);
			if (elemento != null)
			{
				foreach (object item in (IEnumerable)Valor)
				{
					if (item == null)
					{
						// A null element still writes an empty Item node, so positions are kept;
						// reading turns it back into null for reference elements.
						XML.Append('<').Append(NodoItem).Append("></").Append(NodoItem).Append('>');
						continue;
					}
					// The Base64 flag carries over to the elements, so a marked List<string>
					// encodes each string.
					EscribirNodo(XML, NodoItem, elemento, item, Base64, Profundidad + 1);
				}
				return;
			}
			// The type node is written only for reference-typed members whose value is of another
			// class, for example a Derived held in a List<Base>.
			if (tipo != TipoDeclarado && TipoDeclarado != null && !TipoDeclarado.IsValueType)
			{
				XML.Append('<').Append(NodoTipo).Append('>').Append(tipo.FullName).Append("</").Append(NodoTipo).Append('>');
			}
			EscribirObjeto(XML, Valor, Profundidad + 1);
		}

		private static bool ValorSimpleToString(object Valor, bool Base64, out string Texto)
		{
			CultureInfo ci = CultureInfo.InvariantCulture;
			Texto = null;
			switch (Valor)
			{
				case string s:
					Texto = Base64 ? (s == "" ? "" : Convert.ToBase64String(Encoding.UTF8.GetBytes(s))) : s;
					return true;
				case bool b:
					Texto = b ? "1" : "0";
					return true;
				case Enum e:
					// Enums are written as their 64-bit number, never by name.
					Texto = Convert.ToInt64(e, ci).ToString(ci);
					return true;
				case float f:
					// "R" keeps enough digits for the float to read back to the same value.
					Texto = f.ToString("R", ci);
					return true;
				case double d:
					Texto = d.ToString("R", ci);
					return true;
				case decimal dc:
					Texto = dc.ToString(ci);
					return true;
				case char c:
					// A char is written as its numeric code.
					Texto = ((int)c).ToString(ci);
					return true;
				case DateTime fecha:
					Texto = Fecha2String(fecha);
					return true;
				case Vector2 v2:
					// A Vector3 of (1, 0.5, -2) becomes "1,0.5,-2".
					Texto = Unir(v2.x, v2.y);
					return true;
				case Vector3 v3:
					Texto = Unir(v3.x, v3.y, v3.z);
					return true;
				case Vector4 v4:
					Texto = Unir(v4.x, v4.y, v4.z, v4.w);
					return true;
				case Quaternion q:
					Texto = Unir(q.x, q.y, q.z, q.w);
					return true;
				case Color col:
					Texto = Unir(col.r, col.g, col.b, col.a);
					return true;
				case Color32 c32:
					Texto = c32.r.ToString(ci) + "," + c32.g.ToString(ci) + "," + c32.b.ToString(ci) + "," + c32.a.ToString(ci);
					return true;
				case Vector2Int v2i:
					Texto = v2i.x.ToString(ci) + "," + v2i.y.ToString(ci);
					return true;
				case Vector3Int v3i:
					Texto = v3i.x.ToString(ci) + "," + v3i.y.ToString(ci) + "," + v3i.z.ToString(ci);
					return true;
				case Rect r:
					Texto = Unir(r.x, r.y, r.width, r.height);
					return true;
			}
			// Any other primitive, such as int, long or byte, is written with invariant
			// formatting.
			if (Valor is IConvertible && Valor.GetType().IsPrimitive)
			{
				Texto = Convert.ToString(Valor, ci);
				return true;
			}
			return false;
		}

		private static string Unir(params float[] valores)
		{
			StringBuilder s = new StringBuilder();
			for (int i = 0; i < valores.Length; i++)
			{
				if (i > 0) s.Append(',');
				s.Append(valores[i].ToString("R", CultureInfo.InvariantCulture));
			}
			return s.ToString();
		}
		#endregion

		#region FromXML
		/// <summary>
		/// Lee en el objeto los nodos del XML que tengan el nombre de sus campos. Lo que no está en el
		/// XML se queda como estaba.
		/// </summary>
		public static void FromXML(this object Objeto, string XML)
		{
			if (Objeto == null) return;
			LeerObjeto(Objeto, XML ?? "", 0);
		}

		/// <summary>
		/// Un ColorBlock (struct) se lee en su sitio: Asset2dBotonData.FromXML_Especifico (001:70) y
		/// OpcionesBoton2dController.PasteBlockColor_Click (005:103) leen así el campo Colors; por la sobrecarga de object se
		/// leería una copia.
		/// </summary>
		public static void FromXML(ref this UnityEngine.UI.ColorBlock Objeto, string XML)
		{
			// The struct is boxed once, LeerObjeto changes that box, and the box is unboxed back
			// into the caller's variable.
			object copia = Objeto;
			LeerObjeto(copia, XML ?? "", 0);
			Objeto = (UnityEngine.UI.ColorBlock)copia;
		}

		private static void LeerObjeto(object Objeto, string XML, int Profundidad)
		{
			IPTW_XML avisos = Objeto as IPTW_XML;
			if (avisos != null) avisos.BeforeFromXML();
			if (Profundidad < 32)
			{
				Dictionary<string, string> nodos = new Dictionary<string, string>();
				foreach (KeyValuePair<string, string> n in NodosHijos(XML))
				{
					// With duplicate node names, the first one wins.
					if (!nodos.ContainsKey(n.Key)) nodos[n.Key] = n.Value;
				}
				List<Miembro> miembros = DameMiembros(Objeto.GetType(), true);
				for (int i = 0; i < miembros.Count; i++)
				{
					Miembro m = miembros[i];
					string contenido;
					if (!nodos.TryGetValue(m.NombreXML, out contenido)) continue;
					try
					{
						// The current value is passed on so lists and nested objects can be filled
						// in place.
						object actual = m.Lectura ? m.GetValue(Objeto) : null;
						object valor = LeerValor(m.Tipo, contenido, m.Base64, actual, Profundidad);
						m.SetValue(Objeto, valor);
					}
					catch (Exception e)
					{
						// A member that fails to read keeps its value, and the remaining members
						// are still read.
						Debug.LogWarning("objectExtensions.FromXML: " + Objeto.GetType().Name + "." + m.Nombre + ": " + e.Message);
					}
				}
			}
			if (avisos != null) avisos.AfterFromXML();
		}

		private static object LeerValor(Type Tipo, string Contenido, bool Base64, object Actual, int Profundidad)
		{
			object simple;
			if (StringToValorSimple(Tipo, Contenido, Base64, out simple)) return simple;

			Type elemento = TipoElemento(Tipo);
			if (elemento != null)
			{
				List<string> items = new List<string>();
				foreach (KeyValuePair<string, string> n in NodosHijos(Contenido))
				{
					// Only Item nodes count; other nodes inside a list are ignored.
					if (n.Key == NodoItem) items.Add(n.Value);
				}
				IList lista;
				if (Tipo.IsArray)
				{
					lista = Array.CreateInstance(elemento, items.Count);
				}
				else
				{
					// An existing list is reused and emptied, so other holders of the same list
					// see the new contents; arrays are always new.
					lista = (Actual as IList) ?? (IList)Activator.CreateInstance(Tipo);
					lista.Clear();
				}
				for (int i = 0; i < items.Count; i++)
				{
					// An empty Item gives null for a reference element, while "" stays an empty
					// string and a value type reads normally.
					object item = items[i] == "" && !elemento.IsValueType && elemento != typeof(string) ? null : LeerValor(elemento, items[i], Base64, null, Profundidad + 1);
					if (Tipo.IsArray) lista[i] = item;
					else lista.Add(item);
				}
				return lista;
			}

			// Un objeto: su clase (la del nodo TipoPTW si viene), sus campos.
			Type tipoReal = Tipo;
			foreach (KeyValuePair<string, string> n in NodosHijos(Contenido))
			{
				// Only the first child node is checked, and only when it is the type node.
				if (n.Key != NodoTipo) break;
				Type t = BuscarTipo(n.Value.Trim());
				// The named class is used only when it exists and fits the declared type;
				// otherwise the declared type is created.
				if (t != null && Tipo.IsAssignableFrom(t)) tipoReal = t;
				break;
			}
			// The current object is reused only when its class matches exactly; otherwise a new
			// one is made.
			object objeto = (Actual != null && Actual.GetType() == tipoReal) ? Actual : Crear(tipoReal);
			// When no instance can be made (abstract, interface or Unity object), the current
			// value is returned unchanged.
			if (objeto == null) return Actual;
			LeerObjeto(objeto, Contenido, Profundidad + 1);
			return objeto;
		}

		private static object Crear(Type Tipo)
		{
			if (Tipo.IsAbstract || Tipo.IsInterface || typeof(UnityEngine.Object).IsAssignableFrom(Tipo)) return null;
			if (Tipo.IsValueType) return Activator.CreateInstance(Tipo);
			ConstructorInfo ctor = Tipo.GetConstructor(Instancia, null, Type.EmptyTypes, null);
			if (ctor != null) return ctor.Invoke(null);
			// Sin constructor sin parámetros: un objeto vacío que se rellena con el XML.
			return System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(Tipo);
		}

		private static bool StringToValorSimple(Type Tipo, string Texto, bool Base64, out object Valor)
		{
			CultureInfo ci = CultureInfo.InvariantCulture;
			Valor = null;
			Type nulable = Nullable.GetUnderlyingType(Tipo);
			// Nullable types read as their underlying type, so an empty int? node gives 0, not
			// null.
			if (nulable != null) Tipo = nulable;
			if (Tipo == typeof(string))
			{
				// Base64 text is trimmed before decoding; plain strings are kept with their
				// whitespace.
				Valor = Base64 && Texto != "" ? Encoding.UTF8.GetString(Convert.FromBase64String(Texto.Trim())) : Texto;
				return true;
			}
			string t = Texto.Trim();
			if (Tipo == typeof(bool))
			{
				// "1", "-1" and "true" in any case read as true; anything else, including an empty
				// node, reads as false.
				Valor = t == "1" || t == "-1" || string.Equals(t, "true", StringComparison.OrdinalIgnoreCase);
				return true;
			}
			if (Tipo.IsEnum)
			{
				long n;
				// A number or an enum name is accepted, the name in any case; an unknown name
				// throws, and LeerObjeto logs it.
				if (long.TryParse(t, NumberStyles.Integer, ci, out n)) Valor = Enum.ToObject(Tipo, n);
				else Valor = Enum.Parse(Tipo, t, true);
				return true;
			}
			if (Tipo == typeof(DateTime))
			{
				Valor = String2Fecha(t);
				return true;
			}
			if (Tipo == typeof(char))
			{
				Valor = (char)int.Parse(t, ci);
				return true;
			}
			if (Tipo.IsPrimitive || Tipo == typeof(decimal))
			{
				// An empty node reads as 0; text such as "1.5" for an int throws and is logged by
				// LeerObjeto.
				Valor = Convert.ChangeType(t == "" ? "0" : t, Tipo, ci);
				return true;
			}
			if (Tipo == typeof(Vector2)) { float[] v = Componentes(t, 2); Valor = new Vector2(v[0], v[1]); return true; }
			if (Tipo == typeof(Vector3)) { float[] v = Componentes(t, 3); Valor = new Vector3(v[0], v[1], v[2]); return true; }
			if (Tipo == typeof(Vector4)) { float[] v = Componentes(t, 4); Valor = new Vector4(v[0], v[1], v[2], v[3]); return true; }
			if (Tipo == typeof(Quaternion)) { float[] v = Componentes(t, 4); Valor = new Quaternion(v[0], v[1], v[2], v[3]); return true; }
			if (Tipo == typeof(Color)) { float[] v = Componentes(t, 4); Valor = new Color(v[0], v[1], v[2], v[3]); return true; }
			// The float components are cast to byte for Color32.
			if (Tipo == typeof(Color32)) { float[] v = Componentes(t, 4); Valor = new Color32((byte)v[0], (byte)v[1], (byte)v[2], (byte)v[3]); return true; }
			if (Tipo == typeof(Vector2Int)) { float[] v = Componentes(t, 2); Valor = new Vector2Int((int)v[0], (int)v[1]); return true; }
			if (Tipo == typeof(Vector3Int)) { float[] v = Componentes(t, 3); Valor = new Vector3Int((int)v[0], (int)v[1], (int)v[2]); return true; }
			if (Tipo == typeof(Rect)) { float[] v = Componentes(t, 4); Valor = new Rect(v[0], v[1], v[2], v[3]); return true; }
			return false;
		}

		/// <summary>La fecha como la escribe PTW_XML.Fecha2String: "2021/3/5 07:04:09".</summary>
		private static string Fecha2String(DateTime fecha)
		{
			// The date parts are not padded, while hour, minute and second always have two digits.
			return fecha.Year + "/" + fecha.Month + "/" + fecha.Day + " " + fecha.Hour.ToString("00") + ":" + fecha.Minute.ToString("00") + ":" + fecha.Second.ToString("00");
		}

		/// <summary>Lee "año/mes/día hora:min:seg" (lo que falte de la hora es 0); si no se puede, DateTime.MinValue.</summary>
		private static DateTime String2Fecha(string texto)
		{
			try
			{
				// A space separates date from time and missing time parts become 0; any bad part,
				// including an empty one from a double space, gives DateTime.MinValue.
				string[] partes = texto.Trim().Split(' ');
				string[] f = partes[0].Split('/');
				string[] h = partes.Length > 1 ? partes[1].Split(':') : new string[0];
				int hora = h.Length > 0 ? int.Parse(h[0], CultureInfo.InvariantCulture) : 0;
				int min = h.Length > 1 ? int.Parse(h[1], CultureInfo.InvariantCulture) : 0;
				int seg = h.Length > 2 ? int.Parse(h[2], CultureInfo.InvariantCulture) : 0;
				return new DateTime(int.Parse(f[0], CultureInfo.InvariantCulture), int.Parse(f[1], CultureInfo.InvariantCulture), int.Parse(f[2], CultureInfo.InvariantCulture), hora, min, seg);
			}
			catch (Exception)
			{
				return DateTime.MinValue;
			}
		}

		private static float[] Componentes(string Texto, int Numero)
		{
			float[] v = new float[Numero];
			string[] partes = Texto.Split(',');
			for (int i = 0; i < Numero && i < partes.Length; i++)
			{
				// Missing or unreadable components stay 0: "1,2" read as a Vector3 gives (1, 2,
				// 0).
				float.TryParse(partes[i].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out v[i]);
			}
			return v;
		}

		/// <summary>
		/// Los nodos de primer nivel del texto, en orden: nombre y contenido. Un nodo con el mismo
		/// nombre dentro de otro se empareja contando aperturas y cierres.
		/// </summary>
		private static IEnumerable<KeyValuePair<string, string>> NodosHijos(string XML)
		{
			int pos = 0;
			while (pos < XML.Length)
			{
				int ini = XML.IndexOf('<', pos);
				if (ini < 0) yield break;
				int finTag = XML.IndexOf('>', ini + 1);
				if (finTag < 0) yield break;
				string nombre = XML.Substring(ini + 1, finTag - ini - 1);
				// Closing tags and broken names are skipped one character at a time.
				if (nombre.Length == 0 || nombre[0] == '/' || nombre.IndexOf('<') >= 0)
				{
					pos = ini + 1;
					continue;
				}
				string abre = "<" + nombre + ">";
				string cierra = "</" + nombre + ">";
				int inicioContenido = finTag + 1;
				int profundidad = 1;
				int cursor = inicioContenido;
				int cierre = -1;
				// Same-name tags are counted: "<A><A>x</A></A><B>y</B>" gives A with "<A>x</A>",
				// then B with "y".
				while (profundidad > 0)
				{
					int siguienteCierre = XML.IndexOf(cierra, cursor, StringComparison.Ordinal);
					if (siguienteCierre < 0) break;
					int siguienteApertura = XML.IndexOf(abre, cursor, StringComparison.Ordinal);
					if (siguienteApertura >= 0 && siguienteApertura < siguienteCierre)
					{
						profundidad++;
						cursor = siguienteApertura + abre.Length;
					}
					else
					{
						profundidad--;
						cierre = siguienteCierre;
						cursor = siguienteCierre + cierra.Length;
					}
				}
				if (profundidad > 0 || cierre < 0)
				{
					// An unclosed tag is skipped, and the scan goes on inside it.
					pos = finTag + 1;
					continue;
				}
				yield return new KeyValuePair<string, string>(nombre, XML.Substring(inicioContenido, cierre - inicioContenido));
				pos = cursor;
			}
		}

		private static readonly Dictionary<string, Type> TiposPorNombre = new Dictionary<string, Type>();

		private static Type BuscarTipo(string Nombre)
		{
			Type t;
			// Lookups are cached, including names that were not found (stored as null), so each
			// name is searched only once; the first assembly that knows the name wins.
			if (TiposPorNombre.TryGetValue(Nombre, out t)) return t;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				t = a.GetType(Nombre, false);
				if (t != null) break;
			}
			TiposPorNombre[Nombre] = t;
			return t;
		}
		#endregion

		#region CopyTo
		/// <summary>
		/// Copia en Destino los campos y propiedades públicos de Origen que Destino tenga con el mismo
		/// nombre y un tipo compatible, salvo los marcados [PTWXML_NoCopy]. Las referencias se copian
		/// tal cual (las listas y objetos quedan compartidos).
		/// </summary>
		public static void CopyTo(this object Origen, object Destino)
		{
			if (Origen == null || Destino == null) return;
			Dictionary<string, Miembro> destino = new Dictionary<string, Miembro>();
			foreach (Miembro m in DameMiembrosCopia(Destino.GetType(), true))
			{
				// The first member of each name in Destino wins, which is the base-class one,
				// since Jerarquia lists base classes first.
				if (!destino.ContainsKey(m.Nombre)) destino[m.Nombre] = m;
			}
			foreach (Miembro m in DameMiembrosCopia(Origen.GetType(), false))
			{
				Miembro d;
				if (!destino.TryGetValue(m.Nombre, out d)) continue;
				try
				{
					object valor = m.GetValue(Origen);
					if (valor == null)
					{
						// Null is copied only into reference-typed members; value types keep their
						// value.
						if (d.Tipo.IsValueType) continue;
					}
					else if (!d.Tipo.IsAssignableFrom(valor.GetType()))
					{
						// Members whose type does not accept the value are skipped.
						continue;
					}
					// Exceptions from getters or setters are swallowed, so that member is simply
					// not copied.
					d.SetValue(Destino, valor);
				}
				catch (Exception)
				{
				}
			}
		}
		#endregion

		#region Miembros
		private class Miembro
		{
			public string Nombre;
			public string NombreXML;
			public Type Tipo;
			public bool Base64;
			/// <summary>
			/// LeerObjeto reads the current value only when this is true.
			/// </summary>
			public bool Lectura = true;
			public FieldInfo Campo;
			public PropertyInfo Propiedad;

			public object GetValue(object o)
			{
				return Campo != null ? Campo.GetValue(o) : Propiedad.GetValue(o, null);
			}

			public void SetValue(object o, object v)
			{
				if (Campo != null) Campo.SetValue(o, v);
				else Propiedad.SetValue(o, v, null);
			}
		}

		private static readonly Dictionary<Type, List<Miembro>> CacheLectura = new Dictionary<Type, List<Miembro>>();
		/// <summary>
		/// The list built is the same either way; ParaLeer only chooses which cache stores it.
		/// </summary>
		private static readonly Dictionary<Type, List<Miembro>> CacheEscritura = new Dictionary<Type, List<Miembro>>();

		/// <summary>Los miembros que van al XML, de la clase base a la derivada.</summary>
		private static List<Miembro> DameMiembros(Type Tipo, bool ParaLeer)
		{
			Dictionary<Type, List<Miembro>> cache = ParaLeer ? CacheLectura : CacheEscritura;
			List<Miembro> lista;
			lock (cache)
			{
				// Locks cover only the lookup and the store, so two threads can build the same
				// list at once, and the last store wins.
				if (cache.TryGetValue(Tipo, out lista)) return lista;
			}
			lista = new List<Miembro>();
			HashSet<string> vistos = new HashSet<string>();
			foreach (Type t in Jerarquia(Tipo))
			{
				foreach (FieldInfo f in t.GetFields(Instancia | BindingFlags.DeclaredOnly))
				{
					// Const, readonly and compiler-generated fields (auto-property backing fields)
					// are skipped, so auto-properties are handled as properties.
					if (f.IsLiteral || f.IsInitOnly || f.IsDefined(typeof(System.Runtime.CompilerServices.CompilerGeneratedAttribute), false)) continue;
					if (!f.IsPublic && !f.IsDefined(typeof(PTWXML_SerializeInXMLAttribute), true)) continue;
					if (!Serializable(f, f.FieldType)) continue;
					Miembro m = NuevoMiembro(f, f.FieldType);
					// A derived member with the same XML name as a base one is skipped, so the
					// base member wins.
					if (!vistos.Add(m.NombreXML)) continue;
					m.Campo = f;
					lista.Add(m);
				}
				foreach (PropertyInfo p in t.GetProperties(Instancia | BindingFlags.DeclaredOnly))
				{
					if (p.GetIndexParameters().Length > 0) continue;
					bool marcado = p.IsDefined(typeof(PTWXML_SerializeInXMLAttribute), true);
					// Marked properties may use non-public accessors; unmarked ones need public
					// get and set and a simple type.
					MethodInfo get = p.GetGetMethod(marcado);
					MethodInfo set = p.GetSetMethod(marcado);
					if (get == null || set == null || get.IsStatic) continue;
					if (!marcado && !EsSimple(p.PropertyType)) continue;
					if (!Serializable(p, p.PropertyType)) continue;
					Miembro m = NuevoMiembro(p, p.PropertyType);
					if (!vistos.Add(m.NombreXML)) continue;
					m.Propiedad = p;
					lista.Add(m);
				}
			}
			lock (cache)
			{
				cache[Tipo] = lista;
			}
			return lista;
		}

		private static Miembro NuevoMiembro(MemberInfo mi, Type tipo)
		{
			Miembro m = new Miembro();
			m.Nombre = mi.Name;
			m.Tipo = tipo;
			PTWXML_NameFieldInXMLAttribute nombre = (PTWXML_NameFieldInXMLAttribute)Attribute.GetCustomAttribute(mi, typeof(PTWXML_NameFieldInXMLAttribute), true);
			// [PTWXML_NameFieldInXML] renames the node; an empty name falls back to the member
			// name.
			m.NombreXML = nombre != null && !string.IsNullOrEmpty(nombre.Name) ? nombre.Name : mi.Name;
			m.Base64 = mi.IsDefined(typeof(PTWXML_StringBase64Attribute), true);
			return m;
		}

		private static bool Serializable(MemberInfo mi, Type tipo)
		{
			if (mi.IsDefined(typeof(PTWXML_HideFieldAttribute), true)) return false;
			if (mi.IsDefined(typeof(NonSerializedAttribute), true)) return false;
			return SePuedeEscribir(tipo, 0);
		}

		private static bool SePuedeEscribir(Type tipo, int nivel)
		{
			// Lists nested more than four levels deep are rejected; List<List<int>> is accepted.
			if (nivel > 4) return false;
			if (EsSimple(tipo)) return true;
			if (tipo.IsPointer || tipo.IsByRef || typeof(Delegate).IsAssignableFrom(tipo)) return false;
			if (typeof(UnityEngine.Object).IsAssignableFrom(tipo)) return false;
			if (tipo == typeof(object) || tipo == typeof(Type) || typeof(MemberInfo).IsAssignableFrom(tipo)) return false;
			if (typeof(IDictionary).IsAssignableFrom(tipo)) return false;
			Type elemento = TipoElemento(tipo);
			if (elemento != null) return SePuedeEscribir(elemento, nivel + 1);
			if (typeof(IEnumerable).IsAssignableFrom(tipo)) return false;
			if (tipo.IsGenericTypeDefinition || tipo.ContainsGenericParameters) return false;
			// Types from System, UnityEngine or Unity namespaces that are neither simple nor lists
			// are rejected.
			if (tipo.Namespace != null && (tipo.Namespace.StartsWith("System") || tipo.Namespace.StartsWith("UnityEngine") || tipo.Namespace.StartsWith("Unity."))) return false;
			// Other classes and structs are accepted; their own members are filtered when they are
			// written.
			return true;
		}

		private static bool EsSimple(Type tipo)
		{
			Type nulable = Nullable.GetUnderlyingType(tipo);
			if (nulable != null) tipo = nulable;
			return tipo.IsPrimitive || tipo.IsEnum || tipo == typeof(string) || tipo == typeof(decimal) || tipo == typeof(DateTime)
				|| tipo == typeof(Vector2) || tipo == typeof(Vector3) || tipo == typeof(Vector4) || tipo == typeof(Quaternion)
				|| tipo == typeof(Color) || tipo == typeof(Color32) || tipo == typeof(Vector2Int) || tipo == typeof(Vector3Int) || tipo == typeof(Rect);
		}

		/// <summary>El tipo de los elementos de un array o de una lista (IList), o null.</summary>
		private static Type TipoElemento(Type tipo)
		{
			// Only one-dimensional arrays count as lists.
			if (tipo.IsArray) return tipo.GetArrayRank() == 1 ? tipo.GetElementType() : null;
			if (!typeof(IList).IsAssignableFrom(tipo)) return null;
			for (Type t = tipo; t != null; t = t.BaseType)
			{
				// Classes deriving from List<T> are found by walking up the base chain; a
				// non-generic IList gives null.
				if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return t.GetGenericArguments()[0];
			}
			foreach (Type i in tipo.GetInterfaces())
			{
				if (i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IList<>)) return i.GetGenericArguments()[0];
			}
			return null;
		}

		private static IEnumerable<Type> Jerarquia(Type Tipo)
		{
			List<Type> tipos = new List<Type>();
			// The walk stops at MonoBehaviour, Component and UnityEngine.Object, so engine members
			// are never listed; the result runs base-first.
			for (Type t = Tipo; t != null && t != typeof(object) && t != typeof(MonoBehaviour) && t != typeof(Component) && t != typeof(UnityEngine.Object); t = t.BaseType)
			{
				tipos.Insert(0, t);
			}
			return tipos;
		}

		/// <summary>Los miembros públicos para CopyTo (campos y propiedades de lectura/escritura).</summary>
		private static List<Miembro> DameMiembrosCopia(Type Tipo, bool ParaEscribir)
		{
			// Built fresh on each call, with no cache and no [PTWXML_HideField] or type checks;
			// readonly fields are excluded only on the destination side.
			List<Miembro> lista = new List<Miembro>();
			foreach (Type t in Jerarquia(Tipo))
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
				{
					if (f.IsLiteral || (ParaEscribir && f.IsInitOnly)) continue;
					if (f.IsDefined(typeof(PTWXML_NoCopyAttribute), true)) continue;
					Miembro m = new Miembro();
					m.Nombre = f.Name;
					m.Tipo = f.FieldType;
					m.Campo = f;
					lista.Add(m);
				}
				foreach (PropertyInfo p in t.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
				{
					if (p.GetIndexParameters().Length > 0) continue;
					if (p.IsDefined(typeof(PTWXML_NoCopyAttribute), true)) continue;
					if (p.GetGetMethod() == null || p.GetSetMethod() == null) continue;
					Miembro m = new Miembro();
					m.Nombre = p.Name;
					m.Tipo = p.PropertyType;
					m.Propiedad = p;
					lista.Add(m);
				}
			}
			return lista;
		}
		#endregion
	}
}
