// Stand-in for Unity: Unity.Entities.EntityManager (creates, copies and destroys a world's entities and keeps
// the component values the scripts set and read back).
using System;
using System.Collections.Generic;

namespace Unity.Entities
{
    /// <summary>
    /// Each call goes through the world's table, which maps an entity to its component values by
    /// type. Indices only grow and Version stays at 1, while Unity reuses indices under a new
    /// Version. SetEnabled toggles Disabled on this one entity only, while Unity also toggles the
    /// entities in its LinkedEntityGroup.
    /// </summary>
    public struct EntityManager
    {
        readonly World m_World;

        internal EntityManager(World world) { m_World = world; }

        public World World => m_World;

        Dictionary<Type, object> Comps(Entity e)
        {
            if (m_World == null || !m_World.m_Entities.TryGetValue(e, out var c))
                throw new ArgumentException("The entity does not exist (" + e + ")");
            return c;
        }

        public bool Exists(Entity entity) { return m_World != null && m_World.m_Entities.ContainsKey(entity); }

        public Entity CreateEntity(params ComponentType[] types)
        {
            Entity e = new Entity { Index = m_World.m_NextIndex++, Version = 1 };
            var c = new Dictionary<Type, object>();
            if (types != null) foreach (ComponentType t in types) if (t.m_Type != null && t.m_Type.IsValueType) c[t.m_Type] = Activator.CreateInstance(t.m_Type);
            m_World.m_Entities[e] = c;
            return e;
        }

        public Entity Instantiate(Entity srcEntity)
        {
            var src = Comps(srcEntity);
            Entity e = new Entity { Index = m_World.m_NextIndex++, Version = 1 };
            m_World.m_Entities[e] = new Dictionary<Type, object>(src);
            return e;
        }

        public void DestroyEntity(Entity entity)
        {
            m_World?.m_Entities.Remove(entity);
        }

        public bool AddComponentData<T>(Entity entity, T componentData) where T : struct, IComponentData
        {
            var c = Comps(entity);
            bool added = !c.ContainsKey(typeof(T));
            c[typeof(T)] = componentData;
            return added;
        }

        public void SetComponentData<T>(Entity entity, T componentData) where T : struct, IComponentData
        {
            var c = Comps(entity);
            if (!c.ContainsKey(typeof(T))) throw new ArgumentException("A component with type:" + typeof(T).Name + " has not been added to the entity.");
            c[typeof(T)] = componentData;
        }

        public void AddSharedComponentData<T>(EntityQuery entityQuery, T componentData) where T : struct, ISharedComponentData
        {
            foreach (Entity e in m_World.Matching(entityQuery)) m_World.m_Entities[e][typeof(T)] = componentData;
        }

        public void SetEnabled(Entity entity, bool enabled)
        {
            var c = Comps(entity);
            if (enabled) c.Remove(typeof(Disabled));
            else c[typeof(Disabled)] = default(Disabled);
        }

        public EntityQuery CreateEntityQuery(params EntityQueryDesc[] queriesDesc)
        {
            return new EntityQuery { m_World = m_World, m_Desc = queriesDesc };
        }

    }
}
