// Stand-in for KWS Water System (namespace KWS): KW_Extensions (file helpers for the flow map: data to
// "<path>.txt" as JSON, textures to "<path>.gz" as gzip'd float pixels, and back), KWS_CoreUtils,
// KWS_ShaderConstants and KW_ShorelineWaves. The file formats are this stand-in's own.
// Written from the scripts' calls.
using System;
using System.IO;
using System.IO.Compression;
using System.Threading.Tasks;
using UnityEngine;

namespace KWS
{
    public static class KW_Extensions
    {
        public enum AsyncInitializingStatusEnum
        {
            NonInitialized,
            StartedInitialize,
            Initialized,
            Failed,
        }

        public static string GetPathToStreamingAssetsFolder()
        {
            return Application.streamingAssetsPath;
        }

        public static void SerializeToFile(string pathWithoutExtension, object data)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(pathWithoutExtension + ".txt")));
            File.WriteAllText(pathWithoutExtension + ".txt", JsonUtility.ToJson(data));
        }

        public static async Task<T> DeserializeFromFile<T>(string pathWithoutExtension)
        {
            string file = pathWithoutExtension + ".txt";
            if (!File.Exists(file)) return default;
            string json = await File.ReadAllTextAsync(file);
            return JsonUtility.FromJson<T>(json);
        }

        /// <summary>Writes the pixels (width, height, then RGBA floats) gzip'd to "&lt;path&gt;.gz".</summary>
        public static void SaveTextureToFile(this Texture2D texture, string pathWithoutExtension)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(pathWithoutExtension + ".gz")));
            using (var file = File.Create(pathWithoutExtension + ".gz"))
            using (var gz = new GZipStream(file, CompressionLevel.Fastest))
            using (var w = new BinaryWriter(gz))
            {
                w.Write(texture.width);
                w.Write(texture.height);
                foreach (var c in texture.GetPixels()) { w.Write(c.r); w.Write(c.g); w.Write(c.b); w.Write(c.a); }
            }
        }

        /// <summary>Reads a texture written by SaveTextureToFile; null when there is none.</summary>
        public static async Task<Texture2D> ReadTextureFromFileAsync(string pathWithoutExtension, bool linear, FilterMode filter, TextureWrapMode wrap)
        {
            string file = pathWithoutExtension + ".gz";
            if (!File.Exists(file)) return null;
            byte[] bytes = await File.ReadAllBytesAsync(file);
            using (var gz = new GZipStream(new MemoryStream(bytes), CompressionMode.Decompress))
            using (var r = new BinaryReader(gz))
            {
                int w = r.ReadInt32(), h = r.ReadInt32();
                var pixels = new Color[w * h];
                for (int i = 0; i < pixels.Length; i++) pixels[i] = new Color(r.ReadSingle(), r.ReadSingle(), r.ReadSingle(), r.ReadSingle());
                var tex = new Texture2D(w, h, TextureFormat.RGBAFloat, false, linear);
                tex.filterMode = filter;
                tex.wrapMode = wrap;
                tex.SetPixels(pixels);
                tex.Apply();
                return tex;
            }
        }

        public static void SafeDestroy(UnityEngine.Object obj)
        {
            if (obj != null) UnityEngine.Object.Destroy(obj);
        }
    }

    public static class KWS_CoreUtils
    {
        /// <summary>Gives the water's material the textures (shader id, texture); kept nowhere else here.</summary>
        public static void SetTextures(WaterSystem water, params (int id, Texture texture)[] textures)
        {
            if (water == null) return;
            var renderer = water.GetComponentInChildren<Renderer>();
            if (renderer == null || renderer.sharedMaterial == null) return;
            foreach (var (id, texture) in textures) renderer.sharedMaterial.SetTexture(id, texture);
        }
    }

    public static class KWS_ShaderConstants
    {
        public static class FlowmapID
        {
            public static readonly int KW_FlowMapTex = Shader.PropertyToID("KW_FlowMapTex");
        }
    }

    public class KW_ShorelineWaves : MonoBehaviour
    {
        public static Texture2D VAT_Position;
    }
}
