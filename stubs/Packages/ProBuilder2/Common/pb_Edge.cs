// Stand-in for ProBuilder 2 (namespace ProBuilder2.Common): pb_Edge, two vertex indices of a
// pb_Object; equal when they join the same two indices in either direction. Written from the callers.
using System;

namespace ProBuilder2.Common
{
    [Serializable]
    public struct pb_Edge : IEquatable<pb_Edge>
    {
        public int x;
        public int y;

        public pb_Edge(int x, int y)
        {
            this.x = x;
            this.y = y;
        }

        public bool Equals(pb_Edge other)
        {
            return (x == other.x && y == other.y) || (x == other.y && y == other.x);
        }

        public override bool Equals(object obj) { return obj is pb_Edge e && Equals(e); }

        public override int GetHashCode()
        {
            int a = Math.Min(x, y), b = Math.Max(x, y);
            return (a * 397) ^ b;
        }

        public static bool operator ==(pb_Edge a, pb_Edge b) { return a.Equals(b); }
        public static bool operator !=(pb_Edge a, pb_Edge b) { return !a.Equals(b); }

        public override string ToString() { return "[" + x + ", " + y + "]"; }
    }
}
