using UnityEngine;

/// <summary>
/// Empty component with no behaviour yet.
/// </summary>
public class ArbolDirectoriosItem_Controller : MonoBehaviour
{
    // Use this for initialization
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
    }
}
