/*
 * Pop-up options for a slider key and its subkeys: Show places the panel at the key's handle and
 * lists the subkeys' property types in PanelKeysActivasController. Its buttons delete the key or
 * set one tween type on every subkey. Moving the pointer out of the panel hides it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
public class PanelOpcionesSubkeyController : MonoBehaviour
{
        public TweenTypeSelector_Controller TweenSelector;
        internal bool SobreEl;
        public PanelKeysActivasController PanelKeysActivasController;
        List<SliderDataPath> subkeys;
        SliderKeyItemController sliderKey;
        Transform Padre;
        RectTransform rect;
        internal void Show(SliderKeyItemController sliderKeyItemController, List<SliderDataPath> subkeys)
        {
                // The original parent and the RectTransform are cached on the first Show;
                // GetComponentInChildren checks the object itself before its children.
                if (Padre == null)
                {
                        Padre = transform.parent;
                        rect = GetComponentInChildren<RectTransform>(true);
                }
                this.subkeys = subkeys;
                this.sliderKey = sliderKeyItemController;
                // The panel is parented to the handle, moved to its origin, then returned to
                // Padre. SetParent keeps world position by default, so the panel stays over the
                // handle.
                transform.SetParent(sliderKeyItemController.Handle.transform);
                rect.anchoredPosition = Vector3.zero;
                transform.SetParent(Padre);
                gameObject.SetActive(true);
                InitPanelKeysActivasController(subkeys);
        }

        private void InitPanelKeysActivasController(List<SliderDataPath> subkeys)
        {
                List<TipoPropiedadObjeto> Keys = new List<TipoPropiedadObjeto>();
                for (int i = subkeys.Count, j = 0; j < i; j++)
                {
                        Keys.Add(subkeys[j].Subkey.TipoPropiedadObjeto);
                }
                PanelKeysActivasController.Init(Keys);
        }

        public void PointerEnter()
        {
                SobreEl = true;
        }
        public void PointerExit()
        {
                SobreEl = false;
                Hide(sliderKey);
        }
        public void Hide(SliderKeyItemController sliderKeyItemController)
        {
                // Only the key that opened the panel can close it, so a Hide coming from another
                // key is ignored.
                if (sliderKey == sliderKeyItemController)
                {
                        gameObject.SetActive(false);
                }
        }

        public void Eliminar_Click()
        {
                sliderKey.Eliminar_click();
        }

        public void TweenSelector_click()
        {
                // The selector starts from the first subkey's tween type, so at least one subkey
                // is needed. The handler is attached per click and detaches itself after the first
                // value it receives.
                TweenSelector.Init(subkeys[0].Subkey.TweenType);
                TweenSelector.ValorCambiado += TweenSelector_ValorCambiado;
        }

        private void TweenSelector_ValorCambiado(EaseType valor)
        {

                for (int i = subkeys.Count, j = 0; j < i; j++)
                {
                        subkeys[j].Subkey.TweenType = valor;
                }
                TweenSelector.ValorCambiado -= TweenSelector_ValorCambiado;
        }
}
