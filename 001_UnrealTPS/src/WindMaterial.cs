/*
 * Pairs a material with a wind speed property. Setting WindSpeedField caches its shader property
 * ID, and SetWind writes the speed times the multiplier, so 4 × 0.25 gives 1.
 */
using UnityEngine;

public class WindMaterial
{
    public Material Material;
    public float MultiplicadorVelocidad = 0.25f;
    private string _WindSpeedField;
    private int _WindSpeedFieldID;
    public string WindSpeedField
    {
        get
        {
            return _WindSpeedField;
        }
        set
        {
            _WindSpeedField = value;
            _WindSpeedFieldID = Shader.PropertyToID(_WindSpeedField);
        }
    }

    internal void SetWind(float velociad)
    {
        Material.SetFloat(_WindSpeedFieldID, velociad*MultiplicadorVelocidad);
    }
}
