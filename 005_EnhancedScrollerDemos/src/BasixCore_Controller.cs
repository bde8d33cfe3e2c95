/*
 * Copies the configured GCTimeSeconds value into a private field once at Start, and Update has an
 * empty body.
 */
using UnityEngine;

public class BasixCore_Controller : MonoBehaviour
{
    public float GCTimeSeconds = 2;

    private float GCTime0;

    void Start()
    {
        GCTime0 = GCTimeSeconds;
    }

    void Update()
    {
       
    }

}
