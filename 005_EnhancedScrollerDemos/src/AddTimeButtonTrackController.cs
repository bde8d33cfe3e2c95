/*
 * Relays drags on a time-adjust button to the shared WaveSoundTrackPTWController: each drag event
 * sends the raw pointer delta, and the end of the drag only signals completion.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class AddTimeButtonTrackController : MonoBehaviour, IDragHandler, IEndDragHandler
{
    public bool derecha;
    public WaveSoundTrackPTWController WaveSoundTrackPTWController;

    #region IDragHandler implementation

    public void OnDrag(PointerEventData eventData)
    {
        this.WaveSoundTrackPTWController.UpdateTimeFromDeltaSize(eventData.delta);
    }

    #endregion

    #region IEndDragHandler implementation

    public void OnEndDrag(PointerEventData eventData)
    {
        // No delta is passed here, so any movement carried by the release event itself is not
        // applied.
        this.WaveSoundTrackPTWController.UpdateTimeFromDeltaSize_EndDrag();
    }

    #endregion

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
