// Stand-in for GPU Instancer's demo colour picker (GPUInstancer.ColorPicker): a UI colour picker. Holds Color and,
// when it changes, raises CambiandoColor (the author's event), OnColorChange and the callback given to
// SetOnValueChangeCallback. ColorHDR is the colour as an HDR value (no extra intensity in the stand-in); Show
// activates the picker.
using UnityEngine;
using UnityEngine.Events;

namespace GPUInstancer
{
    public class ColorPicker : MonoBehaviour
    {
        public delegate void CambiandoColorDelegado();

        /// <summary>Raised while the colour is being changed.</summary>
        public event CambiandoColorDelegado CambiandoColor;

        public UnityEvent OnColorChange = new UnityEvent();

        [SerializeField] Color _color = Color.white;
        UnityAction _onValueChange;

        public Color Color
        {
            get { return _color; }
            set
            {
                if (_color == value) return;
                _color = value;
                CambiandoColor?.Invoke();
                OnColorChange.Invoke();
                _onValueChange?.Invoke();
            }
        }

        public Color ColorHDR => _color;

        public virtual void Awake()
        {
        }

        public void Show()
        {
            gameObject.SetActive(true);
        }

        /// <summary>The one callback called after every change (replaces the previous one).</summary>
        public void SetOnValueChangeCallback(UnityAction onValueChange)
        {
            _onValueChange = onValueChange;
        }
    }
}
