// Stand-in for Unity: UnityEngine.Camera. Renders nothing (Render clears its target texture to the background colour),
// but its projection is real: projection/worldToCamera matrices from fieldOfView/orthographic/clip planes/aspect and the
// transform, and the Screen/Viewport/World conversions and rays computed with them. pixelWidth/Height follow the
// target texture or the Screen (pixelRect). main = first enabled camera tagged "MainCamera". Each frame, after LateUpdate,
// the enabled cameras send Unity's camera messages (OnPreCull, OnPreRender, OnPostRender, OnRenderImage with blank
// RenderTextures of the camera's size) to their object's scripts, then OnRenderObject to every script: SendFrameMessages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        // every camera made (components are made by AddComponent/Instantiate, which run the constructor)
        static readonly List<Camera> s_Cameras = new List<Camera>();

        public Camera()
        {
            lock (s_Cameras) s_Cameras.Add(this);
        }

        static List<Camera> Live()
        {
            var r = new List<Camera>();
            lock (s_Cameras)
            {
                s_Cameras.RemoveAll(c => (object)c == null || c.m_Destroyed);
                foreach (Camera c in s_Cameras)
                    if (c.m_GameObject != null && c.isActiveAndEnabled) r.Add(c);
            }
            return r;
        }

        public static Camera main
        {
            get
            {
                foreach (Camera c in Live())
                    if (c.m_GameObject.CompareTag("MainCamera")) return c;
                return null;
            }
        }

        /// <summary>The camera rendering now (during Render); null otherwise.</summary>
        public static Camera current { get; private set; }

        public static Camera[] allCameras => Live().ToArray();

        public static int GetAllCameras(Camera[] cameras)
        {
            if (cameras == null) throw new ArgumentNullException(nameof(cameras));
            List<Camera> live = Live();
            int n = Math.Min(cameras.Length, live.Count);
            for (int i = 0; i < n; i++) cameras[i] = live[i];
            return n;
        }

        // ---- settings ----
        public float fieldOfView { get; set; } = 60f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public float depth { get; set; }
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public Color backgroundColor { get; set; } = new Color(49f / 255f, 77f / 255f, 121f / 255f, 0f);
        public DepthTextureMode depthTextureMode { get; set; }
        public StereoTargetEyeMask stereoTargetEye { get; set; } = StereoTargetEyeMask.Both;
        public TransparencySortMode transparencySortMode { get; set; }
        public UnityEngine.Rendering.OpaqueSortMode opaqueSortMode { get; set; }
        public RenderTexture targetTexture { get; set; }

        Rect m_Rect = new Rect(0f, 0f, 1f, 1f);

        int TargetWidth => targetTexture != null ? targetTexture.width : Screen.width;
        int TargetHeight => targetTexture != null ? targetTexture.height : Screen.height;

        public Rect pixelRect
        {
            get
            {
                float w = TargetWidth, h = TargetHeight;
                return new Rect(m_Rect.x * w, m_Rect.y * h, m_Rect.width * w, m_Rect.height * h);
            }
            set
            {
                float w = TargetWidth, h = TargetHeight;
                m_Rect = new Rect(w > 0 ? value.x / w : 0f, h > 0 ? value.y / h : 0f, w > 0 ? value.width / w : 0f, h > 0 ? value.height / h : 0f);
            }
        }

        float m_Aspect = -1f;
        public float aspect
        {
            get
            {
                if (m_Aspect > 0f) return m_Aspect;
                Rect r = pixelRect;
                return r.height > 0f ? r.width / r.height : 1f;
            }
            set { m_Aspect = value; }
        }

        // ---- matrices ----
        bool m_CustomProjection;
        Matrix4x4 m_Projection;

        public Matrix4x4 projectionMatrix
        {
            get
            {
                if (m_CustomProjection) return m_Projection;
                if (orthographic)
                {
                    float h = orthographicSize, w = h * aspect;
                    return Ortho(-w, w, -h, h, nearClipPlane, farClipPlane);
                }
                return Matrix4x4.Perspective(fieldOfView, aspect, nearClipPlane, farClipPlane);
            }
            set { m_Projection = value; m_CustomProjection = true; }
        }

        static Matrix4x4 Ortho(float left, float right, float bottom, float top, float zNear, float zFar)
        {
            Matrix4x4 m = Matrix4x4.identity;
            m.m00 = 2f / (right - left);
            m.m11 = 2f / (top - bottom);
            m.m22 = -2f / (zFar - zNear);
            m.m03 = -(right + left) / (right - left);
            m.m13 = -(top + bottom) / (top - bottom);
            m.m23 = -(zFar + zNear) / (zFar - zNear);
            return m;
        }

        /// <summary>World to camera space (OpenGL convention: the camera looks down -Z), unscaled.</summary>
        public Matrix4x4 worldToCameraMatrix
        {
            get
            {
                Transform t = transform;
                Matrix4x4 camToWorld = t != null ? Matrix4x4.TRS(t.position, t.rotation, Vector3.one) : Matrix4x4.identity;
                return Matrix4x4.Scale(new Vector3(1f, 1f, -1f)) * camToWorld.inverse;
            }
        }

        // ---- conversions ----
        Vector3 ToViewportFromScreen(Vector3 p)
        {
            Rect r = pixelRect;
            return new Vector3(r.width != 0f ? (p.x - r.x) / r.width : 0f, r.height != 0f ? (p.y - r.y) / r.height : 0f, p.z);
        }

        Vector3 ToScreenFromViewport(Vector3 v)
        {
            Rect r = pixelRect;
            return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z);
        }

        internal Vector3 WorldToViewportPoint(Vector3 position)
        {
            Matrix4x4 view = worldToCameraMatrix;
            Vector3 vp = view.MultiplyPoint3x4(position);
            Vector4 clip = projectionMatrix * new Vector4(vp.x, vp.y, vp.z, 1f);
            float w = clip.w;
            if (Math.Abs(w) < 1e-20f) w = 1e-20f;
            return new Vector3((clip.x / w + 1f) * 0.5f, (clip.y / w + 1f) * 0.5f, -vp.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position) => ToScreenFromViewport(WorldToViewportPoint(position));

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            // the point at view depth position.z on the ray through the viewport point
            Matrix4x4 proj = projectionMatrix;
            Vector4 dc = proj * new Vector4(0f, 0f, -position.z, 1f);
            float ndcZ = Math.Abs(dc.w) > 1e-20f ? dc.z / dc.w : 0f;
            Matrix4x4 inv = (proj * worldToCameraMatrix).inverse;
            Vector4 p = inv * new Vector4(position.x * 2f - 1f, position.y * 2f - 1f, ndcZ, 1f);
            float w = Math.Abs(p.w) > 1e-20f ? p.w : 1e-20f;
            return new Vector3(p.x / w, p.y / w, p.z / w);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position) => ViewportToWorldPoint(ToViewportFromScreen(position));

        public Vector3 ScreenToViewportPoint(Vector3 position) => ToViewportFromScreen(position);

        public Ray ViewportPointToRay(Vector3 position)
        {
            float n = nearClipPlane;
            Vector3 a = ViewportToWorldPoint(new Vector3(position.x, position.y, n));
            Vector3 b = ViewportToWorldPoint(new Vector3(position.x, position.y, n + 1f));
            return new Ray(a, (b - a).normalized);
        }

        public Ray ScreenPointToRay(Vector3 position) => ViewportPointToRay(ToViewportFromScreen(position));

        // ---- the frame's camera messages (plain): EngineHost.Step sends them after LateUpdate ----
        // Each enabled camera of an active object, by depth: to the enabled (started) MonoBehaviours on its object, OnPreCull,
        // OnPreRender, OnPostRender, then OnRenderImage(src, dst) chained as Unity chains image effects (an effect's dst is the
        // next one's src; the last one's dst is the targetTexture, null for the screen). Nothing is drawn: src and the steps
        // between are blank RenderTextures (no colour buffer) of the camera's pixel size, temporaries given back after.
        // After each camera's own messages, OnRenderObject to every started, enabled script of the scene (Unity sends it to
        // any object after a camera has rendered the scene, once per camera, Camera.current being that camera).
        internal static void SendFrameMessages()
        {
            List<Component> renderObject = null;
            foreach (Camera cam in System.Linq.Enumerable.ToList(System.Linq.Enumerable.OrderBy(Live(), c => c.depth)))
            {
                if (!cam.isActiveAndEnabled) continue;
                Camera prev = current;
                current = cam;
                try
                {
                    cam.SendMessages();
                    if (renderObject == null) renderObject = EngineRuntime.Receivers("OnRenderObject");
                    foreach (Component c in renderObject)
                        if (!c.m_Destroyed && c.m_Started && c.IsActiveForMessages) Messages.Call(c, "OnRenderObject");
                }
                finally { current = prev; }
            }
        }

        void SendMessages()
        {
            Component[] comps = m_GameObject.m_Components.ToArray();
            var effects = new List<KeyValuePair<MonoBehaviour, System.Reflection.MethodInfo>>();
            foreach (Component c in comps)
            {
                if (!(c is MonoBehaviour mb)) continue;
                System.Reflection.MethodInfo m = null;
                foreach (System.Reflection.MethodInfo x in Messages.FindAll(c.GetType(), "OnRenderImage"))
                {
                    System.Reflection.ParameterInfo[] ps = x.GetParameters();
                    if (ps.Length == 2 && ps[0].ParameterType == typeof(RenderTexture) && ps[1].ParameterType == typeof(RenderTexture)) { m = x; break; }
                }
                if (m != null) effects.Add(new KeyValuePair<MonoBehaviour, System.Reflection.MethodInfo>(mb, m));
            }
            foreach (string name in new[] { "OnPreCull", "OnPreRender", "OnPostRender" })
                foreach (Component c in comps)
                    if (c is MonoBehaviour mb && Ready(mb) && Messages.Has(c.GetType(), name)) Messages.Call(mb, name);
            effects.RemoveAll(e => !Ready(e.Key));
            if (effects.Count == 0) return;
            Rect r = pixelRect;
            int w = Math.Max(1, (int)r.width), h = Math.Max(1, (int)r.height);
            RenderTexture src = Blank(w, h);
            for (int i = 0; i < effects.Count; i++)
            {
                RenderTexture dst = i == effects.Count - 1 ? targetTexture : Blank(w, h);
                if (Ready(effects[i].Key)) Messages.Invoke(effects[i].Value, effects[i].Key, new object[] { src, dst });
                RenderTexture.ReleaseTemporary(src);
                src = dst;
            }
        }

        static bool Ready(MonoBehaviour mb) => !mb.m_Destroyed && mb.m_Started && mb.isActiveAndEnabled;

        static RenderTexture Blank(int w, int h)
        {
            RenderTexture t = RenderTexture.GetTemporary(w, h, 24);
            t.Release();
            return t;
        }

        // ---- rendering (plain) ----
        public void Render()
        {
            Camera prev = current;
            current = this;
            try
            {
                RenderTexture t = targetTexture;
                if (t != null && clearFlags != CameraClearFlags.Nothing && clearFlags != CameraClearFlags.Depth)
                    t.Fill(backgroundColor);
            }
            finally { current = prev; }
        }
    }
}
