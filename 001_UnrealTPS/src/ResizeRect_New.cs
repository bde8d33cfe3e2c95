/*
 * Component whose Start and Update are empty, so it adds no behavior.
 */
using UnityEngine;

public class ResizeRect_New : MonoBehaviour
{ 
    void Start()
    {
      
    }
    void Update()
    {
       
    }
}
