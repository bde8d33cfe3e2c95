/*
 * Floating copy and paste bar for subkeys. Show parks it as the last child of a target transform
 * at height Y. The paste buttons are enabled only when the stored subkey matches that target's
 * TipoPropiedadObjeto. Copiar_Click fills SubkeyCopiada from whichever handler answers the Copiar
 * event, and the three paste buttons raise their events carrying that stored subkey. Hide raises
 * DesasociarEventos before deactivating, so owners can detach the handlers they attached for the
 * current target.
 */
using UnityEngine;
using UnityEngine.UI;
public class CopiarPegarSubkeysController : MonoBehaviour
{
        public Button CopiarBoton;
        public Button PegarAnteriorBoton;
        public Button PegarBoton;
        public Button PegarPosteriorBoton;
        /// <summary>
        /// Hide does not clear this, so a subkey copied on one target can be pasted on another
        /// target of the same type.
        /// </summary>
        public PropiedadObjetoPTW SubkeyCopiada;
        public TipoPropiedadObjeto TipoPropiedadObjeto;
        public RectTransform Rect;
        public string Padre;

        public delegate void Subkey(PropiedadObjetoPTW subkey);
        public delegate PropiedadObjetoPTW CopiarSubkey();
        public delegate void Empty();
        public event Subkey PegarAnteriores;
        public event Subkey PegarPosteriores;
        public event Subkey Pegar;
        public event CopiarSubkey Copiar;
        public event Empty DesasociarEventos;

        public int Y = 25;

        private void Awake()
        {
                Rect = gameObject.GetComponent<RectTransform>();
                // Starts hidden; Rect is cached here because Show writes its anchoredPosition.
                gameObject.SetActive(false);
        }
        public void Show(Transform Padre, TipoPropiedadObjeto TipoPropiedadObjeto)
        {
                this.Padre = Padre.name;
                this.TipoPropiedadObjeto = TipoPropiedadObjeto;
                UpdateBotones();
                gameObject.transform.SetParent(Padre);
                // Being the last sibling makes the bar draw above the target's other UI children.
                gameObject.transform.SetAsLastSibling();
                Rect.anchoredPosition = new Vector3(Rect.anchoredPosition.x, Y);
                gameObject.SetActive(true);
        }
        public void UpdateBotones()
        {
                if (SubkeyCopiada != null && TipoPropiedadObjeto == SubkeyCopiada.TipoPropiedadObjeto)
                {
                         PegarAnteriorBoton.interactable = true;
                         PegarBoton.interactable = true;
                         PegarPosteriorBoton.interactable = true;
                }
                else
                {
                         PegarAnteriorBoton.interactable = false;
                         PegarBoton.interactable = false;
                         PegarPosteriorBoton.interactable = false;
                }
                // While EditandoMeshMaker is set, the before and after paste buttons are removed
                // from view, not just disabled.
                PegarAnteriorBoton.gameObject.SetActive(!helperPTW.EditandoMeshMaker);
                PegarPosteriorBoton.gameObject.SetActive(!helperPTW.EditandoMeshMaker);
        }
        public void Hide()
        {
                DesasociarEventos?.Invoke();
                gameObject.SetActive(false);
        }
        public void PegarAnteriores_Click() => PegarAnteriores?.Invoke(SubkeyCopiada);

        public void Pegar_click() => Pegar?.Invoke(SubkeyCopiada);

        public void PegarPosteriores_Click() => PegarPosteriores?.Invoke(SubkeyCopiada);
        public void Copiar_Click()
        {
                // With no Copiar subscriber this stores null, which turns every paste button off.
                SubkeyCopiada = Copiar?.Invoke();
                UpdateBotones();
        }
}
