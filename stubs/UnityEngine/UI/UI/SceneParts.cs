// Stand-in for Unity: what the "GameObject > UI > X" menu gives a UI control in a scene (its Image, its handle, its content
// ...), made by the SceneDefaults hook of the scene-made controls (no scene file here). No messages are sent: the scene
// load sends them.
namespace UnityEngine.UI
{
    internal static class SceneParts
    {
        // a new child object "name" of parent (RectTransform) carrying a component of type T
        internal static T Child<T>(Transform parent, string name) where T : Component
        {
            GameObject go = new GameObject(name);
            RectTransform rt = EngineRuntime.ReplaceWithRectTransform(go);
            go.transform.SetParent(parent, false);
            if (typeof(T) == typeof(RectTransform)) return rt as T;
            return (T)EngineRuntime.AddComponent(go, typeof(T), false);
        }

        // the control's own Graphic, else a new Image on it
        internal static Graphic OwnGraphic(Component c)
        {
            Graphic g = c.GetComponent<Graphic>();
            return g != null ? g : (Graphic)EngineRuntime.AddComponent(c.gameObject, typeof(Image), false);
        }
    }
}
