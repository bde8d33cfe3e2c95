using UnityEngine;

/// <summary>
/// A test hook that sends the slider value to a waveform as its position.
/// </summary>
public class TimeLine : MonoBehaviour
{
    public WaveSoundTrackPTWController WaveFormTest;
    // Start is called before the first frame update
    void Start()
    {

    }

    public void Slider_Change()
    {
        WaveFormTest.Posicion(GetComponent<UnityEngine.UI.Slider>().value);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
