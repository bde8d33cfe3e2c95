// Stand-in for the program's web server (it can't be had): writes the author's node text
// "<Nombre>valor</Nombre>" that the scripts read with PTW_XML.Nodo (forward-only, in the order they
// read), numbers in invariant culture, booleans 1/0, dates "año/mes/día hh:mm:ss" (PTW_XML.Fecha2String),
// and the QuickLZ form of the fields whose node name ends in "--T".
using System;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace ProgramServerStub
{
    public sealed class Nodos
    {
        readonly StringBuilder m_Sb = new StringBuilder();

        public Nodos Add(string nombre, string valor)
        {
            m_Sb.Append('<').Append(nombre).Append('>').Append(valor ?? "").Append("</").Append(nombre).Append('>');
            return this;
        }

        public Nodos Add(string nombre, long valor) => Add(nombre, valor.ToString(CultureInfo.InvariantCulture));
        public Nodos Add(string nombre, double valor) => Add(nombre, valor.ToString(CultureInfo.InvariantCulture));
        public Nodos Add(string nombre, bool valor) => Add(nombre, valor ? "1" : "0");
        public Nodos Add(string nombre, DateTime valor) => Add(nombre, Fecha(valor));

        /// <summary>A node whose name ends in "--T": its content goes compressed, as PTW_XML writes it.</summary>
        public Nodos AddComprimido(string nombre, string valor) => Add(nombre, QuickLZ(valor));

        /// <summary>Appends text as is (already made nodes).</summary>
        public Nodos Raw(string texto)
        {
            m_Sb.Append(texto ?? "");
            return this;
        }

        public string Envolver(string nombre) => "<" + nombre + ">" + m_Sb + "</" + nombre + ">";

        public override string ToString() => m_Sb.ToString();

        /// <summary>PTW_XML.Fecha2String: "2021/3/5 07:04:09".</summary>
        public static string Fecha(DateTime f)
        {
            return f.Year + "/" + f.Month + "/" + f.Day + " " + f.Hour.ToString("00") + ":" + f.Minute.ToString("00") + ":" + f.Second.ToString("00");
        }

        /// <summary>
        /// The compressed text of a "--T" node in the form the program's QuickLZ stand-in reads
        /// (stubs/Packages/QuickLZ: Base64 of the Deflate of the UTF-8 text).
        /// </summary>
        public static string QuickLZ(string texto)
        {
            byte[] src = Encoding.UTF8.GetBytes(texto ?? "");
            using var output = new MemoryStream();
            using (var deflate = new DeflateStream(output, CompressionLevel.Fastest, true)) deflate.Write(src, 0, src.Length);
            return Convert.ToBase64String(output.ToArray());
        }

        /// <summary>
        /// Reads the first node of that name in the text (the content between its tags), or null. Nested
        /// nodes of the same name are matched by counting.
        /// </summary>
        public static string Leer(string xml, string nombre)
        {
            if (string.IsNullOrEmpty(xml)) return null;
            string abre = "<" + nombre + ">", cierra = "</" + nombre + ">";
            int ini = xml.IndexOf(abre, StringComparison.Ordinal);
            if (ini < 0) return null;
            int cursor = ini + abre.Length, prof = 1;
            while (prof > 0)
            {
                int c = xml.IndexOf(cierra, cursor, StringComparison.Ordinal);
                if (c < 0) return null;
                int a = xml.IndexOf(abre, cursor, StringComparison.Ordinal);
                if (a >= 0 && a < c) { prof++; cursor = a + abre.Length; }
                else
                {
                    prof--;
                    if (prof == 0) return xml.Substring(ini + abre.Length, c - ini - abre.Length);
                    cursor = c + cierra.Length;
                }
            }
            return null;
        }
    }
}
