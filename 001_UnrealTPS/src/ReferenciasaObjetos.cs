using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Classe que ayuda a guardar referencias GameObject
/// </summary>
public class ReferenciasaObjetos: MonoBehaviour
{
    public List<GameObject> GameObjects;
    void Start()
    {
        
    }
    /// <summary>
    /// First object with that name, or null; GameObjects must be assigned.
    /// </summary>
    public GameObject DameGameObject(string Name)
    {
        return GameObjects.Find(e => e.name == Name);
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
