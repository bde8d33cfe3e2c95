// Stand-in for Unity: UnityEngine.UI.Image (sprite, type, fill settings; fillAmount is clamped to 0..1 as in
// Unity; preferred size is the sprite's size; draws nothing).
using UnityEngine;

namespace UnityEngine.UI
{
    [AddComponentMenu("UI/Image", 11)]
    public class Image : MaskableGraphic, ILayoutElement, ICanvasRaycastFilter
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }

        [SerializeField] private Sprite m_Sprite;
        [System.NonSerialized] private Sprite m_OverrideSprite;
        [SerializeField] private Type m_Type = Type.Simple;
        [SerializeField] private bool m_PreserveAspect;
        [SerializeField] private bool m_FillCenter = true;
        [SerializeField] private FillMethod m_FillMethod = FillMethod.Radial360;
        [Range(0, 1)] [SerializeField] private float m_FillAmount = 1.0f;
        [SerializeField] private bool m_FillClockwise = true;
        [SerializeField] private int m_FillOrigin;
        [SerializeField] private bool m_UseSpriteMesh;
        [SerializeField] private float m_PixelsPerUnitMultiplier = 1.0f;
        private float m_AlphaHitTestMinimumThreshold;

        protected Image() { }

        public Sprite sprite
        {
            get => m_Sprite;
            set
            {
                if (m_Sprite == value) return;
                m_Sprite = value;
                SetAllDirty();
            }
        }

        public Sprite overrideSprite
        {
            get => m_OverrideSprite == null ? sprite : m_OverrideSprite;
            set
            {
                if (m_OverrideSprite == value) return;
                m_OverrideSprite = value;
                SetAllDirty();
            }
        }

        public Type type { get => m_Type; set => m_Type = value; }
        /// <summary>
        /// Unity marks the vertices dirty when type, fillAmount, fillClockwise or fillOrigin
        /// change; these setters only store the value and mark nothing dirty.
        /// </summary>
        public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }
        public bool fillClockwise { get => m_FillClockwise; set => m_FillClockwise = value; }
        public int fillOrigin { get => m_FillOrigin; set => m_FillOrigin = value; }

        public override Texture mainTexture => overrideSprite != null ? overrideSprite.texture : (material != null && material.mainTexture != null ? material.mainTexture : Texture2D.whiteTexture);

        public override void SetNativeSize()
        {
            var s = overrideSprite;
            if (s == null || rectTransform == null) return;
            rectTransform.anchorMax = rectTransform.anchorMin;
            // Unity divides the sprite rect by the image's pixels per unit (sprite against canvas
            // reference pixels, times the multiplier); this stub uses the raw rect size, as
            // preferredWidth and preferredHeight also do.
            rectTransform.sizeDelta = new Vector2(s.rect.width, s.rect.height);
            SetAllDirty();
        }

        public virtual void CalculateLayoutInputHorizontal() { }
        public virtual void CalculateLayoutInputVertical() { }
        public virtual float minWidth => 0;
        public virtual float preferredWidth => overrideSprite == null ? 0 : overrideSprite.rect.width;
        public virtual float flexibleWidth => -1;
        public virtual float minHeight => 0;
        public virtual float preferredHeight => overrideSprite == null ? 0 : overrideSprite.rect.height;
        public virtual float flexibleHeight => -1;
        public virtual int layoutPriority => 0;

        /// <summary>Pixel alpha hit testing is not simulated: every point inside the rect is valid.</summary>
        public virtual bool IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera) => true;
    }
}
