// Stand-in for Unity: UnityEngine.WWWForm (fields and files; data is a real urlencoded body, or
// multipart/form-data once a file is added; headers carries the matching Content-Type).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine.Networking;

namespace UnityEngine
{
    public class WWWForm
    {
        readonly List<string> m_Names = new List<string>();
        readonly List<byte[]> m_Values = new List<byte[]>();
        readonly List<string> m_FileNames = new List<string>();
        readonly List<string> m_Types = new List<string>();
        readonly byte[] m_Boundary;
        bool m_ContainsFiles;

        public WWWForm()
        {
            m_Boundary = UnityWebRequest.GenerateBoundary();
        }

        public void AddField(string fieldName, string value) { AddField(fieldName, value, Encoding.UTF8); }

        public void AddField(string fieldName, string value, Encoding e)
        {
            // A null encoding falls back to UTF-8 and a null value becomes an empty field in this
            // stub, while Unity uses both as given, so a null value makes Encoding.GetBytes throw
            // ArgumentNullException and a null encoding throws NullReferenceException.
            e = e ?? Encoding.UTF8;
            m_Names.Add(fieldName);
            m_FileNames.Add(null);
            m_Values.Add(e.GetBytes(value ?? ""));
            m_Types.Add("text/plain; charset=\"" + e.WebName + "\"");
        }

        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString(System.Globalization.CultureInfo.InvariantCulture)); }

        public void AddBinaryData(string fieldName, byte[] contents) { AddBinaryData(fieldName, contents, null, null); }

        public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
        {
            m_ContainsFiles = true;
            bool isPng = contents != null && contents.Length > 8 && contents[0] == 0x89 && contents[1] == 0x50 && contents[2] == 0x4E && contents[3] == 0x47;
            if (fileName == null) fileName = fieldName + (isPng ? ".png" : ".dat");
            if (mimeType == null) mimeType = isPng ? "image/png" : "application/octet-stream";
            m_Names.Add(fieldName);
            m_FileNames.Add(fileName);
            m_Values.Add(contents ?? new byte[0]);
            m_Types.Add(mimeType);
        }

        public Dictionary<string, string> headers
        {
            get
            {
                var h = new Dictionary<string, string>();
                if (m_ContainsFiles)
                    h["Content-Type"] = "multipart/form-data; boundary=" + Encoding.UTF8.GetString(m_Boundary);
                else
                    h["Content-Type"] = "application/x-www-form-urlencoded";
                return h;
            }
        }

        public byte[] data
        {
            get
            {
                if (m_ContainsFiles)
                {
                    var ms = new MemoryStream();
                    string b = Encoding.UTF8.GetString(m_Boundary);
                    void W(string s) { byte[] x = Encoding.UTF8.GetBytes(s); ms.Write(x, 0, x.Length); }
                    for (int i = 0; i < m_Names.Count; i++)
                    {
                        W("--" + b + "\r\n");
                        W("Content-Type: " + m_Types[i] + "\r\n");
                        string disp = "Content-disposition: form-data; name=\"" + m_Names[i] + "\"";
                        if (m_FileNames[i] != null) disp += "; filename=\"" + m_FileNames[i] + "\"";
                        W(disp + "\r\n\r\n");
                        ms.Write(m_Values[i], 0, m_Values[i].Length);
                        W("\r\n");
                    }
                    W("--" + b + "--\r\n");
                    return ms.ToArray();
                }
                var sb = new StringBuilder();
                for (int i = 0; i < m_Names.Count; i++)
                {
                    if (i > 0) sb.Append('&');
                    sb.Append(WWWTranscoder.DataEncode(m_Names[i], Encoding.UTF8));
                    sb.Append('=');
                    // The field bytes were made with the field's encoding; escape them byte by byte.
                    sb.Append(EscapeBytes(m_Values[i]));
                }
                return Encoding.ASCII.GetBytes(sb.ToString());
            }
        }

        static string EscapeBytes(byte[] bytes)
        {
            var sb = new StringBuilder(bytes.Length * 3);
            const string hex = "0123456789abcdef";
            foreach (byte b in bytes)
            {
                char c = (char)b;
                if ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9') || c == '-' || c == '_' || c == '.' || c == '!' || c == '*' || c == '\'' || c == '(' || c == ')')
                    sb.Append(c);
                else if (c == ' ')
                    sb.Append('+');
                else
                    sb.Append('%').Append(hex[b >> 4]).Append(hex[b & 15]);
            }
            return sb.ToString();
        }
    }
}
