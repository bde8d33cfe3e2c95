// Stand-in for Unity: Unity.Entities.EntityQuery, EntityQueryDesc and ComponentType (a query matches the
// entities that have All, none of None and one of Any, and are not Disabled).
using System;
using System.Collections.Generic;

namespace Unity.Entities
{
    /// <summary>
    /// Disabled entities are always skipped, even when a query lists Disabled under All, which in
    /// Unity makes disabled entities match.
    /// </summary>
    public struct ComponentType
    {
        internal Type m_Type;

        public static ComponentType ReadOnly<T>() { return new ComponentType { m_Type = typeof(T) }; }
    }

    public class EntityQueryDesc
    {
        public ComponentType[] All = new ComponentType[0];
        public ComponentType[] Any = new ComponentType[0];
        public ComponentType[] None = new ComponentType[0];
    }

    public struct EntityQuery
    {
        internal World m_World;
        internal EntityQueryDesc[] m_Desc;

        internal bool Matches(Dictionary<Type, object> comps)
        {
            if (m_Desc == null) return false;
            foreach (EntityQueryDesc d in m_Desc)
            {
                if (d == null) continue;
                if (comps.ContainsKey(typeof(Disabled))) continue;
                bool ok = true;
                foreach (ComponentType c in d.All ?? new ComponentType[0]) if (c.m_Type != null && !comps.ContainsKey(c.m_Type)) { ok = false; break; }
                if (!ok) continue;
                foreach (ComponentType c in d.None ?? new ComponentType[0]) if (c.m_Type != null && comps.ContainsKey(c.m_Type)) { ok = false; break; }
                if (!ok) continue;
                if (d.Any != null && d.Any.Length > 0)
                {
                    bool any = false;
                    foreach (ComponentType c in d.Any) if (c.m_Type != null && comps.ContainsKey(c.m_Type)) { any = true; break; }
                    if (!any) continue;
                }
                return true;
            }
            return false;
        }
    }
}
