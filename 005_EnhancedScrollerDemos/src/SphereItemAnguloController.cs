/*
 * Empty MonoBehaviour whose Start and Update have no body.
 */
using UnityEngine;

public class SphereItemAnguloController : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
