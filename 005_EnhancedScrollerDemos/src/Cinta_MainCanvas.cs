/*
 * A MonoBehaviour whose Start and Update methods contain no code.
 */
using UnityEngine;

public class Cinta_MainCanvas : MonoBehaviour
{
    private void Start()
    {

    }

    private void Update()
    {
    }
}
