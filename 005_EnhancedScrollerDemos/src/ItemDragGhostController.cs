/*
 * Holds a ghost RectTransform and a per-frame growth step. ShowAsync grows the ghost's height by
 * delta each frame from 0 until it exceeds Alto, e.g. Alto 3 with delta 1 stops at 4, and
 * HideAsync stops running coroutines and hides the ghost.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ItemDragGhostController : MonoBehaviour
{
    public float delta = 1;
    public RectTransform ItemDragGhost;
    void Awake()
    {

    }

    public void Show(float Alto, int SiblingIndex, GameObject Padre)
    {
        return;
    }
    public void Hide()
    {
        return;

    }


    IEnumerator ShowAsync(float Alto)
    {
        ItemDragGhost.sizeDelta = new Vector2(0, 0);
        while (ItemDragGhost.sizeDelta.y <= Alto)
        {
            yield return new WaitForEndOfFrame();
            ItemDragGhost.sizeDelta += new Vector2(ItemDragGhost.sizeDelta.x, delta);
        }

    }

    public IEnumerator HideAsync()
    {
        StopAllCoroutines();

        ItemDragGhost.gameObject.SetActive(false);

        yield return null;
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
