/*
 * Reads and writes a flat, tag-only XML-like text held in a StringBuilder, matching nodes by their
 * exact "<name>" text. The CrearNodo overloads turn numbers and Unity values into comma-separated
 * text, wrap it in "<name>…</name>" and append it to XML. When the name ends in "--T", the content
 * is compressed with QuickLZ. Nodo and its wrappers search a cached string copy of XML forward
 * from a shared cursor, so fields must be read in the order they were written. The To* and XMLto*
 * helpers parse the text back and fall back to 0 or a default value on failure. SiguienteNodo and
 * Nodos walk every opening tag to list node names.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using System.IO;

/// <summary>
/// Esta clase está pensada para leer y escribir en un xml directamente
/// </summary>
public class PTW_XML
{
	/// <summary>
	/// Read cursor for Nodo. Each successful lookup moves it to the closing tag just matched, and
	/// the next search starts there. It returns to 0 only through Reset, a new XML assignment or an
	/// error.
	/// </summary>
	private int Posicion;
	/// <summary>
	/// Scan cursor for SiguienteNodo, kept apart from Posicion; it rests on the '&gt;' of the last
	/// opening tag found.
	/// </summary>
	private int PosicionCursorSiguienteNodo;
	/// <summary>
	/// Index of the closing tag matched by the last Nodo call, as found by PosicionFinal.
	/// </summary>
	private int PoscionFinal;
	private int FinalPadre;
    /// <summary>
    /// Set by the constructors, InitReadPosition, Nodo and SiguienteNodo; it becomes true once a
    /// lookup or scan finds no further match.
    /// </summary>
    public bool EOF;
	private string DecimalSep;



    /// <summary>
    /// Delegates to the static method of the same name on the PTW_XML type in the SolvotoCore
    /// namespace.
    /// </summary>
    public static long DameKeyNumerica_SuperFast_Int64()
    {
        return SolvotoCore.PTW_XML.DameKeyNumerica_SuperFast_Int64();
    }

    //============================================
	#region XML
    public void FromFile(string file)
    {
        // A missing file leaves XML as it was, with no error. A found file replaces XML through
        // the setter, which also resets both cursors.
        if (File.Exists(file))
        {
            StreamReader reader = File.OpenText(file);
            this.XML = new StringBuilder(reader.ReadToEnd());
            reader.Close();
        }
    }



	public void ToFile(string file)
	{
		// Overwrites the file with the builder's current text, including nodes appended since the
		// last assignment.
		File.WriteAllText(file, XML.ToString());
	}

	private static long DameKeyAnterior;

	//=====================================

	private string XMLToString;


	/// <summary>
	/// Raw text between '&lt;' and '&gt;' of the opening tag SiguienteNodo last reached, or "" once
	/// the scan ends.
	/// </summary>
	public string NodoActual = "";
	/// <summary>
	/// Filled by CrearListaNodos; read it through Nodos so that it is rebuilt while dirty.
	/// </summary>
	public List<string> ListaNodos = new List<string>();



	private StringBuilder XMLint = new StringBuilder();
    /// <summary>
    /// Set by node creation and by cursor resets; Nodos rebuilds the name list only while this is
    /// true.
    /// </summary>
    private bool ListaNodos_Dirty = true;

	

	/// <summary>
	/// True after a Nodo call that found no match or found empty content.
	/// </summary>
	public bool UltimoNodonulo;
    public bool HacerTrimAlDevolverelNodo = true;
    /// <summary>
    /// Snapshot that SiguienteNodo scans; it is refreshed by PrimerNodo and CrearListaNodos.
    /// </summary>
    private string XMLstring = "";


    public PTW_XML(StringBuilder XML1)
    {
        // Assigning through the setter caches the text and resets the cursors. The EOF chosen
        // below then replaces the one InitReadPosition derived from the content, so an empty but
        // non-null builder starts with EOF false.
        this.XML = XML1 ?? new StringBuilder();
        DecimalSep = System.Globalization.CultureInfo.CurrentUICulture.NumberFormat.NumberDecimalSeparator;

        if (XML1 == null)
        {
            EOF = true;
        }
        else
        {
            EOF = false;
        }




    }

    public PTW_XML(string XML1)
    {

        // A null string yields an empty builder, and EOF is then forced to true below.
        this.XML = new StringBuilder(XML1);

        DecimalSep = System.Globalization.CultureInfo.CurrentUICulture.NumberFormat.NumberDecimalSeparator;
        if (XML1 == null)
        {
            EOF = true;
        }
        else
        {
            EOF = false;
        }



    }



	/// <summary>
	/// Only the decimal separator is set here. The cached text that reads use stays unset until XML
	/// is assigned or Nodos is read.
	/// </summary>
	public PTW_XML()
	{
		DecimalSep = System.Globalization.CultureInfo.CurrentUICulture.NumberFormat.NumberDecimalSeparator;
	}


	/// <summary>
	/// Only the exact strings "1" and "-1" count as true; "true", " 1" and null all give false.
	/// </summary>
	public static bool buleano(string valor)
	{
		if ((valor == "1") || (valor == "-1"))
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Same parsing as ToINT16 and ToINT32: any failure gives 0.
	/// </summary>
	public int ToINT(string v)
	{
		return ToINT16(v);
	}

    public Color XMLtoColor(string color)
    {
        return XMLtoColor(color, new Color(0f, 0f, 0f, 0f));
    }

    /// <summary>
    /// Expects "r,g,b,a". A part that fails to parse already becomes 0 inside ToFloat, so the catch
    /// is reached only when there are fewer than four parts. For example, "1,0,0" logs and returns
    /// ColorDefecto. A null string throws before the try.
    /// </summary>
    public Color XMLtoColor(string color, Color ColorDefecto)
    {
        string[] pos = color.Split(",".ToCharArray());
        try
        {
            return new Color(this.ToFloat(pos[0]), this.ToFloat(pos[1]), this.ToFloat(pos[2]), this.ToFloat(pos[3]));
        }
        catch (Exception)
        {
            DebugPTW.LogError("XMLtoColor: '" + color + "'");
            return ColorDefecto;

        }
    }





    public Color32 XMLtoColor32(string color)
    {
        return XMLtoColor32(color, new Color(0f, 0f, 0f, 0f));
    }

    /// <summary>
    /// Each channel is scaled from 0–1 to a byte by truncation, so 0.5 becomes (byte)127.5 = 127.
    /// The Color default goes through Unity's implicit Color-to-Color32 conversion.
    /// </summary>
    public Color32 XMLtoColor32(string color, Color ColorDefecto)
    {
		
		string[] pos = color.Split(",".ToCharArray());
		try 
		{
            return new Color32((byte)(this.ToFloat( pos[0]) * 255f), (byte)(this.ToFloat(pos[1]) * 255f), (byte)(this.ToFloat(pos[2]) * 255f), (byte)(this.ToFloat(pos[3]) * 255f));
		} 
		catch(Exception) 
		{
			DebugPTW.LogError("XMLtoColor32: '" + color + "'");
			return ColorDefecto;

		}
		
       
    }

    /// <summary>
    /// Reads "x,y,z" and ignores any extra parts. Fewer than three parts return DefaultValor
    /// without logging, unlike the colour readers.
    /// </summary>
    public Vector3 XMLtoVector(string vector, Vector3 DefaultValor)
    {
        string[] pos = vector.Split(",".ToCharArray());
        try
        {

            return new Vector3(this.ToFloat(pos[0]), this.ToFloat(pos[1]), this.ToFloat(pos[2]));
        }
        catch (Exception)
        {
            return DefaultValor;
        }

    }

    /// <summary>
    /// Short or unreadable input falls back to Valoresnulos.Vector3Nulo rather than to zero.
    /// </summary>
    public Vector3 XMLtoVector(string vector)
    {
        return XMLtoVector(vector, Valoresnulos.Vector3Nulo);
    }


    /// <summary>
    /// Builds a Vector2 from "x,y" and returns it through Unity's implicit widening to Vector3 with
    /// z = 0; DefaultValor is widened the same way.
    /// </summary>
    public Vector3 XMLtoVector2(string vector, Vector2 DefaultValor)
    {

        string[] pos = vector.Split(",".ToCharArray());
        try
        {
            return new Vector2(this.ToFloat(pos[0]), this.ToFloat(pos[1]));
        }
        catch (Exception)
        {
            DebugPTW.LogError("XMLtoVector: '" + vector + "'");
            return DefaultValor;
        }
    }
    public Vector3 XMLtoVector2(string vector)
    {
        return XMLtoVector2(vector, Valoresnulos.Vector2Nulo);
    }



    /// <summary>
    /// Accepts exactly "True", "true", "1" and "-1". Unlike String2Bool it neither trims nor
    /// ignores case, so "TRUE" is false.
    /// </summary>
    public bool Tobool(string v)
    {
        if (((((v != "True") && (v != "true")) && (v != "1")) && (v != "-1")))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Strips removeSimbolo first, maps the literal "NaN" to 0, then parses. Any exception also
    /// yields 0, so a real 0 cannot be told apart from a failure. For example, ToFloat("12%", -1,
    /// "%") parses "12".
    /// </summary>
    public static float ToFloat(string p, int decimales = -1, string removeSimbolo = "")
    {
        try
        {
            if(removeSimbolo!="")
			    p = p.Replace(removeSimbolo, "");

			if(p=="NaN")
				return 0;
			
			float aValue = StringExtensions.ToFloat(p);
            if (decimales != -1)
            {
                aValue = (float)Round(aValue, decimales);
            }
            return aValue;
        }
        catch (Exception)
        {
            return 0;
        }
    }
    
    public static double Round(double value, int decimales=4)
    {
        return value;
    }

    /// <summary>
    /// Any parse exception becomes 0; ToINT32 behaves identically.
    /// </summary>
    public int ToINT16(string p)
    {
        try
        {
            return StringExtensions.ToINT(p);
        }
        catch (Exception)
        {
            return 0;
        }
    }

    public int ToINT32(string p)
    {
        try
        {
            return StringExtensions.ToINT(p);
        }
        catch (Exception)
        {
            return 0;
        }
    }

    public long ToINT64(string p)
    {
        try
        {
            return StringExtensions.ToInt64(p);
        }
        catch (Exception)
        {
            return 0;
        }
    }

    /// <summary>
    /// Instance counterpart of the static ToFloat, without symbol stripping or the "NaN" check; the
    /// XMLto* readers call this one.
    /// </summary>
    public float ToFloat(string p)
    {
        try
        {
            float aValue = StringExtensions.ToFloat(p);
            return aValue;
        }
        catch (Exception)
        {
            return 0;
        }
    }

    public long ToLong(string p)
    {
        try
        {
            long aValue = StringExtensions.ToLong(p);
            return aValue;
        }
        catch (Exception)
        {
            return 0;
        }
    }

	/// <summary>
	/// Reads "x,y,z,w" in the order QuaterniontoXML writes it. Fewer than four parts log an error
	/// and return identity.
	/// </summary>
	public Quaternion XMLtoQuaternion(string Quaternion1)
	{
		string[] pos = Quaternion1.Split(",".ToCharArray());
		try
		{
			Vector4 v =new Vector4(this.ToFloat(pos[0]),this.ToFloat(pos[1]),this.ToFloat(pos[2]),this.ToFloat(pos[3]));
           
			// An all-zero vector, such as a default Quaternion written out, is not a usable
			// rotation, so identity is returned instead. Unity's Vector4 inequality is
			// approximate, so near-zero components also give identity.
			if (v != Vector4.zero)
            {
                return new Quaternion(v.x, v.y, v.z, v.w);
            }
            else
			{
				return Quaternion.identity;
			}
            
		}
		catch(Exception)
		{
			DebugPTW.LogError("XMLtoVector: '" + Quaternion1 + "'");
			return Quaternion.identity;
		}
	}
   
    /// <summary>
    /// Any component beyond ±1e10 replaces the whole vector with Vector3Extensions.nulo before
    /// formatting; for example, (1, 2, 1e11) is written as nulo. Components are joined by commas to
    /// match XMLtoVector's split.
    /// </summary>
    public string VectortoXML(Vector3 vector)
    {
		
		if (vector.x > 1e10 || vector.y > 1e10 || vector.z > 1e10)
		{
            vector = Vector3Extensions.nulo;
		}
		else if (vector.x < -1e10 || vector.y < -1e10 || vector.z < -1e10)
		{
            vector = Vector3Extensions.nulo;
		}

		return vector.x.ToStringPTW("0.######") + "," + vector.y.ToStringPTW("0.######") + "," + vector.z.ToStringPTW("0.######");
		
    }

    /// <summary>
    /// Writes four values in x,y,z,w order. QuaterniontoXML and ColorToXML reuse it, so
    /// XMLtoQuaternion and XMLtoColor read them back in that same order.
    /// </summary>
    public string VectortoXML(Vector4 vector)
    {
        return vector.x.ToStringPTW("0.######") + "," + vector.y.ToStringPTW("0.######") + "," + vector.z.ToStringPTW("0.######") + "," + vector.w.ToStringPTW("0.######");
    }


    public string VectortoXML(Vector2 vector)
    {
        return vector.x.ToStringPTW("0.######") + "," + vector.y.ToStringPTW("0.######");

    }

	public string QuaterniontoXML(Quaternion Quaternion)
	{
		return VectortoXML(new Vector4(Quaternion.x, Quaternion.y, Quaternion.z, Quaternion.w));
	}


    public string ColorToXML(Color color)
    {
        return VectortoXML(new Vector4(color.r, color.g, color.b, color.a));
    }

    /// <summary>
    /// Unlike ColorToXML, this uses plain ToString and swaps commas for periods, so in a culture
    /// with comma decimals 0,5 is written as 0.5.
    /// </summary>
    public StringBuilder ColorToXML_StringBuilder(Color color)
    {
        return new StringBuilder(color.r.ToString().Replace(",", ".")).Append(",").
        Append(color.g.ToString().Replace(",", ".")).Append(",").
        Append(color.b.ToString().Replace(",", ".")).Append(",").
        Append(color.a.ToString().Replace(",", "."));
    }


    /// <summary>
    /// Crea el string del nodo y no guarda en la variable global para el PTW.
    /// Marca la lista de nodos para actualizarla
    /// Si el campo es comprimido comprime el valor
    /// </summary>
    /// <param name="NombreNodo"></param>
    /// <param name="ContenidoNodo"></param>
    /// <returns></returns>
    public StringBuilder CrearNodo_sinGuardar(string NombreNodo, StringBuilder ContenidoNodo)
    {
        // The name list is marked dirty here even when the node is never appended to XML.
        ListaNodos_Dirty = true;
		var Nodo = new StringBuilder();


        // A name ending in "--T" with at least four characters has its content compressed with
        // QuickLZ, and Nodo decompresses it on read. Otherwise ("Pos", "1,2,3") gives
        // "<Pos>1,2,3</Pos>", and an empty name returns the content bare.
        if (EsCampoComprimido(NombreNodo))
        {
            string cad = QuickLZ.compress(ContenidoNodo.ToString());
            if (NombreNodo != "")
			{
				return Nodo.Append("<" + NombreNodo + ">" + cad + "</" + NombreNodo + ">");
			}
            return Nodo.Append(cad);
        }

        if (NombreNodo != "")
		{
			return Nodo.Append("<" + NombreNodo + ">" + ContenidoNodo + "</" + NombreNodo + ">");
		}
            
		return Nodo.Append(ContenidoNodo);
    }


    /// <summary>
    /// Same as the string overload, except that a compressed field is always wrapped in tags.
    /// </summary>
    public StringBuilder CrearNodo_sinGuardar(StringBuilder NombreNodo, StringBuilder ContenidoNodo)
    {
        ListaNodos_Dirty = true;

        var Nodo = new StringBuilder();
        if (EsCampoComprimido(NombreNodo.ToString()))
        {
            string cad = QuickLZ.compress(ContenidoNodo.ToString());
            return Nodo.Append("<" + NombreNodo + ">" + cad + "</" + NombreNodo + ">");
        }
        if (NombreNodo.ToString() != "")
		{
            return Nodo.Append("<" + NombreNodo + ">" + ContenidoNodo + "</" + NombreNodo + ">");
        }
        return Nodo.Append(ContenidoNodo);
    }

    /// <summary>
    /// Crea el string del contenido sin nombre de nodo y no lo guarda en el XML.
    /// Marca la lista de nodos para actualizarla
    /// </summary>
    /// <param name="ContenidoNodo"></param>
    /// <returns></returns>
    private StringBuilder CrearNodo_sinGuardar(StringBuilder ContenidoNodo)
    {
        ListaNodos_Dirty = true;

        var Nodo = new StringBuilder();
        return Nodo.Append(ContenidoNodo);
    }
    #endregion
    //----------------------------

	

	


   //these come from TransformPTW
    public StringBuilder CrearNodo(StringBuilder NombreNodo, TransformPTW ContenidoNodo, bool AutoGuardar = true)
    {
        return CrearNodo(NombreNodo, ContenidoNodo.ToXML(), AutoGuardar);
    }

	//these come from TogglePTWValor

	public StringBuilder CrearNodo(StringBuilder NombreNodo, TogglePTWValor TogglePTWValor, bool AutoGuardar = true)
	{
		return CrearNodo(NombreNodo.ToString(), TogglePTWValor, true);
	}

	public StringBuilder CrearNodo(string NombreNodo, TogglePTWValor TogglePTWValor, bool AutoGuardar = true)
	{
		return CrearNodo(NombreNodo, (int)TogglePTWValor, true);
	}

	public StringBuilder CrearNodo(string NombreNodo, TransformPTW ContenidoNodo, bool AutoGuardar = true)
	{
		return CrearNodo(NombreNodo, ContenidoNodo.ToXML(), AutoGuardar);
	}


    /// <summary>
    /// crea el nodo y actualiza la lista de nodos.
    /// si el nombre del nodo es "" no se pone el nombre del nodo
    /// si AutoGuardar=False no guarda en el XML siendo necesario guardarlo con la rutina CrearNodoFinal
    /// </summary>
    /// <param name="NombreNodo"></param>
    /// <param name="ContenidoNodo"></param>
    /// <param name="AutoGuardar"></param>
    /// <returns></returns>
    public StringBuilder CrearNodo(StringBuilder NombreNodo, StringBuilder ContenidoNodo, bool AutoGuardar = true)
    {
        // With AutoGuardar false the node is only built, and the caller must append it. In both
        // cases the returned builder is a separate object whose text was copied into XML.
        StringBuilder Nodo = CrearNodo_sinGuardar(NombreNodo, ContenidoNodo);
        if (AutoGuardar)
        {
            
            XML.Append(Nodo);
            return Nodo;
        }
        return Nodo;
    }

	public StringBuilder CrearNodo(StringBuilder ContenidoNodo, bool AutoGuardar)
    {
        // Appends the content with no surrounding tags.
        StringBuilder Nodo = CrearNodo_sinGuardar(ContenidoNodo);
        if (AutoGuardar)
        {
            XML.Append(Nodo);
            return Nodo;
        }
        return Nodo;
    }

    /// <summary>
    /// crea el nodo y actualiza la lista de nodos.
    /// si el nombre del nodo es "" no se pone el nombre del nodo
    /// si AutoGuardar=False no guarda en el XML siendo necesario guardarlo con la rutina CrearNodoFinal
    /// </summary>
    /// <param name="NombreNodo"></param>
    /// <param name="ContenidoNodo"></param>
    /// <param name="AutoGuardar"></param>
    /// <returns></returns>
    public StringBuilder CrearNodo(StringBuilder NombreNodo, string ContenidoNodo, bool AutoGuardar = true)
    {
        StringBuilder a = new StringBuilder(ContenidoNodo);
        return CrearNodo(NombreNodo, a, AutoGuardar);
    }

    /// <summary>
    /// crea el nodo y actualiza la lista de nodos.
    /// si el nombre del nodo es "" no se pone el nombre del nodo
    /// si AutoGuardar=False no guarda en el XML siendo necesario guardarlo con la rutina CrearNodoFinal
    /// </summary>
    /// <param name="NombreNodo"></param>
    /// <param name="ContenidoNodo"></param>
    /// <param name="AutoGuardar"></param>
    /// <returns></returns>
    public StringBuilder CrearNodo(string NombreNodo, StringBuilder ContenidoNodo, bool AutoGuardar = true)
    {
        StringBuilder a = new StringBuilder(NombreNodo);
		var nuevoXML= CrearNodo(a, ContenidoNodo, AutoGuardar);
        return nuevoXML;
    }

    public StringBuilder CrearNodo(string NombreNodo, string ContenidoNodo, bool AutoGuardar = true)
    {
        StringBuilder Contenido = new StringBuilder(ContenidoNodo);
        StringBuilder Nombre = new StringBuilder(NombreNodo);
        return CrearNodo(Nombre, Contenido, AutoGuardar);
    }



    /// <summary>
    /// crea el nodo sin guardarlo en el XML
    /// </summary>
    /// <param name="NombreNodo"></param>
    /// <param name="ContenidoNodo"></param>
    public StringBuilder CrearNodoFinal(string NombreNodo, StringBuilder ContenidoNodo)
    {
        // Always builds without appending, so the result can wrap collected content in an outer
        // node.
        StringBuilder a = new StringBuilder(NombreNodo);
        return CrearNodo(a, ContenidoNodo, false);
    }

    public StringBuilder CrearNodoFinal(string NombreNodo, string ContenidoNodo)
    {
        StringBuilder NombreNodo1 = new StringBuilder(NombreNodo);
        StringBuilder ContenidoNodo1 = new StringBuilder(ContenidoNodo);
        return CrearNodo(NombreNodo1, ContenidoNodo1, false);
    }

    public StringBuilder CrearNodoFinal(string NombreNodo)
    {
       
        // Wraps everything in XML as one node without changing XML. With XML "<a>1</a>",
        // CrearNodoFinal("Root") returns "<Root><a>1</a></Root>".
        return CrearNodoFinal(NombreNodo, XML);
    }

    /// <summary>
    /// Comprueba que el nombre del nodo acabe en  --T
    /// </summary>
    /// <param name="NombreNodo"></param>
    /// <returns></returns>
    private bool EsCampoComprimido(string NombreNodo)
    {
        // Names under four characters are never compressed, so "--T" alone does not count while
        // "a--T" does.
        if (NombreNodo.Length < 4)
        {
            return false;
        }
        if (NombreNodo.Substring(NombreNodo.Length - 3, 3) == "--T")
        {
            return true;
        }
        return false;
    }
    //================

    /// <summary>
    /// El xml que contiene los nodos
    /// </summary>
    public StringBuilder XML
    {
        get
        {
            return XMLint;
        }
        // Every assignment recomputes the cached string that all reads use. Appending to the
        // returned builder does not update that cache, so reads only see new nodes after XML is
        // reassigned or the node list (Nodos) is rebuilt.
        set
        {
            XMLint = value;
            XMLToString = XMLint.ToString();
            InitReadPosition();
        }
    }

    /// <summary>
    /// Rewinds both cursors without touching the content.
    /// </summary>
    public void Reset()
    {
        InitReadPosition();
    }

    public void InitReadPosition()
    {
        Posicion = 0;
        PoscionFinal = 0;
        FinalPadre = 0;
        // Empty or whitespace-only text, or exactly "0" (the value Nodo returns by default for a
        // missing node), starts the reader at EOF.
        EOF = (XMLint.ToString().Trim() == "" || XMLint.ToString().Trim()=="0" )? true:false;
        PosicionCursorSiguienteNodo = 0;
        ListaNodos_Dirty = true;
    }

    /// <summary>
    /// Used on errors: the result is "0" whatever not-found value the caller passed to Nodo.
    /// </summary>
    private string DevolverCadenaVacia()
    {

        EOF = true;
        Posicion = 0;
        return "0";
    }




    /// <summary>
    /// busca un nodo por su naturaleza linear y devuelve el contenido del nodo.
    /// </summary>
    /// <param name="NombreNodo">Nombre del Nodo</param>
    /// <param name="NombrenodoPadre">Nombre del nodo en el que se está, "" si estamos en el raiz</param>
    /// <param name="valorsinulo">Qué valor devuelve si no hay ningun nodo con el nombre buscado</param>
    /// <param name="QuitarSaltodeLinea"></param>
    /// <returns></returns>
    public string Nodo(string NombreNodo, string NombrenodoPadre = "",
        string valorsinulo = "0", bool QuitarSaltodeLinea = true,
        bool DescomprimirCamposyGuardar = false, bool QuitarResultadodelXML = false)
    {
        try
        {

          
            UltimoNodonulo = false;
            if (XML == null)
                return DevolverCadenaVacia();

            string psubstr = XMLToString;
            int pos;
            string NombreNodoAb = "<" + NombreNodo + ">";
            string NombreNodoCe = "</" + NombreNodo + ">";
            int oldPosicion = Posicion;
            // Searches forward from the cursor with case-sensitive ordinal matching. With
            // "<a>1</a><a>2</a>", a first Nodo("a") finds "<a>" at 0, returns "1" and leaves
            // Posicion at 4. A second call starts there, finds "<a>" at 8 and returns "2". A third
            // call finds nothing and returns valorsinulo.
            pos = psubstr.IndexOf(NombreNodoAb, Posicion, StringComparison.Ordinal);
            // Nested nodes with the same name are matched by counting opens against closes. If no
            // open tag was found, pos is -1 and both searches start at 0, but their results are
            // then unused.
            PoscionFinal = PosicionFinal(NombreNodoAb, NombreNodoCe, pos + 1);
            if (Posicion == 0 & NombrenodoPadre != "")
                FinalPadre = psubstr.IndexOf(NombreNodoCe, pos + 1, StringComparison.Ordinal);
            if (pos != -1 || (pos != -1 && pos < FinalPadre & NombrenodoPadre != ""))
            {
                // Moving the cursor to the closing tag makes the next lookup of the same name
                // return the following sibling. Nested same-name nodes come back whole:
                // "<a><a>x</a></a>" gives "<a>x</a>".
                Posicion = PoscionFinal;
                // Skips past "<" + name + ">" to the first content character.
                pos = pos + NombreNodo.Length + 2;
                string salida = psubstr.Substring(pos, PoscionFinal - pos);

                if (HacerTrimAlDevolverelNodo)
                    salida.Trim();
                // Only "\r\n" pairs are removed, and never from compressed fields, whose stored
                // text reaches QuickLZ.decompress unaltered.
                if (QuitarSaltodeLinea)
                    if (!EsCampoComprimido(NombreNodo))
                        salida = salida.Replace( "\r\n", "");
                //si estamos al final del XML en el caso de que haya un padre
                if (salida == "")
                {
                    Posicion = oldPosicion;
                    UltimoNodonulo = true;
                    return valorsinulo;
                }
                EOF = false;

                if (EsCampoComprimido(NombreNodo))
                {
					string salida2 = QuickLZ.decompress(salida, true);
                    // Saving replaces every occurrence of the compressed text in the whole
                    // document with the decompressed text, then reassigns XML, which also resets
                    // both cursors to the start.
                    if (DescomprimirCamposyGuardar)
                    {
                        string tNuevoXML = XMLToString;
                        tNuevoXML = tNuevoXML.Replace(salida, salida2);
                        XML = new StringBuilder(tNuevoXML);
                    }
                    // Removal blanks every occurrence of the compressed text but leaves the tags
                    // in place; the setter again rewinds the cursors.
                    if (QuitarResultadodelXML)
                    {
                        string tNuevoXML = XMLToString;
                        tNuevoXML = tNuevoXML.Replace(salida, "");
                        XML = new StringBuilder(tNuevoXML);
                    }
                    return salida2;
				}
                else
                {
					// Only this node's content span is cut out, leaving "<name></name>"; the
					// setter then rewinds the cursors.
					if (QuitarResultadodelXML)
					{
					    string tNuevoXML = XMLToString;
					    tNuevoXML = tNuevoXML.Remove(pos, PoscionFinal - pos);
					    XML = new StringBuilder(tNuevoXML);
					}
					return salida;
				}
            }
            // Not found: the cursor is restored, so a failed lookup keeps the reading position.
            EOF = true;
            Posicion = oldPosicion;
            UltimoNodonulo = true;
            return valorsinulo;
        }
        catch (Exception)
        {
            // Any exception ends here, for example a missing closing tag that makes PosicionFinal
            // return -1 so the Substring length is negative. The cursor is rewound to 0 and "0" is
            // returned.
            return DevolverCadenaVacia();
        }
    }



    public StringBuilder NodoForXML(string NombreNodo, string NombrenodoPadre = "", string valorsinulo = "0")
    {
        return NodoForXML(new StringBuilder(NombreNodo), NombrenodoPadre, valorsinulo);

    }
    public StringBuilder NodoForXML(StringBuilder NombreNodo, string NombrenodoPadre = "", string valorsinulo = "0")
    {
        // Reads with line breaks stripped, with no decompress-and-save and no removal.
        return NodotoStringBuilder(NombreNodo.ToString(), NombrenodoPadre, valorsinulo,true, false, false);

 
    }

    /// <summary>
    /// busca un nodo por su naturaleza linear y devuelve el contenido del nodo.
    /// </summary>
    /// <param name="NombreNodo">Nombre del Nodo</param>
    /// <param name="NombrenodoPadre">Nombre del nodo en el que se está, "" si estamos en el raiz</param>
    /// <param name="valorsinulo">Qué valor devuelve si no hay ningun nodo con el nombre buscado</param>
    /// <param name="QuitarSaltoLinea"></param>
    /// <returns></returns>
    public StringBuilder NodotoStringBuilder(string NombreNodo, string NombrenodoPadre = "",
        string valorsinulo = "0", bool QuitarSaltoLinea = true,
        bool DescomprimirCamposyGuardar = false, bool QuitarResultadoXML = false)
    {
        // Moves the cursor exactly as Nodo does; a missing node comes back as valorsinulo in a new
        // builder.
        string nodo = Nodo(NombreNodo, NombrenodoPadre, valorsinulo, QuitarSaltoLinea, DescomprimirCamposyGuardar, QuitarResultadoXML);

        StringBuilder cadenaout;

        if (nodo == valorsinulo)
        {

            cadenaout = new StringBuilder(valorsinulo);
        }
        else
        {
            cadenaout = new StringBuilder(nodo);
        }

        return cadenaout;
    }




    /// <summary>
    /// Finds the closing tag that matches an opening tag, skipping nested pairs with the same name.
    /// While another opening tag appears before the current closing candidate, both searches
    /// advance by one match. For "&lt;a&gt;&lt;a&gt;x&lt;/a&gt;&lt;/a&gt;" searched from index 1,
    /// the close at 7 is passed because an open sits at 3, and 11 is returned. The result is -1
    /// when no matching close exists.
    /// </summary>
    private int PosicionFinal(string TagNodoInicial, string TagNodoFinal, int Posinicial)
    {

        string substr = XMLToString;
        int Poslaux = 0;
        int PosCadenaLaux = 0;
        Poslaux = substr.IndexOf(TagNodoFinal, Posinicial, StringComparison.Ordinal);
        PosCadenaLaux = substr.IndexOf(TagNodoInicial, Posinicial, StringComparison.Ordinal);
        while (PosCadenaLaux != -1 && PosCadenaLaux <= Poslaux)
        {
            Poslaux = substr.IndexOf(TagNodoFinal, Poslaux + 1, StringComparison.Ordinal);
            PosCadenaLaux = substr.IndexOf(TagNodoInicial, PosCadenaLaux + 1, StringComparison.Ordinal);
        }
        return Poslaux;

    }



    public StringBuilder CrearNodo(string NombreNodo, int ContenidoNodo, bool AutoGuardar = true)
    {
        return CrearNodo(NombreNodo, ContenidoNodo.ToString(), AutoGuardar);
    }



    public StringBuilder CrearNodo(string NombreNodo, EaseType ContenidoNodo, bool AutoGuardar = true)
    {
        return CrearNodo(NombreNodo, ((int)ContenidoNodo).ToString(), AutoGuardar);
    }

    /// <summary>
    /// Commas become periods, so a value formatted with a comma decimal separator is still written
    /// with a period.
    /// </summary>
    public StringBuilder CrearNodo(string NombreNodo, float ContenidoNodo, bool AutoGuardar = true)
    {
        return CrearNodo(NombreNodo, ContenidoNodo.ToString().Replace(",", "."), AutoGuardar);
    }

    public StringBuilder CrearNodo(string NombreNodo, decimal ContenidoNodo, bool AutoGuardar = true)
    {		
        return CrearNodo(NombreNodo, ContenidoNodo.ToString(), AutoGuardar);
    }





    public StringBuilder CrearNodo(string NombreNodo, DateTime Fecha, bool AutoGuardar = true)
    {
        return CrearNodo(NombreNodo, Fecha2String(Fecha), AutoGuardar);
    }



	public StringBuilder CrearNodo(string NombreNodo, Vector3 ContenidoNodo, bool AutoGuardar = true)
    {
        return CrearNodo(NombreNodo, VectortoXML(ContenidoNodo), AutoGuardar);
    }

    public StringBuilder CrearNodo(string NombreNodo, Vector4 ContenidoNodo, bool AutoGuardar = true)
    {
        return CrearNodo(NombreNodo, VectortoXML(ContenidoNodo), AutoGuardar);
    }



	public StringBuilder CrearNodo(string NombreNodo, Vector2 ContenidoNodo, bool AutoGuardar = true)
    {
        return CrearNodo(NombreNodo, VectortoXML(ContenidoNodo), AutoGuardar);
    }




	public StringBuilder CrearNodo(string NombreNodo, Quaternion ContenidoNodo, bool AutoGuardar = true)
	{
		return CrearNodo(NombreNodo, QuaterniontoXML(ContenidoNodo), AutoGuardar);
	}

    public StringBuilder CrearNodo(string NombreNodo, Color32 ContenidoNodo, bool AutoGuardar = true)
    {
        return CrearNodo(NombreNodo, ColorToXML(ContenidoNodo), AutoGuardar);
    }

    public StringBuilder CrearNodo(string NombreNodo, Color ContenidoNodo, bool AutoGuardar = true)
    {
        return CrearNodo(NombreNodo, ColorToXML(ContenidoNodo), AutoGuardar);
    }


    public StringBuilder CrearNodo(string NombreNodo, long ContenidoNodo, bool AutoGuardar = true)
    {
        return CrearNodo(NombreNodo, ContenidoNodo.ToString().Replace(",", "."), AutoGuardar);
    }

    public StringBuilder CrearNodo(string NombreNodo, double ContenidoNodo, bool AutoGuardar = true)
    {
        return CrearNodo(NombreNodo, ContenidoNodo.ToString().Replace(",", "."), AutoGuardar);
    }



	/// <summary>
	/// Stored as 1 or 0, which Tobool, buleano and String2Bool all read back as true or false.
	/// </summary>
	public StringBuilder CrearNodo(string NombreNodo, bool ContenidoNodo, bool AutoGuardar = true)
    {
        return CrearNodo(NombreNodo, Bool2Int(ContenidoNodo, 1), AutoGuardar);
    }

	public StringBuilder CrearNodo(string NombreNodo, Transform ContenidoNodo, bool AutoGuardar = true)
    {
        // The Transform is wrapped in a TransformPTW, whose ToXML text becomes the node content.
        TransformPTW t = new TransformPTW(ContenidoNodo);
        return CrearNodo(NombreNodo, t.ToXML(), AutoGuardar);
    }

	#region String2Data
	public TransformPTW XML2TransformPTW(string nodo)
	{
		return new TransformPTW(nodo);
	}

	
	public int Bool2Int(bool valor, int valortrue = 1)
	{
		if (valor)
		{
			return valortrue;
		}
		return 0;
	}

	/// <summary>
	/// Builds in a scratch PTW_XML and returns
	/// "&lt;AnimC&gt;&lt;Keys&gt;&lt;Key&gt;…&lt;/Key&gt;…&lt;/Keys&gt;&lt;postWrapMode&gt;…&lt;/postWrapMode&gt;&lt;preWrapMode&gt;…&lt;/preWrapMode&gt;&lt;/AnimC&gt;"
	/// without appending it to this instance. Wrap modes are written as enum names, and a null
	/// curve gives empty Keys and Loop for both modes.
	/// </summary>
	public StringBuilder AnimationCurvetoXML(AnimationCurve AnimationCurve)
	{
		PTW_XML p = new PTW_XML();
		StringBuilder keys = new StringBuilder("");
        if (AnimationCurve != null && AnimationCurve.keys!=null)
		{
			foreach(Keyframe k in AnimationCurve.keys )
			{
				keys.Append(KeyFrametoXML(k));
			}


			p.CrearNodo("Keys",keys,true);
			p.CrearNodo("postWrapMode",AnimationCurve.postWrapMode.ToString(),true);
			p.CrearNodo("preWrapMode",AnimationCurve.preWrapMode.ToString(),true);
		}
        else
        {

            p.CrearNodo("Keys", keys, true);
            p.CrearNodo("postWrapMode", WrapMode.Loop.ToString(), true);
            p.CrearNodo("preWrapMode", WrapMode.Loop.ToString(), true);

        }
		

		return p.CrearNodo_sinGuardar("AnimC",p.XML);
	}

	/// <summary>
	/// Writes the five fields in the same order XMLtoKeyFrame reads them. That order matters
	/// because Nodo only searches forward from its cursor.
	/// </summary>
	public StringBuilder KeyFrametoXML(Keyframe Keyframe)
	{
		PTW_XML p = new PTW_XML();

		p.CrearNodo("inTangent",Keyframe.inTangent,true);
		p.CrearNodo("outTangent",Keyframe.outTangent,true);
		p.CrearNodo("tangentMode",Keyframe.tangentMode,true);
		p.CrearNodo("time",Keyframe.time,true);
		p.CrearNodo("value",Keyframe.value,true);


		return p.CrearNodo_sinGuardar("Key",p.XML);
	}
	
	/// <summary>
	/// The parameter hides the XML property. A missing field reads as "0" and so becomes 0; a null
	/// builder returns a default Keyframe.
	/// </summary>
	public Keyframe XMLtoKeyFrame(StringBuilder XML)
	{
		if (XML != null)
		{
			Keyframe k = new Keyframe();


			PTW_XML p = new PTW_XML();
			// Assigning through the setter fills the scratch reader's cached text and resets its
			// cursor, which Nodo needs before it can find anything.
			p.XML = XML;
			k.inTangent = ToFloat(p.Nodo("inTangent"));
			k.outTangent = ToFloat(p.Nodo("outTangent"));
			k.tangentMode = ToINT16(p.Nodo("tangentMode"));
			k.time = ToFloat(p.Nodo("time"));
			k.value = ToFloat(p.Nodo("value"));

			return k;
		}
		else
			return new Keyframe();


	}


    #endregion

    #region Manejo del Cursor
    /// <summary>
    /// Trims and ignores case, so " TRUE " is true; a null string throws.
    /// </summary>
    public static bool String2Bool(string valor)
    {
        if ((valor.ToLower().Trim() == "true") || (valor.ToLower().Trim() == "1") || (valor.ToLower().Trim() == "-1"))
        {
            return true;
        }
        return false;
    }



	/// <summary>
	/// Moves to the next opening tag and stores its name in NodoActual, skipping each closing tag
	/// by stepping one character past its '&lt;'. With "&lt;r&gt;&lt;a&gt;1&lt;/a&gt;&lt;/r&gt;",
	/// successive calls give "r" and "a", then EOF with NodoActual "". Reaching the end also sets
	/// Posicion, Nodo's cursor, to 0.
	/// </summary>
	public void SiguienteNodo(bool IniciarlizarCursor=false)
	{
		if (IniciarlizarCursor)
		{
			// Restarting takes a fresh copy of the cached string, and later calls keep scanning
			// this snapshot.
			XMLstring= XMLToString;
			PosicionCursorSiguienteNodo = 0;
		}

		bool busquedaterminada = false;
		while (!busquedaterminada)
		{
			int posicionloc1 = XMLstring.IndexOf("<", PosicionCursorSiguienteNodo, StringComparison.OrdinalIgnoreCase);
			if (posicionloc1 == -1)
			{
				busquedaterminada = true;
				EOF = true;
				Posicion= 0;
				NodoActual="";
			}
			else
			{
				if (XMLstring.Substring(posicionloc1 + 1, 1) != "/")
				{
					int posicionloc2 = XMLstring.IndexOf(">", posicionloc1 + 1, StringComparison.OrdinalIgnoreCase);
					// The cursor stays on '>' so that the next search for '<' starts after this
					// tag.
					PosicionCursorSiguienteNodo = posicionloc2;
					NodoActual = XMLstring.Substring(posicionloc1 + 1, posicionloc2 - posicionloc1 - 1);
					busquedaterminada = true;
					
				}  //nodo de cierre
				else
				{
					int posicionloc2 = posicionloc1+1;
					PosicionCursorSiguienteNodo = posicionloc2;
				}
			}
		}	
	}

	public void PrimerNodo()
	{
		 SiguienteNodo(true);
	}

    /// <summary>
    /// Rebuilding runs the SiguienteNodo scan to its end, leaving EOF true and Posicion at 0, so
    /// reading Nodos in the middle of a read rewinds Nodo's cursor.
    /// </summary>
    public List<string> Nodos
    {
        get
        {
            if (ListaNodos_Dirty)
            {
                CrearListaNodos();
            }
            return ListaNodos;
        }
    }


	/// <summary>
	/// Counts opening tags across the whole text, ignoring the cursor and nesting depth. Unlike
	/// Nodo it matches case-insensitively, so "&lt;a&gt;1&lt;/a&gt;&lt;A&gt;2&lt;/A&gt;" gives 2
	/// for "a". Each hit advances the search by one character.
	/// </summary>
	public int NumeroNodos(string NombreNodo)
	{
		int i = 0;
		bool finalizado = false;
		NombreNodo = "<" + NombreNodo + ">";
		string psubstr = XMLToString;
		int posicionloc1 = 0;

        while (finalizado == false)
		{
			posicionloc1 = psubstr.IndexOf(NombreNodo, posicionloc1, StringComparison.OrdinalIgnoreCase);
			if (posicionloc1 != -1)
			{
				i++;
				posicionloc1++;
            }   //nodo no encontrado
            else
			{
				finalizado = true;
			}
		}
		return i;
	}
        #endregion

        /// <summary>
        /// <descripcion>
        /// Si el XML está seteado y el flag 'ListaNodos_Dirty' está activo, añade todos los nodos del XML a la variable 'ListaNodos'.
        /// </descripcion>
        /// </summary>
	private void CrearListaNodos()
    {
        if (ListaNodos_Dirty)
        {
            // The builder's current text goes into both the read cache and the scan snapshot
            // before the scan restarts.
            XMLstring = XMLToString = XMLint.ToString();
            ListaNodos.Clear();
            PrimerNodo();
            while (EOF == false)
            {
                // Names are added in document order, duplicates included; for example, two "<a>"
                // nodes give "a" twice.
                ListaNodos.Add(NodoActual);
                SiguienteNodo();
            }
            ListaNodos_Dirty = false;
        }
    }

    /// <summary>
    /// Limpia el XML
    /// </summary>
    public void clear()
    { XML = new StringBuilder(); }

    /// <summary>
    /// Devuelve el XML procesando todos los nodos para quitar el efecto de '--T' y mostrarlo de forma legible.
    /// </summary>
    /// <returns>XML como texto.</returns>
	public string XMLRaw()
    {
        StringBuilder ssXML = new StringBuilder("");
        PTW_XML XMLRaw1 = new PTW_XML();
		
        // The scratch reader starts on the same builder, but each decompress-and-save in Nodo
        // gives it a new builder, so this instance's XML is never edited. Every compressed name in
        // Nodos is decompressed in turn, and each save rewinds the scratch cursor so the next
        // search starts from the top.
        XMLRaw1.XML = XML;
        foreach (string nodo in Nodos)
        {
            if (EsCampoComprimido(nodo))
            {
                XMLRaw1.Nodo(nodo, "", "0", true, true, false);
            }
        }
        ListaNodos_Dirty = false;
        return XMLRaw1.XML.ToString();
    }

	public EaseType ToEaseType(string intString)
	{
		// An unparseable string gives 0, which is then cast to EaseType.
		return (EaseType)ToINT16(intString);
	}


	/// <summary>
	/// Writes year/month/day with month and day unpadded, then hours, minutes and seconds as two
	/// digits each, the hour taken from DateTime.Hour in 24-hour form.
	/// </summary>
	public static string Fecha2String(DateTime fecha)
	{
		StringBuilder cad = new StringBuilder(fecha.Year.ToString());
		cad.Append("/").Append(fecha.Month.ToString()).Append("/").Append(fecha.Day.ToString()).Append(" ").
		Append(fecha.Hour.ToString("00")).Append(":").Append(fecha.Minute.ToString("00")).Append(":").Append(fecha.Second.ToString("00"));
		return cad.ToString();
	}

	private static long ticksBase = 0L;
	private static long KeysDadas = 0L;
	private static long DameKeyAnteriorTicks = -1L;
}
