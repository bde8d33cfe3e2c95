// Stand-in only (not Unity API): the host that drives the engine stand-in. The Player and the tests register the
// scenes (root script type names), load one with SceneManager.LoadScene and call Step() once a frame.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal sealed class SceneEntry
        {
            public string name;
            public string[] rootScripts;
        }

        internal static readonly List<SceneEntry> s_Scenes = new List<SceneEntry>();
        static readonly ConcurrentQueue<Action> s_Posted = new ConcurrentQueue<Action>();
        static int s_MainThreadId = Thread.CurrentThread.ManagedThreadId;
        static bool s_QuitHandled;

        // Simulated length of one frame in seconds (Time.deltaTime at timeScale 1).
        public const float FrameDuration = 1f / 60f;

        // Set by Application.Quit; the Player stops stepping when it is true.
        public static bool QuitRequested { get; set; }

        public static int ExitCode { get; set; }

        // Scene loads fill the null serialized fields Unity's deserializer never leaves null: strings "", arrays and lists
        // empty, [Serializable] classes new. Default true (as Unity); false leaves them as the script declared them.
        public static bool SceneFillsSerializedDefaults { get; set; } = true;

        // Whether Debug.Log and friends print to the console (they always raise Application.logMessageReceived).
        // Unless set, follows the environment variable PROGRAM_QUIET (=1: quiet) at each message.
        public static bool LogToConsole
        {
            get { return s_LogToConsole ?? Environment.GetEnvironmentVariable("PROGRAM_QUIET") != "1"; }
            set { s_LogToConsole = value; }
        }

        static bool? s_LogToConsole;

        internal static bool IsMainThread { get { return Thread.CurrentThread.ManagedThreadId == s_MainThreadId; } }

        // Registers a scene; its build index is the order of registration. Root scripts are type names,
        // looked up in all loaded assemblies when the scene loads; an unknown name is skipped.
        public static void AddScene(string name, params string[] rootScripts)
        {
            s_Scenes.Add(new SceneEntry { name = name, rootScripts = rootScripts ?? new string[0] });
        }

        public static int SceneCount { get { return s_Scenes.Count; } }

        // What a scene file or prefab holds that the wiring can't invent (the Player's scene description):
        internal static readonly Dictionary<string, string[]> s_Prefabs = new Dictionary<string, string[]>();
        internal static readonly Dictionary<string, object> s_Fields = new Dictionary<string, object>();

        // A prefab field "DeclaringType.Field" holds this prefab: paths of type names, "Root" (the root script), "Root/Child"
        // (Child on a child object of Root's, and so on). Made once, out of any scene (an asset: its scripts get no messages,
        // FindObjectOfType doesn't see it); its fields are wired inside it first. Instantiate gives an active copy.
        public static void AddPrefab(string field, params string[] paths)
        {
            s_Prefabs[field] = paths ?? new string[0];
            SceneLoader.ForgetPrefab(field);
        }

        // An inspector value of "DeclaringType.Field" on every scene-made (or prefab) object of that type: the value itself
        // (converted to the field's type), a System.Type (a reference to the scene's object of that type: its component,
        // GameObject or Transform), or, for a list/array of an asset type, a count of blank placeholders. null: stays null.
        // A list/array given as object[]: each element a value as above (a Prefab(...) too); for a list of [Serializable]
        // entries, an element that isn't an entry (e.g. new { Nombre = "x", Form = Prefab("T") }) is a new entry with those
        // fields set by name, each value as above.
        public static void SetField(string field, object value)
        {
            s_Fields[field] = value;
        }

        // A prefab as a SetField value (one prefab per list entry, where AddPrefab's one prefab per field can't say it): paths
        // as AddPrefab's. Made once, when the scene first wires it; the field gets its root (GameObject/Transform/component).
        public static PrefabPaths Prefab(params string[] paths)
        {
            return new PrefabPaths(paths ?? new string[0]);
        }

        public sealed class PrefabPaths
        {
            static int s_Count;
            internal readonly string[] paths;
            internal readonly string key;

            internal readonly List<KeyValuePair<string, object>> values = new List<KeyValuePair<string, object>>();

            internal PrefabPaths(string[] paths)
            {
                this.paths = paths;
                key = "#" + System.Threading.Interlocked.Increment(ref s_Count) + " " + (paths.Length > 0 ? paths[0] : "");
            }

            // An inspector value of this prefab's root script only (its field named so; of an engine component, its property): a value as
            // SetField takes it.
            public PrefabPaths With(string field, object value)
            {
                values.Add(new KeyValuePair<string, object>(field, value));
                return this;
            }
        }

        // An inspector call wired to an event (a UnityEvent field) as a SetField value: the method of that name on the scene's
        // object of the target type (its component), called with the event's arguments or with none.
        public static ListenerCall Listener(Type target, string method)
        {
            return new ListenerCall { target = target, method = method };
        }

        public sealed class ListenerCall
        {
            internal Type target;
            internal string method;
        }

        // Runs an action on the engine's thread at the start of the next frame (for stand-ins finishing work on other threads).
        public static void Post(Action action)
        {
            if (action != null) s_Posted.Enqueue(action);
        }

        // One frame: pending scene load; Start of new components; FixedUpdate (each step then its trigger messages); the mouse
        // messages (MouseEvents); Update;
        // coroutines (yield null, timed waits, async operations); Invoke timers; LateUpdate; the cameras' messages (Camera.SendFrameMessages); WaitForEndOfFrame coroutines; deferred destroys; time advances.
        public static void Step()
        {
            s_MainThreadId = Thread.CurrentThread.ManagedThreadId;
            Time.s_FrameCount++;

            while (s_Posted.TryDequeue(out Action a))
            {
                try { a(); } catch (Exception e) { Debug.LogException(e); }
            }

            Input.BeginFrame();
            SceneLoader.ProcessPending();
            EngineRuntime.RunPendingStarts();

            // fixed steps: as many as fit in the time since the last one
            double target = Time.s_Time;
            while (Time.s_FixedTime + Time.fixedDeltaTime <= target + 1e-9)
            {
                Time.s_FixedTime += Time.fixedDeltaTime;
                Time.s_InFixedStep = true;
                try
                {
                    EngineRuntime.RunMessage("FixedUpdate");
                    PhysicsTriggers.Step();
                    Coroutines.RunPhase(Coroutines.WaitKind.FixedUpdate);
                }
                finally { Time.s_InFixedStep = false; }
            }

            EngineRuntime.RunPendingStarts();
            MouseEvents.Step();
            EngineRuntime.RaiseFrameTick();
            EngineRuntime.RunMessage("Update");
            Coroutines.RunPhase(Coroutines.WaitKind.NextFrame);
            Invokes.Run();
            EngineRuntime.RunMessage("LateUpdate");
            Camera.SendFrameMessages();
            Coroutines.RunPhase(Coroutines.WaitKind.EndOfFrame);
            EngineRuntime.ProcessDestroyQueue(false);
            EngineRuntime.Compact();

            if (QuitRequested && !s_QuitHandled)
            {
                s_QuitHandled = true;
                EngineRuntime.BroadcastAll("OnApplicationQuit");
                Application.RaiseQuitting();
            }

            Time.s_Time += Time.deltaTime;
            Time.s_Unscaled += FrameDuration;
        }

        public static void Run(int frames)
        {
            for (int i = 0; i < frames; i++)
            {
                Step();
                if (QuitRequested) break;
            }
        }

        // Runs frames until the condition holds (checked before each frame) or maxFrames have run; returns whether it holds.
        public static bool RunUntil(Func<bool> condition, int maxFrames)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (condition()) return true;
                Step();
            }
            return condition();
        }

        // Destroys every object and clears the queues, the time and the loaded scenes (the scene list stays). For tests.
        public static void Reset()
        {
            SceneLoader.Clear();
            PhysicsTriggers.Clear();
            MouseEvents.Clear();
            Coroutines.Clear();
            Invokes.Clear();
            EngineRuntime.ResetAll();
            SceneData.ResetAll();
            SceneManager.ClearEvents();
            Application.ClearEvents();
            while (s_Posted.TryDequeue(out Action _)) { }
            Time.ResetClock();
            Application.ResetPaths();
            QuitRequested = false;
            ExitCode = 0;
            s_QuitHandled = false;
            Input.ResetState();
            Screen.ResetState();
            Cursor.visible = true;
            Cursor.lockState = CursorLockMode.None;
        }

        // Input for tests: a key (or KeyCode.Mouse0 + n) pressed now is "down" during the next frame and held until released.
        public static void PressKey(KeyCode key) { Input.Press(key); }
        public static void ReleaseKey(KeyCode key) { Input.Release(key); }
        public static void PressMouseButton(int button) { Input.Press(KeyCode.Mouse0 + button); }
        public static void ReleaseMouseButton(int button) { Input.Release(KeyCode.Mouse0 + button); }
        public static void SetMousePosition(Vector3 position) { Input.SetMouse(position); }
        public static void ScrollMouse(float delta) { Input.Scroll(new Vector2(0f, delta)); }

        // Forgets the registered scenes (for tests that build their own list).
        public static void ClearScenes() { s_Scenes.Clear(); s_Prefabs.Clear(); s_Fields.Clear(); SceneLoader.ForgetPrefab(null); }
    }
}
