/*
 * Forwards one altitude value to both altimeter needles found among the children in Awake, and
 * each needle turns itself from it.
 */
using UnityEngine;

public class AltimetroPTW : MonoBehaviour
{
    private alt2_script alt2_script;
    private alt_script alt_script;

    private void Awake()
    {
        alt_script = GetComponentInChildren<alt_script>();
        alt2_script = GetComponentInChildren<alt2_script>();
    }

    public void UpdatePTW(float altura)
    {
        alt_script.UpdatePTW(altura);
        alt2_script.UpdatePTW(altura);
    }
}
