// Stand-in for Unity: the mouse messages Unity sends to the scripts of the collider under the pointer, each frame before Update:
// the main camera's ray through the mouse position (the default raycast layers) finds the object; OnMouseEnter when the pointer
// comes onto it, OnMouseOver each frame it stays, OnMouseExit when it leaves; the left button's press on it OnMouseDown, OnMouseDrag
// each frame the button is held, the release OnMouseUp to that same object and OnMouseUpAsButton too when it is still under the pointer.
namespace UnityEngine
{
    internal static class MouseEvents
    {
        static GameObject s_Over, s_Down;

        internal static void Step()
        {
            GameObject hit = null;
            Camera cam = Camera.main;
            if (cam != null && Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out RaycastHit h, Mathf.Infinity, Physics.DefaultRaycastLayers))
                hit = h.collider.gameObject;
            if (s_Over != hit)
            {
                Send(s_Over, "OnMouseExit");
                s_Over = hit;
                Send(hit, "OnMouseEnter");
            }
            Send(hit, "OnMouseOver");
            if (Input.GetMouseButtonDown(0))
            {
                s_Down = hit;
                Send(hit, "OnMouseDown");
            }
            else if (Input.GetMouseButton(0)) Send(s_Down, "OnMouseDrag");
            if (Input.GetMouseButtonUp(0) && s_Down != null)
            {
                GameObject down = s_Down;
                s_Down = null;
                Send(down, "OnMouseUp");
                if (down == hit) Send(down, "OnMouseUpAsButton");
            }
        }

        // Reset: a destroyed world's objects get no more messages.
        internal static void Clear() { s_Over = s_Down = null; }

        static void Send(GameObject go, string message)
        {
            if (go == null || go.m_Destroyed || !go.activeInHierarchy) return;
            foreach (Component c in go.m_Components.ToArray())
                if (c is MonoBehaviour && !c.m_Destroyed) Messages.Send(c, message, null);
        }
    }
}
