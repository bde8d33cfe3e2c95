// Stand-in for Unity: UnityEngine.Canvas, RenderMode, ICanvasRaycastFilter. Holds its settings; a root canvas in a
// screen-space mode drives its RectTransform to the screen (size = screen / scaleFactor, centred), as Unity does,
// so the RectTransform maths of its children and of RectTransformUtility are meaningful.
using System;

namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }

    [Flags]
    public enum AdditionalCanvasShaderChannels { None = 0, TexCoord1 = 1, TexCoord2 = 2, TexCoord3 = 4, Normal = 8, Tangent = 16 }

    public interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
    }

    [RequireComponent(typeof(RectTransform))]
    [DisallowMultipleComponent]
    public sealed class Canvas : Behaviour
    {
        private RenderMode m_RenderMode = RenderMode.ScreenSpaceOverlay;
        private float m_ScaleFactor = 1f;
        private Camera m_WorldCamera;

        public Canvas() { }

        public RenderMode renderMode
        {
            get => m_RenderMode;
            set { m_RenderMode = value; DriveRootRect(); }
        }

        public Camera worldCamera
        {
            get => m_WorldCamera;
            set { m_WorldCamera = value; DriveRootRect(); }
        }

        public float scaleFactor
        {
            get => isRootCanvas ? m_ScaleFactor : rootCanvas.scaleFactor;
            set
            {
                if (value <= 0) return;
                m_ScaleFactor = value;
                DriveRootRect();
            }
        }

        public float referencePixelsPerUnit { get; set; } = 100f;
        public float planeDistance { get; set; } = 100f;
        public bool overrideSorting { get; set; }
        public int sortingOrder { get; set; }
        public int sortingLayerID { get; set; }

        public bool isRootCanvas
        {
            get
            {
                for (Transform t = transform != null ? transform.parent : null; t != null; t = t.parent)
                {
                    var c = t.GetComponent<Canvas>();
                    if (c != null && c.enabled) return false;
                }
                return true;
            }
        }

        public Canvas rootCanvas
        {
            get
            {
                Canvas root = this;
                for (Transform t = transform != null ? transform.parent : null; t != null; t = t.parent)
                {
                    var c = t.GetComponent<Canvas>();
                    if (c != null && c.enabled) root = c;
                }
                return root;
            }
        }

        /// <summary>
        /// Always 0 in this stub, unlike Unity, which reports where this canvas falls in the order
        /// in which canvases are drawn.
        /// </summary>
        public int renderOrder => 0;

        /// <summary>Stand-in: a root screen-space canvas covers the screen (its RectTransform is driven, as in Unity).</summary>
        internal void DriveRootRect()
        {
            if (m_RenderMode == RenderMode.WorldSpace || !isRootCanvas) return;
            var rt = transform as RectTransform;
            if (rt == null) return;
            float s = m_ScaleFactor <= 0 ? 1f : m_ScaleFactor;
            Vector3 position = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f);
            Quaternion rotation = Quaternion.identity;
            float k = s;
            if (m_RenderMode == RenderMode.ScreenSpaceCamera && m_WorldCamera != null)
            {
                // In front of the camera at planeDistance, facing it; the canvas spans the frustum there.
                var cam = m_WorldCamera;
                float dist = planeDistance;
                Vector3 bl = cam.ScreenToWorldPoint(new Vector3(0, 0, dist));
                Vector3 br = cam.ScreenToWorldPoint(new Vector3(Screen.width, 0, dist));
                Vector3 tr = cam.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, dist));
                position = (bl + tr) * 0.5f;
                rotation = cam.transform.rotation;
                k = Screen.width > 0 ? Vector3.Distance(bl, br) / Screen.width * s : s;
            }
            // Only what differs is written, so the driven rect raises no change messages every frame.
            if (rt.anchorMin != Vector2.zero) rt.anchorMin = Vector2.zero;
            if (rt.anchorMax != Vector2.zero) rt.anchorMax = Vector2.zero;
            if (rt.pivot != new Vector2(0.5f, 0.5f)) rt.pivot = new Vector2(0.5f, 0.5f);
            var size = new Vector2(Screen.width / s, Screen.height / s);
            if (rt.sizeDelta != size) rt.sizeDelta = size;
            var scale = new Vector3(k, k, k);
            if (rt.localScale != scale) rt.localScale = scale;
            if (rt.rotation != rotation) rt.rotation = rotation;
            if (rt.position != position) rt.position = position;
        }

        /// <summary>
        /// Unity keeps a root screen-space canvas fitted to the screen as the screen resizes; this
        /// stub refits it only on enable and when renderMode, worldCamera or scaleFactor is set.
        /// </summary>
        private void OnEnable() => DriveRootRect();
    }
}
