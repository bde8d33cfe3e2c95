using UnityEngine;

/// <summary>
/// A component attached to the waveform's parent panel.
/// </summary>
public class PanelPadreOndaController : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
