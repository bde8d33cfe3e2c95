/*
 * Reports pointer entry and exit on this element to SendMensaje by calling
 * CopiarPegarSubkey_OverElement through SendMessage with the element's transform. Both events send
 * the same call, and nothing is sent when SendMensaje is unset.
 */
using UnityEngine;
using UnityEngine.EventSystems;
public class CopiarPegarSubkeysOverElement : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
        public PropiedadesFormularioController SendMensaje;
        private string Metodo = "CopiarPegarSubkey_OverElement";

        public void OnPointerEnter(PointerEventData eventData)
        {
                if (SendMensaje != null)
                        SendMensaje.SendMessage(Metodo, gameObject.transform);
        }

        public void OnPointerExit(PointerEventData eventData)
        {
                if (SendMensaje != null)
                        SendMensaje.SendMessage(Metodo, gameObject.transform);
        }
}
