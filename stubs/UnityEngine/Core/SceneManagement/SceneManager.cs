// Stand-in for Unity: UnityEngine.SceneManagement.SceneManager. Loads are queued and done at the start of the next
// frame (SceneLoader), from the scene list EngineHost.AddScene registered.
using System;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;
        public static event UnityAction<Scene, Scene> activeSceneChanged;

        public static Scene GetActiveScene() { return new Scene(SceneData.Active.handle); }

        internal static void SetActive(SceneData d)
        {
            SceneData old = SceneData.Active;
            if (old == d) return;
            SceneData.Active = d;
            try { activeSceneChanged?.Invoke(new Scene(old.handle), new Scene(d.handle)); }
            catch (Exception e) { Debug.LogException(e); }
        }

        public static Scene GetSceneAt(int index)
        {
            if (index < 0 || index >= SceneData.s_Loaded.Count) throw new ArgumentException("Invalid scene index " + index);
            return new Scene(SceneData.s_Loaded[index].handle);
        }


        // ---- load ----
        public static void LoadScene(int sceneBuildIndex) { LoadScene(sceneBuildIndex, LoadSceneMode.Single); }
        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) { SceneLoader.Queue(sceneBuildIndex, mode, false); }
        public static void LoadScene(string sceneName, LoadSceneMode mode) { SceneLoader.Queue(ResolveName(sceneName), mode, false); }

        public static Scene LoadScene(string sceneName, LoadSceneParameters parameters)
        {
            // Only loadSceneMode is passed on and localPhysicsMode is ignored. When that mode is
            // set, Unity gives the loaded scene its own physics scene.
            return SceneLoader.QueueWithScene(ResolveName(sceneName), parameters.loadSceneMode);
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return LoadSceneAsync(sceneBuildIndex, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode) { return SceneLoader.Queue(sceneBuildIndex, mode, true); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { return SceneLoader.Queue(ResolveName(sceneName), mode, true); }



        // build index of a registered scene by name or path; -1 when unknown
        internal static int IndexOfRegistered(string sceneName)
        {
            if (sceneName == null) return -1;
            string n = sceneName.Replace('\\', '/');
            if (n.EndsWith(".unity")) n = n.Substring(0, n.Length - 6);
            int slash = n.LastIndexOf('/');
            // Only the last part of the path is compared, case-insensitively, so folders are not
            // checked and the first registered scene with that name wins. Unity matches a given
            // path against the scene's full path.
            string shortName = slash >= 0 ? n.Substring(slash + 1) : n;
            for (int i = 0; i < EngineHost.s_Scenes.Count; i++)
                if (string.Equals(EngineHost.s_Scenes[i].name, shortName, StringComparison.OrdinalIgnoreCase)) return i;
            return -1;
        }

        static int ResolveName(string sceneName)
        {
            int i = IndexOfRegistered(sceneName);
            if (i < 0) Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
            return i < 0 ? -2 : i;
        }

        internal static void RaiseLoaded(SceneData d, LoadSceneMode mode)
        {
            try { sceneLoaded?.Invoke(new Scene(d.handle), mode); }
            catch (Exception e) { Debug.LogException(e); }
        }

        internal static void RaiseUnloaded(SceneData d)
        {
            try { sceneUnloaded?.Invoke(new Scene(d.handle)); }
            catch (Exception e) { Debug.LogException(e); }
        }

        internal static void ClearEvents()
        {
            sceneLoaded = null;
            sceneUnloaded = null;
            activeSceneChanged = null;
        }
    }

}
