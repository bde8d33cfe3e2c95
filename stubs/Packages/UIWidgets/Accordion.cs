// Stand-in for UIWidgets: Accordion and AccordionItem, a list of headers each opening its content. Open shows the
// item's content (closing the others) and raises OnToggleItem with the item.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace UIWidgets
{
    [Serializable]
    public class AccordionItem
    {
        public GameObject ContentObject;
        public bool Open;
        /// <summary>The author's addition: the item's position, set by the scripts.</summary>
        public int index;
    }

    [Serializable] public class AccordionEvent : UnityEvent<AccordionItem> { }

    public class Accordion : MonoBehaviour
    {
        public List<AccordionItem> DataSource = new List<AccordionItem>();
        public AccordionEvent OnToggleItem = new AccordionEvent();

        public void Open(AccordionItem item)
        {
            if (item == null || item.Open) return;
            // One item open at a time.
            foreach (AccordionItem other in DataSource)
                if (other != item && other.Open) SetOpen(other, false);
            SetOpen(item, true);
        }

        void SetOpen(AccordionItem item, bool open)
        {
            item.Open = open;
            if (item.ContentObject != null) item.ContentObject.SetActive(open);
            OnToggleItem.Invoke(item);
        }
    }
}
