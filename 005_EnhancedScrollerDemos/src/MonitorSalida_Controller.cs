/*
 * Holds the RawImage that GUI_Realizacion_Controller fills with the main camera's render texture.
 */
using PorralCore;
using UnityEngine;
using UnityEngine.UI;

public class MonitorSalida_Controller : MonoBehaviour
{
    public RawImage Screen;
}
