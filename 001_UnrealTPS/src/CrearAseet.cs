/*
 * Attaches an empty component whose Start and Update hooks do nothing.
 */
using UnityEngine;


public class CrearAseet : MonoBehaviour
{

    void Start()
    {

    }

    void Update()
    {

    }
}
