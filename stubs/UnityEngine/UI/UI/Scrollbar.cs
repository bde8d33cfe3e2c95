// Stand-in for Unity: UnityEngine.UI.Scrollbar (value 0..1, size 0..1, optional steps; raises onValueChanged when
// the value changes; the handle follows through its anchors).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [AddComponentMenu("UI/Scrollbar", 34)]
    [ExecuteAlways]
    [RequireComponent(typeof(RectTransform))]
    public class Scrollbar : Selectable, IBeginDragHandler, IDragHandler, IInitializePotentialDragHandler
    {
        public enum Direction { LeftToRight, RightToLeft, BottomToTop, TopToBottom }

        [Serializable]
        public class ScrollEvent : UnityEvent<float> { }

        [SerializeField] private RectTransform m_HandleRect;
        [SerializeField] private Direction m_Direction = Direction.LeftToRight;
        [Range(0f, 1f)] [SerializeField] private float m_Value;
        [Range(0f, 1f)] [SerializeField] private float m_Size = 0.2f;
        [Range(0, 11)] [SerializeField] private int m_NumberOfSteps = 0;
        [SerializeField] private ScrollEvent m_OnValueChanged = new ScrollEvent();

        protected Scrollbar() { }
        public Direction direction { get => m_Direction; set { m_Direction = value; UpdateVisuals(); } }

        public float value
        {
            get
            {
                float val = m_Value;
                if (m_NumberOfSteps > 1) val = Mathf.Round(val * (m_NumberOfSteps - 1)) / (m_NumberOfSteps - 1);
                return val;
            }
            set => Set(value);
        }

        public virtual void SetValueWithoutNotify(float input) => Set(input, false);

        public float size
        {
            get => m_Size;
            set
            {
                m_Size = Mathf.Clamp01(value);
                UpdateVisuals();
            }
        }

        public int numberOfSteps
        {
            get => m_NumberOfSteps;
            set
            {
                m_NumberOfSteps = value;
                Set(m_Value);
                UpdateVisuals();
            }
        }

        public ScrollEvent onValueChanged { get => m_OnValueChanged ??= new ScrollEvent(); set => m_OnValueChanged = value; }

        private float stepSize => m_NumberOfSteps > 1 ? 1f / (m_NumberOfSteps - 1) : 0.1f;

        // scene-made: its own Image, Sliding Area/Handle (handleRect, the target graphic)
        internal override void SceneDefaults()
        {
            if (m_HandleRect == null)
            {
                SceneParts.OwnGraphic(this);
                Image handle = SceneParts.Child<Image>(SceneParts.Child<RectTransform>(transform, "Sliding Area"), "Handle");
                m_HandleRect = handle.rectTransform;
                if (targetGraphic == null) targetGraphic = handle;
            }
            base.SceneDefaults();
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            Set(m_Value, false);
            UpdateVisuals();
        }

        private void Set(float input, bool sendCallback = true)
        {
            float currentValue = m_Value;
            m_Value = Mathf.Clamp01(input);
            if (currentValue == value) return;
            UpdateVisuals();
            if (sendCallback) onValueChanged.Invoke(value);
        }

        private enum Axis { Horizontal = 0, Vertical = 1 }
        private Axis axis => (m_Direction == Direction.LeftToRight || m_Direction == Direction.RightToLeft) ? Axis.Horizontal : Axis.Vertical;
        private bool reverseValue => m_Direction == Direction.RightToLeft || m_Direction == Direction.TopToBottom;

        private void UpdateVisuals()
        {
            if (m_HandleRect == null) return;
            Vector2 anchorMin = Vector2.zero;
            Vector2 anchorMax = Vector2.one;
            float movement = Mathf.Clamp01(value) * (1 - size);
            if (reverseValue)
            {
                anchorMin[(int)axis] = 1 - movement - size;
                anchorMax[(int)axis] = 1 - movement;
            }
            else
            {
                anchorMin[(int)axis] = movement;
                anchorMax[(int)axis] = movement + size;
            }
            m_HandleRect.anchorMin = anchorMin;
            m_HandleRect.anchorMax = anchorMax;
        }

        private bool MayDrag(PointerEventData eventData) => IsActive() && IsInteractable() && eventData.button == PointerEventData.InputButton.Left;

        /// <summary>
        /// Does nothing here; Unity records where the pointer grabbed the handle so the handle
        /// keeps that offset while dragged, and its OnPointerDown pages the value toward a click on
        /// the track, which this stub lacks.
        /// </summary>
        public virtual void OnBeginDrag(PointerEventData eventData) { }

        /// <summary>Moves the value by the pointer's delta over the scrollbar's free length.</summary>
        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!MayDrag(eventData)) return;
            var rt = transform as RectTransform;
            if (rt == null) return;
            // Unity maps the pointer's position inside the sliding area to the value; here the
            // value moves by the pointer's delta over the free length, e.g. a 40 px drag on a 400
            // px bar of size 0.2 moves it by 40 / 320 = 0.125.
            float free = rt.rect.size[(int)axis] * (1 - size);
            if (free <= 0) return;
            float d = eventData.delta[(int)axis] / free;
            Set(reverseValue ? m_Value - d : m_Value + d);
        }

        public override void OnMove(AxisEventData eventData)
        {
            if (!IsActive() || !IsInteractable())
            {
                base.OnMove(eventData);
                return;
            }
            switch (eventData.moveDir)
            {
                case MoveDirection.Left:
                    if (axis == Axis.Horizontal) Set(Mathf.Clamp01(reverseValue ? value + stepSize : value - stepSize)); else base.OnMove(eventData);
                    break;
                case MoveDirection.Right:
                    if (axis == Axis.Horizontal) Set(Mathf.Clamp01(reverseValue ? value - stepSize : value + stepSize)); else base.OnMove(eventData);
                    break;
                case MoveDirection.Up:
                    if (axis == Axis.Vertical) Set(Mathf.Clamp01(reverseValue ? value - stepSize : value + stepSize)); else base.OnMove(eventData);
                    break;
                case MoveDirection.Down:
                    if (axis == Axis.Vertical) Set(Mathf.Clamp01(reverseValue ? value + stepSize : value - stepSize)); else base.OnMove(eventData);
                    break;
            }
        }

        public virtual void OnInitializePotentialDrag(PointerEventData eventData) => eventData.useDragThreshold = false;
    }
}
