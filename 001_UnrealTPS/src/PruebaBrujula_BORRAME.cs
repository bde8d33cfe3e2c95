using UnityEngine;

public class PruebaBrujula_BORRAME : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }
    /// <summary>
    /// Turns the object about its Y axis to the given angle and keeps the X and Z angles.
    /// </summary>
    public void OnChanged(float valor) {
    
        transform.eulerAngles = new Vector3(transform.eulerAngles.x, valor, transform.eulerAngles.z);

    }




        // Update is called once per frame
        void Update()
    {

    }
}
