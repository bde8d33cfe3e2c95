// Stand-in for Unity: UnityEngine.AssetBundle, AssetBundleRequest and AssetBundleCreateRequest. Unity's bundle format is
// the engine's own, so this stand-in reads its own plain one, UTF-8 text:
//   first line "AssetBundle stand-in"; then "[Name]" starts the asset Name, the lines up to the next "[...]" its content:
//   - Name with ".wav": an AudioClip, its one line the Base64 of a WAV file;
//   - Name with ".mat": a Material, its one line the shader's name (none: the default shader);
//   - Name with another extension (".xml", ".txt", ".json", ".bytes" ...): a TextAsset, the lines its text;
//   - any other Name: a prefab (a GameObject named Name), each line a path as the Player's scene description gives a
//     prefab (EngineHost.AddPrefab / Prefab: "MeshFilter+MeshRenderer", "MeshFilter/Pata=MeshFilter" ...; its scripts'
//     references not given stay None, as in a saved prefab); a line
//     "@Type.member=Other" sets that field or property of the prefab's Type component to the bundle's asset Other
//     ("@Name/Type.member=Other": of the Type component on the prefab's object named Name); Other may also be an object of
//     the prefab itself (found by name, below its root: a reference inside the prefab, as Unity keeps them), and for a member
//     that is no engine object (a [Serializable] value the prefab holds, an array of materials) the bundle's text asset Other is
//     its value in JSON (engine objects in it by name: the prefab's objects, the bundle's assets).
// Names are found without regard to case; GetAllAssetNames lists them lower-cased, in file order, as Unity lists them.
// Each asset is made once, when first loaded. Other bytes (not this format) give a bundle with no assets; a missing file
// or empty bytes give null, as Unity gives for a bundle it cannot load.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        internal const string Header = "AssetBundle stand-in";

        sealed class Entry
        {
            public string name;
            public readonly List<string> lines = new List<string>();
            public Object made;
        }

        readonly List<Entry> m_Entries = new List<Entry>();

        internal AssetBundle() { }

        internal static AssetBundle FromBytes(byte[] bytes, string name)
        {
            if (bytes == null || bytes.Length == 0) return null;
            var b = new AssetBundle { name = name ?? "" };
            string text;
            try { text = new UTF8Encoding(false, true).GetString(bytes); }
            catch (Exception) { return b; }
            string[] lines = text.Replace("\r\n", "\n").Split('\n');
            if (lines.Length == 0 || lines[0].Trim().TrimStart('\uFEFF') != Header) return b;
            Entry e = null;
            for (int i = 1; i < lines.Length; i++)
            {
                string l = lines[i];
                string t = l.Trim();
                if (t.StartsWith("[") && t.EndsWith("]") && t.Length > 2)
                {
                    e = new Entry { name = t.Substring(1, t.Length - 2).Trim() };
                    b.m_Entries.Add(e);
                }
                else if (e != null) e.lines.Add(l);
            }
            return b;
        }

        [Obsolete("mainAsset has been made obsolete. Please use the new AssetBundle build system introduced in 5.0 and check BuildAssetBundles documentation for details.")]
        public Object mainAsset => null;

        public static AssetBundle LoadFromFile(string path)
        {
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                Debug.LogError("Unable to open archive file: " + path);
                return null;
            }
            return FromBytes(File.ReadAllBytes(path), Path.GetFileName(path));
        }

        public static AssetBundle LoadFromMemory(byte[] binary) { return FromBytes(binary, ""); }

        public Object LoadAsset(string name) { return LoadAsset(name, typeof(Object)); }

        public Object LoadAsset(string name, Type type)
        {
            Entry e = Find(name);
            if (e == null) return null;
            return OfType(Make(e), type ?? typeof(Object));
        }

        public T LoadAsset<T>(string name) where T : Object { return LoadAsset(name, typeof(T)) as T; }

        public AssetBundleRequest LoadAssetAsync(string name) { return new AssetBundleRequest(LoadAsset(name)); }

        public Object[] LoadAllAssets(Type type)
        {
            var all = new List<Object>();
            foreach (Entry e in m_Entries)
            {
                Object o = OfType(Make(e), type ?? typeof(Object));
                if (o != null) all.Add(o);
            }
            return all.ToArray();
        }

        public string[] GetAllAssetNames()
        {
            var n = new string[m_Entries.Count];
            for (int i = 0; i < n.Length; i++) n[i] = m_Entries[i].name.ToLowerInvariant();
            return n;
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            foreach (Entry e in m_Entries)
            {
                if (unloadAllLoadedObjects && e.made != null) DestroyImmediate(e.made is Component c ? c.gameObject : e.made);
                e.made = null;
            }
            m_Entries.Clear();
        }

        Entry Find(string name)
        {
            if (name == null) return null;
            foreach (Entry e in m_Entries)
                if (string.Equals(e.name, name.Trim(), StringComparison.OrdinalIgnoreCase)) return e;
            return null;
        }

        // a component type asked of a prefab gives the prefab root's component, as Unity does
        static Object OfType(Object o, Type type)
        {
            if (o == null) return null;
            if (type.IsInstanceOfType(o)) return o;
            if (o is GameObject g && typeof(Component).IsAssignableFrom(type)) return g.GetComponent(type);
            return null;
        }

        Object Make(Entry e)
        {
            if (e.made != null) return e.made;
            string ext = Path.GetExtension(e.name).ToLowerInvariant();
            if (ext == ".wav")
            {
                byte[] wav;
                try { wav = Convert.FromBase64String(string.Concat(e.lines).Trim()); }
                catch (FormatException) { wav = new byte[0]; }
                e.made = WavCodec.ToClip(wav, Path.GetFileNameWithoutExtension(e.name));
            }
            else if (ext == ".mat")
            {
                string shader = string.Join("\n", e.lines).Trim();
                e.made = new Material(shader != "" ? Shader.Find(shader) : Shader.Default) { name = Path.GetFileNameWithoutExtension(e.name) };
            }
            else if (ext != "")
            {
                e.made = new TextAsset(string.Join("\n", e.lines).Trim('\n')) { name = Path.GetFileNameWithoutExtension(e.name) };
            }
            else
            {
                var paths = new List<string>();
                var refs = new List<string>();
                foreach (string l in e.lines)
                {
                    string t = l.Trim();
                    if (t == "") continue;
                    if (t.StartsWith("@")) refs.Add(t.Substring(1));
                    else paths.Add(t);
                }
                GameObject root = SceneLoader.BundlePrefab(e.name, paths.ToArray());
                if (root == null) return null;
                e.made = root;
                foreach (string r in refs) SetReference(root, r, e.name);
            }
            return e.made;
        }

        // "@Type.member=Other" (or "@Object/Type.member=Other", the Type of the prefab's object so named): the prefab's reference
        // to another asset of the bundle
        void SetReference(GameObject root, string r, string where)
        {
            GameObject holder = root;
            int eq = r.IndexOf('='), slash = eq > 0 ? r.LastIndexOf('/', eq) : -1;
            if (slash > 0)
            {
                string objName = r.Substring(0, slash).Trim();
                holder = null;
                foreach (Transform x in root.GetComponentsInChildren<Transform>(true))
                    if (x.gameObject.name == objName) { holder = x.gameObject; break; }
                r = r.Substring(slash + 1);
                eq = r.IndexOf('=');
            }
            int dot = eq > 0 ? r.LastIndexOf('.', eq) : -1; // the member after the type's (maybe dotted) name
            if (holder == null || eq < 0 || dot < 0 || dot > eq) { Debug.LogError("AssetBundle '" + name + "', " + where + ": bad line @" + r); return; }
            Type t = EngineRuntime.FindType(r.Substring(0, dot).Trim());
            Component c = t != null ? holder.GetComponentInChildren(t, true) : null;
            string member = r.Substring(dot + 1, eq - dot - 1).Trim();
            Entry other = Find(r.Substring(eq + 1));
            Object value = other != null ? Make(other) : null;
            if (other == null)
            {
                // an object of the prefab itself, by name
                string objeto = r.Substring(eq + 1).Trim();
                foreach (Transform x in root.GetComponentsInChildren<Transform>(true))
                    if (x.gameObject.name == objeto) { value = x.gameObject; break; }
            }
            if (c == null || value == null) { Debug.LogError("AssetBundle '" + name + "', " + where + ": nothing for @" + r); return; }
            const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            for (Type k = c.GetType(); k != null; k = k.BaseType)
            {
                PropertyInfo p = k.GetProperty(member, all | BindingFlags.DeclaredOnly);
                if (p != null && p.CanWrite) { p.SetValue(c, Valor(value, p.PropertyType, root)); return; }
                FieldInfo f = k.GetField(member, all | BindingFlags.DeclaredOnly);
                if (f != null) { f.SetValue(c, Valor(value, f.FieldType, root)); return; }
            }
            Debug.LogError("AssetBundle '" + name + "', " + where + ": no member " + member + " on " + c.GetType().Name);
        }

        // the value a member of that type takes: the asset or object (or its component of that type), or, for a member that is
        // no engine object, a text asset's JSON (its public fields; an engine object in it given by the name of the prefab's object
        // or of the bundle's asset)
        object Valor(Object value, Type type, GameObject root)
        {
            if (!typeof(Object).IsAssignableFrom(type) && value is TextAsset t)
                return Newtonsoft.Json.JsonConvert.DeserializeObject(t.text, type, new Newtonsoft.Json.JsonSerializerSettings
                    { ObjectCreationHandling = Newtonsoft.Json.ObjectCreationHandling.Replace, Converters = { new NombreEnPrefab(this, root) } });
            return OfType(value, type);
        }

        sealed class NombreEnPrefab : Newtonsoft.Json.JsonConverter
        {
            readonly AssetBundle m_Bundle;
            readonly GameObject m_Root;
            public NombreEnPrefab(AssetBundle bundle, GameObject root) { m_Bundle = bundle; m_Root = root; }
            public override bool CanConvert(Type t) { return typeof(Object).IsAssignableFrom(t); }
            public override object ReadJson(Newtonsoft.Json.JsonReader r, Type t, object existing, Newtonsoft.Json.JsonSerializer s)
            {
                if (r.TokenType != Newtonsoft.Json.JsonToken.String) { r.Skip(); return null; }
                string n = (string)r.Value;
                foreach (Transform x in m_Root.GetComponentsInChildren<Transform>(true))
                    if (x.gameObject.name == n) return OfType(x.gameObject, t);
                Entry e = m_Bundle.Find(n);
                return e != null ? OfType(m_Bundle.Make(e), t) : null;
            }
            public override void WriteJson(Newtonsoft.Json.JsonWriter w, object v, Newtonsoft.Json.JsonSerializer s) { throw new NotSupportedException(); }
        }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        readonly Object m_Asset;

        internal AssetBundleRequest(Object asset) { m_Asset = asset; SetDone(); }

        public Object asset => m_Asset;
    }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        readonly AssetBundle m_Bundle;

        internal AssetBundleCreateRequest(AssetBundle bundle) { m_Bundle = bundle; SetDone(); }
    }
}
