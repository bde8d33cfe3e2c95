using System.Collections.Generic;
using UnityEngine;

public class mainLUAVB : MonoBehaviour
{
    public List<AudioClip> Sonidos = new List<AudioClip>();

    // Start is called before the first frame update
    void Start()
    {
        // Registers this instance in a static field so helpers can reach its sound list.
        LUAHelperPTW.mainLUAVB = this;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
