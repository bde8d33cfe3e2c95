using UnityEngine;
/// <summary>
/// Holds a track for the sound-effect options panel.
/// </summary>
public class OpcionesSoundFXController : MonoBehaviour
{
    TrackPTW Track;
    public void Show()
    {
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
