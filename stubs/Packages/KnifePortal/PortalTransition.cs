// Stand-in for Knife Portals (namespace Knife.Portal): PortalTransition, the trigger that opens and
// closes a portal (the author derives from it and overrides the trigger calls); its collider is a trigger. Plain.
// Written from the scripts' calls.
using UnityEngine;

namespace Knife.Portal
{
    public class PortalTransition : MonoBehaviour
    {
        public bool IsPortalOpened;

        // The transition is its portal's trigger: the collider on its object is one (the author's PortalTransitPTW overrides the
        // trigger messages and AnularPortal switches that collider, GetComponent<Collider>()).
        void Awake()
        {
            Collider c = GetComponent<Collider>();
            if (c != null) c.isTrigger = true;
        }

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
