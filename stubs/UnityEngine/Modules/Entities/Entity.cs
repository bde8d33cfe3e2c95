// Stand-in for Unity: Unity.Entities basics (Entity, Hash128, IComponentData, ISharedComponentData and the
// Disabled tag that leaves an entity out of queries).
using System;

namespace Unity.Entities
{
    /// <summary>
    /// Entities compare by Index and Version together, and Hash128 compares all four words;
    /// Entity.Null is the all-default value.
    /// </summary>
    public interface IComponentData { }
    public interface ISharedComponentData { }

    /// <summary>Tag that leaves an entity out of queries, as in Unity.</summary>
    public struct Disabled : IComponentData { }

    public struct Entity : IEquatable<Entity>
    {
        public int Index;
        public int Version;

        public static Entity Null => default;

        public bool Equals(Entity other) { return Index == other.Index && Version == other.Version; }
        public override bool Equals(object obj) { return obj is Entity e && Equals(e); }
        public override int GetHashCode() { return Index * 397 ^ Version; }
        public static bool operator ==(Entity a, Entity b) { return a.Equals(b); }
        public static bool operator !=(Entity a, Entity b) { return !a.Equals(b); }
        public override string ToString() { return Equals(Null) ? "Entity.Null" : "Entity(" + Index + ":" + Version + ")"; }
    }

    public struct Hash128 : IEquatable<Hash128>
    {
        readonly uint m_X, m_Y, m_Z, m_W;

        public Hash128(uint x, uint y, uint z, uint w) { m_X = x; m_Y = y; m_Z = z; m_W = w; }

        public bool Equals(Hash128 other) { return m_X == other.m_X && m_Y == other.m_Y && m_Z == other.m_Z && m_W == other.m_W; }
        public override bool Equals(object obj) { return obj is Hash128 h && Equals(h); }
        public override int GetHashCode() { return (int)(m_X ^ (m_Y * 31) ^ (m_Z * 131) ^ (m_W * 1313)); }
        public static bool operator ==(Hash128 a, Hash128 b) { return a.Equals(b); }
        public static bool operator !=(Hash128 a, Hash128 b) { return !a.Equals(b); }
        public override string ToString() { return m_X.ToString("x8") + m_Y.ToString("x8") + m_Z.ToString("x8") + m_W.ToString("x8"); }
    }
}
