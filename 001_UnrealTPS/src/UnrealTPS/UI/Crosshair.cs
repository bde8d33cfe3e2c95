using UnityEngine;


namespace UnrealTPS.UI
{
    /// <summary>
    /// Controls the Crosshair UI
    /// </summary>
    public class Crosshair : MonoBehaviour
    {
    }
}
