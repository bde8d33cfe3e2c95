using UnityEngine;
/// <summary>
/// Holds no behaviour.
/// </summary>
public class CamaraPTW : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
