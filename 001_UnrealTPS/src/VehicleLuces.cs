/*
 * Switches two lists of light objects on and off: brake lights through LucesFrenoActivas, and the
 * other lights through EncenderLuces, which also records the state. Awake starts with the main
 * lights off.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class VehicleLuces : MonoBehaviour
{
    public List<GameObject> LucesFreno=new List<GameObject>();
    public List<GameObject> Luces =new List<GameObject>();
    public bool LucesEncendidas;

    void Awake()
    {
        EncenderLuces(false);     
    }
    void Start()
    {
    }

    public void LucesFrenoActivas(bool value)
    {
        for (int i = 0; i < LucesFreno.Count; i++)
        {
            LucesFreno[i].SetActive(value);
        }
    }
    public void EncenderLuces(bool value)
    {
        for (int i = 0; i < Luces.Count; i++)
        {
            Luces[i].SetActive(value);
        }
        // Recorded after the loop; VehicleController_PTW compares its own state against this flag
        // before switching.
        LucesEncendidas = value;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
