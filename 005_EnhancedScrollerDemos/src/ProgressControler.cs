using UnityEngine;
using UnityEngine.UI;

public class ProgressControler : MonoBehaviour
{
    public Slider Progress;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Drives an endless busy bar: the value climbs one step per frame and wraps back at 100.
        Progress.value = Progress.value + 1;
        Progress.value = Progress.value % 100;
    }
}
