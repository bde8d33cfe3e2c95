using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Holds script text and block data; it has no behaviour of its own.
/// </summary>
public class CargarScriptController : MonoBehaviour
{
    public string texto;
    public List<BloqueLuaData> BloquesData = new List<BloqueLuaData>();

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
