// Stand-in for Unity: UnityEngine.UI.MaskableGraphic (a Graphic that masks can clip; nothing is clipped here).
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public abstract class MaskableGraphic : Graphic, IMaskable, IClippable, IMaterialModifier
    {
        [Serializable]
        public class CullStateChangedEvent : UnityEvent<bool> { }

        [SerializeField] private bool m_Maskable = true;
        [SerializeField] private CullStateChangedEvent m_OnCullStateChanged = new CullStateChangedEvent();

        protected MaskableGraphic() { }

        /// <summary>
        /// Masks and clipping do nothing here; Unity swaps in a stencil material under a Mask and
        /// culls or clips the renderer.
        /// </summary>
        public virtual Material GetModifiedMaterial(Material baseMaterial) => baseMaterial;
        public virtual void Cull(Rect clipRect, bool validRect) { }
        public virtual void SetClipRect(Rect value, bool validRect) { }
        public virtual void RecalculateClipping() { }
        public virtual void RecalculateMasking() { }
    }

    public interface IMaskable { }

    public interface IClippable
    {
    }

    public interface IMaterialModifier { }
}
