using UnityEngine;

/// <summary>
/// Empty component; Start and Update do nothing when attached.
/// </summary>
public class TestCompression : MonoBehaviour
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
