using UnityEngine;

/// <summary>
/// Inicializar and Update are empty, so assigning Texto does nothing on its own.
/// </summary>
public class LabelLetraaLetra : MonoBehaviour
{
    public string Texto;
    int pos;

    // Use this for initialization
    void Start()
    {
    }

    public void Inicializar(string texto, int PosicionInicial = 0)
    {

    }
    // Update is called once per frame
    void Update()
    {
    }
}
