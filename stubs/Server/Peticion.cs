// Stand-in for the program's web server (it can't be had): one request as the handlers see it — the
// fields of the query string and of the posted form (urlencoded or multipart), the posted files, and
// the helpers for the scripts' Base64 fields.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Features;
using Microsoft.AspNetCore.WebUtilities;

namespace ProgramServerStub
{
    public sealed class Peticion
    {
        /// <summary>The path of the request, lower case (routing is by path only).</summary>
        public string Ruta;
        public string Metodo;
        readonly Dictionary<string, string> m_Campos = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        readonly Dictionary<string, byte[]> m_Ficheros = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);

        public static async Task<Peticion> Leer(HttpContext ctx)
        {
            var p = new Peticion();
            p.Ruta = (ctx.Request.Path.Value ?? "/").ToLowerInvariant();
            p.Metodo = ctx.Request.Method;
            // The query string is read raw: the scripts put Base64 in it unescaped, so a '+' there is a '+'.
            string q = ctx.Request.QueryString.Value ?? "";
            if (q.StartsWith("?")) q = q.Substring(1);
            foreach (string par in q.Split('&'))
            {
                if (par.Length == 0) continue;
                int i = par.IndexOf('=');
                string k = i < 0 ? par : par.Substring(0, i);
                string v = i < 0 ? "" : par.Substring(i + 1);
                v = Uri.UnescapeDataString(v);
                p.m_Campos[Uri.UnescapeDataString(k)] = v;
            }
            if (ctx.Request.HasFormContentType)
            {
                ctx.Features.Set<IFormFeature>(new FormFeature(ctx.Request, new FormOptions
                {
                    ValueLengthLimit = int.MaxValue,
                    ValueCountLimit = int.MaxValue,
                    KeyLengthLimit = int.MaxValue,
                    MultipartBodyLengthLimit = long.MaxValue,
                    MultipartHeadersLengthLimit = 1 << 20,
                    BufferBodyLengthLimit = long.MaxValue,
                }));
                IFormCollection form = await ctx.Request.ReadFormAsync().ConfigureAwait(false);
                foreach (var kv in form) p.m_Campos[kv.Key] = kv.Value.ToString();
                foreach (IFormFile f in form.Files)
                {
                    using var ms = new MemoryStream();
                    await f.CopyToAsync(ms).ConfigureAwait(false);
                    p.m_Ficheros[f.Name] = ms.ToArray();
                }
            }
            return p;
        }

        /// <summary>A test or the in-process API can build a request by hand.</summary>
        public static Peticion Crear(string ruta, IDictionary<string, string> campos, IDictionary<string, byte[]> ficheros = null)
        {
            var p = new Peticion { Ruta = ruta.ToLowerInvariant(), Metodo = "POST" };
            if (campos != null) foreach (var kv in campos) p.m_Campos[kv.Key] = kv.Value;
            if (ficheros != null) foreach (var kv in ficheros) p.m_Ficheros[kv.Key] = kv.Value;
            return p;
        }

        public bool Tiene(string campo) => m_Campos.ContainsKey(campo);

        /// <summary>The field as sent ("" when missing).</summary>
        public string Crudo(string campo)
        {
            string v;
            return m_Campos.TryGetValue(campo, out v) && v != null ? v : "";
        }

        /// <summary>The field Base64-decoded, as the scripts encode most fields (Encode64); not Base64: as sent.</summary>
        public string Texto(string campo)
        {
            return Decode64(Crudo(campo));
        }

        public long Long(string campo, long siNo = 0)
        {
            long n;
            // A plain number (PI, EPP, ord ... go unencoded) is read as is; else the Base64 text.
            if (long.TryParse(Crudo(campo).Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out n)) return n;
            string t = Texto(campo).Trim();
            if (long.TryParse(t, NumberStyles.Integer, CultureInfo.InvariantCulture, out n)) return n;
            double d;
            if (double.TryParse(t.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out d)) return (long)d;
            return siNo;
        }

        public int Int(string campo, int siNo = 0) => (int)Long(campo, siNo);

        public bool Bool(string campo)
        {
            string t = Texto(campo).Trim();
            return t == "1" || t == "-1" || t.Equals("true", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>A posted file (a binary part of the multipart form), or null.</summary>
        public byte[] Fichero(string campo)
        {
            byte[] b;
            return m_Ficheros.TryGetValue(campo, out b) ? b : null;
        }

        public IEnumerable<string> NombresCampos => m_Campos.Keys;

        #region Base64
        public static string Encode64(string s)
        {
            return string.IsNullOrEmpty(s) ? "" : Convert.ToBase64String(Encoding.UTF8.GetBytes(s));
        }

        /// <summary>
        /// Base64 to text. Spaces are read as '+' (a query string may have turned them); a value that is
        /// not Base64 comes back as sent (the scripts send a few fields plain: PI, EPP, mm, ...).
        /// </summary>
        public static string Decode64(string s)
        {
            if (string.IsNullOrEmpty(s)) return "";
            string t = s.Trim().Replace(' ', '+');
            if (t.Length % 4 != 0) return s;
            // All digits: a plain number (the Base64 of text is never all digits).
            bool digitos = true;
            foreach (char c in t) if (c < '0' || c > '9') { digitos = false; break; }
            if (digitos) return s;
            foreach (char c in t)
            {
                if (!(char.IsLetterOrDigit(c) && c < 128) && c != '+' && c != '/' && c != '=') return s;
            }
            try
            {
                byte[] b = Convert.FromBase64String(t);
                string r = new UTF8Encoding(false, true).GetString(b);
                return r;
            }
            catch (Exception)
            {
                return s;
            }
        }
        #endregion
    }
}
