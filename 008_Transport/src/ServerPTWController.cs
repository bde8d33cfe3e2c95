/*
 * Empty Start and Update; the component does nothing at runtime.
 */
using UnityEngine;

public class ServerPTWController : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
