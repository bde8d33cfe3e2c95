using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Copies helperPTW's static progress into the slider and label every frame; either field may be
/// left empty.
/// </summary>
public class ProcesoAsincronoProgresoController : MonoBehaviour
{
    public Slider Progreso;
    public Text ProgresoLabel;
    // Start is called before the first frame update
    void Start()
    {
        helperPTW.ProcesoAsincrono_Porcentaje = 0;
        helperPTW.ProcesoAsincrono_Texto = "";
    }

    // Update is called once per frame
    void Update()
    {
        if(Progreso)
        {
            Progreso.value = helperPTW.ProcesoAsincrono_Porcentaje;
        }
        if(ProgresoLabel)
        {
            ProgresoLabel.text = helperPTW.ProcesoAsincrono_Texto;
        }
        
    }
}
