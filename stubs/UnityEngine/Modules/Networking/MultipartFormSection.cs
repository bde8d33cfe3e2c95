// Stand-in for Unity: UnityEngine.Networking.IMultipartFormSection, MultipartFormDataSection and
// MultipartFormFileSection (parts of a multipart/form-data body; see UnityWebRequest.SerializeFormSections).
using System;
using System.Text;

namespace UnityEngine.Networking
{
    /// <summary>
    /// Each section supplies a name, body bytes, a file name and a content type, and
    /// SerializeFormSections writes these into one part. Empty or null body data throws. File
    /// sections fill in "file", "file.dat" and application/octet-stream when those values are
    /// empty.
    /// </summary>
    public interface IMultipartFormSection
    {
        string sectionName { get; }
        byte[] sectionData { get; }
        string fileName { get; }
        string contentType { get; }
    }

    public class MultipartFormDataSection : IMultipartFormSection
    {
        readonly string m_Name;
        readonly byte[] m_Data;
        readonly string m_ContentType;

        public MultipartFormDataSection(string name, byte[] data, string contentType)
        {
            if (data == null || data.Length < 1) throw new ArgumentException("Cannot create a multipart form data section without body data");
            m_Name = name; m_Data = data; m_ContentType = contentType;
        }
        public MultipartFormDataSection(string name, byte[] data) : this(name, data, null) { }
        public MultipartFormDataSection(byte[] data) : this(null, data) { }
        public MultipartFormDataSection(string name, string data, Encoding encoding, string contentType)
            : this(name, (encoding ?? Encoding.UTF8).GetBytes(data ?? ""), contentType + "; charset=" + (encoding ?? Encoding.UTF8).WebName) { }
        public MultipartFormDataSection(string name, string data, string contentType) : this(name, data, Encoding.UTF8, contentType) { }
        public MultipartFormDataSection(string name, string data) : this(name, data, "text/plain") { }
        public MultipartFormDataSection(string data) : this(null, data) { }

        public string sectionName => m_Name;
        public byte[] sectionData => m_Data;
        public string fileName => null;
        public string contentType => m_ContentType;
    }

    public class MultipartFormFileSection : IMultipartFormSection
    {
        readonly string m_Name;
        readonly byte[] m_Data;
        readonly string m_FileName;
        readonly string m_ContentType;

        public MultipartFormFileSection(string name, byte[] data, string fileName, string contentType)
        {
            if (data == null || data.Length < 1) throw new ArgumentException("Cannot create a multipart form file section without body data");
            m_Name = string.IsNullOrEmpty(name) ? "file" : name;
            m_Data = data;
            m_FileName = string.IsNullOrEmpty(fileName) ? "file.dat" : fileName;
            m_ContentType = string.IsNullOrEmpty(contentType) ? "application/octet-stream" : contentType;
        }
        public MultipartFormFileSection(byte[] data) : this(null, data, null, null) { }
        public MultipartFormFileSection(string fileName, byte[] data) : this(null, data, fileName, null) { }
        public MultipartFormFileSection(string name, string data, Encoding dataEncoding, string fileName)
            : this(name, (dataEncoding ?? Encoding.UTF8).GetBytes(data ?? ""), fileName, "text/plain; charset=" + (dataEncoding ?? Encoding.UTF8).WebName) { }
        public MultipartFormFileSection(string data, Encoding dataEncoding, string fileName) : this(null, data, dataEncoding, fileName) { }
        public MultipartFormFileSection(string data, string fileName) : this(data, null, fileName) { }

        public string sectionName => m_Name;
        public byte[] sectionData => m_Data;
        public string fileName => m_FileName;
        public string contentType => m_ContentType;
    }
}
