// Stand-in for Unity: UnityEngine.PlayerPrefs, kept in persistentDataPath/PlayerPrefs.json, written on every change.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public class PlayerPrefs
    {
        sealed class Entry
        {
            public string type;
            public string value;
        }

        static Dictionary<string, Entry> s_Values;
        static string s_File;
        static readonly object s_Lock = new object();

        static Dictionary<string, Entry> Values
        {
            get
            {
                string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
                if (s_Values == null || s_File != file)
                {
                    s_File = file;
                    s_Values = new Dictionary<string, Entry>();
                    try
                    {
                        if (File.Exists(file))
                            s_Values = JsonConvert.DeserializeObject<Dictionary<string, Entry>>(File.ReadAllText(file)) ?? new Dictionary<string, Entry>();
                    }
                    catch (Exception e)
                    {
                        Debug.LogWarning("PlayerPrefs: could not read " + file + ": " + e.Message);
                    }
                }
                return s_Values;
            }
        }

        static void Set(string key, string type, string value)
        {
            lock (s_Lock)
            {
                Values[key] = new Entry { type = type, value = value };
                // The whole file is written on every SetInt or SetString. Unity keeps changes in
                // memory until Save is called or the application quits.
                Save();
            }
        }

        static Entry Get(string key)
        {
            lock (s_Lock)
            {
                Entry e;
                return key != null && Values.TryGetValue(key, out e) ? e : null;
            }
        }

        public static void SetInt(string key, int value) { Set(key, "int", value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Set(key, "string", value ?? string.Empty); }

        public static int GetInt(string key, int defaultValue)
        {
            Entry e = Get(key);
            int v;
            if (e != null && e.type == "int" && int.TryParse(e.value, NumberStyles.Integer, CultureInfo.InvariantCulture, out v)) return v;
            return defaultValue;
        }

        public static float GetFloat(string key, float defaultValue)
        {
            Entry e = Get(key);
            float v;
            if (e != null && e.type == "float" && float.TryParse(e.value, NumberStyles.Float, CultureInfo.InvariantCulture, out v)) return v;
            return defaultValue;
        }

        public static string GetString(string key) { return GetString(key, string.Empty); }

        public static string GetString(string key, string defaultValue)
        {
            Entry e = Get(key);
            if (e != null && e.type == "string") return e.value;
            return defaultValue;
        }

        public static bool HasKey(string key) { return Get(key) != null; }

        public static void Save()
        {
            lock (s_Lock)
            {
                try
                {
                    Dictionary<string, Entry> v = Values;
                    File.WriteAllText(s_File, JsonConvert.SerializeObject(v, Formatting.Indented));
                }
                catch (Exception e)
                {
                    Debug.LogWarning("PlayerPrefs: could not write " + s_File + ": " + e.Message);
                }
            }
        }
    }

}
