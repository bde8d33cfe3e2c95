// Stand-in for Knife Portals (namespace Knife.Portal): PortalTransition, the trigger that opens and
// closes a portal (the author derives from it and overrides the trigger calls). Plain.
// Written from the scripts' calls.
using UnityEngine;

namespace Knife.Portal
{
    public class PortalTransition : MonoBehaviour
    {
        public bool IsPortalOpened;

        public void OpenPortal()
        {
            IsPortalOpened = true;
        }

        public void ClosePortal()
        {
            IsPortalOpened = false;
        }

        public virtual void OnTriggerEnter(Collider other)
        {
        }

        public virtual void OnTriggerExit(Collider other)
        {
        }

        public virtual void OnDrawGizmos()
        {
        }
    }
}
