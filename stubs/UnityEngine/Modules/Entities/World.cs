// Stand-in for Unity: Unity.Entities.World (the default world holds its entities and their component values;
// nothing runs systems).
using System;
using System.Collections.Generic;

namespace Unity.Entities
{
    /// <summary>
    /// Reading the default world creates one when none is set, whereas Unity returns what its
    /// bootstrap set. Disposing the default clears it.
    /// </summary>
    public class World : IDisposable
    {
        static World s_Default;

        internal readonly Dictionary<Entity, Dictionary<Type, object>> m_Entities = new Dictionary<Entity, Dictionary<Type, object>>();
        internal int m_NextIndex = 1;

        public World(string name) { Name = name; }

        public string Name { get; }
        public bool IsCreated { get; private set; } = true;

        public static World DefaultGameObjectInjectionWorld
        {
            get { return s_Default ??= new World("Default World"); }
            set { s_Default = value; }
        }

        public EntityManager EntityManager => new EntityManager(this);

        internal List<Entity> Matching(EntityQuery q)
        {
            List<Entity> r = new List<Entity>();
            foreach (var kv in m_Entities) if (q.Matches(kv.Value)) r.Add(kv.Key);
            return r;
        }

        public void Dispose()
        {
            m_Entities.Clear();
            IsCreated = false;
            if (ReferenceEquals(s_Default, this)) s_Default = null;
        }
    }
}
