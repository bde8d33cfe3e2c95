/*
 * Rotates a tachometer needle about z in proportion to the simulated engine RPM divided by
 * RPM_Maximas, and shows the current gear, with "R" for gear −1.
 */
using EVP;
using UnityEngine;
using UnityEngine.UI;

public class RPM_PTW : MonoBehaviour
{
    
    public Transform objectoToRotate;

    public float stopangle;
    public float topAngle;
    public Text Marcha;

    public Vector2 AnchoredPosition;
    internal float DistanciaRecorrida_raw;
    private void Awake()
    {
        AnchoredPosition = GetComponent<RectTransform>().anchoredPosition;
    }
    void Start()
    {
        UpdateResolucion();
    }
    Vector2 Resolucion = Vector2.zero;
    void UpdateResolucion()
    {
    }

    public void UpdateRotation(VehicleAudio ValorActual, float RPM_Maximas)
    {
        UpdateResolucion();

        if (objectoToRotate == null) return;

        // Negative RPM is mirrored. For example, 3000 out of 6000 gives 0.5, which puts the needle
        // midway between stopangle and topAngle, and values over the maximum stay at topAngle.
        float val = ValorActual.simulatedEngineRpm < 0 ? -ValorActual.simulatedEngineRpm : ValorActual.simulatedEngineRpm;
        float normalizedValue = val / RPM_Maximas;
        float ra = Mathf.Lerp(stopangle, topAngle, normalizedValue);
        objectoToRotate.transform.localEulerAngles = new Vector3(objectoToRotate.transform.localEulerAngles.x, objectoToRotate.transform.localEulerAngles.y, ra);

        if(ValorActual.simulatedGear != -1) Marcha.text = ValorActual.simulatedGear.ToString();
        else Marcha.text = "R";
    }
}
