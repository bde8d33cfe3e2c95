using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds a list of transforms filled elsewhere or in the Inspector.
/// </summary>
public class TransformadasUsadas : MonoBehaviour
{
    public List<Transform> Transformadas = new List<Transform>();
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
