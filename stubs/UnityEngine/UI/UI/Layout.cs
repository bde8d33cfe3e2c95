// Stand-in for Unity: UnityEngine.UI layout (ILayoutElement & co., LayoutElement, LayoutGroup, Horizontal/Vertical/
// GridLayoutGroup, ContentSizeFitter, LayoutRebuilder, LayoutUtility). Groups do not move their children; the
// preferred sizes they report are a simple sum (vertical/horizontal) or grid of their active children's.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// Unity's ILayoutElement also declares CalculateLayoutInputHorizontal and
    /// CalculateLayoutInputVertical; here they exist only on the implementing classes.
    /// </summary>
    public interface ILayoutElement
    {
        float minWidth { get; }
        float preferredWidth { get; }
        float flexibleWidth { get; }
        float minHeight { get; }
        float preferredHeight { get; }
        float flexibleHeight { get; }
        int layoutPriority { get; }
    }

    /// <summary>
    /// Unity's ILayoutController declares SetLayoutHorizontal and SetLayoutVertical; this one is
    /// empty, so controllers cannot be driven through the interface.
    /// </summary>
    public interface ILayoutController
    {
    }

    public interface ILayoutGroup : ILayoutController { }
    public interface ILayoutSelfController : ILayoutController { }
    public interface ILayoutIgnorer { bool ignoreLayout { get; } }

    [RequireComponent(typeof(RectTransform))]
    [ExecuteAlways]
    public class LayoutElement : UIBehaviour, ILayoutElement, ILayoutIgnorer
    {
        [SerializeField] private bool m_IgnoreLayout;
        [SerializeField] private float m_MinWidth = -1;
        [SerializeField] private float m_MinHeight = -1;
        [SerializeField] private float m_PreferredWidth = -1;
        [SerializeField] private float m_PreferredHeight = -1;
        [SerializeField] private float m_FlexibleWidth = -1;
        [SerializeField] private float m_FlexibleHeight = -1;
        [SerializeField] private int m_LayoutPriority = 1;

        protected LayoutElement() { }

        public virtual bool ignoreLayout { get => m_IgnoreLayout; set => m_IgnoreLayout = value; }
        public virtual void CalculateLayoutInputHorizontal() { }
        public virtual void CalculateLayoutInputVertical() { }
        /// <summary>
        /// Unity's LayoutElement setters mark the layout for rebuild when a value changes; these
        /// only store it.
        /// </summary>
        public virtual float minWidth { get => m_MinWidth; set => m_MinWidth = value; }
        public virtual float minHeight { get => m_MinHeight; set => m_MinHeight = value; }
        public virtual float preferredWidth { get => m_PreferredWidth; set => m_PreferredWidth = value; }
        public virtual float preferredHeight { get => m_PreferredHeight; set => m_PreferredHeight = value; }
        public virtual float flexibleWidth { get => m_FlexibleWidth; set => m_FlexibleWidth = value; }
        public virtual float flexibleHeight { get => m_FlexibleHeight; set => m_FlexibleHeight = value; }
        public virtual int layoutPriority { get => m_LayoutPriority; set => m_LayoutPriority = value; }
    }

    [DisallowMultipleComponent]
    [ExecuteAlways]
    [RequireComponent(typeof(RectTransform))]
    public abstract class LayoutGroup : UIBehaviour, ILayoutElement, ILayoutGroup
    {
        [SerializeField] protected RectOffset m_Padding = new RectOffset();
        [SerializeField] protected TextAnchor m_ChildAlignment = TextAnchor.UpperLeft;

        protected LayoutGroup() { }

        public RectOffset padding { get => m_Padding; set => m_Padding = value; }

        protected RectTransform rectTransform => transform as RectTransform;

        /// <summary>The active children that take part in layout (not ignoring it).</summary>
        protected List<RectTransform> rectChildren
        {
            get
            {
                var list = new List<RectTransform>();
                var t = transform;
                for (int i = 0; i < t.childCount; i++)
                {
                    var rt = t.GetChild(i) as RectTransform;
                    if (rt == null || !rt.gameObject.activeInHierarchy) continue;
                    bool ignore = false;
                    foreach (var ig in rt.GetComponents<ILayoutIgnorer>())
                        if (ig.ignoreLayout && (!(ig is Behaviour b) || b.isActiveAndEnabled)) { ignore = true; break; }
                    if (!ignore) list.Add(rt);
                }
                return list;
            }
        }

        public virtual void CalculateLayoutInputHorizontal() { }
        public abstract void CalculateLayoutInputVertical();
        /// <summary>
        /// Unity reports the children's summed minimum and flexible sizes here; this stub gives the
        /// preferred size as the minimum and -1 (not set) as flexible, so a ContentSizeFitter in
        /// MinSize mode gets the preferred size unless a higher-priority layout element sets one.
        /// </summary>
        public virtual float minWidth => preferredWidth;
        public abstract float preferredWidth { get; }
        public virtual float flexibleWidth => -1;
        public virtual float minHeight => preferredHeight;
        public abstract float preferredHeight { get; }
        public virtual float flexibleHeight => -1;
        public virtual int layoutPriority => 0;

        public abstract void SetLayoutHorizontal();
        public abstract void SetLayoutVertical();

        protected int PaddingH => m_Padding == null ? 0 : m_Padding.horizontal;
        protected int PaddingV => m_Padding == null ? 0 : m_Padding.vertical;
    }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        [SerializeField] protected float m_Spacing;
        [SerializeField] protected bool m_ChildForceExpandWidth = true;
        [SerializeField] protected bool m_ChildForceExpandHeight = true;
        [SerializeField] protected bool m_ChildControlWidth = true;
        [SerializeField] protected bool m_ChildControlHeight = true;
        [SerializeField] protected bool m_ChildScaleWidth;
        [SerializeField] protected bool m_ChildScaleHeight;
        [SerializeField] protected bool m_ReverseArrangement;

        public float spacing { get => m_Spacing; set => m_Spacing = value; }
        public bool childControlWidth { get => m_ChildControlWidth; set => m_ChildControlWidth = value; }
        public bool childControlHeight { get => m_ChildControlHeight; set => m_ChildControlHeight = value; }
        public bool childScaleHeight { get => m_ChildScaleHeight; set => m_ChildScaleHeight = value; }

        /// <summary>Sum of the children's sizes along the axis (plus spacing and padding), or their largest across it.</summary>
        protected float CalcAlongAxis(int axis, bool isVertical)
        {
            float combined = 0;
            var children = rectChildren;
            bool alongOtherAxis = isVertical ^ (axis == 1);
            for (int i = 0; i < children.Count; i++)
            {
                bool control = axis == 0 ? m_ChildControlWidth : m_ChildControlHeight;
                // Unity multiplies each child's size by its local scale when childScaleWidth or
                // childScaleHeight is set; those flags are ignored here.
                float size = control ? LayoutUtility.GetPreferredSize(children[i], axis) : children[i].rect.size[axis];
                if (alongOtherAxis) combined = Mathf.Max(combined, size);
                else combined += size + (i > 0 ? m_Spacing : 0);
            }
            return combined + (axis == 0 ? PaddingH : PaddingV);
        }

        public override void SetLayoutHorizontal() { }
        public override void SetLayoutVertical() { }
    }

    [AddComponentMenu("Layout/Horizontal Layout Group", 150)]
    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
        protected HorizontalLayoutGroup() { }
        public override void CalculateLayoutInputVertical() { }
        public override float preferredWidth => CalcAlongAxis(0, false);
        public override float preferredHeight => CalcAlongAxis(1, false);
    }

    [AddComponentMenu("Layout/Vertical Layout Group", 151)]
    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
        protected VerticalLayoutGroup() { }
        public override void CalculateLayoutInputVertical() { }
        public override float preferredWidth => CalcAlongAxis(0, true);
        public override float preferredHeight => CalcAlongAxis(1, true);
    }

    [AddComponentMenu("Layout/Grid Layout Group", 152)]
    public class GridLayoutGroup : LayoutGroup
    {
        public enum Corner { UpperLeft = 0, UpperRight = 1, LowerLeft = 2, LowerRight = 3 }
        public enum Axis { Horizontal = 0, Vertical = 1 }
        public enum Constraint { Flexible = 0, FixedColumnCount = 1, FixedRowCount = 2 }

        [SerializeField] protected Corner m_StartCorner = Corner.UpperLeft;
        [SerializeField] protected Axis m_StartAxis = Axis.Horizontal;
        [SerializeField] protected Vector2 m_CellSize = new Vector2(100, 100);
        [SerializeField] protected Vector2 m_Spacing = Vector2.zero;
        [SerializeField] protected Constraint m_Constraint = Constraint.Flexible;
        [SerializeField] protected int m_ConstraintCount = 2;

        protected GridLayoutGroup() { }
        public Vector2 cellSize { get => m_CellSize; set => m_CellSize = value; }
        public Vector2 spacing { get => m_Spacing; set => m_Spacing = value; }

        private void GetGrid(out int columns, out int rows)
        {
            int n = rectChildren.Count;
            if (m_Constraint == Constraint.FixedColumnCount)
            {
                columns = m_ConstraintCount;
                rows = n == 0 ? 0 : Mathf.CeilToInt(n / (float)columns);
            }
            else if (m_Constraint == Constraint.FixedRowCount)
            {
                rows = m_ConstraintCount;
                columns = n == 0 ? 0 : Mathf.CeilToInt(n / (float)rows);
            }
            else
            {
                // Flexible: as many columns as fit the current width (at least one).
                float width = rectTransform != null ? rectTransform.rect.width : 0;
                columns = Mathf.Max(1, Mathf.FloorToInt((width - PaddingH + m_Spacing.x + 0.001f) / (m_CellSize.x + m_Spacing.x)));
                if (n > 0) columns = Mathf.Min(columns, n);
                rows = n == 0 ? 0 : Mathf.CeilToInt(n / (float)columns);
            }
        }

        public override void CalculateLayoutInputVertical() { }

        public override float preferredWidth
        {
            get
            {
                GetGrid(out int columns, out _);
                // In Flexible mode Unity's preferred width uses ceil(sqrt(n)) columns, but this
                // stub uses the columns that fit the current width: with 9 cells of 100, no
                // spacing or padding and a 1000-wide rect, Unity gives 300, while here columns =
                // min(10, 9) = 9, so 900.
                return PaddingH + (m_CellSize.x + m_Spacing.x) * columns - (columns > 0 ? m_Spacing.x : 0);
            }
        }

        public override float preferredHeight
        {
            get
            {
                GetGrid(out _, out int rows);
                return PaddingV + (m_CellSize.y + m_Spacing.y) * rows - (rows > 0 ? m_Spacing.y : 0);
            }
        }

        public override void SetLayoutHorizontal() { }
        public override void SetLayoutVertical() { }
    }

    [AddComponentMenu("Layout/Content Size Fitter", 141)]
    [ExecuteAlways]
    [RequireComponent(typeof(RectTransform))]
    public class ContentSizeFitter : UIBehaviour, ILayoutSelfController
    {
        public enum FitMode { Unconstrained, MinSize, PreferredSize }

        [SerializeField] protected FitMode m_HorizontalFit = FitMode.Unconstrained;
        [SerializeField] protected FitMode m_VerticalFit = FitMode.Unconstrained;

        protected ContentSizeFitter() { }

        private void HandleSelfFittingAlongAxis(int axis)
        {
            var fit = axis == 0 ? m_HorizontalFit : m_VerticalFit;
            var rt = transform as RectTransform;
            if (fit == FitMode.Unconstrained || rt == null) return;
            float size = fit == FitMode.MinSize ? LayoutUtility.GetMinSize(rt, axis) : LayoutUtility.GetPreferredSize(rt, axis);
            rt.SetSizeWithCurrentAnchors((RectTransform.Axis)axis, size);
        }

        public virtual void SetLayoutHorizontal() => HandleSelfFittingAlongAxis(0);
        public virtual void SetLayoutVertical() => HandleSelfFittingAlongAxis(1);
    }

    public static class LayoutUtility
    {
        public static float GetMinSize(RectTransform rect, int axis) => axis == 0 ? GetMinWidth(rect) : GetMinHeight(rect);
        public static float GetPreferredSize(RectTransform rect, int axis) => axis == 0 ? GetPreferredWidth(rect) : GetPreferredHeight(rect);

        public static float GetMinWidth(RectTransform rect) => GetLayoutProperty(rect, e => e.minWidth, 0);
        public static float GetPreferredWidth(RectTransform rect) => Mathf.Max(GetLayoutProperty(rect, e => e.minWidth, 0), GetLayoutProperty(rect, e => e.preferredWidth, 0));
        public static float GetFlexibleWidth(RectTransform rect) => GetLayoutProperty(rect, e => e.flexibleWidth, 0);
        public static float GetMinHeight(RectTransform rect) => GetLayoutProperty(rect, e => e.minHeight, 0);
        public static float GetPreferredHeight(RectTransform rect) => Mathf.Max(GetLayoutProperty(rect, e => e.minHeight, 0), GetLayoutProperty(rect, e => e.preferredHeight, 0));
        public static float GetFlexibleHeight(RectTransform rect) => GetLayoutProperty(rect, e => e.flexibleHeight, 0);

        public static float GetLayoutProperty(RectTransform rect, Func<ILayoutElement, float> property, float defaultValue) =>
            GetLayoutProperty(rect, property, defaultValue, out _);

        /// <summary>As Unity: among the enabled ILayoutElements of the object, the highest priority wins; a negative value is "not set".</summary>
        public static float GetLayoutProperty(RectTransform rect, Func<ILayoutElement, float> property, float defaultValue, out ILayoutElement source)
        {
            source = null;
            if (rect == null) return 0;
            float min = defaultValue;
            int maxPriority = int.MinValue;
            foreach (var c in rect.GetComponents<Component>())
            {
                if (!(c is ILayoutElement layoutComp)) continue;
                if (c is Behaviour b && !b.isActiveAndEnabled) continue;
                int priority = layoutComp.layoutPriority;
                if (priority < maxPriority) continue;
                float prop = property(layoutComp);
                if (prop < 0) continue;
                if (priority > maxPriority)
                {
                    min = prop;
                    maxPriority = priority;
                    source = layoutComp;
                }
                else if (prop > min)
                {
                    min = prop;
                    source = layoutComp;
                }
            }
            return min;
        }
    }

    /// <summary>
    /// Unity's LayoutRebuilder has static calls such as ForceRebuildLayoutImmediate and
    /// MarkLayoutForRebuild that run the layout controllers; this one has no members, so
    /// ContentSizeFitter resizes only when its SetLayout methods are called.
    /// </summary>
    public class LayoutRebuilder
    {
    }
}
