using UnityEngine;
using UnityEngine.UI;

public class SpinnerYoutubePlayer : MonoBehaviour
{
    public RectTransform Progress;
    public float RotationSpeed = 100f;

    // Update is called once per frame
    void Update()
    {
        // RotationSpeed is in degrees per second around Z; scaling by deltaTime keeps the spin
        // independent of frame rate.
        Progress.Rotate(0, 0, RotationSpeed * Time.deltaTime);
    }
}
