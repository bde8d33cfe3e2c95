/*
 * Extension methods that convert text into numbers, engine vectors, colors, quaternions, dates and
 * enum values, and that strip angle-bracket tags from text. The tag helpers share one scanner,
 * SacarSoloEtiquetas, which records each '<...>' span as an EtiquetaXML with its offsets. TextRaw
 * deletes the found tags by their text, while QuitarEtiquetasIncompletas pairs openings with
 * closings and hands spans to BorrarEtiquetas, which cuts them out by position. The vector, color
 * and quaternion parsers split on commas and convert each part with ToFloat, which yields 0 for a
 * bad number, so their catch fallbacks are reached only when too few parts are present.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Globalization;
using UnityEngine;

public static partial class StringExtensions
{
  /// <summary>
  /// Separator set for VariableEnExpresionIndexOf: a name counts as a whole word only when bounded
  /// by one of these characters or by the ends of the expression.
  /// </summary>
  public static char[] charsMathMatics =new char[] {' ','(',')','[',']','{','}', '+', '-', '/', '\\', '*',"=".ToCharArray()[0], "'".ToCharArray()[0],'\"','.',',',':',';' }; 
    /// <summary>
    /// Removes tags by text, not by position: each found tag and the closing form derived for it
    /// are deleted everywhere they occur, so "&lt;b&gt;x&lt;/b&gt;" gives "x"; text after a '&lt;'
    /// with no later '&gt;' stays as it is.
    /// </summary>
    public static string TextRaw(this string text)
    {
        string TextoSinEtiquetas = text;
        List<EtiquetaXML> etiquetasparaBorrar = new List<EtiquetaXML>();
        SacarSoloEtiquetas(text, ref etiquetasparaBorrar);
        for (int t = etiquetasparaBorrar.Count, i = 0; i < t; i++)
        {
            TextoSinEtiquetas = TextoSinEtiquetas.Replace(etiquetasparaBorrar[i].Etiqueta, "");
            TextoSinEtiquetas = TextoSinEtiquetas.Replace(etiquetasparaBorrar[i].EtiquetadeCierre, "");
        }

        return TextoSinEtiquetas;
    }

    /// <summary>
    /// One tag found in a text, with the offsets it spans and, once paired, its partner and the
    /// text between them; the derived Etiqueta and EtiquetadeCierre let openings and closings be
    /// matched by plain string equality.
    /// </summary>
    public class EtiquetaXML:IComparable<EtiquetaXML>
    {
        private string _valor;
        /// <summary>
        /// inicio is the index of '&lt;' and final the index just past '&gt;'; BorrarEtiquetas
        /// relies on these being offsets into the same string that was scanned.
        /// </summary>
        public int inicio;
        public int final;
        private EtiquetaXML _asociada;
        public string TextoAlqueAfecta;
        public bool TieneAsociada;
        private bool _esEtiquetaCierre;
        public string Etiqueta;
        public string EtiquetadeCierre;
        /// <summary>
        /// Setting valor also sets EsEtiquetaCierre and, through its setter, Etiqueta and
        /// EtiquetadeCierre, so a tag is complete after this one assignment.
        /// </summary>
        public string valor
        {
            set
            {
                _valor = value;
    
                // Any '/' in the text, including one inside an attribute value, marks the tag as
                // closing; _valor must already be set because the EsEtiquetaCierre setter reads
                // it.
                EsEtiquetaCierre = (_valor.IndexOf("/")==-1 ? false : true);
                
            }
            get { return _valor; }
        }

        public EtiquetaXML asociada
        {
            set
            {
                _asociada = value;
                // UpdtateTextoAlqueAfecta does nothing until this flag is true.
                TieneAsociada = (value != null);
                  
                
            }
            get { return _asociada; }
        }
        /// <summary>
        /// Stores the text between this tag and its partner, measured from whichever comes first:
        /// for "&lt;b&gt;hi&lt;/b&gt;" the opening ends at 3 and the closing starts at 5, so both
        /// tags get "hi".
        /// </summary>
        public void UpdtateTextoAlqueAfecta(string todoeltexto)
        {
            if (TieneAsociada)
            {
                string textoalqueafecta = "";
                if (EsEtiquetaCierre == false)
                    textoalqueafecta = todoeltexto.Substring(final, _asociada.inicio - final);
                else
                    textoalqueafecta = todoeltexto.Substring(_asociada.final, inicio - _asociada.final);
                // Whitespace-only content is stored as "", which QuitarEtiquetasIncompletas tests
                // to drop a pair that wraps nothing visible.
                if (textoalqueafecta.Trim().Length == 0)
                    TextoAlqueAfecta = "";
                else
                    TextoAlqueAfecta = textoalqueafecta;
                    
            }
        }
        /// <summary>
        /// An opening tag keeps its text as Etiqueta and builds its closing by inserting '/' and
        /// cutting at the first '='; a closing tag keeps its text and loses the '/' for Etiqueta.
        /// </summary>
        public bool EsEtiquetaCierre
        {
            set
            {
                _esEtiquetaCierre = value;
                if (_esEtiquetaCierre == false)
                {
                    EtiquetadeCierre = _valor.Replace("<", "</");
                    if (EtiquetadeCierre.IndexOf("=") != -1)
                    {
                        string[] Partes = EtiquetadeCierre.Split("=".ToCharArray());
                        // For "<size=20>" the replace gives "</size=20>", the split keeps "</size"
                        // and this yields "</size>".
                        EtiquetadeCierre = Partes[0] + ">";
                    }
                    Etiqueta = _valor;
                }
                else
                {
                    Etiqueta = _valor.Replace("</", "<");
                    EtiquetadeCierre = _valor;
                }
                    

            }
            get { return _esEtiquetaCierre; }
        }

        //Ordenación
        public int CompareTo(EtiquetaXML obj) {
            if (obj.inicio < inicio)
            {
                return 1;
            }
            if (obj.inicio > inicio)
            {
                return -1;
            }
            return 0;
        }

    }

    /// <summary>
    /// Removes unpaired tags and pairs enclosing only whitespace, repeating whole passes until one
    /// changes nothing. Nesting needs the repeat: in "&lt;b&gt;&lt;i&gt;&lt;/i&gt;&lt;/b&gt;" the
    /// first pass drops "&lt;i&gt;&lt;/i&gt;" but keeps "&lt;b&gt;" since it still encloses text;
    /// the second drops "&lt;b&gt;&lt;/b&gt;"; the third finds no change.
    /// </summary>
    public static string QuitarEtiquetasIncompletas(this string texto1,TMPInputFieldPTW inputfield)
    {
        bool Fin = false;
        string textofinal = "";
        string TextoSiguiente = texto1;
        while (Fin == false)
        {
            List<EtiquetaXML> TodasEtiquetas = new List<EtiquetaXML>();
            List<EtiquetaXML> Paralimpiar = new List<EtiquetaXML>();
            List<EtiquetaXML> ArrayEtiquetas = new List<EtiquetaXML>();
            // The "#" token only shapes the returned string, which is ignored here; only the
            // filled list is used.
            SacarSoloEtiquetas(TextoSiguiente, ref TodasEtiquetas,"#");
            int nEtiquetas = TodasEtiquetas.Count;
            for (int i = 0; i < nEtiquetas; i++)
            {
                // ArrayEtiquetas works as a stack of openings still waiting for a closing.
                if (TodasEtiquetas[i].EsEtiquetaCierre == false)
                    ArrayEtiquetas.Add(TodasEtiquetas[i]);
                else
                {
                    EtiquetaXML EtiquetActual = TodasEtiquetas[i];
                    // Pairs the closing with the most recent waiting opening whose derived closing
                    // text equals it exactly, skipping other tag names in between.
                    int n = ArrayEtiquetas.FindLastIndex(e => e.EtiquetadeCierre == TodasEtiquetas[i].valor);
                    if (n != -1)
                    {
                        EtiquetaXML EtiquetadelArray = ArrayEtiquetas[n];
                        EtiquetActual.asociada = EtiquetadelArray;
                        EtiquetadelArray.asociada = EtiquetActual;
                        EtiquetadelArray.UpdtateTextoAlqueAfecta(TextoSiguiente);
                        EtiquetActual.UpdtateTextoAlqueAfecta(TextoSiguiente);
                        if (EtiquetadelArray.TextoAlqueAfecta == "")
                        {
                            Paralimpiar.Add(EtiquetadelArray);
                            Paralimpiar.Add(EtiquetActual);
                        }
                        ArrayEtiquetas.RemoveAt(n);
                    }
                    else
                        Paralimpiar.Add(TodasEtiquetas[i]);
                }
                 
            }
            nEtiquetas = ArrayEtiquetas.Count;
            for (int i = 0; i < nEtiquetas; i++)
                Paralimpiar.Add(ArrayEtiquetas[i]);
            // Offsets refer to TextoSiguiente as scanned at the start of this pass, so removal
            // happens once per pass and a fresh scan follows.
            textofinal = TextoSiguiente.BorrarEtiquetas(Paralimpiar); 
           
            // Equal text means nothing was removed, so another pass would find the same tags.
            if (textofinal == TextoSiguiente)
                Fin = true;
            else
                TextoSiguiente = textofinal;
        }

        return textofinal;


    }
    /// <summary>
    /// Rebuilds texto without the given spans by copying the pieces between them; spans must lie
    /// within texto and must not overlap, or Substring gets a negative length. For
    /// "&lt;b&gt;hi&lt;/b&gt;" with both tags, Final starts at 3, the loop copies "hi" and moves
    /// Final to 9.
    /// </summary>
    public static string BorrarEtiquetas(this string texto, List<EtiquetaXML> etiquetasparaBorrar)
    {
        if (etiquetasparaBorrar.Count == 0)
            return texto;
        // The pairing pass adds tags out of position order, so sorting is needed before copying
        // sequentially.
        etiquetasparaBorrar = etiquetasparaBorrar.OrderBy(w => w.inicio).ToList();
        StringBuilder retorno = new StringBuilder("");
        int Final=0;
        int t = etiquetasparaBorrar.Count;
        int offset = 0;
        // A span at offset 0 has no text before it, so copying starts at its end; if it is the
        // only span, the rest of the text is returned at once.
        if ((t>0)&&(Final == 0) && (etiquetasparaBorrar[0].inicio == 0))
        {
            Final = etiquetasparaBorrar[0].final;
            offset++;
            if (t == 1)
            {
                retorno.Append(texto.Substring(Final, texto.Length - Final));
                return retorno.ToString();
            }
        }
        for (int i = offset; i < t; i++)
        {
            retorno.Append(texto.Substring(Final, etiquetasparaBorrar[i].inicio - Final));
            Final = etiquetasparaBorrar[i].final;
          
        }
        if (Final < texto.Length)
            retorno.Append(texto.Substring(Final, texto.Length - Final));
        return retorno.ToString();


    }
    public static string SacarSoloEtiquetas(this string texto, string token="")
    {
        List<EtiquetaXML> ListaVacia = new List<EtiquetaXML>();
        return SacarSoloEtiquetas(texto, ref ListaVacia,token);
    }
  
    /// <summary>
    /// Scans left to right for '&lt;' and the next '&gt;' after it, appending an EtiquetaXML per
    /// span to lista, which is never cleared. For "a&lt;b&gt;c&lt;/b&gt;" with token "#" it returns
    /// "&lt;b&gt;#&lt;/b&gt;#". The scan stops at the first '&lt;' with no later '&gt;'.
    /// </summary>
    public static string SacarSoloEtiquetas(this string texto,ref List<EtiquetaXML> lista, string token="")
    {
        StringBuilder retorno = new StringBuilder("");
        int longitudc = texto.Length;
        bool Fin = false;
        int IndiceSiguiente = 0;
        while (Fin==false)
        {
            int EtiquetaInicio = texto.IndexOf("<", IndiceSiguiente);
            if (EtiquetaInicio != -1)
            {
                // The span ends at the first '>' after '<' even if another '<' comes first, so
                // "<a<b>" is read as one tag.
                int EtiquetaFinal = texto.IndexOf(">", EtiquetaInicio + 1);
                if (EtiquetaFinal != -1)
                {
                    EtiquetaXML Nueva = new EtiquetaXML();
                    Nueva.valor = texto.Substring(EtiquetaInicio, EtiquetaFinal + 1 - EtiquetaInicio);
                    Nueva.inicio = EtiquetaInicio;
                    Nueva.final = EtiquetaFinal + 1;
                    lista.Add(Nueva);
                    retorno.Append(Nueva.valor).Append(token);
                    IndiceSiguiente = EtiquetaFinal + 1;
                }
                else
                    Fin = true;
            }
            else
                Fin = true;
        }

        return retorno.ToString() ;


    }
    /// <summary>
    /// Removes the first opening starting with "&lt;" + etiqueta and the first "&lt;/" + etiqueta
    /// closing in what remains, keeping the text between, then recurses until no pair is left. An
    /// opening without a closing leaves the text unchanged.
    /// </summary>
    public static string QuitarEtiqueta(this string textoetiqueta, string etiqueta, TMPInputFieldPTW Padre)
    {
        string Retorno = "";
        int PosInicioEtiqueta = textoetiqueta.IndexOf("<" + etiqueta);
        if (PosInicioEtiqueta != -1)
        {
            int PosFinEtiqueta = textoetiqueta.IndexOf(">", PosInicioEtiqueta) + 1;
            if (PosFinEtiqueta != 0)
            {
                Retorno = textoetiqueta.Substring(0, PosInicioEtiqueta) + textoetiqueta.Substring(PosFinEtiqueta, textoetiqueta.Length - PosFinEtiqueta);
                PosInicioEtiqueta = Retorno.IndexOf("</" + etiqueta);
                if (PosInicioEtiqueta != -1)
                {

                    PosFinEtiqueta = Retorno.IndexOf(">", PosInicioEtiqueta) + 1;

                    Retorno = Retorno.Substring(0, PosInicioEtiqueta) + Retorno.Substring(PosFinEtiqueta, Retorno.Length - PosFinEtiqueta);

                    Retorno = Retorno.QuitarEtiqueta(etiqueta, Padre);
                }
                else
                {
                    Retorno = textoetiqueta;

                }
            }
            else
                Retorno = textoetiqueta;


        }
        else
            Retorno = textoetiqueta;
        return Retorno;
    }

    /// <summary>
    /// Any failure, including a null input, a missing time part or an out-of-range field, returns
    /// the fixed value below instead of throwing.
    /// </summary>
    public static DateTime ToDateTime(this string valor)
    {
        try
        {
            // Without a space FechayHoras has one element and indexing [1] throws, so a date alone
            // yields the fallback.
            string[] FechayHoras = valor.Split(" ".ToCharArray());

            // Separar de los / La fecha empleada año/mes/día
            string[] Fechas = FechayHoras[0].Split("/".ToCharArray());
            int ano = Fechas[0].ToINT();
            int mes = Fechas[1].ToINT();
            int dia = Fechas[2].ToINT();
            // Separar de los : La hora empleada horas:min:segundos
            string[] Hora = FechayHoras[1].Split(":".ToCharArray());

            // Missing minutes or seconds default to 0: a time part of "7:30" gives 7, 30 and 0.
            int h = Hora.Length > 0 ? Hora[0].ToINT() : 0;
            int mi = Hora.Length > 1 ? Hora[1].ToINT() : 0;
            int s = Hora.Length > 2 ? Hora[2].ToINT() : 0;

            return new System.DateTime(ano, mes, dia, h, mi, s);
        }
        catch(Exception e1)
        {
            
        }
        return new System.DateTime(1974, 9, 22, 0, 0, 0);


    }
    public static string TrimAllSpaces(this string str)
    {
        return str.Replace(" ", "");
    }
    /// <summary>
    /// Indexof desde el principio desde el final o desde uno concreto
    /// </summary>
    /// <param name="buscar"></param>
    /// <param name="inicio"></param>Si es positivo busca desde ese punto hacia delante; si no, busca hacia atrás desde -inicio
    /// <param name="StringComparison"></param>
    /// <returns></returns>
    public static int IndexOfMIMENIX(this string str,string buscar, int inicio, StringComparison StringComparison)
    {
        // A positive inicio searches forward from that index; otherwise the search runs backward
        // within the first -inicio characters: for "a+b+c", "+" and -4 the prefix "a+b+" gives 3.
        // Zero searches an empty prefix.
        if (inicio > 0)
            return str.IndexOf(buscar, inicio, StringComparison);
        inicio = inicio * -1;
        int Retorno =str.Substring(0,inicio). LastIndexOf(buscar, StringComparison);
        if (Retorno >= inicio)
            return -1;
        return Retorno;
    }
    /// <summary>
    /// Retorna el EaseType
    /// </summary>
    /// <param name="EaseTypeString"></param>
    /// <returns></returns>
    public static EaseType ToEaseType(this string EaseTypeString)
    {
     // Accepts the numeric code or the exact, case-sensitive name; any other text, null included,
     // gives EaseType.none.
     switch(EaseTypeString)
        {
            case "none":
            case "0":
                return EaseType.none;

            case "1":
            case "easeInQuad":
                return EaseType.easeInQuad;

            case "2":
            case "easeOutQuad":
                return EaseType.easeOutQuad;

            case "3":
            case "easeInOutQuad":
                return EaseType.easeInOutQuad;

            case "4":
            case "easeInCubic":
                return EaseType.easeInCubic;

            case "5":
            case "easeOutCubic":
                return EaseType.easeOutCubic;

            case "6":
            case "easeInOutCubic":
                return EaseType.easeInOutCubic;

            case "7":
            case "easeInQuart":
                return EaseType.easeInQuart;

            case "8":
            case "easeOutQuart":
                return EaseType.easeOutQuart;

            case "9":
            case "easeInOutQuart":
                return EaseType.easeInOutQuart;

            case "10":
            case "easeInQuint":
                return EaseType.easeInQuint;

            case "11":
            case "easeOutQuint":
                return EaseType.easeOutQuint;

            case "12":
            case "easeInOutQuint":
                return EaseType.easeInOutQuint;

            case "13":
            case "easeInSine":
                return EaseType.easeInSine;

            case "14":
            case "easeOutSine":
                return EaseType.easeOutSine;

            case "15":
            case "easeInOutSine":
                return EaseType.easeInOutSine;

            case "16":
            case "easeInExpo":
                return EaseType.easeInExpo;

            case "17":
            case "easeOutExpo":
                return EaseType.easeOutExpo;

            case "18":
            case "easeInOutExpo":
                return EaseType.easeInOutExpo;

            case "19":
            case "easeInCirc":
                return EaseType.easeInCirc;

            case "20":
            case "easeOutCirc":
                return EaseType.easeOutCirc;

            case "21":
            case "easeInOutCirc":
                return EaseType.easeInOutCirc;

            case "22":
            case "linear":
                return EaseType.linear;

            case "23":
            case "spring":
                return EaseType.spring;

            case "24":
            case "easeInBounce":
                return EaseType.easeInBounce;

            case "25":
            case "easeOutBounce":
                return EaseType.easeOutBounce;

            case "26":
            case "easeInOutBounce":
                return EaseType.easeInOutBounce;

            case "27":
            case "easeInBack":
                return EaseType.easeInBack;

            case "28":
            case "easeOutBack":
                return EaseType.easeOutBack;

            case "29":
            case "easeInOutBack":
                return EaseType.easeInOutBack;
            case "30":
            case "easeInElastic":
                return EaseType.easeInElastic;
            case "31":
            case "easeOutElastic":
                return EaseType.easeOutElastic;
            case "32":
            case "easeInOutElastic":
                return EaseType.easeInOutElastic;
            case "33":
            case "punch":
                return EaseType.punch;

            default :
                return EaseType.none;
        }


    }
    /// <summary>
    /// Reads "x,y,z,w" in that order without normalizing; an empty string, an all-zero result or
    /// too few parts give Quaternion.identity.
    /// </summary>
    public static Quaternion toQuaternion(this string Quaternion1)
    {
        if (Quaternion1 == "")
            return Quaternion.identity;
        string[] Partes = Quaternion1.Split(",".ToCharArray());
        try
        {
            Vector4 Valor = new Vector4(Partes[0].ToFloat(), Partes[1].ToFloat(), Partes[2].ToFloat(), Partes[3].ToFloat());
            // Parts that fail ToFloat come back as 0, so "a,b,c,d" also ends here.
            if (Valor != Vector4.zero)
                return new Quaternion(Valor.x, Valor.y, Valor.z, Valor.w);
            else
                return Quaternion.identity;
        }
        catch (Exception e1)
        {
            DebugPTW.LogError("StringExtensions: '" + Quaternion1 + "'");
            return Quaternion.identity;
        }


    }
    public static StringBuilder ToStringBuilder(this string valor)
    {
        return new StringBuilder(valor);
    }
    /// <summary>
    /// Trims surrounding whitespace, then removes every '\n', including ones inside the text; '\r'
    /// is kept.
    /// </summary>
    public static string Trim(this string valor, bool retornosdeCarro)
    {
        return valor.Trim().QuitarRetornosdeCarro();
    }
    public static string QuitarRetornosdeCarro(this string valor)
    {
        return valor.Replace("\n", "");
    }
    /// <summary>
    /// Only exactly "1", "-1" or "true" give true; the match is case-sensitive, so "True" gives
    /// false. ToBool below uses the same rule.
    /// </summary>
    public static bool toBool(this string valor)
    {
        if ((valor == "1") || (valor == "-1") || (valor == "true"))
            return true;
        return false;
    }
    /// <summary>
    /// Retorna el nombre del fichero sin extensión
    /// </summary>
    /// <param name="nombrefichero"></param>
    /// <returns></returns>
    public static string FicheroSinextension(this string nombrefichero)
    {
       return System.IO.Path.GetFileNameWithoutExtension(nombrefichero);
    }
    public static string FicheroSinExtension_FromFullPath(this string FicheroFullPath)
    {
        return FicheroFullPath.Fichero_FromFullPath().FicheroSinextension();
    }
    public static string Fichero_FromFullPath(this string FicheroFullPath)
    {
        return System.IO.Path.GetFileName(FicheroFullPath);
    }
    /// <summary>
    /// An empty string gives "" without decoding; invalid Base64 is logged and also gives "". Bytes
    /// are read as UTF-8.
    /// </summary>
    public static string Decode64toString(this string base64Encoded)
    {
        try
        {
            if (base64Encoded == "")
                return "";
            return BytetoString(Convert.FromBase64String(base64Encoded));
        }
        catch (Exception error)
        {
            DebugPTW.Log(error.Message);
            return "";
        }
    }
    public static string BytetoString(byte[] data)
    {
       return Encoding.UTF8.GetString(data);


    }
    /// <summary>
    /// Falls back to transparent black (0,0,0,0) when fewer than four parts are given.
    /// </summary>
    public static Color toColor(this string color)
    {
        return color.XMLtoColor(new Color (0, 0, 0, 0));

    }
    public static Color XMLtoColor(this string color, Color ColorDefecto)
    {
        string[] Partes = color.Split(",".ToCharArray());
        try
        {
            return new Color(Partes[0].ToFloat(), Partes[1].ToFloat(), Partes[2].ToFloat(), Partes[3].ToFloat());
        }
        catch (Exception error)
        {
            DebugPTW.LogError("XMLtoColor: '" + color + "'");
            return ColorDefecto;
        }
    }
    public static Color32 XMLtoColor32(this string color)
    {
        return color.XMLtoColor32(new Color(0, 0, 0, 0));

    }
    public static Color32 XMLtoColor32(this string color, Color ColorDefecto)
    {
        string[] Partes = color.Split(",".ToCharArray());
        try
        {
            // Each part is cast to byte, so fractions are truncated: "255,127.9,0,255" gives
            // (255,127,0,255). The Color fallback goes through Unity's implicit Color-to-Color32
            // conversion.
            return new Color32((byte)Partes[0].ToFloat(), (byte)Partes[1].ToFloat(), (byte)Partes[2].ToFloat(), (byte)Partes[3].ToFloat());
        }
        catch (Exception error)
        {
            DebugPTW.LogError("XMLtoColor32: '" + color + "'");
            return ColorDefecto;
        }
    }
    public static Vector3 XMLtoVector(this string vector, Vector3 DefaultValor)
    {
        string[] Partes = vector.Split(",".ToCharArray());
        try
        {
            return new Vector3(Partes[0].ToFloat(), Partes[1].ToFloat(), Partes[2].ToFloat());
        }
        catch (Exception error)
        {
            DebugPTW.LogError("XMLtoVector: '" + vector + "'");
            return DefaultValor;
        }
    }
    public static Vector3 XMLtoVector(this string vector)
    {
        return vector.XMLtoVector(new Vector3(-1.10101f, -1.10101f, -1.10101f));

    } 
    /// <summary>
    /// Parses two parts; the declared Vector3 return uses Unity's implicit conversion, so z is
    /// always 0.
    /// </summary>
    public static Vector3 XMLtoVector2(this string vector, Vector2 DefaultValor)
    {
        string[] Partes = vector.Split(",".ToCharArray());
        try
        {
            return new Vector2(Partes[0].ToFloat(), Partes[1].ToFloat());
        }
        catch (Exception error)
        {
            DebugPTW.LogError("XMLtoVector: '" + vector + "'");
            return DefaultValor;
        }
    }
    public static Vector3 XMLtoVector2(this string vector)
    {
        return vector.XMLtoVector2(new Vector2(-1.10101f, -1.10101f));

    }
    public static Color ToColor(this string color)
    {
        return XMLtoColor(color, new Color( 0, 0, 0, 0) );

    }
    public static bool ToBool(this string valor)
    {
        if ((valor == "1") || (valor == "-1") || (valor == "true"))
            return true;
        return false;
    }
    /// <summary>
    /// Plain integer text converts directly; "3.7" falls back to ToLongFromError and becomes 4, and
    /// unparseable text gives 0 after a log.
    /// </summary>
    public static int ToINT(this string p)
    {
        try
        {
            return System.Convert.ToInt32(p);
        }
        catch (Exception error)
        {
            return Convert.ToInt32(ToLongFromError(p));
           
        }

    }
    public static long ToInt64(this string p)
    {
        try
        {
            return System.Convert.ToInt64(p);
        }
        catch (Exception error)
        {
            return Convert.ToInt64(ToLongFromError(p));

        }

    }
    static IFormatProvider InvariantCulture = CultureInfo.InvariantCulture;
    public static double ToDouble(this string p)
    {
        try
        {
            // Commas become dots so "1,5" parses as 1.5; "1,000.5" becomes "1.000.5", fails and
            // gives 0.
            p = p.Replace(",", ".");

            return Convert.ToDouble(p, InvariantCulture);
        }
        catch (Exception error)
        {
            DebugPTW.LogError("Error en ToDouble: "+p);
            return 0;
        }

    }
    public static bool IsNumber(this string p)
    {
        try
        {
            Convert.ToDouble(p);
            return true;
        }
        catch (Exception error)
        {
            return false;
        }
    }
    /// <summary>
    /// Busca si un nombre de variable está en una expresión
    /// </summary>
    /// <param name="expresion"></param>
    /// <param name="nombrevariable"></param>
    /// <param name="startIndex"></param> Si no se proporciona va desde el principio hacia el final
    /// <param name="StringComparison"></param>
    /// <returns></returns>

    public static int VariableEnExpresionIndexOf(this string expresion, string nombrevariable,int startIndex=-1, StringComparison StringComparison = StringComparison.InvariantCulture)
    {
        // The default -1 becomes 0; passing a previous match index resumes the search one
        // character after it.
        startIndex++;
        if (startIndex >= expresion.Length)
            return -1;
        int n = expresion.IndexOf(nombrevariable, startIndex,StringComparison);

        int totaltamano = expresion.Length;
        while (n != -1)
        {

            // A match that ends the text counts when it starts the text or the character before
            // it is a separator; no later match can fit after it.
            if (n + nombrevariable.Length == expresion.Length)
            {
                if ((n == 0) || (expresion.Substring(n - 1, 1).CaracterMatematico() == true))
                    return n;
                return -1;
            }
            // A match not ending the text is a whole word when the next character is a separator
            // and it starts the text or follows a separator. For "ab+b" and "b", the match at 1
            // fails because 'a' precedes it; the one at 3 passes the end-of-text rule.
            if (expresion.Substring(n + nombrevariable.Length, 1).CaracterMatematico() == true) // si el siguiente caracter tambien
            {
                if (n > 0)
                {
                    if (expresion.Substring(n - 1, 1).CaracterMatematico() == true)
                        return n;
                }
                else
                {
                    return n;
                }
            }
            if (n < totaltamano-1)
                n = expresion.IndexOf(nombrevariable, n + 1, StringComparison);
        }
        

        // The loop only exits with n at -1, so this returns -1.
        return n;
    }
    /// <summary>
    /// True when the string contains any character from charsMathMatics; callers pass
    /// single-character substrings.
    /// </summary>
    public static bool CaracterMatematico(this string Caracter)
    {
        return (Caracter.IndexOfAny(charsMathMatics) != -1);

    }
    /// <summary>
    /// Never throws for bad text: "2,5" gives 2.5 through the invariant culture, and "abc" is
    /// logged and gives 0.
    /// </summary>
    public static float ToFloat(this string p)
    {
        try
        {
            p = p.Replace(",", ".");

            return Convert.ToSingle(p, InvariantCulture);
        }
        catch (Exception error)
        {
            DebugPTW.LogError("Error en ToFloat: " + p);
            return 0;
        }


    }
    public static uint ToUint(this string p)
    {
        try
        {
            return Convert.ToUInt32(p);
        }
        catch (Exception error)
        {
            return Convert.ToUInt32(ToLongFromError(p));

        }

    }
    public static long ToLong(this string p)
    {
        try
        {
            return Convert.ToInt64(p);
        }
        catch (Exception error)
        {
            return ToLongFromError(p) ;

        }

    }
    /// <summary>
    /// ToFloat already gives 0 for bad text; Convert.ToInt64 then rounds halves to the even
    /// neighbour ("2.5" gives 2, "3.5" gives 4). Single precision keeps about seven significant
    /// digits, so longer integers come back rounded.
    /// </summary>
    static long ToLongFromError(string p)
    {
        try
        {
            return Convert.ToInt64(p.ToFloat());
        }
        catch (Exception error)
        {
            DebugPTW.LogError("Error en ToLongFromError: " + p);

            return 0;
        }
    }
    /// <summary>
    /// Fewer than four parts log an error and give Vector4.zero.
    /// </summary>
    public static Vector4 toVector4(this string vector)
    {
        string[] Partes = vector.Split(",".ToCharArray());
        try
        {
            return new Vector4(Partes[0].ToFloat(), Partes[1].ToFloat(), Partes[2].ToFloat(), Partes[3].ToFloat());
        }
        catch (Exception error)
        {
            DebugPTW.LogError("XMLtoVector: '" + vector + "'");
            return Vector4.zero;
        }
    }
    /// <summary>
    /// Si el string no tiene valor nulo retorna si no el valor por defecto
    /// </summary>
    /// <param name="vector"></param>
    /// <param name="ShowError"></param>
    /// <returns></returns>
    public static Vector3 toVector3(this string vector, bool ShowError = true)
    {
        return vector.toVector3(Vector3Extensions.nulo, ShowError);
    }
    public static Vector3 toVector3(this string vector, Vector3 ValorSiNulo, bool ShowError = true)
    {

        // Empty text returns Vector3.zero with a log, not ValorSiNulo; ValorSiNulo is returned
        // only for fewer than three parts, and ShowError governs only that error log.
        if (vector == "")
        {
            DebugPTW.Log("Vector a zero!!!!");
            return Vector3.zero;
        }
        string[] Partes = vector.Split(",".ToCharArray());
        try
        {
            return new Vector3(Partes[0].ToFloat(), Partes[1].ToFloat(), Partes[2].ToFloat());
        }
        catch (Exception error)
        {
            if (ShowError == true)
                DebugPTW.LogError("XMLtoVector: '" + vector + "'");
            return ValorSiNulo;
        }
    }
    /// <summary>
    /// Fewer than two parts log an error and give Vector2.zero; bad numbers become 0 through
    /// ToFloat.
    /// </summary>
    public static Vector2 toVector2(this string vector)
    {
        string[] Partes = vector.Split(",".ToCharArray());
        try
        {
            return new Vector2(Partes[0].ToFloat(), Partes[1].ToFloat());
        }
        catch (Exception error)
        {
            DebugPTW.LogError("XMLtoVector: '" + vector + "'");
            return Vector2.zero;
        }
    }
    /// <summary>
    /// Reemplaza en un string usando un fastreplacer 
    /// </summary>
    /// <param name="original"></param>
    /// <param name="fr"></param>
    /// <param name="EtiquetaAperturaXML"></param>
    /// <param name="EtiquetaCierreXML"></param>
    /// <param name="OldValueSinEtiquetas"></param>
    /// <param name="NewValueSinEtiquetas"></param>
    /// <returns></returns>
    public static string ReplaceFastXML(this string original, Rhetos.Utilities.FastReplacer fr, string EtiquetaAperturaXML,
     string EtiquetaCierreXML, string OldValueSinEtiquetas, string NewValueSinEtiquetas)
    {
        // replace complete strings
        var prefix = new StringBuilder(EtiquetaAperturaXML).Append(OldValueSinEtiquetas).Append(EtiquetaCierreXML);

        var replace = new StringBuilder(EtiquetaAperturaXML).Append(NewValueSinEtiquetas).Append(EtiquetaCierreXML);
        // Only an occurrence wrapped in both given tags is matched. On a replacement the result is
        // fr's own text; otherwise original comes back unchanged, and original is never searched
        // here.
        if (fr.Replace(prefix.ToString(), replace.ToString()))
            return fr.ToString();
        return original;
    }

    /// <summary>
    /// "0" maps to Off, "1" to On, "-2" to Nulo; anything else, including "-1" which toBool treats
    /// as true, gives Error.
    /// </summary>
    public static TogglePTWValor ToTogglePTW(this string valor)
    {
        if (valor == "0")
            return TogglePTWValor.Off;
        else if (valor == "1")
            return TogglePTWValor.On;
        else if (valor == "-2")
            return TogglePTWValor.Nulo;
        else
            return TogglePTWValor.Error;


    }
}
