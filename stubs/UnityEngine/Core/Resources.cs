// Stand-in for Unity: UnityEngine.Resources. No asset ships with the stand-in: Load returns null, LoadAll an empty array,
// except text files put under $PROGRAM_RESOURCES (else <program folder>/Resources), which load as TextAsset.
using System;
using System.IO;

namespace UnityEngine
{
    public class Resources
    {
        static readonly string[] s_TextExtensions = { ".txt", ".xml", ".json", ".bytes", ".csv", ".html", ".htm", ".yaml", ".fnt", ".lua" };

        static string Root
        {
            get
            {
                string p = Environment.GetEnvironmentVariable("PROGRAM_RESOURCES");
                return string.IsNullOrEmpty(p) ? Path.Combine(AppContext.BaseDirectory, "Resources") : p;
            }
        }

        static Object LoadFile(string path, Type systemTypeInstance)
        {
            if (string.IsNullOrEmpty(path)) return null;
            if (systemTypeInstance != null && !systemTypeInstance.IsAssignableFrom(typeof(TextAsset))) return null;
            try
            {
                string rel = path.Replace('\\', '/').TrimStart('/');
                // A leading Assets/Resources/ is stripped, and a path with the file's own
                // extension also loads. Unity's Load wants a path relative to a Resources folder,
                // with no extension.
                if (rel.StartsWith("Assets/Resources/", StringComparison.OrdinalIgnoreCase)) rel = rel.Substring("Assets/Resources/".Length);
                string basePath = Path.Combine(Root, rel);
                if (File.Exists(basePath)) return Text(basePath, path);
                foreach (string ext in s_TextExtensions)
                {
                    string f = basePath + ext;
                    if (File.Exists(f)) return Text(f, path);
                }
            }
            catch (Exception) { }
            return null;
        }

        static Object Text(string file, string path)
        {
            TextAsset t = new TextAsset(File.ReadAllBytes(file));
            t.name = Path.GetFileNameWithoutExtension(path);
            return t;
        }

        public static Object Load(string path) { return LoadFile(path, null); }
        public static Object Load(string path, Type systemTypeInstance) { return LoadFile(path, systemTypeInstance); }
        public static T Load<T>(string path) where T : Object { return LoadFile(path, typeof(T)) as T; }

        public static Object[] LoadAll(string path) { return new Object[0]; }



        public static AsyncOperation UnloadUnusedAssets() { return AsyncOperation.Done(); }

    }
}
