/*
 * One timeline bar for a path: the slider's value is the path's start as a fraction of the active
 * montage, and the handle's width is drawn from the path's duration. A second slider, Final, marks
 * the end. Dragging either end writes InicioOffset or duracion back to the path. Start, end and
 * duration labels appear only while the pointer rests on a bar wide enough to hold them.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
public class PathActivoItemController : MonoBehaviour
{
        RectTransform RectHandle;
        Slider Slider;
        public TextMeshProUGUI TimeInicio;
        public TextMeshProUGUI TimeFinal;
        public TextMeshProUGUI TimeDuracion;
        public GameObject TimeInicioPadre;
        public GameObject TimeFinalPadre;
        public GameObject TimeDuracionPadre;
        public Slider Final;
        public Text Caption;
        public PanelMontajeEscenaController PanelMontajeEscena;
        public PathGameObject Path;
        public bool Disposado;
        Image HandleImage;
        /// <summary>
        /// Awake runs only once the object first becomes active, so Show and UpdatePathColor call
        /// it themselves while this is still false.
        /// </summary>
        bool Iniciado;
        public float AnchoMinimoparaCarteles = 100;
        private bool QuitarCarteles = true;
        private bool SobreMi;

        void Awake()
        {
                Iniciado = true;
                Slider = GetComponent<Slider>();
                RectHandle = Slider.handleRect;
                HandleImage = RectHandle.GetComponent<Image>();

        }

        public void Init(PathGameObject Path)
        {
                // A different path replaces the caption and runs Show; the same path only
                // reactivates the row and resizes the handle. Disposado is cleared in both cases.
                if (Path != this.Path)
                {
                        this.Path = Path.PathAssetFollow;
                        Caption.text = this.Path.Asset.NombreAssetPublico + " :: " + this.Path.PathName;
                        Show();
                }
                else
                {
                        gameObject.SetActive(true);
                        UpdateSizeRectHandle();
                }
                Disposado = false;
        }
        public void Dispose()
        {
                // Clearing Path lets PanelPathsActivos reuse this row for another path.
                Disposado = true;
                Path = null;
                Hide();
        }
        public void Final_Drag()
        {
                // The end cannot be dragged before the start. Duration is the fraction span times
                // the montage duration: Final 0.6, start 0.2 and a 100 s montage give 40 s.
                if (Final.value < Slider.value)
                        Final.value = Slider.value;
                Path.duracion = (Final.value - Path.InicioOffset) * helperPTW.SixActivo.SixMontajeActivo.Duracion;
                UpdateSizeRectHandle();
                UpdateTimesCaptions();
        }

        internal void Show()
        {
                if (!Iniciado)
                        Awake();
                gameObject.SetActive(true);
                UpdateSizeRectHandle();
                Slider.value = Path.InicioOffset;
                UpdateTimesCaptions();
        }
        public void UpdateSizeRectHandle()
        {
                // Width scales with the share of the montage the path covers: a 40 s path in a 100
                // s montage on an 800 wide panel gets 320.
                RectHandle.sizeDelta = new Vector2(PanelMontajeEscena.Rect.rect.width * (Path.duracion / PanelMontajeEscena.SixMontajeActivo.Duracion), RectHandle.sizeDelta.y);
        }

        public void UpdatePathColor(bool Activo)
        {
                if (!Iniciado)
                {
                        Awake();
                }
                if (Activo)
                {
                        HandleImage.color = Color.green;
                }
                else HandleImage.color = Color.white;
        }

        public void Slider_Drag()
        {
                Path.InicioOffset = Slider.value;
                UpdateTimesCaptions();
        }

        public void UpdateTimesCaptions()
        {
                // Labels need the pointer over the bar and a handle wider than
                // AnchoMinimoparaCarteles. With start 0.2, a 100 s montage and a 40 s duration,
                // they show times of 20, 60 and 40 seconds.
                if (!QuitarCarteles && RectHandle.sizeDelta.x > AnchoMinimoparaCarteles)
                {
                        TimeInicio.text = (Path.InicioOffset * helperPTW.SixActivo.SixMontajeActivo.Duracion).ToTimeString();
                        TimeFinal.text = (Path.InicioOffset * helperPTW.SixActivo.SixMontajeActivo.Duracion + Path.duracion).ToTimeString();
                        TimeDuracion.text = (Path.duracion).ToTimeString();
                        TimeInicioPadre.gameObject.SetActive(true);
                        TimeFinalPadre.gameObject.SetActive(true);
                        TimeDuracionPadre.SetActive(true);
                }
                else
                {
                        TimeInicioPadre.gameObject.SetActive(false);
                        TimeFinalPadre.gameObject.SetActive(false);
                        TimeDuracionPadre.SetActive(false);
                }
                // Final is resynced on every call, whether or not the labels are shown.
                Final.value = Path.InicioOffset + Path.PorcentajeDuracionSobreMontajeEscenaActivo;
        }

        public void PointerEnter()
        {
                // Entering with the left button held does not show labels. Leaving while the
                // button is held keeps them, and PointerUP hides them once the pointer is no
                // longer over the bar.
                if (!InputPTW.GetMouseButton(MouseButtonPTW.Left))
                        QuitarCarteles = false;
                SobreMi = true;
                UpdateTimesCaptions();
        }

        public void PointerExit()
        {
                if (!InputPTW.GetMouseButton(MouseButtonPTW.Left))
                {
                        QuitarCarteles = true;
                        UpdateTimesCaptions();
                }
                SobreMi = false;

        }

        public void PointerUP()
        {
                if (!SobreMi)
                {
                        QuitarCarteles = true;
                        UpdateTimesCaptions();
                }
        }

        internal void Hide()
        {
                gameObject.SetActive(false);
        }
}
