using UnityEngine;

public class CanvasMoonController : MonoBehaviour
{
    // Use this for initialization
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
    }

    /// <summary>
    /// OnGUI can run several times per frame, so the main camera may render more than once.
    /// </summary>
    private void OnGUI()
    {
        Camera.main.Render();
    }
}
