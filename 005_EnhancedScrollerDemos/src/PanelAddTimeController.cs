/*
 * Dialog that changes a path's duration: Init fills minute, second and millisecond fields from the
 * path's current length and shows itself. OK_Click turns the fields back into seconds and passes
 * them, with the chosen add mode, to ModificarDuracion before refreshing PathBar. The add mode is
 * whichever toggle is on in OpcionSeleccionada.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class PanelAddTimeController : MonoBehaviour
{
        public InputField Minutos;
        public InputField Segundos;
        public InputField Miliseconds;
        private PathBarController PathBar;
        private PathGameObject Path;
        private ToggleGroup Grupo;
        private void Start()
        {
                TipoAddTime = TipoAddTime.Alfinal;
        }
        public List<Toggle> OpcionSeleccionada = new List<Toggle>();
        public TipoAddTime TipoAddTime
        {
                get
                {
                        // The index of the first toggle that is on is cast to TipoAddTime, so the
                        // list order must follow the enum; NoDefinido comes back when none is on.
                        for (int i = OpcionSeleccionada.Count, j = 0; j < i; j++)
                        {
                                if (OpcionSeleccionada[j].isOn)
                                {
                                        return (TipoAddTime)j;
                                }
                        }
                        return TipoAddTime.NoDefinido;
                }

                set
                {
                        // Setting a mode turns on the toggle at that enum index.
                        OpcionSeleccionada[(int)value].isOn = true;
                }
        }

        public void Init(PathGameObject Path, PathBarController PathBarController)
        {
                this.Path = Path;
                PathBar = PathBarController;
                PathBarController.ToTime(Path.duracion, out int h, out int Minutos, out int Segundos, out int Milisegundos);
                this.Minutos.text = Minutos.ToString("00");
                this.Segundos.text = Segundos.ToString("00");
                this.Miliseconds.text = Milisegundos.ToString("000");
                gameObject.SetActive(true);
        }

        public void Cancel_click()
        {
                Hide();
        }

        public void Hide()
        {
                gameObject.SetActive(false);
        }

        public void OK_Click()
        {
                // Milliseconds are held between 250 and 999, e.g. "1200" becomes "999" and "100"
                // becomes "250". Then 1 min, 5 s and "500" give 65.5 seconds.
                if (Miliseconds.text.ToINT() > 999)
                {
                        Miliseconds.text = "999";
                }
                if (Miliseconds.text.ToINT() < 250)
                {
                        Miliseconds.text = "250";
                }
                float NuevaDuracion = Minutos.text.ToINT() * 60 + Segundos.text.ToINT() + Miliseconds.text.ToINT() * 0.001f;
                Path.ModificarDuracion(TipoAddTime, NuevaDuracion);
                PathBar.Refresh();
                Hide();
        }
}
