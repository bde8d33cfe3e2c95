using UnityEngine;

/// <summary>
/// Placeholder component with no behaviour.
/// </summary>
public class FX_MoveAround : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
