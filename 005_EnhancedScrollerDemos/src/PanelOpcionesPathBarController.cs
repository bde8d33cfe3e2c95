/*
 * Play and Stop buttons, plus buttons usable only when exactly one path is selected.
 * EjecutandosePath remembers whether a path is playing so that UpdateOpciones can show the
 * matching button.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class PanelOpcionesPathBarController : MonoBehaviour
{
        public List<Button> ElementosVisiblesSoloUno = new List<Button>();
        public GameObject Stop;
        public GameObject Play;
        public PathBarController PathBar;
        bool EjecutandosePath;
        internal void UpdateOpciones(bool soloUnoSeleccionado)
        {
                for (int i = ElementosVisiblesSoloUno.Count, j = 0; j < i; j++)
                {
                        ElementosVisiblesSoloUno[j].interactable = soloUnoSeleccionado;
                }
                // With no selection or several, the Play and Stop objects are left as they were.
                if (soloUnoSeleccionado)
                {
                        Play.SetActive(!EjecutandosePath);
                        Stop.SetActive(EjecutandosePath);
                }
        }

        public void Play_click()
        {
                Play.SetActive(false);
                Stop.SetActive(true);

                PathBar.Play_Click();
                EjecutandosePath = true;
        }
        public void Stop_click()
        {
                Play.SetActive(true);
                Stop.SetActive(false);

                PathBar.Stop_Click();
                EjecutandosePath = false;
        }

        internal void Init(bool EjecutandosePath)
        {
                // Only records the state; the buttons change on the next UpdateOpciones call with
                // a single selection.
                this.EjecutandosePath = EjecutandosePath;
        }
}
