// Stand-in for GPU Instancer's demo colour picker (GPUInstancer.ColorPicker): a UI colour picker. Holds Color and,
// when it changes, raises CambiandoColor (the author's event), OnColorChange and the callback given to
// SetOnValueChangeCallback. ColorHDR is the colour as an HDR value (no extra intensity in the stand-in); Show
// activates the picker. The author's dialog use (UVs_Controller): Init(colour) opens it remembering the colour
// it had, each change raises ColorChange(new colour), OK_Click raises OKColor(old, new), Cancel_Click puts the old
// colour back and raises CancelColor(old); AddColorSeleccionadoParaPintar keeps the painting swatches; Hide closes.
using UnityEngine;
using UnityEngine.Events;

namespace GPUInstancer
{
    public class ColorPicker : MonoBehaviour
    {
        public delegate void CambiandoColorDelegado();
        public delegate void ColorDelegado(Color Color);
        public delegate void OKColorDelegado(Color AntiguoColor, Color NuevoColor);

        /// <summary>Raised with the new colour on every change (the dialog previews it).</summary>
        public event ColorDelegado ColorChange;
        /// <summary>Raised by Cancel_Click with the colour the dialog was opened with.</summary>
        public event ColorDelegado CancelColor;
        /// <summary>Raised by OK_Click with the colour the dialog was opened with and the chosen one.</summary>
        public event OKColorDelegado OKColor;

        /// <summary>The painting swatches (colours picked before), newest last.</summary>
        public System.Collections.Generic.List<Color> ColoresSeleccionadosParaPintar = new System.Collections.Generic.List<Color>();
        Color _colorInicial = Color.white;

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
                ColorChange?.Invoke(value);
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

        /// <summary>Opens the dialog on this colour (remembered for Cancel and OKColor); no ColorChange is raised.</summary>
        public void Init(Color color)
        {
            _colorInicial = color;
            _color = color;
            gameObject.SetActive(true);
        }

        public void AddColorSeleccionadoParaPintar(Color color)
        {
            ColoresSeleccionadosParaPintar.Remove(color);
            ColoresSeleccionadosParaPintar.Add(color);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        /// <summary>The one callback called after every change (replaces the previous one).</summary>
        public void SetOnValueChangeCallback(UnityAction onValueChange)
        {
            _onValueChange = onValueChange;
        }

        /// <summary>The same, the callback given the new colour.</summary>
        public void SetOnValueChangeCallback(UnityAction<Color> onValueChange)
        {
            _onValueChange = onValueChange == null ? null : () => onValueChange(_color);
        }
    }
}
