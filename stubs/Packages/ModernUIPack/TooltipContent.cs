// Stand-in for Modern UI Pack (Michsky.UI.ModernUIPack): TooltipContent, the component that shows a tooltip while
// the pointer is over its object (state only: isShown; nothing is drawn).
using UnityEngine;
using UnityEngine.EventSystems;

namespace Michsky.UI.ModernUIPack
{
    public class TooltipContent : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        public bool isShown;

        public void OnPointerEnter(PointerEventData eventData)
        {
            isShown = true;
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            isShown = false;
        }
    }
}
