/*
 * Toggles a pair of portal box colliders and a hue value from trigger contacts by objects carrying
 * IPortalTransient: entering with PuedoCerrarPortales disables both colliders, leaving with
 * PuedoAtravesarPortales enables them again.
 */
using Knife.Portal;
using UnityEngine;

public class PortalExitLockPTW : MonoBehaviour
{
    public BoxCollider PortalExit;
    public BoxCollider PortalEnter;
    public PortalHUEChanger PortalHUE;
    /// <summary>
    /// ActivarPortal and DesactivarPortal differ only in the enabled flag and the value passed to
    /// Updatevalor, 0 versus 0.4.
    /// </summary>
    public void ActivarPortal()
    {
        PortalEnter.enabled=true;
        PortalExit.enabled=true;
        PortalHUE.Updatevalor(0);
    }
    public void DesactivarPortal()
    {
        PortalEnter.enabled = false;
        PortalExit.enabled = false;
        PortalHUE.Updatevalor(0.4f);
    }
    private void OnTriggerEnter(Collider other)
    {
        IPortalTransient TOQUE = other.GetComponent<IPortalTransient>();
        if (TOQUE != null)
        {
            if (TOQUE.PuedoCerrarPortales)
            {
                DesactivarPortal();
            }

        }

    }
    /// <summary>
    /// An object with both flags set disables the portal on entry and restores it when it leaves.
    /// </summary>
    private void OnTriggerExit(Collider other)
    {
        IPortalTransient TOQUE = other.GetComponent<IPortalTransient>();
        if (TOQUE != null)
        {
            if (TOQUE.PuedoAtravesarPortales)
            {
                ActivarPortal();
            }

        }
    }
}
