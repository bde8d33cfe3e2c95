// Stand-in for Unity: UnityEngine.UI.GraphicRaycaster. Raycasts for real against the graphics of its canvas:
// each enabled Graphic with raycastTarget whose rect contains the pointer and whose raycast filters pass is a
// hit; hits are ordered front first (later in the hierarchy = drawn on top).
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [AddComponentMenu("Event/Graphic Raycaster")]
    [RequireComponent(typeof(Canvas))]
    public class GraphicRaycaster : BaseRaycaster
    {
        public enum BlockingObjects { None = 0, TwoD = 1, ThreeD = 2, All = 3 }

        [SerializeField] private bool m_IgnoreReversedGraphics = true;
        [SerializeField] private BlockingObjects m_BlockingObjects = BlockingObjects.None;

        [System.NonSerialized] private Canvas m_Canvas;

        protected GraphicRaycaster() { }

        public override int sortOrderPriority => canvas != null && canvas.renderMode == RenderMode.ScreenSpaceOverlay ? canvas.sortingOrder : base.sortOrderPriority;
        public override int renderOrderPriority => canvas != null && canvas.renderMode == RenderMode.ScreenSpaceOverlay ? canvas.rootCanvas.renderOrder : base.renderOrderPriority;

        private Canvas canvas => m_Canvas != null ? m_Canvas : (m_Canvas = GetComponent<Canvas>());

        public override Camera eventCamera
        {
            get
            {
                var c = canvas;
                if (c == null || c.renderMode == RenderMode.ScreenSpaceOverlay || (c.renderMode == RenderMode.ScreenSpaceCamera && c.worldCamera == null))
                    return null;
                return c.worldCamera != null ? c.worldCamera : Camera.main;
            }
        }

        public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            var c = canvas;
            if (c == null) return;
            c.DriveRootRect();
            var graphics = GraphicRegistry.GetGraphicsForCanvas(c);
            if (graphics.Count == 0) return;

            // Unity first rejects a pointer outside the screen or camera viewport and handles more
            // than one display; this stub does neither. It also ignores the blocking-objects
            // setting, so no 2D or 3D physics hit ever blocks the UI here.
            Camera cam = eventCamera;
            Vector2 pos = eventData.position;
            var hits = new List<Graphic>();
            foreach (var g in graphics)
            {
                if (!g.raycastTarget || g.canvasRenderer.cull || !g.isActiveAndEnabled) continue;
                if (!RectTransformUtility.RectangleContainsScreenPoint(g.rectTransform, pos, cam)) continue;
                if (cam != null && cam.WorldToScreenPoint(g.rectTransform.position).z > cam.farClipPlane) continue;
                if (g.Raycast(pos, cam)) hits.Add(g);
            }
            if (hits.Count == 0) return;

            // Front first: a graphic later in a depth-first walk of the hierarchy is drawn over the earlier ones.
            var order = new Dictionary<Graphic, int[]>();
            foreach (var g in hits) order[g] = HierarchyPath(g.transform);
            hits.Sort((a, b) => -ComparePaths(order[a], order[b]));

            for (int i = 0; i < hits.Count; i++)
            {
                var g = hits[i];
                var go = g.gameObject;
                if (m_IgnoreReversedGraphics)
                {
                    Vector3 dir = cam == null ? Vector3.forward : cam.transform.rotation * Vector3.forward;
                    if (Vector3.Dot(dir, go.transform.rotation * Vector3.forward) <= 0) continue;
                }
                float distance;
                Transform trans = go.transform;
                Vector3 transForward = trans.forward;
                if (cam == null || c.renderMode == RenderMode.ScreenSpaceOverlay)
                    distance = 0;
                else
                {
                    // Distance is measured along the camera's forward axis. Unity measures it
                    // along the ray through the pointer and puts worldPosition on that ray, so for
                    // a pointer away from the screen centre Unity gives a different distance.
                    distance = Vector3.Dot(transForward, trans.position - cam.transform.position) / Vector3.Dot(transForward, cam.transform.forward);
                    if (distance < 0) continue;
                }
                resultAppendList.Add(new RaycastResult
                {
                    gameObject = go,
                    module = this,
                    distance = distance,
                    screenPosition = pos,
                    displayIndex = 0,
                    index = resultAppendList.Count,
                    depth = hits.Count - i,
                    sortingLayer = c.sortingLayerID,
                    sortingOrder = c.sortingOrder,
                    worldPosition = cam == null ? new Vector3(pos.x, pos.y, trans.position.z) : cam.transform.position + cam.transform.forward * distance,
                    worldNormal = -transForward
                });
            }
        }

        private static int[] HierarchyPath(Transform t)
        {
            var path = new List<int>();
            for (; t != null; t = t.parent) path.Add(t.GetSiblingIndex());
            path.Reverse();
            return path.ToArray();
        }

        private static int ComparePaths(int[] a, int[] b)
        {
            int n = Math.Min(a.Length, b.Length);
            for (int i = 0; i < n; i++)
                if (a[i] != b[i]) return a[i].CompareTo(b[i]);
            return a.Length.CompareTo(b.Length);
        }
    }
}
