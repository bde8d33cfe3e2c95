// Stand-in for Unity: UnityEngine.UI.CanvasScaler (computes the root canvas's scaleFactor from the screen size
// each frame, as Unity does: constant pixel size, or scale with screen size by width/height match).
using UnityEngine;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(Canvas))]
    [ExecuteAlways]
    [DisallowMultipleComponent]
    [AddComponentMenu("Layout/Canvas Scaler", 101)]
    public class CanvasScaler : UIBehaviour
    {
        public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize, ConstantPhysicalSize }
        public enum ScreenMatchMode { MatchWidthOrHeight = 0, Expand = 1, Shrink = 2 }
        public enum Unit { Centimeters, Millimeters, Inches, Points, Picas }

        [SerializeField] private ScaleMode m_UiScaleMode = ScaleMode.ConstantPixelSize;
        [SerializeField] protected float m_ReferencePixelsPerUnit = 100;
        [SerializeField] protected float m_ScaleFactor = 1;
        [SerializeField] protected Vector2 m_ReferenceResolution = new Vector2(800, 600);
        [SerializeField] protected ScreenMatchMode m_ScreenMatchMode = ScreenMatchMode.MatchWidthOrHeight;
        [Range(0, 1)] [SerializeField] protected float m_MatchWidthOrHeight = 0;
        [SerializeField] protected Unit m_PhysicalUnit = Unit.Points;
        [SerializeField] protected float m_FallbackScreenDPI = 96;
        [SerializeField] protected float m_DefaultSpriteDPI = 96;
        [SerializeField] protected float m_DynamicPixelsPerUnit = 1;

        [System.NonSerialized] private Canvas m_Canvas;

        protected CanvasScaler() { }
        public float scaleFactor { get => m_ScaleFactor; set => m_ScaleFactor = Mathf.Max(0.01f, value); }

        protected override void OnEnable()
        {
            base.OnEnable();
            m_Canvas = GetComponent<Canvas>();
            Handle();
        }

        protected virtual void Update() => Handle();

        protected virtual void Handle()
        {
            if (m_Canvas == null) m_Canvas = GetComponent<Canvas>();
            if (m_Canvas == null || !m_Canvas.isRootCanvas) return;
            // For world-space canvases this stub only copies the reference pixels per unit. Unity
            // also sets the canvas scale factor from m_DynamicPixelsPerUnit, which this stub never
            // uses.
            if (m_Canvas.renderMode == RenderMode.WorldSpace)
            {
                m_Canvas.referencePixelsPerUnit = m_ReferencePixelsPerUnit;
                return;
            }
            float scale;
            switch (m_UiScaleMode)
            {
                case ScaleMode.ScaleWithScreenSize: scale = ScaleWithScreenSize(); break;
                case ScaleMode.ConstantPhysicalSize: scale = ConstantPhysicalSize(); break;
                default: scale = m_ScaleFactor; break;
            }
            m_Canvas.scaleFactor = scale;
            m_Canvas.referencePixelsPerUnit = m_ReferencePixelsPerUnit;
        }

        private float ScaleWithScreenSize()
        {
            var screenSize = new Vector2(Screen.width, Screen.height);
            switch (m_ScreenMatchMode)
            {
                case ScreenMatchMode.Expand:
                    return Mathf.Min(screenSize.x / m_ReferenceResolution.x, screenSize.y / m_ReferenceResolution.y);
                case ScreenMatchMode.Shrink:
                    return Mathf.Max(screenSize.x / m_ReferenceResolution.x, screenSize.y / m_ReferenceResolution.y);
                default:
                    // Interpolating in log2 space, so 2x wider and 0.5x higher with match 0.5 gives 1.
                    float logWidth = Mathf.Log(screenSize.x / m_ReferenceResolution.x, 2);
                    float logHeight = Mathf.Log(screenSize.y / m_ReferenceResolution.y, 2);
                    float logWeightedAverage = Mathf.Lerp(logWidth, logHeight, m_MatchWidthOrHeight);
                    return Mathf.Pow(2, logWeightedAverage);
            }
        }

        private float ConstantPhysicalSize()
        {
            float currentDpi = Screen.dpi;
            float dpi = currentDpi == 0 ? m_FallbackScreenDPI : currentDpi;
            float targetDPI = 1;
            switch (m_PhysicalUnit)
            {
                case Unit.Centimeters: targetDPI = 2.54f; break;
                case Unit.Millimeters: targetDPI = 25.4f; break;
                case Unit.Inches: targetDPI = 1; break;
                case Unit.Points: targetDPI = 72; break;
                case Unit.Picas: targetDPI = 6; break;
            }
            // This reduces to dpi / m_DefaultSpriteDPI and leaves referencePixelsPerUnit unscaled.
            // Unity instead sets the scale factor to dpi / targetDPI and multiplies
            // referencePixelsPerUnit by targetDPI / m_DefaultSpriteDPI.
            return dpi / targetDPI * (targetDPI / m_DefaultSpriteDPI);
        }
    }
}
