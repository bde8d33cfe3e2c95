// Stand-in for Unity: UnityEngine.UI.Graphic (colour, material, raycast target; draws nothing). The graphic's
// canvas is looked up through its parents; the raycast test is real (rect contains point, raycast filters).
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [DisallowMultipleComponent]
    [RequireComponent(typeof(RectTransform))]
    [RequireComponent(typeof(CanvasRenderer))]
    [ExecuteAlways]
    public abstract class Graphic : UIBehaviour, ICanvasElement
    {
        private static Material s_DefaultUI;

        [SerializeField] protected Material m_Material;
        [SerializeField] private Color m_Color = Color.white;
        [SerializeField] private bool m_RaycastTarget = true;

        [System.NonSerialized] private RectTransform m_RectTransform;
        [System.NonSerialized] private CanvasRenderer m_CanvasRenderer;
        [System.NonSerialized] private Coroutine m_ColorTween;

        protected Graphic() { }

        public static Material defaultGraphicMaterial => s_DefaultUI ??= new Material(Shader.Find("UI/Default"));

        public virtual Color color
        {
            get => m_Color;
            set
            {
                if (m_Color == value) return;
                m_Color = value;
                SetVerticesDirty();
            }
        }

        public virtual bool raycastTarget { get => m_RaycastTarget; set => m_RaycastTarget = value; }

        public RectTransform rectTransform
        {
            get
            {
                if (ReferenceEquals(m_RectTransform, null) || m_RectTransform == null)
                    m_RectTransform = GetComponent<RectTransform>();
                return m_RectTransform;
            }
        }

        /// <summary>The nearest enabled Canvas up the hierarchy (Unity caches it; here it is looked up each time).</summary>
        public Canvas canvas
        {
            get
            {
                Transform t = transform;
                while (t != null)
                {
                    var c = t.GetComponent<Canvas>();
                    if (c != null && c.isActiveAndEnabled) return c;
                    t = t.parent;
                }
                return null;
            }
        }

        public CanvasRenderer canvasRenderer
        {
            get
            {
                if (ReferenceEquals(m_CanvasRenderer, null) || m_CanvasRenderer == null)
                {
                    m_CanvasRenderer = GetComponent<CanvasRenderer>();
                    if (m_CanvasRenderer == null) m_CanvasRenderer = gameObject.AddComponent<CanvasRenderer>();
                }
                return m_CanvasRenderer;
            }
        }

        public virtual Material defaultMaterial => defaultGraphicMaterial;

        public virtual Material material
        {
            get => m_Material != null ? m_Material : defaultMaterial;
            set
            {
                if (m_Material == value) return;
                m_Material = value;
                SetMaterialDirty();
            }
        }

        /// <summary>
        /// This stub returns material unchanged. Unity first passes it through every
        /// IMaterialModifier on the object, such as a Mask.
        /// </summary>
        public virtual Material materialForRendering => material;

        public virtual Texture mainTexture => Texture2D.whiteTexture;

        public virtual void SetAllDirty()
        {
            SetLayoutDirty();
            SetVerticesDirty();
            SetMaterialDirty();
        }

        /// <summary>
        /// These do nothing in this stub, so nothing is ever rebuilt. Unity marks the graphic for a
        /// layout or graphic rebuild and raises the matching dirty callbacks.
        /// </summary>
        public virtual void SetLayoutDirty() { }
        public virtual void SetVerticesDirty() { }
        public virtual void SetMaterialDirty() { }

        /// <summary>
        /// Empty in this stub. Unity's Graphic updates its geometry and material in the PreRender
        /// step.
        /// </summary>
        public virtual void Rebuild(CanvasUpdate update) { }
        public virtual void LayoutComplete() { }
        public virtual void GraphicUpdateComplete() { }

        public virtual void SetNativeSize() { }

        protected override void OnEnable()
        {
            base.OnEnable();
            GraphicRegistry.Register(this);
            SetAllDirty();
        }

        protected override void OnDisable()
        {
            GraphicRegistry.Unregister(this);
            base.OnDisable();
        }

        protected override void OnDestroy()
        {
            GraphicRegistry.Unregister(this);
            base.OnDestroy();
        }

        /// <summary>True when the point passes the raycast filters (ICanvasRaycastFilter, CanvasGroup.blocksRaycasts) up the hierarchy.</summary>
        public virtual bool Raycast(Vector2 sp, Camera eventCamera)
        {
            if (!isActiveAndEnabled) return false;
            Transform t = transform;
            bool ignoreParentGroups = false;
            bool continueTraversal = true;
            while (t != null)
            {
                foreach (var comp in t.GetComponents<Component>())
                {
                    if (comp is Canvas cv && cv.overrideSorting) continueTraversal = false;
                    if (comp is ICanvasRaycastFilter filter)
                    {
                        if (comp is Behaviour b && !b.isActiveAndEnabled) continue;
                        bool valid;
                        if (comp is CanvasGroup group)
                        {
                            if (!ignoreParentGroups && group.ignoreParentGroups)
                            {
                                ignoreParentGroups = true;
                                valid = filter.IsRaycastLocationValid(sp, eventCamera);
                            }
                            else if (!ignoreParentGroups)
                                valid = filter.IsRaycastLocationValid(sp, eventCamera);
                            else
                                valid = true;
                        }
                        else
                            valid = filter.IsRaycastLocationValid(sp, eventCamera);
                        if (!valid) return false;
                    }
                }
                t = continueTraversal ? t.parent : null;
            }
            return true;
        }

        public void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha) =>
            CrossFadeColor(targetColor, duration, ignoreTimeScale, useAlpha, true);

        /// <summary>Fades the CanvasRenderer's colour (not <see cref="color"/>) over frames, as Unity does.</summary>
        public void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha, bool useRGB)
        {
            if (canvasRenderer == null || (!useRGB && !useAlpha)) return;
            Color current = canvasRenderer.GetColor();
            if (current.Equals(targetColor)) { StopColorTween(); return; }
            if (!useRGB) targetColor = new Color(current.r, current.g, current.b, targetColor.a);
            if (!useAlpha) targetColor = new Color(targetColor.r, targetColor.g, targetColor.b, current.a);
            StopColorTween();
            if (duration <= 0f || !isActiveAndEnabled)
            {
                canvasRenderer.SetColor(targetColor);
                return;
            }
            m_ColorTween = StartCoroutine(ColorTween(current, targetColor, duration, ignoreTimeScale));
        }

        private void StopColorTween()
        {
            if (m_ColorTween != null)
            {
                StopCoroutine(m_ColorTween);
                m_ColorTween = null;
            }
        }

        private IEnumerator ColorTween(Color from, Color to, float duration, bool ignoreTimeScale)
        {
            float elapsed = 0f;
            while (elapsed < duration)
            {
                elapsed += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
                canvasRenderer.SetColor(Color.Lerp(from, to, Mathf.Clamp01(elapsed / duration)));
                yield return null;
            }
            canvasRenderer.SetColor(to);
            m_ColorTween = null;
        }

        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) =>
            CrossFadeColor(new Color(1f, 1f, 1f, alpha), duration, ignoreTimeScale, true, false);
    }

    /// <summary>Stand-in for Unity's GraphicRegistry: the enabled graphics, for GraphicRaycaster.</summary>
    public class GraphicRegistry
    {
        private static readonly List<Graphic> s_Graphics = new List<Graphic>();
        private static readonly HashSet<Graphic> s_Set = new HashSet<Graphic>();

        internal static void Register(Graphic g)
        {
            if (s_Set.Add(g)) s_Graphics.Add(g);
        }

        internal static void Unregister(Graphic g)
        {
            if (s_Set.Remove(g)) s_Graphics.Remove(g);
        }

        /// <summary>The enabled graphics whose nearest canvas is <paramref name="c"/>.</summary>
        public static IList<Graphic> GetGraphicsForCanvas(Canvas c)
        {
            // On each call this stub filters all registered graphics by their current nearest
            // canvas. Unity keeps a separate list per canvas and updates it when a graphic is
            // enabled or its canvas changes.
            var list = new List<Graphic>();
            for (int i = s_Graphics.Count - 1; i >= 0; i--)
            {
                var g = s_Graphics[i];
                if (g == null) { s_Set.Remove(g); s_Graphics.RemoveAt(i); continue; }
                if (g.canvas == c) list.Add(g);
            }
            return list;
        }
    }

    public enum CanvasUpdate { Prelayout = 0, Layout = 1, PostLayout = 2, PreRender = 3, LatePreRender = 4, MaxUpdateValue = 5 }

    /// <summary>
    /// This stub declares only transform. Unity's ICanvasElement also declares Rebuild,
    /// LayoutComplete, GraphicUpdateComplete and IsDestroyed.
    /// </summary>
    public interface ICanvasElement
    {
        Transform transform { get; }
    }
}
