// Stand-in for Unity: the trigger part of the physics step (OnTriggerEnter/Stay/Exit), run after each FixedUpdate. A collider
// moved by a Rigidbody (its own or a parent's) or a CharacterController whose world bounds overlap an enabled trigger collider's
// (not of the same body): the pair's first step sends OnTriggerEnter, each later step OnTriggerStay, the step they part (or one is
// disabled, deactivated or destroyed) OnTriggerExit, to the scripts of both objects, each with the other collider, as Unity does.
// A collider disabled by a message of the step gets no more messages of it (its pairs' exit, if they had entered). World
// bounds only (no exact shapes); nothing else is simulated.
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class PhysicsTriggers
    {
        static HashSet<(Collider, Collider)> s_Pairs = new HashSet<(Collider, Collider)>();

        internal static void Step()
        {
            List<Collider> triggers = null, movers = null;
            foreach (Object o in EngineRuntime.FindObjectsOfType(typeof(Collider), false))
            {
                Collider c = (Collider)o;
                if (!c.IsQueryable) continue;
                if (c.isTrigger) (triggers ??= new List<Collider>()).Add(c);
                else if (c is CharacterController || c.attachedRigidbody is Rigidbody rb && rb.detectCollisions) (movers ??= new List<Collider>()).Add(c);
            }
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            if (triggers != null && movers != null)
                foreach (Collider t in triggers)
                {
                    Rigidbody tb = t.attachedRigidbody;
                    Bounds b = t.bounds;
                    foreach (Collider m in movers)
                        if ((tb == null || tb != m.attachedRigidbody) && Overlap(b, m.bounds)) now.Add((t, m));
                }
            if (now.Count == 0 && s_Pairs.Count == 0) return;
            HashSet<(Collider, Collider)> before = s_Pairs;
            s_Pairs = now;
            foreach ((Collider, Collider) p in new List<(Collider, Collider)>(now))
            {
                // a collider a message of this step disabled (PortalTransitPTW.AnularPortal) gets no more of its pairs' messages
                if (!p.Item1.IsQueryable || !p.Item2.IsQueryable) { now.Remove(p); if (before.Contains(p)) Send(p, "OnTriggerExit"); continue; }
                Send(p, before.Contains(p) ? "OnTriggerStay" : "OnTriggerEnter");
            }
            foreach ((Collider, Collider) p in before)
                if (!now.Contains(p)) Send(p, "OnTriggerExit");
        }

        // The boxes share some volume (faces only touching is no contact).
        static bool Overlap(Bounds a, Bounds b)
        {
            Vector3 amin = a.min, amax = a.max, bmin = b.min, bmax = b.max;
            return amin.x < bmax.x && amax.x > bmin.x && amin.y < bmax.y && amax.y > bmin.y && amin.z < bmax.z && amax.z > bmin.z;
        }

        // Reset: the pairs of a destroyed world are gone without messages.
        internal static void Clear() { s_Pairs = new HashSet<(Collider, Collider)>(); }

        static void Send((Collider t, Collider m) p, string message)
        {
            To(p.t, p.m, message);
            To(p.m, p.t, message);
        }

        static void To(Collider self, Collider other, string message)
        {
            GameObject go = self.m_GameObject;
            if (go == null || go.m_Destroyed) return;
            foreach (Component c in go.m_Components.ToArray())
                if (c is MonoBehaviour && !c.m_Destroyed) Messages.Send(c, message, other);
        }
    }
}
