// Stand-in for Unity: UnityEngine.AssetBundle, AssetBundleRequest and AssetBundleCreateRequest. No bundle
// format exists here: a bundle made from a file or bytes is plain and loads nothing; a missing file or
// empty bytes give null, as Unity gives for a bundle it cannot load.
using System;
using System.IO;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        internal AssetBundle() { }

        internal static AssetBundle FromBytes(byte[] bytes, string name)
        {
            if (bytes == null || bytes.Length == 0) return null;
            return new AssetBundle { name = name ?? "" };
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
            return FromBytes(new byte[] { 0 }, Path.GetFileName(path));
        }

        public static AssetBundle LoadFromMemory(byte[] binary) { return FromBytes(binary, ""); }

        public Object LoadAsset(string name) { return null; }
        public Object LoadAsset(string name, Type type) { return null; }
        public T LoadAsset<T>(string name) where T : Object { return null; }

        public AssetBundleRequest LoadAssetAsync(string name) { return new AssetBundleRequest(); }
        public Object[] LoadAllAssets(Type type) { return new Object[0]; }

        public string[] GetAllAssetNames() { return new string[0]; }

        public void Unload(bool unloadAllLoadedObjects) { }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        internal AssetBundleRequest() { SetDone(); }

        public Object asset => null;
    }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        readonly AssetBundle m_Bundle;

        internal AssetBundleCreateRequest(AssetBundle bundle) { m_Bundle = bundle; SetDone(); }
    }
}
