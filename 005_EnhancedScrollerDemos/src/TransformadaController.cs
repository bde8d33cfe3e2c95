using UnityEngine;

/// <summary>
/// Component with no behaviour of its own.
/// </summary>
public class TransformadaController : MonoBehaviour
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
