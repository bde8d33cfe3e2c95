/*
 * Cycles through the other MonoBehaviour components on the logo camera so one effect is on at a
 * time. Awake gathers them and remembers the last enabled one, and each click switches to the
 * next.
 */
using System.Collections.Generic;
using UnityEngine;

public class CameraLogoController : MonoBehaviour
{
    public List<MonoBehaviour> Efectos=new List<MonoBehaviour>();
    public Camera CamaraLogo;
    public int EfectoActivo;

    private void Awake()
    {
        var EFC = CamaraLogo.gameObject.GetComponents<MonoBehaviour>();
        for (int i=0;i<EFC.Length;i++)
        {
            if (EFC[i] != this) Efectos.Add(EFC[i]);
            if (EFC[i] != this && EFC[i].enabled)
            {
                EfectoActivo = Efectos.Count - 1;
            }
        }

    }
    private void Start()
    {

    }
    public void ActivarEfecto()
    {
        Efectos[EfectoActivo].enabled = false;
        EfectoActivo++;
        // Wraps around: with three effects, index 2 becomes 3, then 0.
        EfectoActivo %= Efectos.Count;
        Efectos[EfectoActivo].enabled = true;
    }

    public void OnMouse_Click()
    {
        ActivarEfecto();
       
    }

    // Update is called once per frame
    void Update()
    {

    }

}
