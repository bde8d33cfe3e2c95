/*
 * A component whose Start and Update bodies are both empty.
 */
using UnityEngine;
using UnityEngine.SpatialTracking;
public class RuntimeXRLoaderManager : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {

    }
}
