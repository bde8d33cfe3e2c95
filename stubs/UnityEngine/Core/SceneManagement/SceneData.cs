// Stand-in engine internals: the state behind a Scene handle (name, build index, loaded flag), the active scene,
// and the "DontDestroyOnLoad" scene.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    internal sealed class SceneData
    {
        static int s_NextHandle;
        internal static readonly List<SceneData> s_Loaded = new List<SceneData>();
        static readonly Dictionary<int, SceneData> s_ByHandle = new Dictionary<int, SceneData>();
        static SceneData s_Active;
        static SceneData s_DontDestroy;
        static SceneData s_Prefabs;
        internal static SceneData s_Loading;

        public readonly int handle;
        public string name;
        public string path;
        public int buildIndex;
        public bool isLoaded;
        // the holder of the prefabs the Player's scene description declares (EngineHost.AddPrefab): assets, not scene objects
        internal bool isPrefabAssets;

        internal SceneData(string name, int buildIndex)
        {
            handle = ++s_NextHandle;
            this.name = name;
            this.buildIndex = buildIndex;
            path = buildIndex >= 0 ? "Assets/Scenes/" + name + ".unity" : string.Empty;
            s_ByHandle[handle] = this;
        }

        internal static SceneData ByHandle(int handle)
        {
            SceneData d;
            return s_ByHandle.TryGetValue(handle, out d) ? d : null;
        }

        // Objects made outside any scene load go to the active scene; before any load, to an untitled one.
        internal static SceneData Active
        {
            get
            {
                if (s_Active == null)
                {
                    s_Active = new SceneData(string.Empty, -1);
                    s_Active.path = string.Empty;
                    s_Active.isLoaded = true;
                    s_Loaded.Add(s_Active);
                }
                return s_Active;
            }
            set { s_Active = value; }
        }

        internal static SceneData ActiveForNewObjects { get { return s_Loading ?? Active; } }

        internal static SceneData DontDestroy
        {
            get
            {
                if (s_DontDestroy == null)
                {
                    s_DontDestroy = new SceneData("DontDestroyOnLoad", -1);
                    s_DontDestroy.isLoaded = true;
                }
                return s_DontDestroy;
            }
        }

        // Where prefab assets live: no loaded scene, never unloaded by a scene load, not found by FindObjectOfType.
        internal static SceneData Prefabs
        {
            get
            {
                if (s_Prefabs == null)
                {
                    s_Prefabs = new SceneData("Prefabs", -1);
                    s_Prefabs.path = string.Empty;
                    s_Prefabs.isPrefabAssets = true;
                }
                return s_Prefabs;
            }
        }

        internal static void ResetAll()
        {
            s_Loaded.Clear();
            s_ByHandle.Clear();
            s_Active = null;
            s_DontDestroy = null;
            s_Prefabs = null;
            s_Loading = null;
        }
    }
}
