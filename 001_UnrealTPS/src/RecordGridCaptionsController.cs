/*
 * Keeps the caption row aligned horizontally with the grid: each LateUpdate copies Content's x
 * position onto this object and keeps its own y. Awake builds a pool of caption items from the
 * template, which Clear releases.
 */
using UnityEngine;

public class RecordGridCaptionsController : MonoBehaviour
{

    public RecordCaptionItemController RecordCaptionItem;
    public List1_GameObjects_PollingPTW Captions;
    public RectTransform Content;
    public RectTransform MyRect;

    bool Inicializado = false;

    public void Awake()
    {
        if (!Inicializado)
        {
            Inicializado = true;
            Captions = new List1_GameObjects_PollingPTW(RecordCaptionItem.gameObject, RecordCaptionItem.gameObject.transform.parent);
            MyRect = GetComponent<RectTransform>();

        }
    }

    public void Clear()
    {
        Captions.ReleaseObjects(true);
    }

    public void LateUpdate()
    {
        MyRect.anchoredPosition = new Vector2(Content.anchoredPosition.x,MyRect.anchoredPosition.y);
    }
}
