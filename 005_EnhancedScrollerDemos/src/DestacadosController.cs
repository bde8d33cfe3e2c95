/*
 * Empty component with no behaviour.
 */
using UnityEngine;
using UnityEngine.UI;

public class DestacadosController : MonoBehaviour
{


    void Start()
    {

    }

    void Update()
    {

    }



}
