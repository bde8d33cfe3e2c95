/*
 * Hides the accounts panel on Awake so the scene starts without it.
 */
using SolvotoCore;
using UnityEngine;

public class MainCuentas : MonoBehaviour
{
    public PanelCuentasSixController PanelCuentas;
    public GameObject Camera;
    private void Awake()
    {
        PanelCuentas.gameObject.SetActive(false);
    }
}
