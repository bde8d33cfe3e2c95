// Stand-in for Voxeland 5 (namespace Voxeland5): the integer coordinates the terrain works in: Coord
// (x, z), CoordDir (x, y, z, a face direction, exists; with the author's hash keys), CoordRect (a 2D
// rect of cells) and CoordCube (a 3D box). Written from the scripts' calls.
using System;
using UnityEngine;

namespace Voxeland5
{
    [Serializable]
    public struct Coord : IEquatable<Coord>
    {
        public int x;
        public int z;

        public Coord(int x, int z) { this.x = x; this.z = z; }

        /// <summary>The terrain area cell that holds column (x, z).</summary>
        public static Coord PickCell(int x, int z)
        {
            return new Coord(CoordRect.FloorDiv(x, Data.AreaSize), CoordRect.FloorDiv(z, Data.AreaSize));
        }

        public bool Equals(Coord o) { return x == o.x && z == o.z; }
        public override bool Equals(object obj) { return obj is Coord c && Equals(c); }
        public override int GetHashCode() { return x * 73856093 ^ z * 19349663; }
        public static bool operator ==(Coord a, Coord b) { return a.Equals(b); }
        public static bool operator !=(Coord a, Coord b) { return !a.Equals(b); }
        public override string ToString() { return "(" + x + "," + z + ")"; }
    }

    [Serializable]
    public struct CoordDir : IEquatable<CoordDir>
    {
        public int x;
        public int y;
        public int z;
        /// <summary>The face direction (0..5: +y, -y, +x, -x, +z, -z).</summary>
        public int dir;
        /// <summary>A special meaning given by the caller (7: a chunk collider hit).</summary>
        public int code;
        public bool exists;

        public CoordDir(int x, int y, int z) { this.x = x; this.y = y; this.z = z; dir = 0; code = 0; exists = true; }
        public CoordDir(int x, int y, int z, int dir) { this.x = x; this.y = y; this.z = z; this.dir = dir; code = 0; exists = true; }
        public CoordDir(bool exists) { x = 0; y = 0; z = 0; dir = 0; code = 0; this.exists = exists; }

        /// <summary>The face direction closest to the normal.</summary>
        public static int NormalToDir(Vector3 normal)
        {
            float ax = Mathf.Abs(normal.x), ay = Mathf.Abs(normal.y), az = Mathf.Abs(normal.z);
            if (ay >= ax && ay >= az) return normal.y >= 0 ? 0 : 1;
            if (ax >= az) return normal.x >= 0 ? 2 : 3;
            return normal.z >= 0 ? 4 : 5;
        }

        /// <summary>Author: a key for the block (x, y, z packed into 64 bits).</summary>
        public ulong hash { get { return ((ulong)(uint)(x + 1048576) << 42) | ((ulong)(uint)(y + 1048576) << 21) | (uint)(z + 1048576) & 0x1FFFFF; } }

        /// <summary>Author: the key for the grass on the block (hash with its top bit set).</summary>
        public ulong hashhierva { get { return hash | (1UL << 63); } }

        public bool Equals(CoordDir o) { return x == o.x && y == o.y && z == o.z && dir == o.dir && exists == o.exists; }
        public override bool Equals(object obj) { return obj is CoordDir c && Equals(c); }
        public override int GetHashCode() { return (x * 73856093) ^ (y * 19349663) ^ (z * 83492791) ^ dir; }
        public static bool operator ==(CoordDir a, CoordDir b) { return a.Equals(b); }
        public static bool operator !=(CoordDir a, CoordDir b) { return !a.Equals(b); }
        public override string ToString() { return "(" + x + "," + y + "," + z + ")"; }
    }

    [Serializable]
    public struct CoordRect
    {
        public Coord offset;
        public Coord size;

        public CoordRect(int offsetX, int offsetZ, int sizeX, int sizeZ)
        {
            offset = new Coord(offsetX, offsetZ);
            size = new Coord(sizeX, sizeZ);
        }

        /// <summary>The rect grown by margin cells on every side.</summary>
        public CoordRect Expanded(int margin)
        {
            return new CoordRect(offset.x - margin, offset.z - margin, size.x + margin * 2, size.z + margin * 2);
        }

        public bool Contains(int x, int z)
        {
            return x >= offset.x && x < offset.x + size.x && z >= offset.z && z < offset.z + size.z;
        }

        /// <summary>The rect, in cell coordinates, of the cells of cellSize that the rect touches.</summary>
        public static CoordRect PickIntersectingCells(CoordRect rect, int cellSize)
        {
            if (cellSize <= 0) cellSize = 1;
            int minX = FloorDiv(rect.offset.x, cellSize), minZ = FloorDiv(rect.offset.z, cellSize);
            int maxX = FloorDiv(rect.offset.x + rect.size.x - 1, cellSize), maxZ = FloorDiv(rect.offset.z + rect.size.z - 1, cellSize);
            return new CoordRect(minX, minZ, maxX - minX + 1, maxZ - minZ + 1);
        }

        internal static int FloorDiv(int a, int b) { return a >= 0 ? a / b : -((-a + b - 1) / b); }
    }

    [Serializable]
    public struct CoordCube
    {
        public CoordDir offset;
        public CoordDir size;

        public CoordCube(CoordDir offset, CoordDir size) { this.offset = offset; this.size = size; }

        /// <summary>The box seen from above (x, z).</summary>
        public CoordRect rect { get { return new CoordRect(offset.x, offset.z, size.x, size.z); } }
    }
}
