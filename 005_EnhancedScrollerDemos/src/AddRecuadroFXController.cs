/*
 * Turns drag gestures on a resize handle into calls on the shared WaveSoundTrackPTWController,
 * with derecha telling it which side is being dragged.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class AddRecuadroFXController : MonoBehaviour, IDragHandler, IEndDragHandler
{
    public bool derecha;
    public WaveSoundTrackPTWController WaveSoundTrackPTWController;

    #region IDragHandler implementation

    public void OnDrag(PointerEventData eventData)
    {
        // Each event carries only the movement since the previous event, divided by 4 so the box
        // resizes at a quarter of pointer speed.
        this.WaveSoundTrackPTWController.UpdateTimeRecuadroFXFromDeltaSize(eventData.delta / 4f, this.derecha);
    }

    #endregion

    #region IEndDragHandler implementation

    public void OnEndDrag(PointerEventData eventData)
    {
        this.WaveSoundTrackPTWController.UpdateTimeRecuadroFXFromDeltaSize(eventData.delta / 4f, this.derecha);
        // The finishing call comes after the release event's own delta has been applied.
        this.WaveSoundTrackPTWController.UpdateTimeRecuadroFX_EndDrag();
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
